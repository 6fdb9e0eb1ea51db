/*
 * Keyboard test bench for the checkmate search. Start builds a 15 by 15 virtual board and four
 * engines, with the defend engine wrapping the move engine and the checkmate engine. Each frame
 * Update reads keys: S and D run Search or SearchDefence on a new background thread, P aborts that
 * thread, T prints critical points and paths for both colours, and C loads the live board into the
 * checkmate engine's target. Every result goes to the Unity log.
 */
using UnityEngine;
using System.Threading;

namespace ElbeMex.ChessBoard.Example
{
    public class CheckmateTester : MonoBehaviour
    {
        #region 成员变量
        public GomokuSearchEngine gomokuSearchEngine;//落子搜索引擎
        public CheckmateSearchEngine checkmateSearchEngine;//算杀搜索引擎
        public SeriesCheckmateSearchEngine seriesCheckmateSearchEngine;
        public DefendSearchEngine defendSearchEngine;//防守引擎
        public VirtualChessBoard virtualChessBoard;
        /// <summary>
        /// Set in the Inspector and passed to the checkmate engine once, in Start.
        /// </summary>
        public int depth;
        /// <summary>
        /// Holds the search thread started last; Update checks IsAlive to refuse a second search,
        /// and P aborts it.
        /// </summary>
        Thread thread;
        #endregion

        #region 生命周期
        // Start is called before the first frame update
        void Start()
        {
            //初始化各项搜索引擎和虚拟棋盘
            virtualChessBoard = new VirtualChessBoard(15, 15);
            gomokuSearchEngine = new GomokuSearchEngine(2);
            // depth is read here at start; Search and SearchDefence later set SearchDepth themselves.
            checkmateSearchEngine = new CheckmateSearchEngine(depth);
            seriesCheckmateSearchEngine = new SeriesCheckmateSearchEngine(5);
            defendSearchEngine = new DefendSearchEngine(gomokuSearchEngine, checkmateSearchEngine);
        }

        // Update is called once per frame
        void Update()
        {
            // While a search runs, S and D start no other and T and C leave its board alone.
            bool searching = thread != null && thread.IsAlive;
            if (Input.GetKeyDown(KeyCode.S) && !searching)
            {
                thread = new Thread(Search);
                thread.Start();
            }
            if (Input.GetKeyDown(KeyCode.D) && !searching)
            {
                thread = new Thread(SearchDefence);
                thread.Start();
            }
            if (Input.GetKeyDown(KeyCode.P))
            {
                Debug.Log("搜索终止");
                // Aborts whichever search thread was started last; when none has been started, the
                // null check skips the call.
                if (thread != null)
                {
                    thread.Abort();
                }
            }
            if (Input.GetKeyDown(KeyCode.T) && !searching)
            {
                // Target is whatever board the engine currently holds; after S has run, that is
                // virtualChessBoard.
                checkmateSearchEngine.Target.LoadVirtualChessboard(GomokuGameController.Chessboard);
                checkmateSearchEngine.Target.ScanShape();
                // The black path is printed between the two CreateCriticalPath calls because both
                // colours are read from the same CriticalPathPos list.
                checkmateSearchEngine.Target.CreateCriticalPath(true);
                foreach(var criticalPos in checkmateSearchEngine.Target.BlackCriticalPosList)
                {
                    // Each black critical point is printed with its position and the four entries
                    // of its direction array.
                    Debug.LogFormat("黑致命点：{0}({1}{2}{3}{4})" ,criticalPos.position ,criticalPos.direction[0] ,criticalPos.direction[1], criticalPos.direction[2], criticalPos.direction[3]);
                }
                foreach (var pos in checkmateSearchEngine.Target.CriticalPathPos)
                {
                    Debug.Log("黑：" + pos);
                }
                checkmateSearchEngine.Target.CreateCriticalPath(false);
                foreach (var criticalPos in checkmateSearchEngine.Target.WhiteCriticalPosList)
                {
                    Debug.Log("白致命点：" + criticalPos.position);
                }
                foreach (var pos in checkmateSearchEngine.Target.CriticalPathPos)
                {
                    Debug.Log("白：" + pos);
                }
            }
            if (Input.GetKeyDown(KeyCode.L))
            {
            }
            if (Input.GetKeyDown(KeyCode.C) && !searching)
            {
                checkmateSearchEngine.Target.LoadVirtualChessboard(GomokuGameController.Chessboard);
            }
        }
        void Search()
        {
            // The search depth is fixed at 5 here, replacing the Inspector depth given in Start.
            checkmateSearchEngine.SearchDepth = 5;
            // The live board is loaded into virtualChessBoard and made the engine's Target before
            // searching, so the search runs on virtualChessBoard.
            virtualChessBoard.LoadVirtualChessboard(GomokuGameController.Chessboard);
            checkmateSearchEngine.Target = virtualChessBoard;
            checkmateSearchEngine.SearchAllStrategy(true);
            Debug.Log("搜索完毕");
            // winStrategy is read only after SearchAllStrategy has returned; an empty list is
            // reported as no winning strategy found.
            if(checkmateSearchEngine.winStrategy.Count > 0)
            {
                string tag = "必胜策略：";
                foreach(var step in checkmateSearchEngine.winStrategy)
                {
                    // Steps are joined one per line through Step.ToString, for example 落子至(7, 7)
                    // for a placement.
                    tag += step.ToString() + "\n";
                }
                Debug.Log(tag);
            }
            else
            {
                Debug.Log("没有找到必胜策略");
            }
        }

        void SearchDefence()
        {
            virtualChessBoard.LoadVirtualChessboard(GomokuGameController.Chessboard);
            // Depth 4 is used for defence, and the board is passed straight to SearchBestStrategy
            // rather than set as Target.
            checkmateSearchEngine.SearchDepth = 4;
            Debug.Log("防手：" + checkmateSearchEngine.SearchBestStrategy(virtualChessBoard, false));
            // endScore is read only after SearchBestStrategy has returned.
            Debug.Log("得分：" + checkmateSearchEngine.endScore);
        }
        #endregion
    }
}
