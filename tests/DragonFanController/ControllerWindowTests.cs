using System.Threading;
using System.Windows.Forms;
using DragonFanController;
using DragonFanController.Fan;
using Xunit;

namespace GamingSuite.Tests.DragonFanController
{
    public class ControllerWindowTests
    {
        private class FakeController : Form
        {
            public readonly ManualResetEventSlim Received = new ManualResetEventSlim();
            public int Msg, WParam;

            protected override void WndProc(ref Message m)
            {
                if (m.Msg == (int)FanEnum.WndMsgType.WM_SETTING_CHANGED_EVENT)
                {
                    Msg = m.Msg;
                    WParam = m.WParam.ToInt32();
                    Received.Set();
                }
                base.WndProc(ref m);
            }
        }

        [Fact]
        public void The_fan_controller_window_receives_the_new_mode()
        {
            FakeController controller = null;
            var shown = new ManualResetEventSlim();
            var ui = new Thread(() =>
            {
                controller = new FakeController { Text = DragonFanConfig.ControllerName };
                controller.Shown += (s, e) => shown.Set();
                Application.Run(controller);
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            Assert.True(shown.Wait(10000));

            DragonFanConfig.SetInitialRegistry();
            Assert.True(FanControl.EnablePredefinedMode(FanEnum.FanMode.MODE_EXTREME));

            Assert.True(controller.Received.Wait(10000));
            Assert.Equal('1', controller.WParam);
            controller.Invoke(new MethodInvoker(controller.Close));
            ui.Join(10000);
        }
    }
}
