/*
 * Checks that Class_Support_Cfg.Load sorts a file's records into the Motherboard, Graphics and
 * GraphicsNumber lists by section. Lines starting with ";" and blank lines are dropped. Load
 * returns false for a missing file and for files whose headers are missing or out of order, and
 * after such a failure List_Graphics is empty.
 */
extern alias GamingAPP;
using System.Collections.Generic;
using System.IO;
using GamingAPP::Gaming_APP;
using Xunit;

namespace GamingSuite.Tests.GamingAPP
{
    public class SupportCfgTests
    {
        [Fact]
        public void Board_and_card_records_are_read_by_section_without_comments()
        {
            string path = Path.GetTempFileName();
            File.WriteAllLines(path, new[]
            {
                "; boards and cards",
                "[Motherboard]",
                "X570 TEST|1|45|1",
                "",
                "[Graphics]",
                "10DE|1B80|3362|1462|GTX 1080|100|0|-1|X|0",
                "10DE|1B81|3362|1462|GTX 1070 ; retired|100|0|-1|X|0",
                "[GraphicsNumber]",
                "10DE|1B80|3362|1462|86.04|GTX 1080|100|0|-1|X|0",
            });
            try
            {
                var cfg = new Class_Support_Cfg();
                Assert.True(cfg.Load(path));
                Assert.Equal(new List<string> { "X570 TEST|1|45|1" }, cfg.List_Motherboard);
                // The 1B81 record is dropped as a whole because it contains ";", rather than cut
                // at the ";".
                Assert.Equal(new List<string> { "10DE|1B80|3362|1462|GTX 1080|100|0|-1|X|0" }, cfg.List_Graphics);
                Assert.Equal(new List<string> { "10DE|1B80|3362|1462|86.04|GTX 1080|100|0|-1|X|0" }, cfg.List_GraphicsNumber);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void A_missing_file_or_misplaced_headers_give_no_records()
        {
            string path = Path.GetTempFileName();
            try
            {
                // Graphics comes before Motherboard here, so Load fails and no records are kept,
                // even though "A|B" sits under a Graphics header.
                File.WriteAllLines(path, new[] { "[Graphics]", "A|B", "[Motherboard]", "[GraphicsNumber]" });
                var cfg = new Class_Support_Cfg();
                Assert.False(cfg.Load(path));
                Assert.Empty(cfg.List_Graphics);

                // With no GraphicsNumber header, Load fails as well.
                File.WriteAllLines(path, new[] { "[Motherboard]", "[Graphics]", "A|B" });
                Assert.False(cfg.Load(path));
                Assert.False(cfg.Load(path + ".missing"));
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
