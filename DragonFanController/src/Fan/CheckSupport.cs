/*
 * Decides machine support by matching registry values against built-in lists: the model name
 * against FanCurveData entries and the CPU name against CPUData.
 */
using System;

namespace DragonFanController.Fan
{
    public class CheckSupport
    {
        public static bool isSupportModel()
        {
            bool result = false;
            string _model = Utility.RegistryUtil.GetModelName();
            // An empty name from a missing registry value matches no entry, so the result is
            // false; the same holds for the CPU check.
            foreach (FanCurveInfo InfoStr in FanCurveData.CurveDataList)
            {
                if (InfoStr.model.Equals(_model))
                {
                    return true;
                }
            }
            return result;
        }
        public static bool isSupportCPUOC()
        {
            bool result = false;
            string _cpu = Utility.RegistryUtil.GetCpuName();
            foreach (string InfoStr in CPUData.CPUDataList)
            {
                if (InfoStr.Equals(_cpu))
                {
                    return true;
                }
            }
            return result;
        }
    }
}
