/*
 * A pooled pair of message name and handler that MsgDispatcher uses to track an object's
 * subscriptions. Allocate reuses an instance from a static stack when one is available, and
 * Recycle clears both fields before pushing the instance back.
 */
using System;
using System.Collections.Generic;

namespace ElbeMex
{
    /// <summary>
    /// 消息记录
    /// </summary>
    public class MsgRecord
    {
        static Stack<MsgRecord> mMsgRecordPool = new Stack<MsgRecord>();
        public string Name;
        public Action<object> OnMsgRecieved;

        /// <summary>
        /// The private constructor makes Allocate the only way to get an instance.
        /// </summary>
        MsgRecord() { }

        public static MsgRecord Allocate(string name, Action<object> action)
        {
            var result = mMsgRecordPool.Count > 0 ? mMsgRecordPool.Pop() : new MsgRecord();
            result.Name = name;
            result.OnMsgRecieved = action;
            return result;
        }

        public void Recycle()
        {
            Name = null;
            OnMsgRecieved = null;
            mMsgRecordPool.Push(this);
        }

        public override string ToString()
        {
            return $"事件名：{Name}";
        }
    }
}
