/*
 * Binding source for the resource list: an observable collection of ResourceInfo items plus a
 * selected index. Replacing the whole collection raises PropertyChanged. Adding or removing items
 * is reported by the collection itself.
 */
using System.ComponentModel;
using System.Collections.ObjectModel;


namespace GamingCenter.CtrlEZSWAP.Features.EnhanceResources
{
    public class ViewModel:INotifyPropertyChanged
    {
        /// <summary>
        /// Starts as an empty collection so a view can bind to it before any list is assigned.
        /// </summary>
        ObservableCollection<ResourceInfo> resourceList = new ObservableCollection<ResourceInfo>();
        /// <summary>
        /// Defaults to 0. Nothing here compares it with the list's count, so it can point past the
        /// end, including when the list is empty.
        /// </summary>
        private int resourceIndex;


        public ObservableCollection<ResourceInfo> ResourceList
        {
            set
            {
                resourceList = value;
                RaisePropertyChanged("ResourceList");
            }
            get { return resourceList; }
        }

        public int ResourceIndex
        {
            set
            {
                resourceIndex = value;
                RaisePropertyChanged("ResourceIndex");
            }
            get{ return resourceIndex;}
        }


        /// <summary>
        /// 當相關數值改變時，此事件會通知 View 來更新
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 告知 View 有哪個數值需要被更新
        /// </summary>
        /// <param name="propertyName"></param>
        private void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
