// Stand-in for the client of the hotkey driver service that Gaming Hotkey (007) commands: the
// service and its driver (a device) are not available here. It prints each command it is sent;
// nothing else acts on it.
using System;

namespace DalteVel
{
    public enum ServiceCommand
    {
        WM_SET_LOCK,
        WM_SET_HK,
        WM_SET_DT
    }

    public class ServiceClient
    {
        public void Execute(ServiceCommand command)
        {
            Console.WriteLine("Hotkey service: " + command);
        }
    }
}
