/*
 * Checks that UtilitySetting saves a list of program paths to utilCustomSetting.xml in the
 * settings folder and loads it back, leaving out paths whose files no longer exist. Load returns
 * null when neither that file nor utilDefaultSetting.xml in the application folder is there.
 */
using System.Collections.Generic;
using System.IO;
using GamingCenter;
using GamingCenter.Utility;
using Xunit;

namespace GamingSuite.Tests.GamingCenter
{
    public class UtilityTests
    {
        [Fact]
        public void The_users_program_tiles_are_saved_and_loaded_without_vanished_files()
        {
            string kept = Path.GetTempFileName();
            string gone = Path.GetTempFileName();
            try
            {
                UtilitySetting.Save(new List<string> { kept, gone });
                Assert.Equal(new List<string> { kept, gone }, UtilitySetting.Load());

                File.Delete(gone);
                // The order is kept, and only the deleted path drops out.
                Assert.Equal(new List<string> { kept }, UtilitySetting.Load());

                UtilitySetting.Save(new List<string>());
                // A saved empty list loads as empty, not null; null comes only when no list file
                // is found.
                Assert.Empty(UtilitySetting.Load());
            }
            finally
            {
                File.Delete(kept);
                File.Delete(AppSetting.SettingFolder + "\\utilCustomSetting.xml");
            }
        }

        [Fact]
        public void Without_a_saved_or_default_list_nothing_loads()
        {
            File.Delete(AppSetting.SettingFolder + "\\utilCustomSetting.xml");
            File.Delete(AppSetting.APPFolder + "utilDefaultSetting.xml");
            Assert.Null(UtilitySetting.Load());
        }
    }
}
