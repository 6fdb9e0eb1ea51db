/*
 * Displays one stone through a child object named "Image": Init stores the GoPiece and picks the
 * black or white sprite, SetPlayer changes only the sprite, and SetColor tints the white sprite.
 * Enabling the object resets the tint to white, so a pooled piece tinted by SetColor comes back
 * plain.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ElbeMex.ChessBoard.Example
{
    public class MovingGomokuPiece : MonoBehaviour
    {
        public GoPiece piece;
        public Vector2Int position;
        private Image image;
        public Sprite black;
        public Sprite white;

        private void Awake()
        {
            // Awake finds the image, so Init, SetColor and SetPlayer depend on Awake having run
            // first.
            image = transform.Find("Image").GetComponent<Image>();
        }

        private void OnEnable()
        {
            image.color = Color.white;
        }

        public void Init(GoPiece piece)
        {
            this.piece = piece;
            image.sprite = piece.isBlack ? black : white;
        }

        public void SetColor(Color color)
        {
            image.sprite = white;
            image.color = color;
        }

        public void SetPlayer(bool isBlack)
        {
            image.sprite = isBlack ? black : white;
        }
    }
}
