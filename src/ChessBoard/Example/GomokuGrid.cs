/*
 * Turns pointer events on one cell view into PointerDown, PointerEnter, PointerExit and PointerUp
 * messages carrying that cell's board position.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace ElbeMex.ChessBoard.Example
{
    public class GomokuGrid : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerUpHandler, IPointerDownHandler
    {
        /// <summary>
        /// Set by GomokuDisplayer.InitGrid; every handler reads its Position.
        /// </summary>
        public Grid<GoPiece> grid;
        public void OnPointerDown(PointerEventData eventData)
        {
            this.SendMsg(Events.PointerDown, grid.Position);
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            this.SendMsg(Events.PointerEnter, grid.Position);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            this.SendMsg(Events.PointerExit, grid.Position);
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            this.SendMsg(Events.PointerUp, grid.Position);
        }
    }
}
