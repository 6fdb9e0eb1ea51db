using UnityEngine;
using ElbeMex;

namespace ElbeMex.ChessBoard
{
    /// <summary>
    /// 棋盘显示器
    /// </summary>
    public abstract class BaseChessBoardDisplayer :BaseGridDisplayer
    {
        /// <summary>
        /// 添加元素
        /// </summary>
        public abstract void AddElement();
        /// <summary>
        /// 移除元素
        /// </summary>
        public abstract void RemoveElement();

        /// <summary>
        /// 初始化数组
        /// </summary>
        public void InitElement()
        {

        }
    }
}
