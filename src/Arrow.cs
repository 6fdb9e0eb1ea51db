using UnityEngine;
using ElbeMex;


namespace ElbeMex
{
    /// <summary>
    /// Expects child objects named "ArrowHead" and "Line", each with a SpriteRenderer for SetColor.
    /// </summary>
    public class Arrow : MonoBehaviour
    {

        //箭头偏移值
        public float lineScaleFix = 1f;
        //箭头长度偏移值
        public float arrowHeadOffset = .2f;

        public Vector3 Start { get; private set; }
        public Vector3 End { get; private set; }

        private GameObject arrowLineGO;
        private GameObject arrowHeadGO;

        private void Awake()
        {
            arrowHeadGO = transform.Find("ArrowHead").gameObject;
            arrowLineGO = transform.Find("Line").gameObject;
        }

        /// <summary>
        /// 设置起点和终点
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        public Arrow SetArrow(Vector3 start, Vector3 end)
        {
            Start = start;
            End = end;

            transform.position = start;
            // The rotation is set, not added, so a second SetArrow replaces the first; the signed
            // angle turns the arrow down to targets below start.
            transform.rotation = Quaternion.AngleAxis(Vector3.SignedAngle(Vector3.right, end - start, Vector3.forward), Vector3.forward);

            float distance = Vector3.Distance(start, end);
            // The line sprite is stretched along local x to the start-to-end distance, e.g. 4
            // units long for points 4 apart.
            arrowLineGO.transform.localScale = new Vector3(distance, 1, 1);
            // The line is centred halfway along, e.g. at 2 for distance 4 when lineScaleFix is 1.
            arrowLineGO.transform.localPosition = new Vector3(lineScaleFix * distance / 2, 0);
            // The head sits arrowHeadOffset short of the end, e.g. at 3.8 for distance 4.
            arrowHeadGO.transform.localPosition = new Vector3(distance - arrowHeadOffset, 0);

            return this;//返回自身
        }

        //设置颜色
        public Arrow SetColor(Color color)
        {
            arrowHeadGO.GetComponent<SpriteRenderer>().color = color;
            arrowLineGO.GetComponent<SpriteRenderer>().color = color;

            return this;
        }

    }
}
