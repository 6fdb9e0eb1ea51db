/*
 * Base panel that covers and uncovers itself with mask rectangles. Awake records each mask's rest
 * position. ShowEffect collapses every mask toward one side to reveal the panel, and HideEffect
 * grows the masks back from that side to their recorded positions to cover it. Update forwards the
 * Escape key to the virtual Escape, which subclasses override.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace ElbeMex.ChessBoard.Example
{
    public class UIPanelWithFader : UIPanel
    {
        public RectTransform[] Masks;

        public float fadeDuration = 0.75f;

        public Direction direction;

        const Ease fadeEase = Ease.InOutSine;

        public Vector2[] MaskPositions;

        protected virtual void Awake()
        {
            // Masks must be assigned before Awake runs; the positions saved here are where
            // HideEffect lands each mask.
            MaskPositions = new Vector2[Masks.Length];
            for (int i = 0; i < Masks.Length; i++)
            {
                MaskPositions[i] = Masks[i].localPosition;
            }
        }

        protected virtual void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                Escape();
            }
        }

        public void ShowEffect(Direction direction)
        {
            foreach (var mask in Masks)
            {
                // Killing first stops any running show or hide tween on this mask, without its
                // OnComplete, before the new one starts.
                mask.DOKill();
                mask.gameObject.SetActive(true);
                mask.localScale = Vector3.one;
                Vector3 pos = mask.localPosition;
                switch (direction)
                {
                    case Direction.Up:
                        mask.DOScaleY(0, fadeDuration).SetEase(fadeEase);
                        // Worked example: for a mask 1000 high, Up scales Y to 0 and moves it up
                        // 500 over fadeDuration. Its starting position is then restored, so it
                        // stays collapsed but sits where it began.
                        mask.DOLocalMoveY(mask.sizeDelta.y / 2, fadeDuration).SetRelative().SetEase(fadeEase).OnComplete(() => mask.localPosition = pos);
                        break;
                    case Direction.Left:
                        mask.DOScaleX(0, fadeDuration).SetEase(fadeEase);
                        mask.DOLocalMoveX(-mask.sizeDelta.x / 2, fadeDuration).SetRelative().SetEase(fadeEase).OnComplete(() => mask.localPosition = pos);
                        break;
                    case Direction.Down:
                        mask.DOScaleY(0, fadeDuration).SetEase(fadeEase);
                        mask.DOLocalMoveY(-mask.sizeDelta.y / 2, fadeDuration).SetRelative().SetEase(fadeEase).OnComplete(() => mask.localPosition = pos);
                        break;
                    case Direction.Right:
                        mask.DOScaleX(0, fadeDuration).SetEase(fadeEase);
                        mask.DOLocalMoveX(mask.sizeDelta.x / 2, fadeDuration).SetRelative().SetEase(fadeEase).OnComplete(() => mask.localPosition = pos);
                        break;
                }
            }
        }

        public void HideEffect(Direction direction)
        {
            for (int i = 0; i < Masks.Length; i++)
            {
                RectTransform item = Masks[i];
                item.DOKill();
                item.gameObject.SetActive(true);
                Vector3 pos = MaskPositions[i];
                // Each case starts from the state ShowEffect leaves for the opposite direction.
                // For example, Down begins collapsed and half a height above, as a mask shown with
                // Up ends, then grows and slides back to its rest position.
                switch (direction)
                {
                    case Direction.Up:
                        // new Vector3(1, 0) also zeroes the z scale; the DOScale below brings all
                        // three axes back to 1.
                        item.localScale = new Vector3(1, 0);
                        item.localPosition = pos + new Vector3(0, -item.sizeDelta.y / 2);
                        break;
                    case Direction.Left:
                        item.localScale = new Vector3(0, 1);
                        item.localPosition = pos + new Vector3(item.sizeDelta.x / 2, 0);
                        break;
                    case Direction.Down:
                        item.localScale = new Vector3(1, 0);
                        item.localPosition = pos + new Vector3(0, item.sizeDelta.y / 2);
                        break;
                    case Direction.Right:
                        item.localScale = new Vector3(0, 1);
                        item.localPosition = pos + new Vector3(-item.sizeDelta.x / 2, 0);
                        break;
                }
                item.DOScale(Vector3.one, fadeDuration).SetEase(fadeEase);
                item.DOLocalMove(pos, fadeDuration).SetEase(fadeEase);
            }
        }

        /// <summary>
        /// Does nothing by default; StartPanel overrides it to quit.
        /// </summary>
        public virtual void Escape()
        {
        }
    }
}
