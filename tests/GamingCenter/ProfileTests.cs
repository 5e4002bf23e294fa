/*
 * Builds a small installed-program registry and the GamingProfile XML files, then checks how
 * ModeFeatures turns them into game profiles and saves them back. A supported game becomes a
 * profile only if an install entry without SystemComponent names it. The game dictionaries are
 * static, so they are cleared before and after each test and again before any reload. The language
 * dictionary is filled with each resource name as its own text, so mode names can be compared as
 * plain strings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using GamingCenter;
using GamingCenter.CtrlDaulMonitor;
using GamingCenter.CtrlEZSWAP.Features.GameList;
using GamingCenter.CtrlEZSWAP.Info;
using GamingCenter.MultiLanguage;
using Microsoft.Win32;
using Xunit;

namespace GamingSuite.Tests.GamingCenter
{
    public class ProfileTests : IDisposable
    {
        /// <summary>
        /// The constructor deletes and recreates this key, so only the two entries it adds exist
        /// during a test.
        /// </summary>
        private const string UninstallKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\UnInstall";
        /// <summary>
        /// Computed once for the class, so on Linux the links are made once per run.
        /// </summary>
        private static readonly string Supports = ProfileFile("Supports.xml");
        private static readonly string GamingProfile = ProfileFile("GamingProfile.xml");
        private static readonly string CustomGameList = ProfileFile("CustomGameList.xml");

        [DllImport("libc")]
        private static extern int symlink(string target, string linkPath);

        /// <summary>
        /// The path of a file in the program's GamingProfile folder. On Linux the program's "\"
        /// paths are plain file names, while XmlDocument.Load reads them as URIs with "/": the "\"
        /// name is linked to the "/" path, so both reach one file (a link to a missing file counts as
        /// a file there).
        /// </summary>
        private static string ProfileFile(string name)
        {
            string path = AppSetting.APPFolder + "\\GamingProfile\\" + name;
            // On Windows the "\" path is used as it is.
            if (Path.DirectorySeparatorChar == '\\')
            {
                return path;
            }
            string real = path.Replace('\\', '/');
            Directory.CreateDirectory(Path.GetDirectoryName(real));
            // The directory must exist for the "/" path. symlink's result is not checked, so a
            // link that already exists is left in place.
            symlink(real, path);
            return real;
        }

        public ProfileTests()
        {
            // The language dictionary is a WPF resource, which Mono cannot load: each string is
            // cached as its own key instead, so every localized mode name is distinct.
            Dictionary<string, string> strings = (Dictionary<string, string>)typeof(LanguageProvider)
                .GetField("LangDictionary", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            foreach (string name in Enum.GetNames(typeof(LanguageProvider.ResourceType)))
            {
                // Each ResourceType name maps to itself.
                strings[name] = name;
            }

            Registry.LocalMachine.DeleteSubKeyTree(UninstallKey, false);
            // The racer entry's DisplayName "Sample Racer Deluxe" only starts with the supported
            // name, and the test expects it to match.
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(UninstallKey + @"\racer"))
            {
                key.SetValue("DisplayName", "Sample Racer Deluxe");
            }
            // This entry carries SystemComponent 1, which keeps Sample Shooter out of the game
            // list.
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(UninstallKey + @"\update"))
            {
                key.SetValue("DisplayName", "Sample Shooter");
                key.SetValue("SystemComponent", 1);
            }
            // Lists three games: racer has a visible install entry, shooter has a hidden one, and
            // chess has none.
            File.WriteAllText(Supports,
                "<GameList><Game Name=\"Sample Racer\" ExecuteFileName=\"racer\"/>" +
                "<Game Name=\"Sample Shooter\" ExecuteFileName=\"shooter\"/>" +
                "<Game Name=\"Sample Chess\" ExecuteFileName=\"chess\"/></GameList>");
            // With no profile file and an empty custom list, each test starts from ModeFeatures'
            // defaults.
            File.Delete(GamingProfile);
            File.WriteAllText(CustomGameList, "<GameList/>");
            ClearGameLists();
        }

        public void Dispose()
        {
            Registry.LocalMachine.DeleteSubKeyTree(UninstallKey, false);
            File.Delete(Supports);
            File.Delete(GamingProfile);
            File.Delete(CustomGameList);
            ClearGameLists();
        }

        /// <summary>
        /// The game lists are static and filled once per program run.
        /// </summary>
        private static void ClearGameLists()
        {
            Support.GameDictionary.Clear();
            Support.CustomGameDictionary.Clear();
            Support.CustomGamePathDictionary.Clear();
            // AddSeparator is static as well, and a separator item appears between supported and
            // custom games after a reload.
            Support.AddSeparator = false;
        }

        [Fact]
        public void Only_installed_visible_programs_named_in_Supports_xml_become_game_profiles()
        {
            ModeFeatures features = new ModeFeatures();

            // Constructing ModeFeatures is enough to fill GameDictionary, keyed by executable name
            // and holding the supported game's name.
            Assert.Equal(new[] { "racer" }, Support.GameDictionary.Keys.ToArray());
            Assert.Equal("Sample Racer", Support.GameDictionary["racer"]);
            Assert.Equal(new[] { "Sample Racer" }, features.LoadGamingProfile().Select(p => p.SettingInfo.ModeName).ToArray());
        }

        [Fact]
        public void Profiles_custom_games_and_the_last_used_profile_are_saved_and_loaded()
        {
            string gamePath = Path.GetTempFileName();
            try
            {
                ModeFeatures features = new ModeFeatures();
                var list = features.LoadGamingProfile();
                // With no saved profile, the current profile is the working profile object itself.
                Assert.Same(features.WorkingProfile, features.CurrentGProfile);

                // SaveCustomProfile records the game under its executable name and path; the test
                // adds the matching profile item to the list itself.
                features.SaveCustomProfile("My Game", gamePath, "mygame", list);
                list.Add(features.CreateCustomProfile("My Game"));
                GamingProfileInfo racer = list.First(p => p.SettingInfo.ModeName == "Sample Racer");
                racer.IsOpenMode = true;
                racer.SettingInfo.Scene = ModeFeatures.ScenaMaxCinemaMode;
                racer.SettingInfo.Volume = 35;
                racer.SettingInfo.LEDMode = ModeFeatures.LEDBreathingMode;
                features.WorkingProfile.SettingInfo.VolumeMute = true;
                features.CurrentGProfile = racer;
                // The static mode and CurrentGProfile are both set to the racer profile before
                // saving, and the reload expects racer as current.
                ModeFeatures.mode = racer.SettingInfo.ModeName;
                features.SelectedMode = "Gaming";
                features.SaveGamingProfile(list);

                // Without clearing, the reload would see the games still held in memory instead of
                // reading them from the files.
                ClearGameLists();
                ModeFeatures loaded = new ModeFeatures();
                var reloaded = loaded.LoadGamingProfile();

                // Supported games come first, then the separator, then custom games, so the
                // separator is at index 1 and My Game at 2.
                Assert.Equal(new[] { "Sample Racer", "Separator", "My Game" }, reloaded.Select(p => p.SettingInfo.ModeName).ToArray());
                Assert.True(reloaded[1].IsSeparator);
                Assert.Equal("Gaming", loaded.SelectedMode);
                Assert.True(loaded.WorkingProfile.SettingInfo.VolumeMute);
                GamingProfileInfo current = loaded.CurrentGProfile;
                Assert.Equal("Sample Racer", current.SettingInfo.ModeName);
                Assert.True(current.IsOpenMode);
                Assert.Equal(ModeFeatures.ScenaMaxCinemaMode, current.SettingInfo.Scene);
                Assert.Equal(35, current.SettingInfo.Volume);
                Assert.Equal(ModeFeatures.LEDBreathingMode, current.SettingInfo.LEDMode);
                Assert.True(reloaded[2].IsCustomProfile);
            }
            finally
            {
                File.Delete(gamePath);
            }
        }

        [Fact]
        public void An_unreadable_profile_file_is_replaced_by_the_default_one()
        {
            // The truncated XML does not load, so a default file containing WorkingMode is written
            // in its place and the working profile becomes current.
            File.WriteAllText(GamingProfile, "<GamingProfile><ModeList>");
            ModeFeatures features = new ModeFeatures();

            features.LoadGamingProfile();

            Assert.Same(features.WorkingProfile, features.CurrentGProfile);
            Assert.Contains("WorkingMode", File.ReadAllText(GamingProfile));
        }

        [Fact]
        public void A_saved_setting_that_does_not_parse_is_replaced_and_the_profiles_load()
        {
            // "maybe" is not a boolean, yet loading still yields the installed supported game.
            File.WriteAllText(GamingProfile, "<GamingProfile><SettingInfo><Setting Name=\"IsModeOn\" Value=\"maybe\"/></SettingInfo></GamingProfile>");
            ModeFeatures features = new ModeFeatures();

            Assert.Equal(new[] { "Sample Racer" }, features.LoadGamingProfile().Select(p => p.SettingInfo.ModeName).ToArray());
        }

        [Fact]
        public void A_custom_game_that_is_also_an_installed_supported_game_keeps_its_custom_name()
        {
            string gamePath = Path.GetTempFileName();
            try
            {
                // The custom list renames racer to "My Racer", with FilePath pointing at an
                // existing temp file.
                File.WriteAllText(CustomGameList, "<GameList><Game Name=\"My Racer\" ExecuteFileName=\"racer\" FilePath=\"" + gamePath + "\"/></GameList>");
                new ModeFeatures();

                // The custom name replaces the supported name in GameDictionary and also appears
                // in CustomGameDictionary.
                Assert.Equal("My Racer", Support.GameDictionary["racer"]);
                Assert.Equal("My Racer", Support.CustomGameDictionary["racer"]);
            }
            finally
            {
                File.Delete(gamePath);
            }
        }
    }
}
