/*
 * Lets a user edit the board by hand. A mode (Black, White or Empty), chosen with B, W or E,
 * decides what a click does: Black or White places that color on a clicked grid cell, and Empty
 * removes a clicked piece. Pointer enter and exit events drive a preview through canAddTip and
 * keep currentPosition up to date. Right-click removes the hovered piece whatever the mode is.
 * Handlers are registered by event name in OnEnable and removed by the same names in OnDisable.
 */
using UnityEngine;

namespace ElbeMex.ChessBoard.Example
{
    public class GomokuEditor : MonoBehaviour
    {
        private GridState currentType;

        /// <summary>
        /// Setting the mode refreshes the preview for the hovered cell at once, so switching with a
        /// key updates the marker without the pointer having to move.
        /// </summary>
        public GridState CurrentType
        {
            get => currentType;
            set
            {
                currentType = value;
                ShowTip(currentPosition);
            }
        }

        private GridState tempType;
        private Vector2Int currentPosition;
        private bool isMovingPiece;

        public CanAddTip canAddTip;

        private void OnEnable()
        {
            CurrentType = GridState.Black;
            tempType = CurrentType;

            this.Register(Events.PointerEnter, ShowTip);
            this.Register(Events.PointerExit, HideTip);
            this.Register("ClickGrid", ClickGrid);
            this.Register("ClickPiece", ClickPiece);
        }

        private void OnDisable()
        {
            this.UnRegister("ClickGrid");
            this.UnRegister("ClickPiece");
            this.UnRegister(Events.PointerEnter);
            this.UnRegister(Events.PointerExit);
        }

        void Update()
        {
            if (Input.GetMouseButtonDown(1))
            {
                // Vector2Int.zero means nothing is hovered, because HideTip sets it, so
                // right-click does nothing in that state.
                if (currentPosition != Vector2Int.zero)
                {
                    GomokuGameController.Instance.RemovePieceDirectly(currentPosition);
                }
            }
            else if (Input.GetKeyDown(KeyCode.E))
            {
                CurrentType = GridState.Empty;
            }
            else if (Input.GetKeyDown(KeyCode.B))
            {
                CurrentType = GridState.Black;
            }
            else if (Input.GetKeyDown(KeyCode.W))
            {
                CurrentType = GridState.White;
            }
        }

        public void ClickGrid(object obj)
        {
            Vector2Int v = (Vector2Int)obj;
            // In Empty mode a grid click does nothing; removal goes through ClickPiece instead.
            switch (CurrentType)
            {
                case GridState.Black:
                    GomokuGameController.Instance.AddPieceDirectly(true, v);
                    break;
                case GridState.White:
                    GomokuGameController.Instance.AddPieceDirectly(false, v);
                    break;
            }
        }

        public void ClickPiece(object obj)
        {
            Vector2Int v = (Vector2Int)obj;
            switch (CurrentType)
            {
                case GridState.Empty:
                    GomokuGameController.Instance.RemovePieceDirectly(v);
                    break;
            }
        }

        void ShowTip(object obj)
        {
            Vector2Int v = (Vector2Int)obj;
            // Zero is the same no-hover marker, so an event at cell (0,0) gets no preview, and the
            // CurrentType setter does nothing here before any hover.
            if (v == Vector2Int.zero)
            {
                return;
            }

            currentPosition = v;
            switch (CurrentType)
            {
                // In Empty mode only an occupied cell gets a marker, the delete hint.
                case GridState.Empty:
                    if (GomokuGameController.Chessboard.GetGridState(v) != GridState.Empty)
                    {
                        canAddTip.ShowTip(v, CanAddTip.Type.Delete);
                    }

                    break;
                case GridState.Black:
                    canAddTip.ShowTip(v, CanAddTip.Type.BlackPiece);
                    break;
                case GridState.White:
                    canAddTip.ShowTip(v, CanAddTip.Type.WhitePiece);
                    break;
            }
        }

        void HideTip(object obj)
        {
            canAddTip.HideTip();
            currentPosition = Vector2Int.zero;
        }
    }
}
