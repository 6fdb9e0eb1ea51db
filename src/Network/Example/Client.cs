/*
 * A UI front end for one BaseClient<string> aimed at port 8888 on the local machine. Connect
 * starts the background connect, and its result comes back through ConnectComplete on another
 * thread. Received text arrives in Recieve on the reading thread. In both cases the worker thread
 * only records state in fields, and Update applies it to the UI on the main thread. Send and
 * Disconnect act on the client directly from UI events.
 */
using UnityEngine;
using UnityEngine.UI;
using ElbeMex;

namespace ElbeMex.Network.Example
{
    public class Client : MonoBehaviour
    {
        public Button btn_Connect;
        public Text txt_Message;
        public InputField inputField;
        public GameObject window;

        /// <summary>
        /// Connect result handed from the connect thread to Update: 0 means nothing pending, 1
        /// means success and 2 means failure. Update resets it to 0 after acting, so each result
        /// changes the UI once.
        /// </summary>
        private int hasConnected = 0;
        private bool hasNewMessage = false;
        string message;
        BaseClient<string> client = new BaseClient<string>("127.0.0.1", 8888, new StringCoder());

        #region 信息接收相关
        void Update()
        {
            lock (this)
            {
                if (hasNewMessage)
                {
                    // Messages that arrive between two frames were joined in Recieve, so they show
                    // here as one line.
                    txt_Message.text += message + "\n";
                    message = "";
                    hasNewMessage = false;
                }
            }

            if (hasConnected == 1)
            {
                window.SetActive(true);
                btn_Connect.gameObject.SetActive(false);
                // The label is reset while the button is hidden, so it reads correctly when
                // Disconnect shows it again.
                btn_Connect.GetComponentInChildren<Text>().text = "连接服务器";
                hasConnected = 0;
            }
            else if (hasConnected == 2)
            {
                btn_Connect.GetComponentInChildren<Text>().text = "连接失败，请重试";
                hasConnected = 0;
            }
        }
        #endregion 

        #region 连接和发送函数
        void Start()
        {
            // Recieve and the printing handler below both run for each message, in the order they
            // were added.
            client.OnMessageRecieved += Recieve;

            client.OnServerConnected += () =>
            {
                print("客户端连接到了服务器");
            };

            client.OnMessageRecieved += (data) =>
            {
                print("客户端接收到消息：" + data);
            };

            client.OnServerDisconnect += () =>
            {
                print("客户端与服务器断开了连接");
            };
        }
        public void Connect()
        {

            // Returns before the connection is made; ConnectComplete is called later from the
            // connect thread.
            client.ConnectToServer(ConnectComplete);

            btn_Connect.GetComponentInChildren<Text>().text = "连接中……";
        }

        /// <summary>
        /// Only stores a code for Update to apply, since it runs on the connect thread rather than
        /// the main thread.
        /// </summary>
        public void ConnectComplete(bool success)
        {
            //子线程调用这些函数会犯错
            if (success)
            {
                hasConnected = 1;
            }
            else
            {
                hasConnected = 2;
            }
        }
       

        public void Disconnect()
        {
            client.Disconnect();
            window.SetActive(false);
            btn_Connect.gameObject.SetActive(true);
        }

        public void Send(string msg)
        {
            client.SendMessage(msg);

         
            inputField.text = "";
        }

        /// <summary>
        /// Runs on the receive thread. Text is added to message and cleared in Update, each under
        /// the same lock.
        /// </summary>
        public void Recieve(string msg)
        {
            lock (this)
            {
                message += msg;
                hasNewMessage = true;
            }
        }
        #endregion 
    }
}
