/*
 * Draws the controller's chessboard. Each board cell has a grid GameObject, and stones, win
 * highlights and move hints are pooled objects parented under those cells. A stone is found again
 * by looking for a child named "Piece" under its cell, so moving a stone is a reparent plus a
 * short tween, and removing one hands it back to the factory pool. Two single marker objects, one
 * for the last move and one for the move hint, are moved between cells and toggled with SetActive.
 * Board data must change before the matching call here, because AddPiece reads the stone from the
 * board.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using DG.Tweening;
using UnityEngine.UI;

namespace ElbeMex.ChessBoard.Example
{
    public class GomokuDisplayer : BaseGridDisplayer
    {
        public GameObject piecePrefab;
        public GameObject moveHintPrefab;

        public Color winColor;

        //用于指示最后一步的图标
        public GameObject LastTipGo;
        //移动位置的棋盘待用图标(不是指示更新)
        public GameObject MoveTipGo;

        public Image img_MoveTip;

        public Tween MoveTween { get; private set; }

        /// <summary>
        /// Win highlights currently on screen; HideWinTip pops each one back to the pool.
        /// </summary>
        public Stack<GameObject> winGoStack = new Stack<GameObject>();

        public enum TipType
        {
            Move,Forbidden
        }

        /// <summary>
        /// Ties each cell view to the board cell at the same position, so its pointer events report
        /// that cell's Position. It reads the controller's Chessboard rather than data, so the
        /// controller's board must already exist.
        /// </summary>
        protected override void InitGrid<T>(GameObject go, T data, Vector2Int position)
        {
            go.GetComponent<GomokuGrid>().grid = (Grid<GoPiece>)GomokuGameController.Chessboard[position];
        }

        /// <summary>
        /// The shown stone is initialised from the board's element at pos, so the board must
        /// already hold it. Both markers are hidden first so that only the new last-move marker
        /// ends up visible.
        /// </summary>
        public void AddPiece(GoPiece piece, Vector2Int pos)
        {
            HideLastTip();
            HideMoveTip();

            GameObject go = GameObjectFactory.Instance.GetItem("Piece");
            // GetPieceTrans finds stones by this exact child name, so the name is set on every
            // pooled object handed out here.
            go.name = "Piece";
            go.GetComponent<MovingGomokuPiece>().Init(GomokuGameController.Chessboard[pos].Element);
            go.transform.Identity(GridGos[pos].transform);
            //显示下在此处的显示器
            ShowLastTip(pos);
        }

        public void MovePiece(Vector2Int from,Vector2Int to)
        {
            MovePiece(from, to, () => { ShowLastTip(to); });
        }

        /// <summary>
        /// The stone is reparented at once and then slid to the new cell's origin over 0.25 s.
        /// OnComplete runs when the slide ends, and MoveTween lets callers see the running tween.
        /// </summary>
        public void MovePiece(Vector2Int from, Vector2Int to, System.Action OnComplete)
        {
            HideLastTip();
            HideMoveTip();

            Transform pieceTrans = GetPieceTrans(GridGos[from].transform);
            // If there is no stone at from, it logs an error and returns without running
            // OnComplete.
            if (pieceTrans == null)
            {
                Debug.LogErrorFormat("移动错误：未找到{0}位置的棋子", from);
                return;
            }
            pieceTrans.SetParent(GridGos[to].transform);
            MoveTween = pieceTrans.DOLocalMove(Vector3.zero, 0.25f).OnComplete(() => { if (OnComplete != null) OnComplete(); });
        }

        public void RemovePiece(Vector2Int pos)
        {
            Transform pieceTrans = GetPieceTrans(GridGos[pos].transform);
            if (pieceTrans != null)
                GameObjectFactory.Instance.PushItem("Piece", pieceTrans.gameObject);
            else
                Debug.LogWarning("未在" + pos + "找到棋子");
        }

        public void ClearPiece()
        {
            // Does nothing before InitGrid has built the cells.
            if (GridGos == null)
                return;
            foreach (GameObject go in GridGos)
            {
                Transform pieceTrans = GetPieceTrans(go.transform);
                if (pieceTrans != null)
                {
                    // Taking the stone out of its cell before pooling means a later GetPieceTrans
                    // on that cell no longer finds it.
                    pieceTrans.SetParent(transform);
                    GameObjectFactory.Instance.PushItem("Piece", pieceTrans.gameObject);
                }
            }
            HideAllTips();
        }

        public void HideAllTips()
        {
            HideLastTip();
            HideMoveTip();
            // Stops a running BlinkWin before the highlights are cleared; otherwise its later
            // steps would show them again.
            StopAllCoroutines();
            HideWinTip();
        }

        /// <summary>
        /// 获取移动时的棋子物体
        /// </summary>
        /// <param name="transform"></param>
        /// <returns></returns>
        public Transform GetPieceTrans(Transform transform)
        {
            // Here transform is the parameter, a cell view, not this component's own transform.
            // Only a direct child named "Piece" counts.
            if (transform.childCount > 0)
            {
                Transform pieceTrans = transform.Find("Piece");
                if (pieceTrans != null)
                    return pieceTrans;
            }
            return null;
        }

        /// <summary>
        /// Reuses a single object as a tip by moving it under the cell, resetting it there with
        /// Identity, and activating it.
        /// </summary>
        public void ShowTip(GameObject go, Vector2Int pos)
        {
            go.transform.SetParent(GridGos[pos].transform);
            go.transform.Identity();
            go.SetActive(true);
        }

        /// <summary>
        /// 展示网格提示
        /// </summary>
        /// <param name="tipType"></param>
        /// <param name="pos"></param>
        public void ShowTip(TipType tipType, Vector2Int pos)
        {
            if (tipType == TipType.Move)
            {
                GameObject go = GameObjectFactory.Instance.GetItem("CanMoveTip");
                ShowTip(go, pos);
            }
        }

        public void BlinkWinTip(params Vector2Int[] positions)
        {
            StartCoroutine(BlinkWin(positions));
        }



        /// <summary>
        /// Waits 0.25 s, then alternates showing and hiding every 0.2 s. The highlights are shown
        /// four times and hidden three, ending shown, about 1.45 s in all. Each show pulls fresh
        /// objects from the pool.
        /// </summary>
        public IEnumerator BlinkWin(params Vector2Int[] positions)
        {
            //闪烁效果
            yield return new WaitForSeconds(0.25f);
            ShowWinTip(positions);
            yield return new WaitForSeconds(0.2f);
            HideWinTip();
            yield return new WaitForSeconds(0.2f);
            ShowWinTip(positions);
            yield return new WaitForSeconds(0.2f);
            HideWinTip();
            yield return new WaitForSeconds(0.2f);
            ShowWinTip(positions);
            yield return new WaitForSeconds(0.2f);
            HideWinTip();
            yield return new WaitForSeconds(0.2f);
            ShowWinTip(positions);
        }

        /// <summary>
        /// A win highlight is a pooled stone object tinted with winColor and laid over the cell.
        /// </summary>
        public void ShowWinTip(Vector2Int pos)
        {
            GameObject go = GameObjectFactory.Instance.GetItem("Piece");
            go.GetComponent<MovingGomokuPiece>().SetColor(winColor);

            ShowTip(go, pos);
            winGoStack.Push(go);
        }
        public void ShowWinTip(params Vector2Int[] positions)
        {
            foreach(Vector2Int pos in positions)
            {
                ShowWinTip(pos);
            }
        }

        public void HideWinTip()
        {
            while (winGoStack.Count > 0)
            {
                GameObjectFactory.Instance.PushItem("Piece", winGoStack.Pop());
            }
        }


        /// <summary>
        /// 展示最后一步棋子提示
        /// </summary>
        /// <param name="pos"></param>
        public void ShowLastTip(Vector2Int pos)
        {
            ShowTip(LastTipGo, pos);
        }

        /// <summary>
        /// 隐藏最后一步棋子提示
        /// </summary>
        public void HideLastTip()
        {
            LastTipGo.SetActive(false);
        }

        /// <summary>
        /// 立即显示移动提示
        /// </summary>
        /// <param name="pos"></param>
        public void ShowMoveTipInstantly(Vector2Int pos)
        {
            // Killing the image's tweens stops a pending fade from ShowMoveTip; the colour is left
            // as it was.
            img_MoveTip.DOKill();
            ShowTip(MoveTipGo, pos);
        }

        /// <summary>
        /// 同黑白棋一样，目标点显示待落子位置
        /// </summary>
        /// <param name="pos"></param>
        public void ShowMoveTip(Vector2Int pos)
        {
            // Kills any earlier fade, then starts the hint fully transparent in the colour of the
            // side IsBlackTurn names. After 0.15 s it fades to half opacity over 0.15 s. The
            // controller calls this before NextTurn, so the colour is the mover's.
            img_MoveTip.DOKill();
            ShowTip(MoveTipGo,pos);
            //颜色根据当前棋子的黑白展示
            if (GomokuGameController.Instance.IsBlackTurn)
                img_MoveTip.color = new Color(0, 0, 0, 0);
            else
                img_MoveTip.color = new Color(1, 1, 1, 0);
            //闪烁显示
            img_MoveTip.DOFade(0.5f, 0.15f).SetDelay(0.15f);
        }

        /// <summary>
        /// 隐藏移动位置提示
        /// </summary>
        public void HideMoveTip()
        {
            MoveTipGo.SetActive(false);
        }
    }
}
