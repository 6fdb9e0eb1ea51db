/*
 * Turns pointer events on the board into the local player's placements and moves, with hover and
 * press hints. Pointer enter and pointer down run ShowTip, which stores the hovered cell in
 * actualPiecePos and shows a placement preview, a highlight or a red forbidden marker; pointer
 * exit clears it. Release runs Click, which sends "ClickGrid" for an empty cell and "ClickPiece"
 * for an occupied one. ClickPiece selects one of the player's stones and lists its targets, and a
 * later ClickGrid either adds a stone or moves the selected one. Hint objects come from and go
 * back to GameObjectFactory's "CanMoveTip" pool, and isBlackPlayer, set through BeNotified, limits
 * every action to the player's own turn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace ElbeMex.ChessBoard.Example
{
    public class GomokuMover : MonoBehaviour, IPlayer
    {
        public GameObject canMoveTip;
        /// <summary>
        /// Cell under the pointer, or (-1,-1) after HideTip; Click does nothing while it holds that
        /// value.
        /// </summary>
        Vector2Int actualPiecePos;
        bool isBlackPlayer;
        /// <summary>
        /// True from PointerDown until the release, so ShowTip also shows position hints while the
        /// button is held.
        /// </summary>
        bool isClicking = false;
        Image image;
        public GameObject canAddTipGo;
        public CanAddTip canAddTip;
        public Sprite whitePiece;  //白色棋子的预制体对象
        public Sprite blackPiece;  //黑色棋子的预制体对象
        public Sprite pieceChoose; //选中的棋子的预制体对象
        Vector2Int position; //放置棋子位置
        /// <summary>
        /// (-1,-1) means no stone is selected; otherwise it holds the stone whose move targets are
        /// shown.
        /// </summary>
        private Vector2Int clickPiecePos = new Vector2Int(-1, -1);

        /// <summary>
        /// Targets of the selected stone, kept so ShowTip can accept them as places to drop it.
        /// </summary>
        List<Vector2Int> canMovePos = new List<Vector2Int>();
        /// <summary>
        /// Hint objects shown for the current selection; HideMovePath returns them to the pool.
        /// </summary>
        List<GameObject> canMoveTips = new List<GameObject>();
        /// <summary>
        /// Hint objects shown while the button is pressed; HidePiecePositionTips returns them to
        /// the pool.
        /// </summary>
        Stack<GameObject> positionTips = new Stack<GameObject>();


        public Color red;
        public Color moveBlue;
        public Color translucent;

        private void Awake()
        {
            // image is the Image on canAddTipGo, the object HideTip makes transparent.
            image = canAddTipGo.GetComponent<Image>();
        }

        /// <summary>
        /// Click hands a click on to whoever takes "ClickGrid" and "ClickPiece": the mover while it
        /// is enabled, the editor in edit mode.
        /// </summary>
        private void OnEnable()
        {
            this.Register("ClickGrid", ClickGrid);
            this.Register("ClickPiece", ClickPiece);
        }

        private void OnDisable()
        {
            this.UnRegister("ClickGrid");
            this.UnRegister("ClickPiece");
        }

        // Start is called before the first frame update
        void Start()
        {
            // Pointer events are registered once here, unlike the click messages that OnEnable
            // adds and OnDisable drops.
            this.Register(Events.PointerDown,PointerDown);
            this.Register(Events.PointerUp,Click);
            this.Register(Events.PointerEnter, ShowTip);
            this.Register(Events.PointerExit, HideTip);
        }

        // Update is called once per frame
        void Update()
        {
        }

        public void PointerDown(object obj)
        {
            Vector2Int pos = (Vector2Int)obj;
            isClicking = true;
            // HideTip first resets actualPiecePos, then ShowTip sets it again with isClicking
            // true, so the press redraws the hint together with position tips.
            HideTip(null);
            ShowTip(obj);
        }

        public void Click(object obj)
        {
            // Held-down hints are cleared and the press ended on every release, also one that
            // does nothing after the game or off the board.
            if (GomokuGameController.Instance.IsGameOver || actualPiecePos == new Vector2Int(-1, -1)) //如果当前坐标不在棋盘上，什么也不做
            {
                HidePiecePositionTips();
                isClicking = false;
                return;
            }
            HidePiecePositionTips();
            if (GomokuGameController.Chessboard.GetGridState(actualPiecePos) == GridState.Empty)
            {
                //当该格子上没有棋子时,点击该格子
                this.SendMsg("ClickGrid", actualPiecePos);
            }
            else
            {
                //当该格子上有棋子时
                this.SendMsg("ClickPiece", actualPiecePos);
            }
            isClicking = false;
        }

        public void ClickGrid(object obj)
        {
            // isBlackPlayer comes from BeNotified, so a click out of turn only shows a popup and
            // plays an error sound.
            if (isBlackPlayer != GomokuGameController.Instance.IsBlackTurn)
            {
                this.SendMsg(Events.Popup, "现在还不是玩家的回合");
                AudioManager.Instance.PlaySound("Error");
                return;
            }
            Vector2Int pos = (Vector2Int)obj;
            if (clickPiecePos == new Vector2Int(-1, -1))//当没有选中棋子时
            { 
                GomokuGameController.Instance.AddPiece(pos);
            }
            else
            {
                // The move starts at the selected stone; HideMovePath then clears the selection
                // and its hints.
                GomokuGameController.Instance.MovePiece(clickPiecePos, pos);
                HideMovePath(); //隐藏移动路径提示
            }
        }


        public void ClickPiece(object obj)
        {
            if (isBlackPlayer != GomokuGameController.Instance.IsBlackTurn)
            {
                this.SendMsg(Events.Popup, "现在还不是玩家的回合");
                AudioManager.Instance.PlaySound("Error");
                return;
            }
            Vector2Int pos = (Vector2Int)obj;
            if (clickPiecePos == pos) //如果点到已经点击过的棋子，则取消点击,隐藏路径
            {
                HideMovePath();
                AudioManager.Instance.PlaySound("Error");
                return;
            }
            // Only a stone of the colour to move can be selected, which after the turn check above
            // is the player's own colour. Any older selection's hints are cleared before the new
            // ones are shown.
            if (GomokuGameController.Chessboard[pos].Element.isBlack == GomokuGameController.Instance.IsBlackTurn)//该棋子是己方棋子
            {
                HideMovePath();
                clickPiecePos = pos;
                ShowMovePath(pos);
            }
        }

        //鼠标指向棋子时显示可移动到的位置
        public void ShowMovePath(Vector2Int pos, bool isObvious = true)
        {
            // PrepareMove is sent before the new targets are listed.
            this.SendMsg(Events.PrepareMove, null);
            //显示可移动到的位置
            canMovePos.Clear();
            // canMovePos is refilled before the hints are drawn, so ShowTip tests cells against
            // the new selection.
            canMovePos.AddRange(GomokuGameController.Chessboard.GetCanMovePos(pos));
            foreach (var movePos in GomokuGameController.Chessboard.GetCanMovePos(pos))
            {
                var path = MonoSingleton<GameObjectFactory>.Instance.GetItem("CanMoveTip");
                var pathImg = path.GetComponent<Image>();
                // Selection hints use moveBlue at alpha 0.6, stronger than the press hints at 0.2
                // to 0.4.
                pathImg.color = moveBlue.SetAlpha(0.6f);
                GomokuGameController.Instance.gomokuDisplayer.ShowTip(path, movePos);
                canMoveTips.Add(path);
            }
        }

        //隐藏所有移动路径提示
        public void HideMovePath()
        {        
            // Resetting clickPiecePos here also cancels the selection, so every call leaves
            // selection mode.
            clickPiecePos = new Vector2Int(-1, -1);
            foreach (var path in canMoveTips)
            {
                MonoSingleton<GameObjectFactory>.Instance.PushItem("CanMoveTip", path);
            }
            canMoveTips.Clear();
        }

        //鼠标指向已落的棋子时显示可移动棋子提示(alpha越大，透明度越低)
        public void ShowPiecePositionTips(Vector2Int pos,float alpha = 0.2f)
        {
            foreach (var movePos in GomokuGameController.Chessboard.GetCanMovePos(pos))
            {
                var path = GameObjectFactory.Instance.GetItem("CanMoveTip");
                var pathImg = path.GetComponent<Image>();
                pathImg.color = moveBlue.SetAlpha(alpha);
                GomokuGameController.Instance.gomokuDisplayer.ShowTip(path, movePos);
                positionTips.Push(path);
            }
        }

        //隐藏所有放点提示
        public void HidePiecePositionTips()
        {
            // Pops until the stack is empty, so a repeated call finds nothing and returns no
            // object twice.
            while(positionTips.Count > 0)
            {
                GameObjectFactory.Instance.PushItem("CanMoveTip", positionTips.Pop());
            }
        }


        public void BeNotified(bool isBlackTurn)
        {
            // The flag received is kept as the player's own colour and compared with IsBlackTurn
            // before any action.
            isBlackPlayer = isBlackTurn;
        }



        void ShowTip(object obj)
        {
            //当鼠标指向时显示放子的提示
            Vector2Int pos = (Vector2Int)obj;
            actualPiecePos = pos;
            GomokuGameController.Instance.gomokuDisplayer.ShowTip(canAddTip.gameObject, pos);
            if (!GomokuGameController.Instance.IsGameOver && isBlackPlayer == GomokuGameController.Instance.IsBlackTurn)//当已分出胜负或没轮到玩家落子时，直接跳转至末尾
            {
                if (clickPiecePos == new Vector2Int(-1, -1))
                {
                    // Over one of the player's own stones the tip turns blue and, while pressed,
                    // shows hints at alpha 0.35 for black or 0.4 for white; an opponent's stone
                    // falls through to the red marker.
                    if (GomokuGameController.Chessboard.GetGridState(pos) == GridState.Black)
                    {
                        if (isBlackPlayer)
                        {
                            canAddTip.ShowTip(pos, CanAddTip.Type.Blue);
                            //如果鼠标指向了玩家的已落子,做出特殊提示
                            if (isClicking)//点击时显示可移动路径
                            {
                                HidePiecePositionTips();
                                ShowPiecePositionTips(pos, 0.35f);
                            }
                            return;
                        }
                    }
                    else if (GomokuGameController.Chessboard.GetGridState(pos) == GridState.White)
                    {
                        if (!isBlackPlayer)
                        {
                            canAddTip.ShowTip(pos, CanAddTip.Type.Blue);
                            //如果鼠标指向了玩家的已落子,做出特殊提示
                            if (isClicking)//点击时显示可移动路径
                            {
                                HidePiecePositionTips();
                                ShowPiecePositionTips(pos, 0.4f);
                            }
                            return;
                        }
                    }
                    else if (GomokuGameController.Instance.CanAdd(pos))   //当没选中棋子时，如果放点合法
                    {
                        // An empty cell that CanAdd allows gets a preview in the player's colour.
                        canAddTip.ShowTip(pos, isBlackPlayer ? CanAddTip.Type.BlackPiece : CanAddTip.Type.WhitePiece);
                        if (isClicking)//点击时显示可移动路径
                        {
                            HidePiecePositionTips();
                            ShowPiecePositionTips(pos);
                        }
                        return;
                    }
                }
                else if (canMovePos.IndexOf(actualPiecePos) >= 0)//当选中棋子后,显示该棋子可覆盖的位置提示
                {
                    // With a stone selected, only its listed targets get the preview; any other
                    // cell falls through to the red marker.
                    canAddTip.ShowTip(pos, isBlackPlayer ? CanAddTip.Type.BlackPiece : CanAddTip.Type.WhitePiece);
                    if (isClicking)//点击时显示可移动路径
                    {
                        HidePiecePositionTips();
                        ShowPiecePositionTips(pos);
                    }
                    return;
                }
            }
            // Reached when no branch above returned: the game is over, it is not the player's
            // turn, or the cell is not valid.
            canAddTip.ShowTip(pos, CanAddTip.Type.Red);//如果位置不合法，显示禁止标志
            HidePiecePositionTips();
        }

        void HideTip(object obj)
        {
            //当鼠标移出时隐藏格子上的放子提示
            image.color = new Color(0, 0, 0, 0);
            // Resetting actualPiecePos makes a release outside the board do nothing in Click.
            actualPiecePos = new Vector2Int(-1, -1);
        }
    }

}
