using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ElbeMex.Note
{
    /// <summary>
    /// Reference notes only; it has no runtime effect.
    /// </summary>
    public class CollectionNote : MonoBehaviour
    {
        void Start()
        {
            //二叉树BinaryTree: 左子树所有结点值<根结点值<右子树所有节点

            ////哈希表HashTable
            //SortedList 是按键排序
            //SortedDictionary  是按键排序
            //SortedSet是按值排序
        }

        //可变长度列表
        void ListNote()
        {
            List<string> list = new List<string>();

            //List.Remove可以移除指定元素
        }
    }
}
