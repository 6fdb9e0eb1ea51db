/*
 * Runs the network chat and tester examples over loopback and checks button captions, the client's
 * message text and the server's log lines. The chat run goes through these steps in order: connect
 * before any server, start and connect, send, disconnect, stop the server under a connected
 * client, restart it, and send a second message.
 */
using Xunit;

/// <summary>The chat and the network tester over loopback; both use port 8888, one at a time.</summary>
[Collection("port 8888")]
public class NetworkSceneTests
{
    [Fact]
    public void TheChatServerRelaysWhatAClientSendsAndTheClientDisconnects()
    {
        var run = new ExampleRun("network", "click Connect", "wait 1", "show",
            "click Click", "wait 1", "click Connect", "show", "wait 1", "show",
            "type inputField 你好", "wait 1", "show", "key C", "wait 0.3", "click Disconnect", "wait 1", "show", "key C", "wait 0.3",
            "click Connect", "wait 1", "click Click", "wait 1", "show", "click Disconnect", "wait 0.5",
            "click Click", "wait 1", "click Connect", "wait 1", "type inputField again", "wait 1", "show", "quit");
        var s = run.Screens;

        // With no server running yet, the first Connect fails.
        Assert.Contains("buttons: Click \"启动服务器\" Connect \"连接失败，请重试\"", s[0]);
        Assert.Contains("buttons: Click \"关闭服务器\" Connect \"连接中……\"", s[1]);
        Assert.Contains("buttons: Click \"关闭服务器\" Disconnect \"断开连接\"\n", s[2]);
        Assert.Contains("controls: inputField \"\"", s[2]);

        Assert.Contains("服务器收到消息(0)你好", run.Output);
        // The server relays each message to the client, labelled with the sender's id (0 here) and
        // followed by a newline.
        Assert.Contains("text Client/txt_Message \"客户端0：你好\\n\"", s[3]);
        Assert.Contains("System.Net.Sockets.Socket", run.Output);

        Assert.Contains("buttons: Click \"关闭服务器\" Connect \"连接服务器\"\n", s[4]);
        Assert.Contains("客户端0断开", run.Output);

        // The button stops the server with the client connected; it starts again on the same port.
        Assert.Contains("buttons: Click \"启动服务器\" Disconnect \"断开连接\"\n", s[5]);
        Assert.Contains("buttons: Click \"关闭服务器\" Disconnect \"断开连接\"\n", s[6]);
        // The restarted server numbers the reconnected client 0 again, and the earlier line stays
        // in the text.
        Assert.Contains("text Client/txt_Message \"客户端0：你好\\n客户端0：again\\n\"", s[6]);
        // Stopping the server under a live client must not bring any exception into the output.
        Assert.DoesNotContain("Exception", run.Output);
    }

    [Fact]
    public void TheTesterStartsItsServerAddsClientsSendsHelloAndEndsThemAtQuit()
    {
        var run = new ExampleRun("tester", "wait 1", "key C", "key C", "wait 1", "key S", "wait 1", "quit");

        Assert.Contains("启动服务器", run.Output);
        // Each added client gets the next id, 0 then 1; both send Hello and are disconnected at
        // quit.
        Assert.Contains("服务器接收到了一个客户端连接(0)", run.Output);
        Assert.Contains("服务器接收到了一个客户端连接(1)", run.Output);
        Assert.Contains("服务器收到消息(0)Hello", run.Output);
        Assert.Contains("服务器收到消息(1)Hello", run.Output);
        Assert.Contains("客户端0断开", run.Output);
        Assert.Contains("客户端1断开", run.Output);
    }
}
