/*
 * Converts between strings and UTF-8 bytes for the network classes. Decode reads only the first
 * length bytes, so a larger, reused buffer yields just the latest message.
 */
using System.Text;
using UnityEngine;

namespace ElbeMex.Network
{
    /// <summary>
    /// 字符串->字节
    /// </summary>
    public class StringCoder : ICoder<string>
    {
        public string Decode(byte[] bytes, int length)
        {
            //该函数根据编码方式将字节转为字符串
            return Encoding.UTF8.GetString(bytes, 0, length);
        }

        public byte[] Encode(string data)
        {
            //该函数根据编码方式将字符串转为字节
            return Encoding.UTF8.GetBytes(data);
        }
    }

}
