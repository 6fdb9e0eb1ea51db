/*
 * Draws a fixed set of scene gizmos on each repaint: a unit cube and a frustum at the object's
 * position, a texture, an icon and a line. The texture is created on the first call and kept in a
 * field.
 */
using UnityEngine;

namespace ElbeMex.Note
{
    /// <summary>
    /// unity 坐标轴画图功能
    /// </summary>
    public class GizmosNote : MonoBehaviour
    {
        public Material material;
        private Texture2D texture;

        void OnDrawGizmos()
        {
            //以物体坐标为中心，在三维坐标中画出一个边长为1的立方体
            Gizmos.DrawCube(transform.position, Vector3.one);
            //以物体坐标为中心，画出一个棱台
            Gizmos.DrawFrustum(transform.position, 20, 10, 0, 1);
            //画出一个矩形,在x-y二维平面中表示为(0, 0, 5, 5)的矩形，Texture2D为贴图，material为材质
            if (texture == null)
                texture = new Texture2D(5, 5);
            Gizmos.DrawGUITexture(new Rect(0, 0, 5, 5), texture, material);
            //以(2,2,2)为三维坐标中心，绘制出一个类似围棋子的圆形,在第三方参数使用true时，函数调用绘制的围棋子大小不变，自动根据分辨率适应
            Gizmos.DrawIcon(Vector3.one * 2, "GizmosNote.jpg", true);
            //画出一条线段，起点为(0,0,0)，终点为(10,10,10)
            Gizmos.DrawLine(Vector3.zero, Vector3.one * 10);
        }

        /// <summary>
        /// Empty, so selecting the object adds nothing to what OnDrawGizmos draws.
        /// </summary>
        void OnDrawGizmosSelected()
        {
        }
    }
}
