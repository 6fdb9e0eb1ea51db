/*
 * Holds two constant strings, a menu path and an asset folder path, and has no methods.
 */
using UnityEngine;

namespace  ElbeMex
{
    /// <summary>
    /// 右上角导出package
    /// </summary>
    public class MenuItemExample : MonoBehaviour
    {
        private const string MenuName = "ElbeMex/1.导出UnityPackage方法集/";
        private const string assetsPathName = "Assets/ElbeMex";
    }
}
