/*
 * A scene test for the socket classes. Start creates and starts a server on port 8888 of the local
 * machine. Each C press makes a new client with logging handlers, starts its connection in the
 * background and keeps it in a list. Each S press sends "Hello" from every listed client that is
 * connected. OnDestroy ends the server and disconnects the connected clients.
 */
using System.Collections.Generic;
using UnityEngine;
using ElbeMex;


namespace ElbeMex.Network
{
    public class NetworkTester : MonoBehaviour
    {
       
        /// <summary>
        /// Every client made with C, kept whether or not its connection succeeded.
        /// </summary>
        private List<BaseClient<string>> baseClients;
        private BaseServer<string> server;

        void Awake()
        {
            baseClients = new List<BaseClient<string>>();
        }

        void Start()
        {
            #region 初始化服务端
            // Made in Start, before any Update, so the server is already listening when the first
            // C press creates a client.
            server = new BaseServer<string>("127.0.0.1", 8888, new StringCoder());
            server.OnAcceptedNewClient += (id) =>
            {
                print("服务器接收到了一个客户端连接" + "(" + id + ")");
            };

            server.OnMessageRecieved += (id, msg) =>
            {
                print("服务器收到消息" + "(" + id + ")" + msg);
            };

            server.OnClientDisconnect += (id) =>
            {
                print("客户端" + id + "断开");
            };

            // Listening begins on the server's own thread, so this returns at once.
            server.Start();//开启监听

            print("启动服务器");
            #endregion
        }


        void Update()
        {
            //模拟器有问题，有不定时连接bug
            if (Input.GetKeyDown(KeyCode.C))
            {
                BaseClient<string> client = new BaseClient<string>("127.0.0.1", 8888, new StringCoder());
                client.OnServerConnected += () =>
                {
                    print("客户端连接到了服务器");
                };

                client.OnMessageSend += (data) =>
                {
                    print("客户端发送消息：" + data);
                };

                client.OnMessageRecieved += (data) =>
                {
                    print("客户端接收到消息：" + data);
                };

                client.OnServerDisconnect += () =>
                {
                    print("客户端与服务器断开了连接");
                };

           
                // Returns at once; the connect runs on its own thread, so the client is listed
                // before it has connected.
                client.ConnectToServer();

                baseClients.Add(client);
            }
            //模拟器有问题，第一个客户端发送消息会给服务器发送错误消息；需要注意的是，服务端发送消息之后客户端并不能分析出消息包含长度，需要进行额外修改；
            else if (Input.GetKeyDown(KeyCode.S))
            {
                // The clients send one after another; the server reports each message on the
                // thread for that client's slot.
                foreach (var item in baseClients)
                {
                    // A client that has not finished connecting sends nothing.
                    if (item.clientSocket.Connected)
                        item.SendMessage("Hello");

                }
            }
           
        }

        void OnDestroy()
        {
            // Every client is disconnected after the server; one that never connected has nothing
            // to disconnect.
            server.End();//关闭监听
            // Connected is checked first because Disconnect needs a reading thread, and only a
            // successful connect creates one.
            foreach (var item in baseClients)
            {
                if (item.clientSocket.Connected)
                    item.Disconnect();
            }
        }
    }
}
