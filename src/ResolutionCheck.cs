/*
 * Screen shape helpers. Landscape means width is strictly greater than height, and GetAspect
 * divides the longer side by the shorter, so 1080 by 1920 gives about 1.78 in either orientation.
 */
using UnityEngine;

namespace ElbeMex
{
    public class ResolutionCheck : MonoBehaviour
    {
        public static bool IsLandScape()
        {
            return Screen.width > Screen.height;
        }

        /// <summary>
        /// 获取宽高比（较大数除较小数）
        /// </summary>
        /// <returns></returns>
        public static float GetAspect()
        {
            float aspect;
            if (IsLandScape())
            {
                aspect = Screen.width * 1.0f / Screen.height;
            }
            else
            {
                aspect = Screen.height * 1.0f / Screen.width;
            }
            return aspect;
        }
    }
}
