/*
 * Holds the latest system load figures and network throughput text for data binding. Each property
 * setter stores the value and raises PropertyChanged with that property's name, so bound views
 * refresh. The four loads are integers starting at 0. Each network figure is split into a numeric
 * text and a unit text, both starting as "0" and "Bytes/sec".
 */
using System.Management;

namespace GamingCenter.CtrlSystemMonitor
{
    public class SystemMonitorInfoModel : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// The load fields start at 0, so a view bound before the first update shows zero.
        /// </summary>
        private int curCpuLoad = 0;
        private int curGpuLoad = 0;
        private int curDiskLoad = 0;
        private int curMemLoad = 0;

        /// <summary>
        /// The setter notifies even when the new value equals the old one, so every assignment
        /// triggers a view refresh.
        /// </summary>
        public int CPULoad
        {
            get
            {
                return curCpuLoad;
            }
            set
            {
                curCpuLoad = value;
                RaisePropertyChanged("CPULoad");
            }
        }
        public int GPULoad
        {
            get
            {
                return curGpuLoad;
            }
            set
            {
                curGpuLoad = value;
                RaisePropertyChanged("GPULoad");
            }
        }
        public int DiskLoad
        {
            get
            {
                return curDiskLoad;
            }
            set
            {
                curDiskLoad = value;
                RaisePropertyChanged("DiskLoad");
            }
        }
        public int MemoryLoad
        {
            get
            {
                return curMemLoad;
            }
            set
            {
                curMemLoad = value;
                RaisePropertyChanged("MemoryLoad");
            }
        }
        /// <summary>
        /// Kept as text rather than a number so a caller can supply an already formatted figure,
        /// with the unit held separately in WirelessUnitInfo.
        /// </summary>
        public string WirelessInfo
        {
            get
            {
                return curWirelessInfo;
            }
            set
            {
                curWirelessInfo = value;
                RaisePropertyChanged("WirelessInfo");
            }
        }
        /// <summary>
        /// Paired with WirelessInfo; a caller that changes the scale of the figure must update this
        /// unit too or the view will mismatch them.
        /// </summary>
        public string WirelessUnitInfo
        {
            get
            {
                return curWirelessUnitInfo;
            }
            set
            {
                curWirelessUnitInfo = value;
                RaisePropertyChanged("WirelessUnitInfo");
            }
        }
        /// <summary>
        /// Same text-plus-unit split as the wireless pair, for the wired connection.
        /// </summary>
        public string EthernetInfo
        {
            get
            {
                return curEthernetInfo;
            }
            set
            {
                curEthernetInfo = value;
                RaisePropertyChanged("EthernetInfo");
            }
        }
        public string EthernetUnitInfo
        {
            get
            {
                return curEthernetUnitInfo;
            }
            set
            {
                curEthernetUnitInfo = value;
                RaisePropertyChanged("EthernetUnitInfo");
            }
        }


        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The name string must match the public property name exactly, or bindings on that
        /// property will not refresh. The handler is read twice, so it is only called when it has
        /// subscribers at the moment of the check.
        /// </summary>
        private void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// These start as "0" with a per-second byte unit, so the view has valid text before the
        /// first measurement arrives.
        /// </summary>
        private string curWirelessInfo = "0";
        private string curWirelessUnitInfo = "Bytes/sec";
        private string curEthernetInfo = "0";
        private string curEthernetUnitInfo = "Bytes/sec";

    }
}
