/*
 * Keeps static references to the UI controls that implement the feature interfaces, and forwards
 * calls to them. Init walks the control list and stores each control in the slot of the first
 * interface it matches. The wrapper methods then call through that slot. Every wrapper checks its
 * slot for null, so a call made before Init, or with no matching control, does nothing, and each
 * getter returns a fixed fallback instead. The slots are static and shared by the whole process.
 */
using GamingCenter.Interface;
using GamingCenter.ScenaMax;
using LEDBarLibrary;
using System.Collections.Generic;
using System.Windows.Controls;

namespace GamingCenter
{
    public class CtrlHelper
    {
        /// <summary>
        /// Each slot holds at most one control. A later control of the same interface in the Init
        /// list replaces the earlier one.
        /// </summary>
        private static IScenaMax iScenaMax;
        private static IFnSettingManager iFnSettingManager;
        private static IVGA_OC iVGA_OC;
        private static ILEDBar iLEDBar;
        private static IEZWAP iEZSWAP;

        /// <summary>
        /// Can be called again. Slots are only overwritten, never cleared, so a control left out of
        /// a later list stays registered.
        /// </summary>
        public static void Init(List<UserControl> list)
        {
            foreach (var item in list)
            {
                ControlToInterface(item);
            }
        }

        private static void ControlToInterface(UserControl ctrl)
        {
            // The checks form an else-if chain in a fixed order. A control that implements both
            // IScenaMax and ILEDBar, for example, is stored only as IScenaMax. A null entry
            // matches none of the is tests and is skipped.
            if (ctrl is IScenaMax)
            {
                iScenaMax = ctrl as IScenaMax;
            }
            else if (ctrl is IFnSettingManager)
            {
                iFnSettingManager = ctrl as IFnSettingManager;
            }
            else if (ctrl is IVGA_OC)
            {
                iVGA_OC = ctrl as IVGA_OC;
            }
            else if (ctrl is ILEDBar)
            {
                iLEDBar = ctrl as ILEDBar;
            }
            else if (ctrl is IEZWAP)
            {
                iEZSWAP = ctrl as IEZWAP;
            }
        }

        public static void SetScenaMaxEffect(ScenaMaxManager.SceneSelection mode)
        {
            if (iScenaMax != null)
            {
                iScenaMax.SetVisualEffect(mode);
            }
        }

        public static void DisableScenaMaxEffect()
        {
            if (iScenaMax != null)
            {
                iScenaMax.Disable();
            }
        }

        public static void SetVolumeValue(int value)
        {
            if (iFnSettingManager != null)
            {
                iFnSettingManager.ChangeVolumeValue(value);
            }
        }

        public static void SetVolumeMute(bool isMute)
        {
            if (iFnSettingManager != null)
            {
                iFnSettingManager.ChangeVolumeMute(isMute);
            }
        }

        public static bool CheckVolumeAvailable()
        {
            if (iFnSettingManager != null)
            {
                return iFnSettingManager.CheckVolumeAvailable();
            }

            // Without a registered control the volume is reported as unavailable.
            return false;
        }

        public static bool GetVolumeMuteState()
        {
            if (iFnSettingManager != null)
            {
                return iFnSettingManager.GetVolumeMute();
            }

            return false;
        }

        public static int GetVolumeValue()
        {
            if (iFnSettingManager != null)
            {
                return iFnSettingManager.GetVolumeValue();
            }
            // Fallback volume reported when no control is registered.
            return 10;
        }

        public static void StartSoundManager()
        {
            if (iFnSettingManager != null)
            {
                iFnSettingManager.StartManager();
            }
        }

        public static void PauseSoundManager()
        {
            if (iFnSettingManager != null)
            {
                iFnSettingManager.PauseManager();
            }
        }

        public static void SetOC(string mode)
        {
            if (iVGA_OC != null)
            {
                iVGA_OC.SetOC(mode);
            }
        }

        public static void SwitchLEDBarMode(LEDBarMsg.Mode mode)
        {
            if (iLEDBar != null)
            {
                iLEDBar.SwitchLEDMode(mode);
            }
        }

        public static void ApplyOCSetting(bool ocEnable)
        {
            if (iEZSWAP != null)
            {
                iEZSWAP.ApplyOCSetting(ocEnable);
            }
        }
    }
}
