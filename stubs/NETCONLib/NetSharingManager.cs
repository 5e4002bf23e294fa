// Stand-in for the Windows Internet Connection Sharing COM interop library (NETCONLib, HNetCfg).
// The connections are this machine's network adapters; the sharing settings are kept in memory
// for the life of the process instead of being applied by the OS service.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;

namespace NETCONLib
{
    /// <summary>
    /// Adapters come from NetworkInterface and report only connected or disconnected, while the
    /// real NETCON_STATUS also has states such as connecting and disconnecting.
    /// </summary>
    public enum tagNETCON_STATUS
    {
        NCS_DISCONNECTED = 0,
        NCS_CONNECTED = 2
    }

    public enum tagSHARINGCONNECTIONTYPE
    {
        ICSSHARINGTYPE_PUBLIC = 0,
        ICSSHARINGTYPE_PRIVATE = 1
    }

    public interface INetConnection
    {
    }

    public interface INetConnectionProps
    {
        string Name { get; }
        string DeviceName { get; }
        tagNETCON_STATUS Status { get; }
    }

    public interface INetSharingConfiguration
    {
        bool SharingEnabled { get; }
        tagSHARINGCONNECTIONTYPE SharingConnectionType { get; }
        void EnableSharing(tagSHARINGCONNECTIONTYPE type);
        void DisableSharing();
    }

    public interface INetSharingEveryConnectionCollection : IEnumerable
    {
    }

    public class NetSharingManager
    {
        private static readonly Dictionary<string, SharingConfiguration> Configurations = new Dictionary<string, SharingConfiguration>();

        public INetSharingEveryConnectionCollection EnumEveryConnection
        {
            get { return new ConnectionCollection(NetworkInterface.GetAllNetworkInterfaces().Select(n => new Connection(n)).ToList()); }
        }

        public INetConnectionProps get_NetConnectionProps(INetConnection connection)
        {
            return (Connection)connection;
        }

        public INetSharingConfiguration this[INetConnection connection]
        {
            get
            {
                string name = ((Connection)connection).Name;
                lock (Configurations)
                {
                    if (!Configurations.ContainsKey(name))
                    {
                        // A connection not seen before reads as not shared, with type public,
                        // whatever sharing Windows actually has set for it, unlike the interop,
                        // which reports the system's setting.
                        Configurations[name] = new SharingConfiguration();
                    }
                    return Configurations[name];
                }
            }
        }

        private class Connection : INetConnection, INetConnectionProps
        {
            private readonly NetworkInterface adapter;

            public Connection(NetworkInterface adapter)
            {
                this.adapter = adapter;
            }

            public string Name { get { return adapter.Name; } }
            public string DeviceName { get { return adapter.Description; } }

            public tagNETCON_STATUS Status
            {
                get { return adapter.OperationalStatus == OperationalStatus.Up ? tagNETCON_STATUS.NCS_CONNECTED : tagNETCON_STATUS.NCS_DISCONNECTED; }
            }
        }

        private class ConnectionCollection : INetSharingEveryConnectionCollection
        {
            private readonly List<Connection> connections;

            public ConnectionCollection(List<Connection> connections)
            {
                this.connections = connections;
            }

            public IEnumerator GetEnumerator()
            {
                return connections.GetEnumerator();
            }
        }

        private class SharingConfiguration : INetSharingConfiguration
        {
            public bool SharingEnabled { get; private set; }
            public tagSHARINGCONNECTIONTYPE SharingConnectionType { get; private set; }

            public void EnableSharing(tagSHARINGCONNECTIONTYPE type)
            {
                SharingConnectionType = type;
                SharingEnabled = true;
            }

            public void DisableSharing()
            {
                SharingEnabled = false;
            }
        }
    }
}
