/*
 * A static publish/subscribe hub keyed by message name. Each name maps to a single multicast
 * Action<object>, which Send invokes with the payload. A second table keeps, for each
 * MonoBehaviour, the MsgRecord entries it registered, so its handlers can be removed together.
 * RegisterMono only records an entry; Send reaches a handler only if that handler was also passed
 * to Register. Both tables are static and shared by the whole program.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ElbeMex
{
    /// <summary>
    /// 消息分发
    /// </summary>
    public class MsgDispatcher
    {
        private static Dictionary<string, Action<object>> mRegisteredMsgs = new Dictionary<string, Action<object>>();
        private static Dictionary<MonoBehaviour, List<MsgRecord>> monoActionsDict = new Dictionary<MonoBehaviour, List<MsgRecord>>();
        public static void Register(string name, Action<object> action)
        {
            if (!mRegisteredMsgs.ContainsKey(name))
            {
                mRegisteredMsgs.Add(name, action);
            }
            else
            {
                // Combining with the existing delegate means a handler registered twice is invoked
                // twice on each Send.
                mRegisteredMsgs[name]  += action;
            }
        }

        public static void RegisterMono(MonoBehaviour monoBehaviour, MsgRecord msgRecord)
        {
            if (monoActionsDict.ContainsKey(monoBehaviour))
            {
                monoActionsDict[monoBehaviour].Add(msgRecord);
            }
            else
            {
                monoActionsDict.Add(monoBehaviour, new List<MsgRecord>() { msgRecord });
            }
        }

        public static void UnRegisterAll(string name)
        {
            if (mRegisteredMsgs.ContainsKey(name))
            {
                mRegisteredMsgs.Remove(name);
            }
        }
        public static void UnRegister(string name, Action<object> action)
        {
            if (mRegisteredMsgs.ContainsKey(name))
            {
                // Removing a delegate drops its last matching occurrence. When no handlers remain
                // the result is null, and the key is removed so that Send logs a warning instead
                // of invoking null.
                mRegisteredMsgs[name] -= action;
                if (mRegisteredMsgs[name] == null)
                {
                    mRegisteredMsgs.Remove(name);
                }
            }
            else
            {
                Debug.LogWarning($"移除消息失败：没有找到消息{name}");
            }
        }

        public static void UnRegisterMono(MonoBehaviour monoBehaviour)
        {
            if (monoActionsDict.ContainsKey(monoBehaviour))
            {
                // Each recorded handler is unsubscribed from its name before the object's whole
                // list is removed. These records are not returned to the MsgRecord pool.
                foreach (var item in monoActionsDict[monoBehaviour])
                {
                    UnRegister(item.Name, item.OnMsgRecieved);
                }
                monoActionsDict.Remove(monoBehaviour);
            }
            else
            {
                Debug.LogWarningFormat("事件列表中未找到{0}", monoBehaviour);
            }
        }

        public static void UnRegisterMono(MonoBehaviour monoBehaviour, string name)
        {
            // Indexing throws KeyNotFoundException for an object that never registered. FindAll
            // returns a separate list, so removing items from msgRecords inside the loop is safe,
            // and each match is then recycled. An emptied list stays in the table.
            List<MsgRecord> msgRecords = monoActionsDict[monoBehaviour];
            var findReuslt = msgRecords.FindAll(msg => { return msg.Name == name; });
            foreach (var item in findReuslt)
            {
                UnRegister(item.Name, item.OnMsgRecieved);
                msgRecords.Remove(item);
                item.Recycle();
            }
            findReuslt.Clear();
        }

        public static void UnRegisterMono(MonoBehaviour monoBehaviour, string name, Action<object> action)
        {
            List<MsgRecord> msgRecords = monoActionsDict[monoBehaviour];
            // An entry matches only when both the name and the handler delegate are equal. Zero
            // matches logs a warning, and nothing is removed.
            var findReuslt = msgRecords.FindAll(msg => msg.Name == name && msg.OnMsgRecieved == action);
            if (findReuslt.Count == 0)
            {
                Debug.LogWarning($"UnRegister失败：没有在消息为{name}的函数{action}");
            }
            foreach (var item in findReuslt)
            {
                UnRegister(item.Name, item.OnMsgRecieved);
                msgRecords.Remove(item);
                item.Recycle();
            }
            findReuslt.Clear();
        }

        public static void CheckRegisterMono(MonoBehaviour monoBehaviour)
        {
            // Builds one line per record and always logs. When the object is unknown, the log
            // follows a warning and lists nothing.
            string result= "";
            if (monoActionsDict.ContainsKey(monoBehaviour))
            {
                foreach (var item in monoActionsDict[monoBehaviour])
                {
                    result += item.ToString() + "\n";
                }
            }
            else
            {
                Debug.LogWarningFormat("事件列表中未找到{0}", monoBehaviour);
            }

            Debug.LogFormat("{0}已注册的事件有：{1}", monoBehaviour, result);
        }

        public static void Send(string name, object data)
        {
            if (mRegisteredMsgs.ContainsKey(name))
            {
                // Handlers run synchronously in the order they were added, and an exception thrown
                // by one handler prevents the remaining handlers from running.
                mRegisteredMsgs[name](data);
                
            }
            else
            {
                Debug.LogWarning($"没有找到消息{name}");
            }
        }
    }
}
