// Stand-in for Unity's engine, written for this project: legacy networking, plain. One peer per
// process and nothing leaves it: a loopback address is the only server that answers.
using System;
using System.Collections.Generic;
using System.Net;

namespace UnityEngine
{
    public enum NetworkPeerType { Disconnected, Server, Client, Connecting }
    public enum RPCMode { Server, Others, All }
    public enum NetworkConnectionError { NoError, ConnectionFailed }
    public enum NetworkDisconnection { LostConnection, Disconnected }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RPC : Attribute { }

    public struct NetworkMessageInfo { }

    public struct NetworkPlayer
    {
        internal string id;
        public string ipAddress { get; internal set; }
        public override string ToString() { return id ?? "-1"; }
    }

    public class BitStream
    {
        internal List<object> values = new List<object>();
        private int read;
        public bool isWriting { get; internal set; }

        void Serialize<T>(ref T value)
        {
            if (isWriting)
                values.Add(value);
            else
                value = (T)values[read++];
        }

        public void Serialize(ref Vector3 value) { Serialize<Vector3>(ref value); }
        public void Serialize(ref Quaternion value) { Serialize<Quaternion>(ref value); }
        public void Serialize(ref float value) { Serialize<float>(ref value); }
    }

    public class NetworkView : Behaviour
    {
        // null: a scene view, owned by the server.
        internal string owner;
        internal List<object> written = new List<object>();

        public bool isMine { get { return owner == null ? Network.isServer : owner == Network.player.ToString(); } }

        // All (and Server on the server) run the [RPC] method on this GameObject at once.
        public void RPC(string name, RPCMode mode, params object[] args)
        {
            if (mode == RPCMode.All || (mode == RPCMode.Server && Network.isServer))
                foreach (Component c in gameObject.components.ToArray())
                    if (c is MonoBehaviour && Engine.IsRpc((MonoBehaviour)c, name))
                        Engine.Call((MonoBehaviour)c, name, args);
        }
    }

    public static class Network
    {
        internal static List<NetworkPlayer> remote = new List<NetworkPlayer>();
        public static NetworkPeerType peerType { get; private set; }
        public static NetworkPlayer player { get; private set; }
        public static bool isServer { get { return peerType == NetworkPeerType.Server; } }
        public static bool isClient { get { return peerType == NetworkPeerType.Client; } }
        public static NetworkPlayer[] connections { get { return remote.ToArray(); } }

        internal static void Reset()
        {
            remote.Clear();
            peerType = NetworkPeerType.Disconnected;
            player = new NetworkPlayer();
        }

        static void Tell(string message, params object[] args)
        {
            foreach (GameObject go in Engine.LiveObjects())
                Engine.Send(go, message, args);
        }

        /// <summary>
        /// The connection count, port and NAT flag are ignored and nothing listens, unlike Unity,
        /// which opens the port.
        /// </summary>
        public static NetworkConnectionError InitializeServer(int connections, int listenPort, bool useNat)
        {
            peerType = NetworkPeerType.Server;
            player = new NetworkPlayer { id = "0", ipAddress = "127.0.0.1" };
            return NetworkConnectionError.NoError;
        }

        public static NetworkConnectionError Connect(string IP, int remotePort)
        {
            IPAddress address;
            // Failure is reported and OnFailedToConnect is sent at once within this call, and
            // success sends OnConnectedToServer at once too, unlike Unity, which connects in the
            // background and sends these messages later.
            if (IP != "localhost" && (!IPAddress.TryParse(IP, out address) || !IPAddress.IsLoopback(address)))
            {
                Tell("OnFailedToConnect", NetworkConnectionError.ConnectionFailed);
                return NetworkConnectionError.ConnectionFailed;
            }
            peerType = NetworkPeerType.Client;
            player = new NetworkPlayer { id = "1", ipAddress = "127.0.0.1" };
            Tell("OnConnectedToServer");
            return NetworkConnectionError.NoError;
        }

        // The message goes out while the peer type still reads as before.
        public static void Disconnect()
        {
            if (peerType == NetworkPeerType.Disconnected)
                return;
            Tell("OnDisconnectedFromServer", NetworkDisconnection.Disconnected);
            Reset();
        }

        /// <summary>
        /// Always 0 in this stub, unlike Unity, which measures the round trip to that player.
        /// </summary>
        public static int GetLastPing(NetworkPlayer player) { return 0; }

        /// <summary>
        /// The group is ignored and nothing is sent to other peers, unlike Unity, which
        /// instantiates the object on every connected peer.
        /// </summary>
        public static Object Instantiate(Object prefab, Vector3 position, Quaternion rotation, int group)
        {
            GameObject copy = Engine.Clone((GameObject)prefab, position, rotation);
            foreach (Object view in Object.FindObjectsOfType(typeof(NetworkView)))
                if (((NetworkView)view).transform.root == copy.transform)
                    ((NetworkView)view).owner = player.ToString();
            return copy;
        }

        // Each frame while connected, own views write their state.
        internal static void Serialize()
        {
            if (peerType == NetworkPeerType.Disconnected)
                return;
            foreach (Object o in Object.FindObjectsOfType(typeof(NetworkView)))
            {
                NetworkView view = (NetworkView)o;
                if (!view.isMine || !view.enabled)
                    continue;
                BitStream stream = new BitStream { isWriting = true };
                Engine.Send(view.gameObject, "OnSerializeNetworkView", stream, new NetworkMessageInfo());
                view.written = stream.values;
            }
        }
    }
}
