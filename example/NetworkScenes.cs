/*
 * Builds two network scenes: Chat puts a server panel and a client panel on one canvas and wires
 * their buttons and fields, while Tester adds one NetworkTester object.
 */
using ElbeMex.Network;
using ElbeMex.Network.Example;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

/// <summary>The network scenes: the chat's server and client, and the network tester.</summary>
static class NetworkScenes
{
    public static void Chat()
    {
        var canvas = UI("Canvas", null).transform;

        var server = UI<Server>("Server", canvas);
        server.button = Button("Click", server.transform, "启动服务器", server.Click);

        var client = UI<Client>("Client", canvas);
        client.btn_Connect = Button("Connect", client.transform, "连接服务器", client.Connect);
        client.txt_Message = Text("txt_Message", client.transform, "");
        client.window = UI("window", client.transform);
        Button("Disconnect", client.window.transform, "断开连接", client.Disconnect);
        client.inputField = UI<InputField>("inputField", client.window.transform);
        // Send runs each time editing of the message field ends, with the field's text as its
        // argument.
        client.inputField.onEndEdit.AddListener(client.Send);
        // The message window with its Disconnect button and input field starts hidden.
        client.window.SetActive(false);
    }

    public static void Tester()
    {
        new GameObject("NetworkTester").AddComponent<NetworkTester>();
    }
}
