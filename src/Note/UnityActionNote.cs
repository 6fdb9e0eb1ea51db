/*
 * Demonstrates a UnityEvent<string>. Start adds TemperaryPrint as a listener in code. A left click
 * invokes the event with the current time and prints the Inspector-set listener count and the
 * first such listener's method and target. A right click removes the listeners added in code.
 */
using UnityEngine;
using UnityEngine.Events;

namespace ElbeMex.Note
{
    /// <summary>
    /// unity api事件
    /// </summary>
    public class UnityActionNote : MonoBehaviour
    {
        public MyEvent myEvent = new MyEvent();

        public UnityAction action;

        void Start()
        {
            //Unity机制：此处是声明周期中的事件注册函数——Start，OnEnable中较为常用
            //unity会将此注册在myEvent这个事件中
            myEvent.AddListener(TemperaryPrint);
        }

        /// <summary>
        /// 绑定永久方法
        /// </summary>
        /// <param name="str"></param>
        public void PersistentPrint(string str)
        {
            Debug.Log("永久消息接收者收到：" + str);
        }

        /// <summary>
        /// 绑定临时方法（需要通过anction进行绑定）
        /// </summary>
        /// <param name="str"></param>
        public void TemperaryPrint(string str)
        {
            Debug.Log("临时消息接收者收到：" + str);
        }

        void Update()
        {
            if (Input.GetMouseButtonDown(0))
            {
                
                //调用外部事件，传输消息
                myEvent.Invoke("当前时间：" + Time.time);

                // Counts only listeners set in the Inspector, not the one added in Start.
                print("永久消息数量：" + myEvent.GetPersistentEventCount());//在监视器注册的事件

                print("第一个永久消息：" + myEvent.GetPersistentMethodName(0) + "，注册者是：" + myEvent.GetPersistentTarget(0));
            }
            else if (Input.GetMouseButtonDown(1))
            {
                print("已移除所有监听者");
                // Only listeners added in code are removed; Inspector-set ones stay and still run
                // on the next left click.
                myEvent.RemoveAllListeners();
            }
        }
    }


    /// <summary>
    /// Serializable so the event appears in the Inspector, where persistent listeners are assigned.
    /// </summary>
    [System.Serializable]
    public class MyEvent : UnityEvent<string>
    {

    }
}
