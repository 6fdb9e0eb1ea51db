/*
 * Each time the popup is shown, its black backing mask fades from transparent to 0.4 alpha over
 * 0.5 seconds, dimming what lies behind it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace ElbeMex.ChessBoard.Example
{
    public class PopupUIPanel : UIPanel
    {
        public Image img_BlackMask;

        public override void ShowPanel(UIData data)
        {
            img_BlackMask.color = new Color(0, 0, 0, 0);
            img_BlackMask.DOFade(0.4f, 0.5f);
        }
    }
}
