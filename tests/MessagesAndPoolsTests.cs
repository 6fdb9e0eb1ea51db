/*
 * Exercises MsgDispatcher's name-keyed handler lists through the behaviour extension methods and
 * the static calls, then SimpleObjectPool, CustomObjectFactory and the pooled MsgRecord. The
 * dispatcher is static, so names registered in one test stay there for later ones in the
 * collection.
 */
using System;
using System.Collections.Generic;
using ElbeMex;
using UnityEngine;
using Xunit;

[Collection("unity runtime")]
public class MessagesAndPoolsTests
{
    class Listener : MonoBehaviour { }

    [Fact]
    public void MessagesReachEveryHandlerAndAreRemovedByNameOrByBehaviour()
    {
        UnityRuntime.Clear();
        var first = new GameObject("a").AddComponent<Listener>();
        var second = new GameObject("b").AddComponent<Listener>();
        var heard = new List<string>();
        first.Register("Ping", o => heard.Add("first " + o));
        first.Register("Other", o => heard.Add("other " + o));
        second.Register("Ping", o => heard.Add("second " + o));

        // A send reaches every handler under the name, whichever behaviour sends it, in
        // registration order: "first 1" then "second 1".
        first.SendMsg("Ping", 1);
        first.UnRegister("Ping");
        second.SendMsg("Ping", 2);
        second.SendMsg("Other", 3);
        // Removing first's last handler under Other leaves that name empty, so the next send only
        // logs a warning.
        MsgDispatcher.UnRegisterMono(first);
        string log = UnityRuntime.Logged(() => second.SendMsg("Other", 4));

        Assert.Equal(new[] { "first 1", "second 1", "second 2", "other 3" }, heard);
        Assert.Equal("Warning: 没有找到消息Other\n", log);
        Assert.Contains("事件列表中未找到", UnityRuntime.Logged(() => MsgDispatcher.UnRegisterMono(first)));
        // A second whole-behaviour removal only logs, but naming a message that is gone throws
        // KeyNotFoundException.
        Assert.Throws<KeyNotFoundException>(() => MsgDispatcher.UnRegisterMono(first, "Ping"));
    }

    [Fact]
    public void AnActionRegisteredTwiceRunsTwiceAndUnRegisteringItsLastHandlerDropsTheName()
    {
        int count = 0;
        Action<object> action = _ => count++;
        MsgDispatcher.Register("Twice", action);
        MsgDispatcher.Register("Twice", action);
        MsgDispatcher.Send("Twice", null);
        MsgDispatcher.UnRegister("Twice", action);
        // Each UnRegister removes one copy, so it takes two calls before the name disappears.
        MsgDispatcher.UnRegister("Twice", action);

        Assert.Equal(2, count);
        Assert.Contains("没有找到消息Twice", UnityRuntime.Logged(() => MsgDispatcher.Send("Twice", null)));
        Assert.Contains("移除消息失败", UnityRuntime.Logged(() => MsgDispatcher.UnRegister("Twice", action)));
    }

    [Fact]
    public void PoolsHandOutTheLastRecycledObjectFirstAndResetOnTheWayIn()
    {
        int made = 0;
        var reset = new List<int[]>();
        var pool = new SimpleObjectPool<int[]>(() => new[] { ++made }, a => reset.Add(a), 2);
        // The constructor prefills two objects, 1 and 2, without running the reset action.
        Assert.Equal(2, pool.CurCount);
        Assert.Empty(reset);

        var a1 = pool.Allocate();
        var a2 = pool.Allocate();
        var a3 = pool.Allocate();
        // Allocate takes the last stored object first, 2 then 1, and calls the factory only when
        // the pool is empty, giving 3.
        Assert.Equal((2, 1, 3, 0), (a1[0], a2[0], a3[0], pool.CurCount));

        pool.Recycle(a1);
        pool.Recycle(a3);
        Assert.Equal(new[] { a1, a3 }, reset);
        // Recycle runs reset and then stores the object, so a3, recycled last, comes out first.
        Assert.Same(a3, pool.Allocate());

        var factory = new CustomObjectFactory<object>(() => new object());
        Assert.NotSame(factory.Create(), factory.Create());
    }

    [Fact]
    public void MessageRecordsAreReusedAndClearedWhenRecycled()
    {
        Action<object> action = _ => { };
        var record = MsgRecord.Allocate("Record", action);
        Assert.Equal(("Record", action), (record.Name, record.OnMsgRecieved));
        record.Recycle();
        Assert.Null(record.Name);
        Assert.Null(record.OnMsgRecieved);

        var again = MsgRecord.Allocate("Again", null);
        // Allocate reuses the recycled record instead of making a new one, and it accepts a null
        // action.
        Assert.Same(record, again);
        Assert.Equal("事件名：Again", again.ToString());
    }
}
