/*
 * Describes one running process for display in a list: the Process object, a name, an icon and a
 * close flag. Each property raises PropertyChanged with its own name when set, so the matching
 * list row refreshes. ViewModel keeps these items in its observable ResourceList.
 */
using System.Diagnostics;
using System.Windows.Media;
using System.ComponentModel;


namespace GamingCenter.CtrlEZSWAP.Features.EnhanceResources
{
    public class ResourceInfo : INotifyPropertyChanged
    {
        /// <summary>
        /// Holds the live Process instance as given; this class neither starts, stops nor disposes
        /// it.
        /// </summary>
        private Process resource;
        private string processName;
        private ImageSource processIcon;
        /// <summary>
        /// Exposed through IsClose; the code here only stores the flag and reports changes to it.
        /// </summary>
        private bool isClose;

        public Process Resource
        {
            set
            {
                resource = value;
                RaisePropertyChanged("Resource");
            }
            get { return resource; }
        }

        

        public string ProcessName
        {
            set
            {
                processName = value;
                RaisePropertyChanged("ProcessName");
            }
            get { return processName; }
        }

        public  ImageSource ProcessIcon
        {
           set
            { 
                processIcon = value;
                RaisePropertyChanged("ProcessIcon");
            }
            get
            {
                 return processIcon;
                
            }
        }

        public bool IsClose
        {
            set
            {
                isClose = value;
                RaisePropertyChanged("IsClose");
            }
            get
            {
                return isClose;
            }
        }


        public ResourceInfo(Process _resource,string _processName,bool _isClose, ImageSource _pIcon)
        {
            // Written to the field directly, unlike the other three, which go through their
            // setters. No subscriber exists during construction, so the visible result is the
            // same.
            resource = _resource;
            ProcessName = _processName;
            IsClose = _isClose;
            ProcessIcon = _pIcon;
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
