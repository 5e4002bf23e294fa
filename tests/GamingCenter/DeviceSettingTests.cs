/*
 * Checks that FnSettingManager accepts a feature under either its page name (FUNC_...) or its
 * device switch name. Switching the webcam sets GlobalEventSender.Device to 0 or 1, and
 * availability set under one name is read back under the other. Without an audio endpoint, the
 * volume calls return -1. Each test closes its manager at the end.
 */
using GamingCenter;
using WMIHookFnLib;
using Xunit;

namespace GamingSuite.Tests.GamingCenter
{
    public class DeviceSettingTests
    {
        [Fact]
        public void A_switch_pressed_on_the_page_reaches_the_device_under_either_name()
        {
            FnSettingManager.FnSwitchStatus(WMIHookFnType.FUNC_WEBCAM, false);
            Assert.Equal(0, GlobalEventSender.Device[WMIHookFnType.WebCamSwitch]);
            FnSettingManager.FnSwitchStatus(WMIHookFnType.FUNC_WEBCAM, true);
            Assert.Equal(1, GlobalEventSender.Device[WMIHookFnType.WebCamSwitch]);

            FnSettingManager manager = new FnSettingManager();
            // An availability of 1 set for WirelessSwitch makes FUNC_WIRELESS available.
            manager.SetFnAvailable(WMIHookFnType.WirelessSwitch, 1);
            Assert.True(manager.IsFnAvailable(WMIHookFnType.FUNC_WIRELESS));
            manager.Close();
        }

        [Fact]
        public void A_missing_feature_or_audio_device_is_reported_as_unavailable()
        {
            FnSettingManager manager = new FnSettingManager();

            // An availability of -1 set for TouchSwitch leaves FUNC_FINGERPRINT unavailable.
            manager.SetFnAvailable(WMIHookFnType.TouchSwitch, -1);
            Assert.False(manager.IsFnAvailable(WMIHookFnType.FUNC_FINGERPRINT));

            // No audio endpoint here: the volume calls answer "no device" instead of throwing.
            Assert.False(manager.IsVolumeAvailable());
            Assert.Equal(-1, manager.SetVolume(40));
            Assert.Equal(-1, manager.GetVolumeMuteState());
            Assert.Equal(-1, manager.SetMicrophone(40));
            manager.Close();
        }
    }
}
