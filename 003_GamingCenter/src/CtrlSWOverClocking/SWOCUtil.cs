using System;
using System.Threading;
using GamingCenter.Helper;
using GamingCenter.BLL.IVBModule;

namespace GamingCenter.CtrlSWOverClocking
{
    class SWOCUtil
    {
        private bool Runable = true;
        public bool ButtonEnabled = true;

        public void SetButtonDisable()
        {
           
            ButtonEnabled = false;
        }

        public void SetButtonEnable()
        {
           
            ButtonEnabled = true;
        }

        public bool GetButtonStatus()
        {
            return ButtonEnabled;
        }

        public void ApplyOCSetting(bool ocEnable)
        {
            CtrlHelper.ApplyOCSetting(ocEnable);
        }

        /// <summary>
        /// A missing, empty or unparsable registry value reads as off. Convert.ToBoolean accepts
        /// only "True" or "False" (any case, surrounding spaces ignored). Anything else throws and
        /// is swallowed here.
        /// </summary>
        public bool GetOCStatus()
        {
            String StringValue = String.Empty;
            Boolean BoolValue = false;
            try
            {
                RegistryUtil.TryGetMachineKeyValue(RegistryUtil.WMIHookSubKeyName, RegistryUtil.OverClockingKeyValue, out StringValue);
                if (!String.IsNullOrEmpty(StringValue))
                {
                    BoolValue = Convert.ToBoolean(StringValue);
                }
            }
            catch
            {
            }
            return BoolValue;
        }

        private Thread CheckResponseThread;
    }
}
