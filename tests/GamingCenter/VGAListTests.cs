/*
 * Checks CheckVGAList.parseCFG against a Support.cfg written under GamingApp in the application
 * folder. The parsed card lists are private static fields, so Listed reads them through
 * reflection. Because those lists keep their contents between calls, the second pass can show that
 * a failed parse leaves them alone. A well-formed file returns true, while a malformed file and a
 * missing file each return false.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using GamingCenter;
using GamingCenter.CtrlEZSWAP.Resource.Helper;
using Xunit;

namespace GamingSuite.Tests.GamingCenter
{
    public class VGAListTests
    {
        private static readonly string CfgPath = AppSetting.APPFolder + "\\GamingApp\\Support.cfg";

        private static List<string> Listed(string name)
        {
            // The field is static, so GetValue takes null as its instance; the cast assumes the
            // field is a List<string>.
            return (List<string>)typeof(CheckVGAList).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        }

        [Fact]
        public void Support_cfg_gives_the_card_lists_without_comments()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(CfgPath));
            // The line starting with ';' and the empty line are not list entries, and of the two
            // GraphicsNumber lines only the one without the trailing ' ; old' is expected in the
            // list, so each list holds one line.
            File.WriteAllLines(CfgPath, new[]
            {
                "; graphics cards the Gaming APP supports",
                "[Motherboard]",
                "B089",
                "[Graphics]",
                "10DE|1C20|8A37|1462|20170101|1|0|1|x|y",
                "",
                "[GraphicsNumber]",
                "1002|683D|20FE|1043|113-C1234|20170101|1|1|0|x|y ; old",
                "1002|683D|20FE|1043|113-C5678|20170101|0|1|0|x|y",
            });
            try
            {
                Assert.True(CheckVGAList.parseCFG());
                Assert.Equal(new List<string> { "10DE|1C20|8A37|1462|20170101|1|0|1|x|y" }, Listed("List_Graphics"));
                Assert.Equal(new List<string> { "1002|683D|20FE|1043|113-C5678|20170101|0|1|0|x|y" }, Listed("List_GraphicsNumber"));

                File.WriteAllLines(CfgPath, new[] { "[Graphics]", "[Motherboard]", "[GraphicsNumber]", "A" });
                Assert.False(CheckVGAList.parseCFG());
                // After the false return, Graphics still holds the entry from the first parse: a
                // failed parse keeps the earlier lists.
                Assert.Equal(new List<string> { "10DE|1C20|8A37|1462|20170101|1|0|1|x|y" }, Listed("List_Graphics"));

                File.Delete(CfgPath);
                Assert.False(CheckVGAList.parseCFG());
            }
            finally
            {
                File.Delete(CfgPath);
            }
        }
    }
}
