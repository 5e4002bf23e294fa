/*
 * CtrlFactory turns a ControlInfo.ControlType into a new UserControl, either the main page or an
 * introduction page, and returns null for types it does not map. CtrlInfoProvider builds the
 * bindable list of ControlInfoModel buttons from DefaultTypeList. It drops types whose hardware or
 * model check fails, pre-checks DefaultType and collapses entries that should stay hidden.
 * ControlInfo.Init runs before the first build, because names and images come from ControlInfo.
 * Update_UI_VRDevice clears and rebuilds the list, which changes the dual-monitor entry and skips
 * ScenaMax while a VR device is enabled.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using GamingCenter.Control;
using GamingCenter.Utility.Control;
using GamingCenter.CtrlInternetSharing.Control;
using GamingCenter.ScenaMax.Control;
using GamingCenter.CtrlDaulMonitor.Control;
using GamingCenter.CtrlDragonFan.Control;
using GamingCenter.CtrlVGA_OC.Control;
using GamingCenter.CtrlSWOverClocking.Control;

namespace GamingCenter
{
    class CtrlFactory
    {
        /// <summary>
        /// Builds a fresh control for each call. InternetSharing and ScenaMax need Init() before
        /// they are returned, while the rest are only constructed. Any type without a case falls
        /// through to null, which callers must handle.
        /// </summary>
        static public UserControl newInstance(ControlInfo.ControlType type)
        {
            switch (type)
            {
                case ControlInfo.ControlType.WMIHookFn:
                    {
                        return new FnSettingControl();
                    }
                case ControlInfo.ControlType.Utility:
                    {
                        return new UtilityControl();
                    }                 
                case ControlInfo.ControlType.SystemMonitor:
                    {
                        return new SystemMonitorControl();
                    }
                case ControlInfo.ControlType.InternetSharing:
                    {
                        var control = new InternetSharingControl();
                        control.Init();
                        return control;
                    }
                case ControlInfo.ControlType.ScenaMax:
                    {
                        var control = new ScenaMaxControl();
                        control.Init();
                        return control;
                    }
                case ControlInfo.ControlType.DaulMonitor:
                    {
                        return new DaulMonitorControl();
                    }
				
				case ControlInfo.ControlType.DragonFan:
                    {
						return new DragonFan();
                    }

                case ControlInfo.ControlType.VGA_OC:
                    {
                        return new VGA_OCControl();
                    }
                case ControlInfo.ControlType.LEDBar:
                    {
                        // LEDUtil.IsSupport picks the direct control; otherwise the MCU variant is
                        // returned without checking IsSupportMCU here. The list building omits
                        // LEDBar when neither kind is supported.
                        if (LEDBarLibrary.LEDUtil.IsSupport())
                        {
                            return new LEDBarControl();
                        }
                        else
                        {
                            return new GamingCenter.CtrlLEDBar.Control.LEDBarControl_MCU();
                        }
                    }

                case ControlInfo.ControlType.SWOC:
                    {
                        return new SWOverClockingControl();
                    }
            }
            return null;
        }


        /// <summary>
        /// Introduction pages exist only for ScenaMax, LEDBar and DaulMonitor. Every other type
        /// returns null.
        /// </summary>
        static public UserControl newIntroCtrl(ControlInfo.ControlType type)
        {
            switch (type)
            {
                case ControlInfo.ControlType.ScenaMax:
                    {
                        return new GamingCenter.CtrlIntroduction.Control.ScenaMaxIntro();
                    }
                case ControlInfo.ControlType.LEDBar:
                    {
                        return new GamingCenter.CtrlIntroduction.Control.MysticLightIntro();
                    }
                case ControlInfo.ControlType.DaulMonitor:
                    {
                        return new GamingCenter.CtrlIntroduction.Control.EZProfileIntro();
                    }
            }

            return null;
        }
    }
    public class CtrlInfoProvider:INotifyPropertyChanged
    {
        /// <summary>
        /// Fixes which buttons can appear and in what order. DragonFan, InternetSharing and Utility
        /// are not listed, so list building never reaches their support checks or adds them.
        /// </summary>
        static readonly List<ControlInfo.ControlType> DefaultTypeList = new List<ControlInfo.ControlType>()
        {
            ControlInfo.ControlType.SWOC,
            ControlInfo.ControlType.DaulMonitor,
            ControlInfo.ControlType.VGA_OC,
            ControlInfo.ControlType.ScenaMax,
            ControlInfo.ControlType.LEDBar,
            ControlInfo.ControlType.WMIHookFn,
            ControlInfo.ControlType.SystemMonitor,
        };

        /// <summary>
        /// The one type whose button starts checked.
        /// </summary>
        public static readonly ControlInfo.ControlType DefaultType = ControlInfo.ControlType.DaulMonitor;  
      
        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propName)
        {
            // Invokes the event field directly, without a local copy.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
    
        }
        #endregion    

        /// <summary>
        /// The setter is private, and the shown code only changes the collection in place with Add
        /// and Clear. Views therefore follow it through collection-change events rather than this
        /// property notification.
        /// </summary>
        public ObservableCollection<ControlInfoModel> ControlInfoList
        {
            get { return controlInfoList; }
            private set
            {
                controlInfoList = value;
                OnPropertyChanged("ControlInfoList");
            }
        }
        ObservableCollection<ControlInfoModel> controlInfoList = new ObservableCollection<ControlInfoModel>();

        public CtrlInfoProvider()
        {
            Init();
        }

        /// <summary>
        /// ControlInfo.Init must run first, because the list building reads names and image paths
        /// from ControlInfo.
        /// </summary>
        private void Init()
        {
            ControlInfo.Init();
            UpdateDefaultControlList();
        }

        /// <summary>
        /// Returns false only when a type's own support check fails. Types without a case, such as
        /// ScenaMax, WMIHookFn and SystemMonitor, count as supported.
        /// </summary>
        private bool checkFunctionSupport(ControlInfo.ControlType type)
        {
            switch (type)
            {
                case ControlInfo.ControlType.DragonFan://屏蔽DragonFan

                    if (!GamingCenter.CtrlDragonFan.Resource.Helper.CheckSupport.IsSuppout(GamingCenter.AppSetting.CurrentModeName))
                    {
                        return false;
                    }
                    break;

                case ControlInfo.ControlType.VGA_OC:
                    {
                        if (!GamingCenter.CtrlVGA_OC.Helper.CheckSupport.CheckAppExist())
                        {
                            return false;
                        }
                    }
                    break;

                case ControlInfo.ControlType.InternetSharing://屏蔽InternetSharing
                    {
                        if (GamingCenter.CtrlInternetSharing.Resource.Helper.CheckSupport.IsNotSupport(GamingCenter.AppSetting.CurrentModeName))
                        {
                            return false;
                        }
                    }
                    break;

                case ControlInfo.ControlType.LEDBar:
                    {
                        // LEDBar is dropped only when both direct support and MCU support are
                        // missing.
                        if (!LEDBarLibrary.LEDUtil.IsSupport() &&
                            !LEDBarLibrary.LEDUtil.IsSupportMCU())
                        {
                            return false;
                        }
                    }
                    break;

                case ControlInfo.ControlType.SWOC:
                    {
                        if (!DragonFanController.DragonFanConfig.CheckHaveOCButtonModel(GamingCenter.AppSetting.CurrentModeName))
                        {
                            return false;
                        }
                    }
                    break;
            }
            
            return true;
        }

        private bool IsDefault(ControlInfo.ControlType ctrlType)
        {
            if (ctrlType == DefaultType)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Only WMIHookFn can be hidden, depending on the current model. Unlike a failed support
        /// check, a hidden entry is still added to the list, just with Visibility.Collapsed.
        /// </summary>
        private bool IsVisable(ControlInfo.ControlType type)
        {
            switch (type)
            {
                case ControlInfo.ControlType.WMIHookFn:
                    {
                        if (CtrlDeviceSetting.Resource.Helper.Utility.CheckNotSupport(AppSetting.CurrentModeName))
                        {
                            return false;
                        }
                    }
                    break;
            }
            return true;            
        }

        /// <summary>
        /// Appends without clearing, so it assumes an empty list and runs only from Init. With a VR
        /// device enabled, the DaulMonitor entry takes the VR image and text instead of its own.
        /// </summary>
        private void UpdateDefaultControlList()
        {
            foreach (var controlType in DefaultTypeList)
            {
                if (checkFunctionSupport(controlType))
                {
                    string ctrlImagePath = string.Empty;
                    string ctrlname = string.Empty;
                    // The VR setting is read again for every type in the loop.
                    if (LEDBarLibrary.LEDBarSetting.GetVRDeviceEnable() &&
                        controlType == ControlInfo.ControlType.DaulMonitor)
                    {
                        ctrlImagePath = ControlInfo.VRImagePath;
                        ctrlname = ControlInfo.VRText;
                    }
                    else
                    {
                        ctrlImagePath = ControlInfo.GetControlImagePath(controlType);
                        ctrlname = ControlInfo.GetName(controlType);
                    }

                    ControlInfoModel control = new ControlInfoModel(ctrlname, controlType, ctrlImagePath);
                    if (IsDefault(controlType))
                    {
                        control.IsChecked = true;
                    }

                    if (!IsVisable(controlType))
                    {
                        control.Visibility = Visibility.Collapsed;
                    }
                    ControlInfoList.Add(control);
                }
            }
        }

        /// <summary>
        /// Same as UpdateDefaultControlList, except ScenaMax is left out while a VR device is
        /// enabled. It also appends, so Update_UI_VRDevice clears the list before calling it.
        /// </summary>
        private void UpdateControlList()
        {
            foreach (var controlType in DefaultTypeList)
            {
                if (checkFunctionSupport(controlType))
                {
                    string ctrlImagePath = string.Empty;
                    string ctrlname = string.Empty;
                    if (LEDBarLibrary.LEDBarSetting.GetVRDeviceEnable() &&
                        controlType == ControlInfo.ControlType.DaulMonitor)
                    {
                        ctrlImagePath = ControlInfo.VRImagePath;
                        ctrlname = ControlInfo.VRText;
                    }
                    else if (LEDBarLibrary.LEDBarSetting.GetVRDeviceEnable() &&
                        controlType == ControlInfo.ControlType.ScenaMax)
                    {
                        // Skips to the next type, so no ScenaMax entry is created at all.
                        continue;
                    }
                    else
                    {
                        ctrlImagePath = ControlInfo.GetControlImagePath(controlType);
                        ctrlname = ControlInfo.GetName(controlType);
                    }

                    ControlInfoModel control = new ControlInfoModel(ctrlname, controlType, ctrlImagePath);
                    if (IsDefault(controlType))
                    {
                        control.IsChecked = true;
                    }

                    if (!IsVisable(controlType))
                    {
                        control.Visibility = Visibility.Collapsed;
                    }
                    ControlInfoList.Add(control);
                }
            }
        }

        /// <summary>
        /// Updates every entry of the given type. If no entry of that type exists, for example
        /// because it failed its support check, nothing changes.
        /// </summary>
        public void ChangeControlButtonInfo(ControlInfo.ControlType btnType, string iconPath, string btnName)
        {
            foreach (ControlInfoModel ctrlInfo in ControlInfoList)
            {
                if (ctrlInfo.Type == btnType)
                {
                    ctrlInfo.ControlImage = iconPath;
                    ctrlInfo.Name = btnName;
                }
            }          
        }
      
        public void Update_UI_VRDevice()
        {
            // Clear raises a reset, so bound views drop all buttons before the rebuild. Any
            // changed checked state or button info is lost, and the rebuilt entries start from the
            // defaults again.
            ControlInfoList.Clear();
            UpdateControlList();
        }
    }
}
