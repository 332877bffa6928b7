/*
 * Builds unconnected TCP sockets from shared static settings: _ipAddress, which must be set before
 * GetSocket, picks the address family, and timeout (milliseconds) applies to both send and
 * receive.
 */
using System.Net;
using System.Net.Sockets;

namespace ZVT.Utility {
    public static class SocketFactory {
        public static IPAddress _ipAddress;
        public static IPEndPoint _remoteEP { get; set; }
        public static int timeout;

        public static Socket GetSocket() {
            Socket sender = new Socket(_ipAddress.AddressFamily,
                SocketType.Stream, ProtocolType.Tcp);
            sender.SendBufferSize = 8192;
            sender.ReceiveBufferSize = 8192;
            sender.ReceiveTimeout = timeout;
            sender.SendTimeout = timeout;
            return sender;
        }
    }
}
