/*
 * One time entry for a list, made of a display string and a visibility flag. Each raises
 * PropertyChanged when set through its property. The constructor writes the fields directly, so it
 * raises nothing.
 */
using System.ComponentModel;

namespace GamingCenter.CtrlEZSWAP.Info
{
    public class TimeItemInfo:INotifyPropertyChanged
    {
        private string time;
        private bool isVisible;

        #region 屬性宣告

        /// <summary>
        /// 3-4：4-6、4-6:5-8
        /// </summary>
        public string Time
        {
            set
            {
                time = value;
                RaisePropertyChanged("Time");
            }
            get
            {
                return time;
            }
        }

        public bool IsVisible
        {
            set
            {
                isVisible = value;
                RaisePropertyChanged("IsVisible");
            }
            get
            {
                return isVisible;
            }
        }

        #endregion

        public TimeItemInfo(string _time,bool visible)
        {
            // The string is stored as given; it is not parsed or checked against any format.
            time = _time;
            isVisible = visible;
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
            // Raising is skipped when nothing has subscribed, since invoking a null delegate would
            // throw.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
