/*
 * Reads fan curves from FanCurve.xml in the settings folder into FanControl's per-mode CPU and
 * system lists, converting raw fan values to percentages. The root Fan element has one child per
 * mode, each with cpuTmp, sysTmp, cpuFan and sysFan lists whose children pair up by position.
 * ModeList collects the child names plus a trailing Custom entry.
 */
using OxyPlot;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace GamingCenter.CtrlDragonFan.Fan
{
    class FanCurveData
    {
        private static string filePath = AppSetting.SettingFolder + "\\FanCurve.xml";

        public static List<string> ModeList = new List<string>();

        /// <summary>
        /// Returns false without changing any state when the file is missing or is not well-formed
        /// XML; other exceptions, such as a non-numeric value or a missing Fan root, reach the
        /// caller. WriteFanCurve only reads nodes, so the save rewrites the same nodes.
        /// </summary>
        public static bool LoadData()
        {
            if (!File.Exists(filePath))
            {
                return false;
            }

            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(filePath);
                //root节点 <Fan> 
                XmlNode Root = doc.SelectSingleNode("Fan");

                WriteFanCurve(Root);
                doc.Save(filePath);
            }
            catch (XmlException)
            {
                return false;
            }
            return true;
        }

        private static void WriteFanCurve(XmlNode Root)
        {
            // Clearing first keeps repeated loads from duplicating names; every child is listed,
            // but only Extreme, Gaming, Standard and Silent fill lists. For example, children
            // Gaming and Silent give Gaming, Silent, Custom. Each mode node needs a cpuTmp child.
            ModeList.Clear();
            foreach (XmlNode chNode in Root.ChildNodes)
            {
                XmlNode cpuTmp = chNode.SelectSingleNode("cpuTmp");
                XmlNode sysTmp = chNode.SelectSingleNode("sysTmp");
                XmlNode cpuFan = chNode.SelectSingleNode("cpuFan");
                XmlNode sysFan = chNode.SelectSingleNode("sysFan");
                ModeList.Add(chNode.Name);

                // This loop runs once per cpuTmp entry, rebuilding the same curves each time; the
                // mode name was listed once above.
                for (int i = 0; i < cpuTmp.ChildNodes.Count; i++)
                {
                    cpuTmp = chNode.SelectSingleNode("cpuTmp");
                    sysTmp = chNode.SelectSingleNode("sysTmp");
                    cpuFan = chNode.SelectSingleNode("cpuFan");
                    sysFan = chNode.SelectSingleNode("sysFan");

                    switch (chNode.Name)
                    {
                        case "Extreme":
                            {
                                FanControl.ExtremeCPUData = GetFanCurveData(cpuTmp, cpuFan, chNode);
                                FanControl.ExtremeSystemData = GetFanCurveData(sysTmp, sysFan, chNode);
                                break;
                            }
                        case "Gaming":
                            {
                                FanControl.GamingCPUData = GetFanCurveData(cpuTmp, cpuFan, chNode);
                                FanControl.GamingSystemData = GetFanCurveData(sysTmp, sysFan, chNode);
                                break;
                            }
                        case "Standard":
                            {
                                FanControl.StandardCPUData = GetFanCurveData(cpuTmp, cpuFan, chNode);
                                FanControl.StandardSystemData = GetFanCurveData(sysTmp, sysFan, chNode);
                                break;
                            }
                        case "Silent":
                            {
                                FanControl.SilentCPUData = GetFanCurveData(cpuTmp, cpuFan, chNode);
                                FanControl.SilentSystemData = GetFanCurveData(sysTmp, sysFan, chNode);
                                break;
                            }
                    }
                }
            }
            ModeList.Add("Custom");
        }

        private static List<DataPoint> GetFanCurveData(XmlNode tmp, XmlNode fan, XmlNode Mode)
        {
            List<DataPoint> data = new List<DataPoint>();

            // Each temperature entry pairs with the fan entry at the same index, so fan needs at
            // least as many children as tmp.
            for (int j = 0; j < tmp.ChildNodes.Count; j++)
            {
                double x = Convert.ToDouble(tmp.ChildNodes[j].InnerText);
                if(x == 0){
                    x = -0.1;   // 记录到文件，LEDbar区别0度和其他温度
                } else if (x == 100) {
                    x = 100.1;  // 记录到文件，LEDbar区别距离95度到100度之间的值是一样的
                }
                // Fan values are on a 0 to 255 scale: 128 gives 50.2, rounded to 50; anything that
                // rounds to 100, such as 254 (99.6) or 255, is held at 99.
                double y = Convert.ToDouble(fan.ChildNodes[j].InnerText)/255*100;
                if (Math.Round(y,0) == 100)
                {
                    y = 99;
                }
                data.Add(new DataPoint(x, Math.Round(y, 0)));
            }

            return data;
        }


    }

}
