using System.Net.Sockets;
using UnityEngine;
using System.Net;
namespace ElbeMex.Network
{
    /// <summary>
    /// Shared address, port and coder for the client and server.
    /// </summary>
    public abstract class NetWorkUnit<T> 
    {
        /// <summary>
        /// Stays null when a constructor without a coder is used, and Encode or Decode then throws.
        /// </summary>
        public ICoder<T> coder;

        public IPAddress Address { get; private set; }
        public int Port { get; private set; }

        /// <summary>
        /// One Receive reads at most 1024 bytes, so longer messages arrive in several parts.
        /// </summary>
        protected readonly int bufferSize = 1024;

        protected NetWorkUnit(IPAddress address, int port)
        {
            this.Address = address;
            this.Port = port;
        }

        protected NetWorkUnit(string address, int port)
        {
            // Throws FormatException if the string is not a valid IP address.
            this.Address = IPAddress.Parse(address);
            this.Port = port;
        }

        protected NetWorkUnit(string address, int port, ICoder<T> coder) : this(address, port)
        {
            this.coder = coder;
        }
    }
}
