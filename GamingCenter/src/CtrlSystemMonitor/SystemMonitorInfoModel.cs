/*
 * Binding model for the system monitor view: four integer load values, plus throughput text and
 * its unit for wireless and for ethernet. Each setter stores the value and raises PropertyChanged
 * with the property's name, so bound elements refresh.
 */
using System.ComponentModel;

namespace GamingCenter.CtrlSystemMonitor
{
    public class SystemMonitorInfoModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Load values stay 0 until first set.
        /// </summary>
        private int curCpuLoad;
        private int curGpuLoad;
        private int curDiskLoad;
        private int curMemLoad;

        #region Binding Properties

        public int CPULoad
        {
            get { return curCpuLoad; }
            set
            {
                // Raises the change even when the value is the same, so every assignment notifies
                // listeners.
                curCpuLoad = value;
                RaisePropertyChanged("CPULoad");
            }
        }

        public int GPULoad
        {
            get { return curGpuLoad; }
            set
            {
                curGpuLoad = value;
                RaisePropertyChanged("GPULoad");
            }
        }

        public int DiskLoad
        {
            get { return curDiskLoad; }
            set
            {
                curDiskLoad = value;
                RaisePropertyChanged("DiskLoad");
            }
        }

        public int MemoryLoad
        {
            get { return curMemLoad; }
            set
            {
                curMemLoad = value;
                RaisePropertyChanged("MemoryLoad");
            }
        }

        /// <summary>
        /// Throughput is held as already formatted text and shows "0" until the first update.
        /// </summary>
        private string curWirelessInfo = "0";
        public string WirelessInfo
        {
            get { return curWirelessInfo; }
            set 
            { 
                curWirelessInfo = value;
                RaisePropertyChanged("WirelessInfo");
            }
        }

        /// <summary>
        /// The unit starts as "Bytes/sec" and is set separately from the number it goes with.
        /// </summary>
        private string curWirelessUnitInfo = "Bytes/sec";
        public string WirelessUnitInfo
        {
            get { return curWirelessUnitInfo; }
            set
            {
                curWirelessUnitInfo = value;
                RaisePropertyChanged("WirelessUnitInfo");
            }
        }

        private string curEthernetInfo = "0";
        public string EthernetInfo
        {
            get { return curEthernetInfo; }
            set
            {
                curEthernetInfo = value;
                RaisePropertyChanged("EthernetInfo");
            }
        }

        private string curEthernetUnitInfo = "Bytes/sec";
        public string EthernetUnitInfo
        {
            get { return curEthernetUnitInfo; }
            set
            {
                curEthernetUnitInfo = value;
                RaisePropertyChanged("EthernetUnitInfo");
            }
        }
        #endregion

        #region implement INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        private void RaisePropertyChanged(string propertyName)
        {
            // The name passed must match the property exactly, or the binding will not refresh.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
