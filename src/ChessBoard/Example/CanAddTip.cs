/*
 * Shows a hover marker on a board cell. ShowTip applies the Identity extension with the
 * displayer's grid object for the position, then picks a sprite and tint by Type. HideTip makes
 * the marker invisible by setting a fully transparent color, leaving the sprite and placement as
 * they were.
 */
using ElbeMex;
using UnityEngine;
using UnityEngine.UI;

namespace ElbeMex.ChessBoard.Example
{
    public class CanAddTip : MonoBehaviour
    {
        /// <summary>
        /// Cached in Awake, so the GameObject needs an Image, and ShowTip and HideTip must not run
        /// before Awake.
        /// </summary>
        private Image image;
        public Sprite whitePiece;
        public Sprite blackPiece;
        public Sprite deleteSprite;
        public enum Type
        {
            BlackPiece,
            WhitePiece,
            Red,
            Blue,
            Delete,
        }
        
        Vector2Int position;

        public Color red;
        public Color moveBlue;
        public Color translucent;

        private void Awake()
        {
            image = GetComponent<Image>();
        }

        public void ShowTip(Vector2Int pos, Type type)
        {
            transform.Identity(GomokuGameController.Instance.gomokuDisplayer.GridGos[pos].transform);
            switch (type)
            {
                case Type.BlackPiece:
                    image.sprite = blackPiece;
                    image.color = translucent;
                    break;
                case Type.WhitePiece:
                    image.sprite = whitePiece;
                    image.color = translucent;
                    break;
                // Red and Blue reuse the white piece sprite, so only the tint tells them apart.
                case Type.Red:
                    image.sprite = whitePiece;
                    image.color = red;
                    break;
                case Type.Blue:
                    image.sprite = whitePiece;
                    image.color = moveBlue;
                    break;
                case Type.Delete:
                    image.sprite = deleteSprite;
                    image.color = red;
                    break;
            }
        }

        public void HideTip()
        {
            image.color = new Color(0, 0, 0, 0);
        }
    }
}
