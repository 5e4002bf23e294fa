/*
 * Checks the colour ramp scenes packed into GamingCenter and the HDR table logic in AdjustHdr.
 * ExtractScene copies a scene out of the assembly's compiled resources into a temp file.
 * SceneDataProvider.ImportRampData reads that file into a RAMP, and the test then asserts that
 * each channel rises strictly and ends at 65535. The cinema test needs its calls in the order
 * written, because each HdrToTable result depends on the calls made since the last ResetIndex.
 */
using System.Collections;
using System.IO;
using System.Linq;
using System.Resources;
using GamingCenter;
using ScenaMax;
using Xunit;

namespace GamingSuite.Tests.GamingCenter
{
    public class SceneTests
    {
        /// <summary>
        /// A packaged ramp file, as the scenes read it from pack://application:,,,/CtrlScenaMax/Resource/Scene/.
        /// </summary>
        private static string ExtractScene(string name)
        {
            // GetTempFileName already creates an empty file, so when no resource entry matches,
            // the returned path names an empty file rather than a missing one.
            string path = Path.GetTempFileName();
            using (Stream resources = typeof(App).Assembly.GetManifestResourceStream("GamingCenter.g.resources"))
            using (ResourceReader reader = new ResourceReader(resources))
            {
                foreach (DictionaryEntry entry in reader)
                {
                    // WPF stores .g.resources keys as lowercase paths, so callers must pass the
                    // scene name in lowercase.
                    if ((string)entry.Key == "ctrlscenamax/resource/scene/" + name)
                    {
                        // File.Create truncates the temp file before the entry is copied in; the
                        // entry value is the resource's stream.
                        using (FileStream file = File.Create(path))
                        {
                            ((Stream)entry.Value).CopyTo(file);
                        }
                    }
                }
            }
            return path;
        }

        [Fact]
        public void Each_packaged_scene_is_a_full_rising_gamma_ramp()
        {
            foreach (string name in new[] { "lowlight", "eyecare", "gaming" })
            {
                string path = ExtractScene(name);
                try
                {
                    GdiAPIs.RAMP ramp = new GdiAPIs.RAMP(0);
                    Assert.True(SceneDataProvider.ImportRampData(ref ramp, path), name);
                    foreach (ushort[] channel in new[] { ramp.Red, ramp.Green, ramp.Blue })
                    {
                        // The last entry, index 255, must be at full scale.
                        Assert.Equal(65535, channel[255]);
                        // Zip pairs each entry with the next one, (channel[0], channel[1]),
                        // (channel[1], channel[2]) and so on, and All demands that every pair
                        // rises strictly, so even one flat step fails.
                        Assert.True(channel.Zip(channel.Skip(1), (a, b) => a < b).All(rising => rising), name);
                    }
                }
                finally
                {
                    File.Delete(path);
                }
            }
        }

        [Fact]
        public void A_short_ramp_file_is_refused()
        {
            string path = Path.GetTempFileName();
            // The file holds three lines of three comma-separated values, far short of a full
            // ramp, and ImportRampData is expected to throw rather than return false.
            File.WriteAllText(path, "0,256,512,\n0,256,512,\n0,256,512,\n");
            try
            {
                GdiAPIs.RAMP ramp = new GdiAPIs.RAMP(0);
                Assert.ThrowsAny<System.Exception>(() => SceneDataProvider.ImportRampData(ref ramp, path));
                // A file that does not exist is reported through a false return instead of an
                // exception.
                Assert.False(SceneDataProvider.ImportRampData(ref ramp, path + ".missing"));
            }
            finally
            {
                File.Delete(path);
            }
        }

        private static byte[] Frame(byte level)
        {
            // 64x64 pixels, 4 bytes each; the HDR table samples the green byte.
            return Enumerable.Repeat(level, 64 * 64 * 4).ToArray();
        }

        [Fact]
        public void Cinema_lifts_a_dark_frame_and_moves_at_most_ten_tables_a_frame()
        {
            // InitHdr followed by ResetIndex starts the table state from scratch, so state left by
            // other tests does not carry over.
            AdjustHdr.InitHdr();
            AdjustHdr.ResetIndex();

            byte[] dark = Frame(20);
            byte[] table = new byte[256];
            // A flat frame at level 20 must give a table that maps 20 above itself, which
            // brightens dark pixels.
            AdjustHdr.HdrToTable(ref dark, 64, 64, ref table);
            Assert.True(table[20] > 20);

            float[] curve = new float[256];
            // After the one dark frame, the bright frame is expected to land exactly on curve
            // table 10, with each float truncated to a byte; this is the furthest one frame may
            // move.
            AdjustHdr.GetListCurveTable(curve, 10);
            byte[] bright = Frame(240);
            AdjustHdr.HdrToTable(ref bright, 64, 64, ref table);
            Assert.Equal(curve.Select(v => (byte)v), table);

            AdjustHdr.ResetIndex();
            byte[] darkAgain = Frame(20);
            byte[] lifted = new byte[256];
            AdjustHdr.HdrToTable(ref darkAgain, 64, 64, ref lifted);
            // With a reset between the two frames, the bright frame starts from the initial
            // position instead of from where the dark frame left it, so it lifts level 20 less.
            AdjustHdr.ResetIndex();
            AdjustHdr.HdrToTable(ref bright, 64, 64, ref table);
            Assert.True(table[20] < lifted[20]);
        }
    }
}
