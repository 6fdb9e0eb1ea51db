/*
 * Popup panel that adds nothing to PopupUIPanel and uses the base behaviour unchanged.
 */
using UnityEngine;

namespace ElbeMex.ChessBoard.Example
{
    public class InfoPopup : PopupUIPanel
    {
    }

}
