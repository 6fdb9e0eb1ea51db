/*
 * A button toggles a BaseServer<string> on port 8888 of the local machine between started and
 * ended. Every message the server receives is sent back out to all connected clients, tagged with
 * the sender's ID. Pressing C logs the socket of each occupied client slot. OnDestroy ends a
 * running server.
 */
using UnityEngine;
using UnityEngine.UI;
using ElbeMex;

namespace ElbeMex.Network.Example
{
    public class Server : MonoBehaviour
    {
        //服务器停止和启动的控制按钮
        public Button button;
        //服务器启动状态
        public bool isServerStart;

        BaseServer<string> server = new BaseServer<string>("127.0.0.1", 8888, new StringCoder());

        void Start()
        {
            // Broadcast relays each incoming message to every occupied slot, the sender's own
            // included.
            server.OnMessageRecieved += Broadcast;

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

        }

        void Update()
        {
            if (Input.GetKeyDown(KeyCode.C))
            {
                // Under the list's lock, so no client joins or leaves meanwhile; freed slots are
                // null and skipped.
                lock (server.clientList)
                {
                    foreach (var item in server.clientList)
                    {
                        if (item != null)
                            Debug.Log(item.client);
                    }
                }
            }
        }

        void OnDestroy()
        {
            // A running server is stopped with its component, so its port is free again.
            if (isServerStart)
                server.End();
        }
    
        public void Click()
        {
            // isServerStart decides the branch, so it must match the server's real state; Start
            // and End are called only from here and OnDestroy.
            if (isServerStart)
            {
                server.End();
                button.GetComponentInChildren<Text>().text = "启动服务器";
            }
            else
            {
                server.Start();
                button.GetComponentInChildren<Text>().text = "关闭服务器";
            }
            // The flag is flipped after the call, so it records whether Start was the most recent
            // action.
            isServerStart = !isServerStart;
        }

        //广播到每个客户端
        public void Broadcast(int id, string msg)
        {
            // A message "hi" from client 2 goes out as 客户端2：hi.
            server.BroadcastMessage(string.Format("客户端{0}：{1}", id,msg));
        }
    }
}
