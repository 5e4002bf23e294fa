// Stand-in for the client of the hotkey driver service that Gaming Hotkey (007) commands: the
// service and its driver (a device) are not available here. It records each command it is sent,
// in order, and prints it; nothing else acts on it.
using System;
using System.Collections.Generic;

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
        public List<ServiceCommand> Sent = new List<ServiceCommand>();

        public void Execute(ServiceCommand command)
        {
            Sent.Add(command);
            Console.WriteLine("Hotkey service: " + command);
        }
    }
}
