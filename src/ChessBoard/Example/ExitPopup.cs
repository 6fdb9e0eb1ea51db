/*
 * Confirmation popup: confirming plays the button sound, closes the popup and sends the game panel
 * back to the start screen.
 */
using UnityEngine;

namespace ElbeMex.ChessBoard.Example
{
    public class ExitPopup : PopupUIPanel
    {
        public void ClickConfirm()
        {
            AudioManager.Instance.PlaySound("Button");
            Hide();
            UIManager.Instance.GetPanel<GamePanel>().BackToStart();
        }
    }

}
