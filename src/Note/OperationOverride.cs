/*
 * Shows user-defined conversions on a nested Box type. A Box converts implicitly to its volume as
 * an int, and an int converts explicitly to a Box with all three sides equal to it.
 */
using UnityEngine;

namespace ElbeMex.Note
{
    /// <summary>
    /// .net运算符重载
    /// </summary>
    public class OperationOverride : MonoBehaviour
    {
        public class Box
        {
            public int length;
            public int width;
            public int height;

            public Box(int x, int y, int z)
            {
                length = x;
                width = y;
                height = z;
            }

            //运算符 (int) 重载，将Box类型进行隐式转换（自动转化）
            public static implicit operator int(Box box)
            {
                // Box(2, 3, 4) converts to 24.
                return box.length * box.width * box.height;
            }

            // 运算符 (Box) 重载,将int进行显式转换(强制转换)
            public static explicit operator Box(int value)
            {
                // (Box)3 gives Box(3, 3, 3), whose implicit conversion back gives 27.
                return new Box(value, value, value);
            }

            //重写ToString
            public override string ToString()
            {
                return string.Format("箱子的长{0}, 宽{1}, 高{2}", length, width, height);
            }
        }
    }
}
