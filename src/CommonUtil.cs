/*
 * Copies the given text to the system clipboard through GUIUtility.
 */
using UnityEngine;

namespace ElbeMex
{
    public class CommonUtil : MonoBehaviour
    {
        public static void CopyText(string text)
        {
            GUIUtility.systemCopyBuffer = text;
        }
    }
}
