/*
 * Holds a scheduled mode switch: a flag for whether a booking is set, the mode name, and integer
 * start and end times. Each of these raises PropertyChanged when set through its property.
 * WorkingBooking and GamingBooking are plain ModeInfo holders with public start and end fields
 * that raise no notifications. The constructor creates both holders with zero values.
 */
using System.ComponentModel;

namespace GamingCenter.CtrlEZSWAP.Info
{
    public class BookingInfo : INotifyPropertyChanged
    {
        private bool isSetBooking;
        private string switchMode;
        private int startTime;
        /// <summary>
        /// The initial value 1 is always overwritten by the constructor, which is the only one.
        /// </summary>
        private int endTime=1;

        public bool IsSetBooking
        {
            set
            {
                isSetBooking = value;
                RaisePropertyChanged("IsSetBooking");
            }
            get{ return isSetBooking; }
        }

        public string SwitchMode
        {
            set
            {
                switchMode = value;
                RaisePropertyChanged("SwitchMode");
            }
            get { return switchMode; }
        }

        public int StartTime
        {
            set
            {
                startTime = value;
                RaisePropertyChanged("StartTime");
            }
            get { return startTime; }
        }

        public int EndTime
        {
            set
            {
                endTime = value;
                RaisePropertyChanged("EndTime");
            }
            get { return endTime; }
        }

        /// <summary>
        /// Public fields, so replacing either holder raises no PropertyChanged.
        /// </summary>
        public ModeInfo WorkingBooking;
        public ModeInfo GamingBooking;

        public BookingInfo(bool _isBookingSetting,string _switchMode, int _startTime,int _endTime)
        {
            // Fields are written directly, so construction raises no events. Nothing checks that
            // the start time comes before the end time.
            isSetBooking = _isBookingSetting;
            switchMode = _switchMode;
            startTime = _startTime;
            endTime = _endTime;
            WorkingBooking = new ModeInfo();
            GamingBooking = new ModeInfo();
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

    /// <summary>
    /// Plain pair of integer fields that default to 0. Changes to them are not reported to any
    /// view.
    /// </summary>
    public class ModeInfo
    {

        public int start;
        public int end;

        public ModeInfo()
        {
            
        }
    }

}
