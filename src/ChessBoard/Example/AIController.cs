/*
 * Plays Gomoku as a computer player. When notified of its turn it copies the game board into its
 * search engines. If it is Black on an empty board it plays the centre after a short delay.
 * Otherwise it runs the searches on a background thread while a main-thread coroutine polls for a
 * result and then plays it through GomokuGameController. The search first looks for a forced win
 * for this side. Next it looks for the opponent's forced win, which narrows the main search's
 * candidate cells. Last comes the main search. The worker thread and the coroutine share
 * searchCompleted and each engine's bestStrategy and endScore.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

namespace ElbeMex.ChessBoard.Example
{
    public class AIController : MonoBehaviour, IPlayer
    {
        public enum AILevel
        {
            Easy,
            Normal,
            Hard,
            Master
        }


        private VirtualChessBoard chessBoard = new VirtualChessBoard(15, 15, () => new VirtualGrid());
        [HideInInspector]
        public bool isBlackPlayer = false;
        public GomokuSearchEngine gomokuSearchEngine;
        public SeriesCheckmateSearchEngine seriesCheckmateSearchEngine;
        public AILevel CurrentLevel { get; set; }
        /// <summary>
        /// The constructor arguments are seriesCheckmateSearchDepth, enemyCheckmateSearchDepth and
        /// searchDepth, as used in SearchCheckmate.
        /// </summary>
        public Dictionary<AILevel, AISetting> AISettingsDict = new Dictionary<AILevel, AISetting>()
        {
            {AILevel.Easy, new AISetting(3,0,2)},
            {AILevel.Normal, new AISetting(3,0,3)},
            {AILevel.Hard, new AISetting(5,3,3)},
            {AILevel.Master, new AISetting(7,5,4)}
        };
        public AISetting CurrentSetting => AISettingsDict[CurrentLevel];

        /// <summary>
        /// Awake creates an unstarted thread so that HasSearchMove and StopThinking have an object
        /// before the first turn.
        /// </summary>
        private Thread thinking;
        public Button btn_StopThinking;
        /// <summary>
        /// Set by the worker thread or by ForceStop, and read by the Thinking coroutine.
        /// </summary>
        private bool searchCompleted = false;

        private Step searchMove;

        // Use this for initialization
        void Awake()
        {
            thinking = new Thread(() =>
            {
                SearchCheckmate();
            });
        }

        void Start()
        {
            btn_StopThinking.gameObject.SetActive(false);
            btn_StopThinking.onClick.AddListener(ForceStop);
            gomokuSearchEngine = new GomokuSearchEngine();
            seriesCheckmateSearchEngine = new SeriesCheckmateSearchEngine(7);
            gomokuSearchEngine.Target = new VirtualChessBoard(15, 15, () => new VirtualGrid());
            gomokuSearchEngine.faultChance = 0.2f;
        }

        public void BeNotified(bool isBlackTurn)
        {
            isBlackPlayer = isBlackTurn;

            gomokuSearchEngine.Target.LoadVirtualChessboard(GomokuGameController.Chessboard);
            searchCompleted = false;
            // No move is known for this turn until the main search gives one.
            gomokuSearchEngine.bestStrategy.SetNull();
            gomokuSearchEngine.evaluationCount = 0;
            // Copies the controller's leftUnlimitedCount for both indices into the engine before
            // each search.
            gomokuSearchEngine.unlimitedChangeCount[0] = MonoSingleton<GomokuGameController>.Instance.leftUnlimitedCount[0];
            gomokuSearchEngine.unlimitedChangeCount[1] = MonoSingleton<GomokuGameController>.Instance.leftUnlimitedCount[1];
            bool isHasPiece = false;
            if (isBlackPlayer)
            {
                gomokuSearchEngine.Target.Foreach(g => { if (g.type != GridType.Empty) isHasPiece = true; });

                if (!isHasPiece)
                {
                    // (7,7) is the centre of the 15×15 board, since (15-1)/2 = 7. No thread is
                    // started on this turn.
                    searchMove = new Step() { isMove = false, to = new Vector2Int(7, 7) };
                    StartCoroutine(Delay(0.3f, () =>
                    {
                        MonoSingleton<GomokuGameController>.Instance.AddPiece(searchMove.to);
                    }));
                    return;
                }
            }

            // A new Thread is made each turn because a Thread object can only be started once.
            thinking = new Thread(() =>
            {
                SearchCheckmate();
            });
            thinking.Start();
            StartCoroutine(Thinking());
        }

        private void SearchCheckmate()
        {
            if (CurrentSetting.seriesCheckmateSearchDepth > 0)
            {
                seriesCheckmateSearchEngine.Target.LoadVirtualChessboard(GomokuGameController.Chessboard);
                seriesCheckmateSearchEngine.SearchDepth = CurrentSetting.seriesCheckmateSearchDepth;
                seriesCheckmateSearchEngine.SearchBestStrategy(isBlackPlayer);
                // A positive endScore means a forced win was found; the main search is skipped,
                // and Thinking picks this engine's bestStrategy.
                if (seriesCheckmateSearchEngine.endScore > 0)
                {
                    Debug.Log("我方必胜手：" + seriesCheckmateSearchEngine.bestStrategy);
                    searchCompleted = true;
                    return;
                }
            }

            if (CurrentSetting.enemyCheckmateSearchDepth > 0)
            {
                gomokuSearchEngine.limitedPos = new Vector2Int[6][];
                gomokuSearchEngine.priorPos = new Vector2Int[6][];
                seriesCheckmateSearchEngine.Target.LoadVirtualChessboard(GomokuGameController.Chessboard);
                seriesCheckmateSearchEngine.SearchDepth = CurrentSetting.enemyCheckmateSearchDepth;
                var availables = seriesCheckmateSearchEngine.SearchAvailableStrategies(isBlackPlayer);

                if (availables != null)
                {
                    // The main search's candidate cells at index searchDepth are limited to the
                    // targets of the returned strategies, and the opponent search's best target is
                    // listed first.
                    gomokuSearchEngine.limitedPos[CurrentSetting.searchDepth] = availables.Select(s => s.to).ToArray();
                    gomokuSearchEngine.priorPos[CurrentSetting.searchDepth] = new Vector2Int[] { seriesCheckmateSearchEngine.bestStrategy.to };
                    Debug.Log("敌方必胜手：" + seriesCheckmateSearchEngine.bestStrategy);
                }

                // Resetting endScore keeps Thinking from taking the opponent search's result as
                // this side's forced win.
                seriesCheckmateSearchEngine.endScore = 0;
            }

            gomokuSearchEngine.SearchDepth = CurrentSetting.searchDepth;

            gomokuSearchEngine.Target.LoadVirtualChessboard(GomokuGameController.Chessboard);

            gomokuSearchEngine.SearchBestStrategy(isBlackPlayer);
            searchCompleted = true;
        }

        private IEnumerator Thinking()
        {
            // Polls every 0.1 s for up to 1200 ticks, which is about 120 s, and on until the
            // main search has a move while the checkmate searches still run. The stop button
            // appears after about 10 s.
            for (int i = 0; i < 1200 || !HasSearchMove; i++)
            {
                if (i > 100)
                    btn_StopThinking.gameObject.SetActive(true);
                yield return new WaitForSeconds(0.1f);
                // i >= 3 makes the AI wait at least about 0.4 s before it plays.
                if (i >= 3 && searchCompleted && HasSearchMove)
                {
                    if (i <= 0) break;

                    // Evaluations per second use integer division. For example, 5000 evaluations
                    // at i = 20 (about 2 s) give 5000/20*10 = 2500.
                    Debug.Log("总思考量：" + gomokuSearchEngine.evaluationCount + "\n每秒思考量：" + gomokuSearchEngine.evaluationCount / i * 10);
                    break;
                }
            }
            // The thread is stopped whether the loop ended by result, by ForceStop or by timeout.
            thinking.Abort();
            if (seriesCheckmateSearchEngine.endScore > 0)
            {
                searchMove = seriesCheckmateSearchEngine.bestStrategy;
            }
            else
            {
                searchMove = gomokuSearchEngine.bestStrategy;
            }
            Debug.LogFormat("AI执行：{0}", searchMove);
            btn_StopThinking.gameObject.SetActive(false);
            // isMove chooses between moving an existing piece and placing a new one.
            if (searchMove.isMove)
            {
                MonoSingleton<GomokuGameController>.Instance.MovePiece(searchMove.from, searchMove.to);
            }
            else
            {
                MonoSingleton<GomokuGameController>.Instance.AddPiece(searchMove.to);
            }
        }

        /// <summary>
        /// A move for this turn is known once the search thread has ended or the main search has
        /// given its first candidate.
        /// </summary>
        private bool HasSearchMove => !thinking.IsAlive || !gomokuSearchEngine.bestStrategy.IsNull;

        /// <summary>
        /// Stopping every coroutine cancels the pending move, so nothing is played for this turn.
        /// </summary>
        public void StopThinking()
        {
            btn_StopThinking.gameObject.SetActive(false);
            StopAllCoroutines();
            thinking.Abort();
        }

        public void ForceStop()
        {
            // Only raises the done flag. Thinking notices it on the next tick and plays the
            // current best move, once the main search has one.
            searchCompleted = true;
        }

        IEnumerator Delay(float seconds, Action action)
        {
            yield return new WaitForSeconds(seconds);
            action();
        }
    }
}
