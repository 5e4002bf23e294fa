/*
 * Built-in tables of supported machine models with their fan curves and of supported CPU names,
 * matched exactly by CheckSupport.
 */
using System.Collections.Generic;

namespace DragonFanController.Fan
{
    public class FanCurveData
    {
        public static List<FanCurveInfo> CurveDataList = new List<FanCurveInfo>()
        {
            new FanCurveInfo("B106",new List<int>{1,60,80},new List<int>{40,40,60})
        };
    }
    public class CPUData
    {
        public static List<string> CPUDataList = new List<string>()
        {
            "i7k",
            "i5k"
        };
    }
}
