/*
 * Builds one user control for each type in the provider's control list, keeps them keyed by type,
 * and routes selection, device-setting updates, session changes and shutdown to them. The
 * constructor runs Init, which fills the dictionary through the factory, copies it into a list and
 * hands that list to CtrlHelper. SelectControl remembers the last selected type so the previous
 * control is unselected before the new one is selected. Lookups, closes and notifications swallow
 * exceptions, and a type with no control is a no-op.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Windows;
using System.Windows.Controls;

using GamingCenter.Control;
using GamingCenter.Interface;

namespace GamingCenter
{
    public class CtrlContext
    {
        public CtrlInfoProvider CtrlInfoProvider { get; private set; }

        /// <summary>
        /// Holds at most one control per type; AddControl keeps the first control added for a type
        /// and ignores null controls and later duplicates.
        /// </summary>
        private Dictionary<ControlInfo.ControlType, UserControl> ControlDictionary = new Dictionary<ControlInfo.ControlType, UserControl>();

        /// <summary>
        /// Filled once from the dictionary by DictionaryToList, in the dictionary's enumeration
        /// order, and passed to CtrlHelper.
        /// </summary>
        private List<UserControl> ControlList = new List<UserControl>();

        /// <summary>
        /// Starts as the provider's default type, so the first SelectControl call unselects the
        /// default control if one exists.
        /// </summary>
        private ControlInfo.ControlType LastSelectedCtrlType = CtrlInfoProvider.DefaultType;

        public CtrlContext()
        {
            CtrlInfoProvider = new CtrlInfoProvider();

            Init();
        }

        #region Public
        /// <summary>
        /// Returns null for a type that has no control, for example one whose factory call produced
        /// null.
        /// </summary>
        public UserControl GetControl(ControlInfo.ControlType type)
        {
            try
            {
                if (ControlDictionary.ContainsKey(type))
                {
                    return ControlDictionary[type];
                }
            }
            catch (Exception)
            {
                
            }

            return null;
        }

        /// <summary>
        /// Converts the text with ControlInfo.ToControlType and then looks it up like the typed
        /// overload; text that maps to a type without a control gives null.
        /// </summary>
        public UserControl GetControl(String ctrlTypeText)
        {
            ControlInfo.ControlType type = ControlInfo.ToControlType(ctrlTypeText);
            try
            {
                if (ControlDictionary.ContainsKey(type))
                {
                    return ControlDictionary[type];
                }
            }
            catch (Exception)
            {

            }

            return null;
        }

        public void SelectControl(string selectedCtrlText)
        {
            // If the name has no control, or its control does not implement IControl, neither the
            // selection nor LastSelectedCtrlType changes.
            IControl targetCtrl = GetControl(selectedCtrlText) as IControl;

            if (targetCtrl == null)
            {
                return;
            }

            // The previous control is found by name through ControlInfo.GetName, so the stored
            // type goes through its text form and back.
            if (LastSelectedCtrlType != ControlInfo.ControlType.NONE)
            {
                IControl lastCtrl = GetControl(ControlInfo.GetName(LastSelectedCtrlType)) as IControl;

                if (lastCtrl != null)
                {
                    lastCtrl.Unselect();
                }
            }
            // Selecting the control that is already selected runs Unselect and then Select on that
            // same control.
            targetCtrl.Select();

            LastSelectedCtrlType = ControlInfo.ToControlType(selectedCtrlText);

        }

        /// <summary>
        /// Passes the pair to the WMIHookFn control. If that control is missing, the call on null
        /// throws; if it is of another type, the cast throws; either way the exception is dropped.
        /// </summary>
        public void UpdateDevSetting(IntPtr type, int value)
        {
            try
            {
                ((FnSettingControl)GetControl(ControlInfo.ControlType.WMIHookFn)).Update(type, value);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Walks the provider's list, so only listed types whose control implements
        /// INotifySessionChanged are notified.
        /// </summary>
        public void SessionChanged(bool isConnected)
        {
            foreach (ControlInfoModel info in CtrlInfoProvider.ControlInfoList)
            {
                NotifySessionChanged(info.Type, isConnected);
            }
        }

        /// <summary>
        /// Each listed type is closed once; types without a control, or whose control does not
        /// implement IControl, are skipped.
        /// </summary>
        public void Close()
        {
            foreach (ControlInfoModel info in CtrlInfoProvider.ControlInfoList)
            {
                ControlInfo.ControlType type = info.Type;

                CloseControl(type);
            }
        }
        #endregion

        /// <summary>
        /// Static, so the default type can be read before any CtrlContext exists.
        /// </summary>
        public static ControlInfo.ControlType GetDefaultControlType()
        {
            return CtrlInfoProvider.DefaultType;
        }

        #region Private
        private void Init()
        {
            foreach (ControlInfoModel info in CtrlInfoProvider.ControlInfoList)
            {
                ControlInfo.ControlType type = info.Type;

                AddControl(type, CtrlFactory.newInstance(type));
            }

            // Runs after the loop so the one-time copy holds every control; CtrlHelper receives
            // this list, not the dictionary.
            DictionaryToList();
            CtrlHelper.Init(ControlList);
        }

        private void DictionaryToList()
        {
            foreach (KeyValuePair<ControlInfo.ControlType, UserControl> variable in ControlDictionary)
            {
                ControlList.Add(variable.Value);
            }
        }

        private void AddControl(ControlInfo.ControlType type, UserControl control)
        {
            if (control == null)
            {
                return;
            }

            try
            {
                // If a type is listed twice, the first control is kept and the second instance is
                // not stored.
                if (!ControlDictionary.ContainsKey(type))
                {
                    ControlDictionary.Add(type, control);
                }
            }
            catch (Exception)
            {
                
            }
        }

        private void CloseControl(ControlInfo.ControlType type)
        {
            try
            {
                if (ControlDictionary.ContainsKey(type))
                {
                    IControl control = ControlDictionary[type] as IControl;

                    if (control != null)
                    {
                        control.Close();
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        private void NotifySessionChanged(ControlInfo.ControlType type, bool isConnected)
        {
            try
            {
                if (ControlDictionary.ContainsKey(type))
                {
                    // Controls that do not implement INotifySessionChanged are skipped without
                    // error.
                    INotifySessionChanged control = ControlDictionary[type] as INotifySessionChanged;

                    if (control != null)
                    {
                        control.SessionChanged(isConnected);
                    }
                }
            }
            catch (Exception)
            {
                
            }
        }
        #endregion
    }
}
