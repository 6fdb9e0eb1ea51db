/*
 * Tests for the grid displayer, which makes one object per board cell and follows the board's add,
 * move and remove events. Further tests cover the network library's string coder and its TCP
 * server and client. The displayer test shares the runtime collection and clears it first. The
 * network tests poll with Until because callbacks arrive from other threads, and each test uses
 * its own loopback port.
 */
using System.Collections.Generic;
using System.Threading;
using ElbeMex.ChessBoard;
using ElbeMex.Network;
using UnityEngine;
using Xunit;

[Collection("unity runtime")]
public class DisplayerTests
{
    class Cells : BaseGridDisplayer
    {
        public List<string> made = new List<string>();
        /// <summary>
        /// Records each cell the displayer builds so the test can count them.
        /// </summary>
        protected override void InitGrid<T>(GameObject go, T data, Vector2Int position) => made.Add(position.ToString());
    }

    [Fact]
    public void ADisplayerMakesAnObjectPerCellAndFollowsTheBoardsEvents()
    {
        UnityRuntime.Clear();
        var cells = new GameObject("Cells").AddComponent<Cells>();
        var filled = new ChessBoard<Unit>(3, 2, () => new Unit());
        var grid = cells.InitGrid(filled, new RectV2Skeleton(3, 2, 10, 10));
        Assert.Equal(6, cells.made.Count);
        // With no centre given, the 3-by-2 grid is centred on the origin: cell (2, 1) sits at ((2
        // - 1) × 10, (1 - 0.5) × 10) = (10, 5).
        Assert.Equal(new Vector3(10, 5), grid[2, 1].transform.localPosition);
        Assert.Same(cells.transform, grid[2, 1].transform.parent);

        var board = new ChessBoard<Unit>(3, 3);
        cells.InitGrid(board, new RectV2Skeleton(3, 3, 10, 10));
        cells.BindEvent(board);
        board.Add(new Unit(), new Vector2Int(0, 0));
        var piece = cells.GridGos[0, 0];
        // On a 3-by-3 grid, cell (0, 0) is one cell left of and below the middle, at (-10, -10).
        Assert.Equal(new Vector3(-10, -10), piece.transform.localPosition);
        board.Move(new Vector2Int(0, 0), new Vector2Int(2, 0));
        Assert.Same(piece, cells.GridGos[2, 0]);
        Assert.Null(cells.GridGos[0, 0]);
        Assert.Equal(new Vector3(10, -10), piece.transform.localPosition);
        board.Remove(new Vector2Int(2, 0));
        Assert.Null(cells.GridGos[2, 0]);
        // A destroyed object compares equal to null through UnityEngine.Object's == overload, even
        // though the variable still holds it.
        Assert.True(piece == null);

        // A move or an add onto a piece takes that piece's object away too.
        board.Add(new Unit(), new Vector2Int(0, 1));
        board.Add(new Unit(), new Vector2Int(1, 1));
        var covered = cells.GridGos[1, 1];
        board.Move(new Vector2Int(0, 1), new Vector2Int(1, 1));
        Assert.True(covered == null);
        var moved = cells.GridGos[1, 1];
        board.Add(new Unit(), new Vector2Int(1, 1));
        Assert.True(moved == null);
        Assert.NotNull(cells.GridGos[1, 1]);
    }
}

/// <summary>The library's TCP server and client over loopback, on ports of their own.</summary>
public class NetworkLibraryTests
{
    static void Until(System.Func<bool> condition)
    {
        // Polls up to 500 times, 20 ms apart (about 10 s), then checks once more so that a timeout
        // fails the test.
        for (int i = 0; i < 500 && !condition(); i++) Thread.Sleep(20);
        Assert.True(condition());
    }

    [Fact]
    public void AStringCoderTurnsTextIntoUtf8AndReadsOnlyTheGivenLength()
    {
        var coder = new StringCoder();
        var bytes = coder.Encode("客户端0：hi");
        // Three CJK characters take 9 bytes, the 0 takes 1, the full-width colon takes 3 and hi
        // takes 2, making 15. Decoding the first 9 bytes gives the three characters.
        Assert.Equal(15, bytes.Length);
        Assert.Equal("客户端0：hi", coder.Decode(bytes, bytes.Length));
        Assert.Equal("客户端", coder.Decode(bytes, 9));
    }

    [Fact]
    public void AServerAndClientConnectExchangeMessagesAndDisconnect()
    {
        var log = new List<string>();
        var server = new BaseServer<string>("127.0.0.1", 18881, new StringCoder());
        server.OnAcceptedNewClient += id => { lock (log) log.Add("accepted " + id); };
        server.OnMessageRecieved += (id, msg) => { lock (log) log.Add($"server got {msg} from {id}"); };
        server.OnClientDisconnect += id => { lock (log) log.Add("gone " + id); };
        server.Start();

        var client = new BaseClient<string>("127.0.0.1", 18881, new StringCoder());
        client.OnMessageRecieved += msg => { lock (log) log.Add("client got " + msg); };
        client.OnServerDisconnect += () => { lock (log) log.Add("client closed"); };
        // The server binds on its own thread, so the first tries may find nothing listening.
        bool? connected = false;
        // Each try resets connected to null and waits for the callback; a false result sleeps and
        // tries again, up to 50 times.
        for (int i = 0; i < 50 && connected == false; i++)
        {
            Thread.Sleep(100);
            connected = null;
            client.ConnectToServer(ok => connected = ok);
            Until(() => connected != null);
        }
        // The events fire on network threads, so the log is read under the same lock they write
        // under.
        bool Logged(string line) { lock (log) return log.Contains(line); }
        Until(() => connected == true && Logged("accepted 0"));

        client.SendMessage("hello");
        Until(() => Logged("server got hello from 0"));
        // Messages sent at once, and one longer than a receive buffer, arrive each whole.
        string longMessage = new string('字', 400);
        client.SendMessage("one");
        client.SendMessage("two");
        // 400 characters of 3 UTF-8 bytes each make 1200 bytes.
        client.SendMessage(longMessage);
        Until(() => Logged("server got " + longMessage + " from 0"));
        Assert.True(Logged("server got one from 0") && Logged("server got two from 0"));
        server.BroadcastMessage("all");
        Until(() => Logged("client got all"));

        client.Disconnect();
        Until(() => Logged("gone 0"));
        Assert.Contains("client closed", log);
        // The client's slot in clientList may be cleared after the disconnect event, hence the
        // wait.
        Until(() => server.clientList[0] == null);
        server.End();
    }

    [Fact]
    public void AConnectWithNoServerReportsFailure()
    {
        bool? connected = null;
        new BaseClient<string>("127.0.0.1", 18882, new StringCoder()).ConnectToServer(ok => connected = ok);
        // Nothing listens on this port, so the callback reports false.
        Until(() => connected == false);
    }
}
