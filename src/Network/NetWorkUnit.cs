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
        /// The first size of a receive buffer; a longer message grows it.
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

        /// <summary>
        /// Each message goes out as its length in 4 bytes and then its bytes, so the receiver
        /// can cut the stream back into the messages that were sent.
        /// </summary>
        protected static byte[] Frame(byte[] bytes)
        {
            byte[] frame = new byte[4 + bytes.Length];
            System.BitConverter.GetBytes(bytes.Length).CopyTo(frame, 0);
            bytes.CopyTo(frame, 4);
            return frame;
        }

        /// <summary>
        /// Reads one whole message into buffer, growing it for a long one, and gives its length,
        /// or -1 once the peer has closed.
        /// </summary>
        protected static int ReceiveMessage(Socket socket, ref byte[] buffer)
        {
            byte[] header = new byte[4];
            if (!ReceiveAll(socket, header, 4))
                return -1;
            int length = System.BitConverter.ToInt32(header, 0);
            if (length > buffer.Length)
                buffer = new byte[length];
            return ReceiveAll(socket, buffer, length) ? length : -1;
        }

        private static bool ReceiveAll(Socket socket, byte[] buffer, int length)
        {
            for (int read = 0; read < length;)
            {
                int count = socket.Receive(buffer, read, length - read, SocketFlags.None);
                if (count == 0)
                    return false;
                read += count;
            }
            return true;
        }
    }
}
