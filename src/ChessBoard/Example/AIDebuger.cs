/*
 * Debug overlay for the Gomoku AI. It copies the live game board into its own 15×15
 * VirtualChessBoard. On O it logs shape counts and critical points; on W or B it tints each
 * on-screen grid image by the strategy type scanned for that cell, and the tint is cleared once
 * every key is released. The grid images are fetched from the game's displayer once, on frame 10,
 * and the colouring paths use them after that.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace ElbeMex.ChessBoard.Example
{
    public class AIDebuger : MonoBehaviour
    {
        public VirtualChessBoard chessBoard;

        /// <summary>
        /// Cell images indexed by board coordinates. The field is null until frame 10, so the W, B
        /// and release branches depend on that frame having passed.
        /// </summary>
        private Array2D<Image> gridImages;

        /// <summary>
        /// Set while an overlay is shown, so the transparent reset below runs once per release
        /// rather than on every idle frame.
        /// </summary>
        private bool holding; 

        private void Awake()
        {
            chessBoard = new VirtualChessBoard(15, 15, () => new VirtualGrid());
        }
        void Start()
        {
        }

        void Update()
        {
            if(Time.frameCount == 10)
            {
                GomokuDisplayer displayer = MonoSingleton<GomokuGameController>.Instance.gomokuDisplayer;
                gridImages = new Array2D<Image>(15, 15, (x, y) => displayer.GridGos[x, y].GetComponent<Image>());
            }

            //按下统计键显示一些棋盘信息
            if (Input.GetKeyDown(KeyCode.O)) {
                chessBoard.LoadVirtualChessboard(GomokuGameController.Chessboard);

                chessBoard.ScanSocre();

                // Shapes[0] is logged under the black-side label and Shapes[1] under the
                // white-side label; shapes with a zero count are skipped.
                foreach (var item in chessBoard.Shapes[0])
                {
                    if(item.Value != 0)
                        Debug.LogFormat("黑方 {0}数量：{1}", item.Key, item.Value);
                }
                foreach (var item in chessBoard.Shapes[1])
                {
                    if (item.Value != 0)
                        Debug.LogFormat("白方 {0}数量：{1}", item.Key, item.Value);
                }

                foreach (var item in chessBoard.BlackCriticalPosList)
                {
                    Debug.Log("黑方致命点" + item.position);
                }
                foreach (var item in chessBoard.WhiteCriticalPosList)
                {
                    Debug.Log("白方致命点" + item.position);
                }


            }

            //按住W查看对局策略,按住B查看单子策略
            if (Input.GetKeyDown(KeyCode.W))
            {
                // W acts once per press (GetKeyDown) and scans with false. B uses GetKey, so it
                // rescans and recolours on every frame it is held, and W takes the frame when both
                // are pressed.
                holding = true;

                chessBoard.LoadVirtualChessboard(GomokuGameController.Chessboard);
                chessBoard.ScanStrategy(false);

                gridImages.Foreach(g => gridImages[g].color = GetStrategyColor(chessBoard[g].strategyType));
            }
            else if (Input.GetKey(KeyCode.B))
            {
                holding = true;

                chessBoard.LoadVirtualChessboard(GomokuGameController.Chessboard);
                chessBoard.ScanStrategy(true);
                gridImages.Foreach(g => gridImages[g].color = GetStrategyColor(chessBoard[g].strategyType));
            }
            if(!Input.anyKey && holding)
            {
                holding = false;
                gridImages.Foreach(g => gridImages[g].color = new Color(0, 0, 0, 0));
            }
        }

        /// <summary>
        /// Maps each strategy type to an overlay colour; any value not listed shows white.
        /// </summary>
        private Color GetStrategyColor(StrategyType strategy)
        {
            switch (strategy)
            {
                case StrategyType.OutOfRange:
                    return Color.black;
                case StrategyType.CanAdd:
                    return Color.green;
                case StrategyType.CanMove:
                    return Color.blue;
                case StrategyType.Unreach:
                    return Color.red;
                default:
                    return Color.white;
            }
        }
    }
}
