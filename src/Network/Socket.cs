/*
 * Message passing over TCP. BaseServer accepts connections on a background thread and places each
 * one in a slot of clientList, where the slot index is the client ID. It then starts one thread
 * per client, which reads framed messages, decodes them with coder and raises OnMessageRecieved.
 * BaseClient connects on a background thread and then reads the same way on a thread of its own.
 * Both sides send by encoding with coder and framing with a length prefix. AddClient, SendBytes
 * and DisconnectClient change or read clientList under a lock on the list. End uses state that
 * only Start creates.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;

namespace ElbeMex.Network
{
    /// <summary>
    /// A freed slot is set to null and reused by the next client. A client keeps its ID while
    /// connected, but a departed client's ID can pass to a newcomer.
    /// </summary>
    public class BaseServer<T>:NetWorkUnit<T>
    {
        //服务端管理客户端的封装类
        public class Listener
        {
            /// <summary>
            /// Index of this client's slot in clientList; the slot's reading thread passes it to
            /// DisconnectClient.
            /// </summary>
            public int ID;
            public Socket client;
            /// <summary>
            /// Starts at bufferSize; ReceiveMessage replaces it with a larger array when a longer
            /// message arrives.
            /// </summary>
            public byte[] dataBuffer;
            public Thread listeningThread;
            public Listener(Socket client, int id, int bufferSize)
            {
                this.ID = id;
                this.client = client;
                this.dataBuffer = new byte[bufferSize];
               
            }
        }

        /// <summary>
        /// Raised on the accept thread or the per-client threads, not on Unity's main thread.
        /// OnClientDisconnect is also raised on whichever thread calls End.
        /// </summary>
        public event Action<int> OnAcceptedNewClient;
        public event Action<int> OnClientDisconnect;
        public event Action<int, T> OnMessageRecieved;

        private Thread connectThread;
        private Socket listenSocket;
        /// <summary>
        /// Reading threads kept so End can abort them; entries stay here until End clears the list.
        /// </summary>
        private List<Thread> listenerThread = new List<Thread>();
        /// <summary>
        /// Slot list indexed by client ID, where null marks a free slot.
        /// </summary>
        public List<Listener> clientList = new List<Listener>();

       
        public BaseServer(string address, int port, ICoder<T> coder) : base(address, port, coder)
        {

        }

        #region 启动和结束
        /// <summary>
        /// The socket is created, bound and put into listening inside the new thread, so an error
        /// there is thrown on that thread, not to the caller.
        /// </summary>
        public void Start()
        {
            connectThread = new Thread(ListenForClient);
            connectThread.Start();
        }
        /// <summary>
        /// Needs Start to have run first, since it uses connectThread and listenSocket. Every
        /// occupied slot is disconnected, which raises OnClientDisconnect for each, and then both
        /// lists are emptied. After that, the next client accepted gets ID 0 again.
        /// </summary>
        public void End()
        {
            // Thread.Abort is not supported on every .NET runtime.
            connectThread.Abort();
            listenSocket.Close();
            foreach (Thread thread in listenerThread)
            {
                thread.Abort();
            }
            // Indexes in clientList run from 0 up, so slot i is client ID i.
            for (int i = 0; i < clientList.Count; i++)
            {
                if (clientList[i] != null)
                {
                    DisconnectClient(i);
                }
            }
            clientList.Clear();
            listenerThread.Clear();
        }
        #endregion

        #region 通信
        /// <summary>
        /// 监听是否有新的客户端连接
        /// </summary>
        public void ListenForClient()
        {
            listenSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            listenSocket.Bind(new IPEndPoint(Address, Port));//IP:端口 绑定
            // Up to 100 connections can wait in the queue while the loop is busy with the previous
            // one.
            listenSocket.Listen(100);//开始监听

            while (true)
            {
                Socket newClient = listenSocket.Accept();//阻塞方法

                //如果有客户端连入，则维护的客户端列表会加入该客户端
                Listener temp = AddClient(newClient);
                // temp is declared inside the loop, so each thread captures its own Listener and
                // reads that client's ID.
                Thread messageThread = new Thread(()=>
                {
                    ListenForMessage(temp.ID);
                });
                temp.listeningThread = messageThread;
                // Registered before the thread starts, so End can find it even if the client
                // leaves at once.
                listenerThread.Add(messageThread);
                messageThread.Start();
                //连入新的客户端，触发OnAcceptedNewClient事件
                if (OnAcceptedNewClient != null)
                {
                    OnAcceptedNewClient.Invoke(temp.ID);
                }
            }
        }

        /// <summary>
        /// 监听是否有新的消息
        /// </summary>
        /// <param name="id">监听的客户端ID</param>
        public void ListenForMessage(int id)
        {
            // Each message is read whole, as SendBytes framed it; an empty one is skipped.
            Socket client = clientList[id].client;
            // Ends when the peer closes and ReceiveMessage gives -1, when a read throws, or when
            // the socket no longer reports a connection. Every exit frees the slot.
            while (client.Connected)
            {
                try
                {
                    //接收客户端消息
                    int recieveLenth = ReceiveMessage(client, ref clientList[id].dataBuffer);

                    //接收消息并转发给每个登录的玩家
                    if (recieveLenth > 0)
                    {
                        // Only the first recieveLenth bytes are decoded, since the buffer may be
                        // longer from an earlier, larger message.
                        T msg = coder.Decode(clientList[id].dataBuffer, recieveLenth);
                        OnMessageRecieved.Invoke(id, msg);
                    }
                    else if (recieveLenth < 0)
                    {
                        break;
                    }
                }
                //客户端异常退出处理
                catch
                {
                    break;
                }
            }

            //客户端主动退出的逻辑处理
            DisconnectClient(id);

        }

        /// <summary>
        /// 发送消息给(下标)客户端
        /// </summary>
        /// <param name="id"></param>
        /// <param name="data"></param>
        public void SendMessage(int id, T data)
        {
            // A free slot is skipped; SendBytes checks again under the lock, because the client
            // may leave between the two checks.
            if (clientList[id] == null)
            {
                return;
            }
            SendBytes(id, coder.Encode(data));
        }

        /// <summary>
        /// 广播
        /// </summary>
        /// <param name="data"></param>
        public void BroadcastMessage(T data)
        {
            // Goes by slot index, so for slots [A, null, B] it sends to 0 and 2 and passes over 1.
            for (int i = 0; i < clientList.Count; i++)
            {
                SendMessage(i, data);
            }
        }

        /// <summary>
        /// 发送消息的实际函数
        /// </summary>
        /// <param name="id"></param>
        /// <param name="bytes"></param>
        public void SendBytes(int id, byte[] bytes)
        {
            // The slot is read and sent to under the list's lock, so a client that leaves
            // meanwhile cannot empty it between the check and the send.
            lock (clientList)
            {
                if (clientList[id] == null)
                {
                    return;
                }
                // An encoded "hi" of 2 bytes goes out as 6: the length 2 in four bytes, then the
                // two bytes.
                clientList[id].client.Send(Frame(bytes));
            }
        }
        #endregion

        #region 维护客户端列表管理
        /// <summary>
        /// 增加连接进来的客户端到列表
        /// </summary>
        /// <param name="socket"></param>
        /// <returns></returns>
        private Listener AddClient(Socket socket)
        {
            // The first free slot wins: with slots [A, null, B] the new client gets ID 1, and with
            // no gap it is appended with ID equal to the old Count.
            lock (clientList)
            {
                //先查找有没有空的下标
                for (int i = 0; i < clientList.Count; i++)
                {
                    //有空余下标则添加并返回
                    if (clientList[i] == null)
                    {
                        clientList[i] = new Listener(socket, i, bufferSize);
                        return clientList[i];
                    }
                }

                //没有找到空余下标则增加新的服务端客户端管理对象
                Listener newListener = new Listener(socket, clientList.Count, bufferSize);
                clientList.Add(newListener);
                return newListener;
            }
        }

        /// <summary>
        /// The slot is freed after its socket is shut down and closed, so its index can go to the
        /// next client. Calling this on an already empty slot throws.
        /// </summary>
        public void DisconnectClient(int id)
        {
            // Raised before the lock and before the socket closes, while the slot still holds the
            // client.
            if (OnClientDisconnect != null)
            {
                OnClientDisconnect.Invoke(id);
            }

            lock (clientList)
            {
                // Shutdown comes before Close, so the peer sees the connection end in both
                // directions.
                clientList[id].client.Shutdown(SocketShutdown.Both);
                clientList[id].client.Close();
                clientList[id] = null;
            }
        }
        #endregion 
    }



    /// <summary>
    /// Holds one connection at a time. Each ConnectToServer replaces clientSocket and dataBuffer.
    /// </summary>
    public class BaseClient<T>  : NetWorkUnit<T>
    {
        public event Action OnServerConnected;
        public event Action OnServerDisconnect;
        public event Action<T> OnMessageRecieved;
        public event Action<T> OnMessageSend;
        private Thread messageThread;

        public Socket serverSocket;

        public Socket clientSocket;

        /// <summary>
        /// Made at bufferSize by ConnectToServer; ReceiveMessage enlarges it for longer messages.
        /// </summary>
        private byte[] dataBuffer;

        public BaseClient(IPAddress address, int port) : base(address, port)
        {

        }

        public BaseClient(string address, int port) : base(address, port)
        {

        }

        public BaseClient(string address, int port, ICoder<T> coder) : base(address, port, coder)
        {

        }

        #region 连接
        /// <summary>
        /// Same as passing no completion callback.
        /// </summary>
        public void ConnectToServer()
        {
            ConnectToServer(null);
        }


        /// <summary>
        /// Returns before the connect finishes. The result comes later, on the connect thread,
        /// through the events and onComplete.
        /// </summary>
        public void ConnectToServer(Action<bool> onComplete)
        {
            dataBuffer = new byte[bufferSize];
            clientSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

            //Socket.Connect连接到服务器会阻塞（包括超时）将有额外开辟线程进行连接
            Thread connectThread = new Thread(() => TryingToConnect(onComplete));
            connectThread.Start();
        }

        /// <summary>
        /// On success the order is OnServerConnected, onComplete(true) and then the start of the
        /// reading thread. On any exception the socket is closed, onComplete(false) is called and
        /// OnServerConnected is not raised.
        /// </summary>
        private void TryingToConnect(Action<bool> onComplete)
        {
            try
            {
                clientSocket.Connect(new IPEndPoint(Address, Port));
                if (OnServerConnected != null)
                {
                    OnServerConnected.Invoke();
                }
                if (onComplete != null)
                {
                    onComplete.Invoke(true);
                }

                messageThread = new Thread(ListenForMessage);
                messageThread.Start();
            }
            catch (Exception e)
            {
                Debug.LogError("客户端尝试连接出现异常：" + e.Message);
                clientSocket.Close();
                if (onComplete != null)
                {
                    onComplete.Invoke(false);
                }
            }
        }

        /// <summary>
        /// Needs a completed connection, since messageThread is only made then. The reading thread
        /// is stopped before the socket closes, and OnServerDisconnect is then raised on the
        /// caller's thread.
        /// </summary>
        public void Disconnect()
        {
            messageThread.Abort();
            clientSocket.Shutdown(SocketShutdown.Both);
            clientSocket.Close();

            OnServerDisconnect.Invoke();
        }
        /// <summary>
        /// 持续监听信息
        /// </summary>
        public void ListenForMessage()
        {
            // Each message is read whole, as SendBytes framed it; an empty one is skipped.
            while (clientSocket.Connected)
            {
                try
                {
                    //接收消息
                    int recieveLenth = ReceiveMessage(clientSocket, ref dataBuffer);
                    //接收消息并转发给每个登录的玩家
                    if (recieveLenth > 0)
                    {
                        // Only the first recieveLenth bytes are decoded, because the buffer can be
                        // larger than this message.
                        T message = coder.Decode(dataBuffer, recieveLenth);
                        //确认已接受到信息
                        if (OnMessageRecieved != null)
                        {
                            OnMessageRecieved(message);
                        }
                    }
                    else if (recieveLenth < 0)
                    {
                        break;
                    }
                }
                //客户端异常退出处理
                catch
                {
                    break;
                }
            }

            // Raised once on this reading thread, whether the server closed, a read threw or the
            // socket stopped reporting a connection.
            if (OnServerDisconnect != null)
            {
                OnServerDisconnect();
            }
        }
        #endregion

        #region 发送
        public void SendMessage(T data)
        {
            // OnMessageSend is raised only after Send returns; if encoding or sending throws, it
            // is not raised.
            SendBytes(coder.Encode(data));
            if (OnMessageSend != null)
            {
                OnMessageSend(data);
            }
        }

        public void SendBytes(byte[] bytes)
        {
            clientSocket.Send(Frame(bytes));
        }
        #endregion
    }
}
