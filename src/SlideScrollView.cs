/*
 * Pages a horizontal ScrollRect one cell at a time. Buttons call ToNextPage or ToLastPage, and a
 * drag counts only for its direction on release. Each move updates currentIndex, raises
 * onPageIndexChanged and tweens the content over 0.2 seconds. The tween runs toward
 * currentContentLocalPos, which is advanced at once, so a quick second move aims one step beyond
 * the first's end. Awake reads spacing and left padding from the layout group and turns
 * totalItemNum into the last valid index.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace ElbeMex
{
    [RequireComponent(typeof(ScrollRect))]
    public class SlideScrollView:MonoBehaviour, IBeginDragHandler, IEndDragHandler
    {
        #region 组件
        private RectTransform contentTrans;
        /// <summary>
        /// Screen x of the pointer when a drag starts and ends; only their difference is used.
        /// </summary>
        private float beginMousePosX, endMousePosX;
        private ScrollRect scrollRect;
        public int cellLength;
        private float spacing;
        private float leftOffset;
        public HorizontalLayoutGroup horizontalLayoutGroup;
        #endregion

        #region 记录
        private float moveOneItemLength;//移动一个物体的距离
        private Vector3 currentContentLocalPos;//记录內容的位置
        private Vector3 contentInitPos;
        private Vector2 contentTranSize;
        public int totalItemNum;
        private int currentIndex;
        [System.Serializable]
        public class OnPageIndexChanged : UnityEvent<int> { };
        public OnPageIndexChanged onPageIndexChanged;
        #endregion

        #region 初始化
        private void Awake()
        {
            scrollRect = GetComponent<ScrollRect>();
            spacing = horizontalLayoutGroup.spacing;
            leftOffset = horizontalLayoutGroup.padding.left;
            contentTrans = scrollRect.content;
            // One page step is a cell plus the gap: with cellLength 200 and spacing 20, the
            // content moves 220.
            moveOneItemLength = cellLength + spacing;
            currentContentLocalPos = contentTrans.localPosition;
            // Kept so Init can jump back to the first page.
            contentInitPos = contentTrans.localPosition;
            contentTranSize = contentTrans.sizeDelta;
            currentIndex = 0;
            // From here totalItemNum holds the last index, so 5 items allow indices 0 to 4.
            totalItemNum--;
            // Reports page 0 before any move.
            onPageIndexChanged.Invoke(currentIndex);
        }
        /// <summary>
        /// Snaps back to page 0 without a tween and resets the tween target to match.
        /// </summary>
        public void Init()
        {
            currentIndex = 0;
            if (contentTrans != null)
            {
                contentTrans.localPosition = contentInitPos;
            }
            currentContentLocalPos = contentInitPos;
            onPageIndexChanged.Invoke(currentIndex);
        }
        #endregion

        #region 移动
        /// <summary>
        /// 向右移动一个
        /// </summary>
        public  void ToNextPage()
        {
            float moveLength = 0;
            // At the last index nothing moves and no event is raised.
            if (currentIndex >= totalItemNum) return;
            else
            {
                // The next page lies to the right, so the content shifts left by a negative step.
                moveLength = -moveOneItemLength;
                currentIndex++;
            }
            onPageIndexChanged.Invoke(currentIndex);
            // Starts from where the content is now, which may be partway through an earlier tween.
            DOTween.To(() => contentTrans.localPosition, lerpValue => {
                contentTrans.localPosition = lerpValue;
            }, currentContentLocalPos + new Vector3(moveLength, 0, 0), 0.2f);
            currentContentLocalPos += new Vector3(moveLength, 0, 0);
        }
        /// <summary>
        /// 向左移动一个
        /// </summary>
        public  void ToLastPage()
        {
            float moveLength = 0;
            // At index 0 nothing moves and no event is raised.
            if (currentIndex <= 0) return;
            else
            {
                moveLength = moveOneItemLength;
                currentIndex--;
            }
            onPageIndexChanged.Invoke(currentIndex);
            DOTween.To(() => contentTrans.localPosition, lerpValue => {
                contentTrans.localPosition = lerpValue;
            }, currentContentLocalPos + new Vector3(moveLength, 0, 0), 0.2f);
            currentContentLocalPos += new Vector3(moveLength, 0, 0);
        }
        #endregion

        #region 鼠标拖动
        public void OnBeginDrag(PointerEventData eventData)
        {
            // Reads Input.mousePosition instead of eventData, and only its x.
            beginMousePosX = Input.mousePosition.x;
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            endMousePosX = Input.mousePosition.x;
            float moveLength = 0;
            // Any leftward drag, however short, turns one page; a drag with no horizontal change
            // takes the rightward branch.
            if (beginMousePosX - endMousePosX > 0)//左滑
            {
                //最后一个的时候不能再拖
                if (currentIndex >= totalItemNum)
                    return;
                else
                {
                    moveLength = -moveOneItemLength;
                    currentIndex++;
                }
            }
            //右滑
            else
            {
                //第一个的时候不能再拖
                if (currentIndex <= 0)
                    return;
                else
                {
                    moveLength = moveOneItemLength;
                    currentIndex--;
                }
            }
            onPageIndexChanged.Invoke(currentIndex);
            DOTween.To(() => contentTrans.localPosition, lerpValue => {
                contentTrans.localPosition = lerpValue;
            }, currentContentLocalPos + new Vector3(moveLength, 0, 0), 0.2f);
            currentContentLocalPos += new Vector3(moveLength, 0, 0);
        } 
        #endregion

        #region 内部
        private void SetContentLength(int itemNum)
        {
            // Widens the content by one step for each item after the first: with 5 items and a 220
            // step it grows by 880.
            contentTrans.sizeDelta = new Vector2(contentTrans.sizeDelta.x + (cellLength + spacing) * (itemNum - 1),contentTrans.sizeDelta.y);
            totalItemNum = itemNum;
        }
        private void InitScrollLength()
        {
            // Restores the content size recorded in Awake.
            contentTrans.sizeDelta = contentTranSize;
        } 
        #endregion

    }
}
