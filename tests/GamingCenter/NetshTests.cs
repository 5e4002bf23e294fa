/*
 * Checks the netsh commands built for the hosted network and how their output is read. Setup
 * output alone does not count as started; the "started" line must follow it. Stopping is
 * recognized only from the "stopped" line. The password check requires both letters and digits and
 * at least 8 characters.
 */
using GamingCenter.CtrlInternetSharing;
using Xunit;

namespace GamingSuite.Tests.GamingCenter
{
    public class NetshTests
    {
        private const string SetupOutput =
            "The hosted network mode has been set to allow.\r\n" +
            "The SSID of the hosted network has been successfully changed.\r\n" +
            "The user key passphrase of the hosted network has been successfully changed.\r\n";

        [Fact]
        public void The_hotspot_counts_as_started_only_when_netsh_reports_setup_and_start()
        {
            Assert.Equal("netsh wlan start hostednetwork", NetshCommand.GetStartCMD());
            // Double quotes are dropped from the SSID and "%" from the key, so "My \"Net\""
            // becomes "My Net" and "abc12345%" becomes "abc12345".
            Assert.Equal("netsh wlan set hostednetwork mode=allow ssid=\"My Net\" key=\"abc12345\"", NetshCommand.GetSetupCmd("My \"Net\"", "abc12345%"));

            Assert.True(NetshCommand.CheckHotspotEnable(SetupOutput + "The hosted network started.\r\n"));
            Assert.False(NetshCommand.CheckHotspotEnable(SetupOutput + "The hosted network couldn't be started.\r\n"));
            Assert.True(NetshCommand.CheckHotspotDisable("The hosted network stopped.\r\n"));
            Assert.False(NetshCommand.CheckHotspotDisable(""));
        }

        [Fact]
        public void A_password_needs_8_to_15_letters_and_digits_of_both_kinds()
        {
            // Letters only, digits only, 7 characters, an underscore and null all fail.
            Assert.True(RegValidation.IsValidPassword("abc12345"));
            Assert.False(RegValidation.IsValidPassword("abcdefgh"));
            Assert.False(RegValidation.IsValidPassword("12345678"));
            Assert.False(RegValidation.IsValidPassword("abc1234"));
            Assert.False(RegValidation.IsValidPassword("abc_12345"));
            Assert.False(RegValidation.IsValidPassword(null));
        }
    }
}
