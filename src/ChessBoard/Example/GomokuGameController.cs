/*
 * Runs a game on a GomokuChessboard. AddPiece and MovePiece check the board's rules, change the
 * board data, update GomokuDisplayer, play a sound, record the step, check for a win through the
 * last-played cell, and then hand over the turn with NextTurn. NextTurn flips IsBlackTurn, tells
 * gameState, and then notifies the player for the new side through Notify. The recorder's step
 * list drives Undo, which reverses the data and the view one step at a time. LoadPattern,
 * SavePattern and the string helpers replace or snapshot the board without touching the turn.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace ElbeMex.ChessBoard.Example
{
    public class GomokuGameController : MonoSingleton<GomokuGameController>
    {
        //棋盘数据
        public GomokuChessboard chessboard;

        [HideInInspector]
        public GomokuDisplayer gomokuDisplayer;
        [HideInInspector]
        public AIController aiController;
        [HideInInspector]
        public GomokuMover gomokuMover;
        [HideInInspector]
        public GomokuEditor gomokuEditor;
        [HideInInspector]
        public LeftTurnCountTip leftTurnCountTip;
        //操作记录器
        public Recorder recorder = new Recorder();

        /// <summary>
        /// Index 0 plays black and index 1 plays white, matching CurrentPlayer and Notify.
        /// </summary>
        [HideInInspector]
        public IPlayer[] players = new IPlayer[2];

        //剩余的无限落子数 黑、白
        public int[] leftUnlimitedCount = new int[2];

        /// <summary>
        /// 棋盘
        /// </summary>
        public static GomokuChessboard Chessboard { get { return Instance.chessboard; } }
        /// <summary>
        /// NewGame sets it to 1, NextTurn adds one, and Undo takes one away.
        /// </summary>
        [HideInInspector]
        public int turnCount = 0;
        /// <summary>
        /// 是否为黑色回合
        /// </summary>
        public bool IsBlackTurn { get; set; }
        /// <summary>
        /// 游戏是否结束
        /// </summary>
        [HideInInspector]
        public bool IsGameOver { get; set; }

        public IPlayer CurrentPlayer
        {
            get
            {
                if (IsBlackTurn)
                    return players[0];
                else
                    return players[1];
            }
        }

        //游戏状态
        public BaseGameState gameState;

        /// <summary>
        /// Finds the scene's components in Awake so they are set before any Start runs, including
        /// this class's own.
        /// </summary>
        private void Awake()
        {
            gomokuDisplayer = FindObjectOfType<GomokuDisplayer>();
            gomokuMover = FindObjectOfType<GomokuMover>();
            gomokuEditor = FindObjectOfType<GomokuEditor>();
            leftTurnCountTip = FindObjectOfType<LeftTurnCountTip>();
            aiController = FindObjectOfType<AIController>();
        }

        private void Start()
        {
            // The board must exist before InitGrid, because the displayer links each cell view to
            // Chessboard[position].
            chessboard = new GomokuChessboard(15, 15, () => { return new Grid<GoPiece>(); });

            gomokuDisplayer.InitGrid(chessboard, new RectV2Skeleton(15, 15, 65, 65));

        }

        public void PrepareGame()
        {

        }

        /// <summary>
        /// 落子：在坐标为[x,y]处添加棋子，并进行一系列操作
        /// </summary>
        /// <param name="pos"></param>
        public void AddPiece(Vector2Int pos)
        {
            //可以添加，添加
            if (CanAdd(pos))
            {
                //如果是无限落子
                if (chessboard.CanAdd(IsBlackTurn,pos) == false)
                {
                    // The board rule failed but the controller allowed the placement, so it uses
                    // up one of the side's unlimited placements. The step is recorded as unlimited
                    // so that Undo can give it back; for example, black with 1 left placing beside
                    // a black stone drops to 0.
                    leftUnlimitedCount[IsBlackTurn ? 0 : 1]--;
                    recorder.AddAdd(pos, true);
                }
                else
                    recorder.AddAdd(pos, false);

                // Board first, then view, because the displayer reads the new stone from the
                // board.
                chessboard.Add(new GoPiece(IsBlackTurn), pos);
                gomokuDisplayer.AddPiece(new GoPiece(IsBlackTurn), pos);
                MonoSingleton<AudioManager>.Instance.PlaySound("Add");

                // The win check runs before NextTurn because it names the winner from IsBlackTurn.
                // NextTurn still follows a win; Notify does nothing once IsGameOver is set.
                ChecckIfWin(pos);
                NextTurn();
            }
            else    //禁手，下不了
            {
                this.SendMsg(Events.CantAdd, null);
            }
        }

        /// <summary>
        /// While the side to move has unlimited placements left, any cell is allowed without the
        /// board's neighbour rule.
        /// </summary>
        public bool CanAdd(Vector2Int pos)
        {
            if (leftUnlimitedCount[IsBlackTurn? 0 : 1] > 0)
                return true;
            return chessboard.CanAdd(IsBlackTurn, pos);
        }

        /// <summary>
        /// 移动棋子:从坐标[x1,y1]处移动棋子到坐标[x2,y2]，若成功经历以下过程：移动棋盘数据->移动显示器形态
        /// ->下一回合
        /// </summary>
        /// <param name="from"></param>
        /// <param name="to"></param>
        public void MovePiece(Vector2Int from, Vector2Int to)
        {
            // 移动成功
            if (chessboard.CanMove(from, to))
            {
                //棋盘移动
                chessboard.Move(from, to);
                //显示器移动
                gomokuDisplayer.MovePiece(from, to);
                //立即显示移动棋子后的移动位置提示
                gomokuDisplayer.ShowMoveTip(from);
                MonoSingleton<AudioManager>.Instance.PlaySound("Move");
                recorder.AddMove(from, to);
                // ShowMoveTip above and this win check both run before NextTurn, so the hint takes
                // the mover's colour and the win is credited to the mover.
                ChecckIfWin(to);
                NextTurn();
            }
            else
            {
                MonoSingleton<AudioManager>.Instance.PlaySound("Error");
            }
        }

        /// <summary>
        /// 展示新游戏：重置游戏棋盘、回合数、隐藏所有提示、开始游戏
        /// </summary>
        public void NewGame()
        {
            // gameState must already be assigned. IsBlackTurn is not reset here.
            IsGameOver = false;
            turnCount = 1;
            recorder.Steps.Clear();
            //隐藏所有提示
            gomokuDisplayer.ClearPiece();
            gomokuMover.HideMovePath();
            // A fresh board replaces the old one, so Chessboard returns the new object from here
            // on.
            chessboard = new GomokuChessboard(15, 15, () => { return new Grid<GoPiece>(); });
            //游戏开始
            gameState.GameStart();
            Notify();
            this.SendMsg(Events.NewGame, null);
        }

        /// <summary>
        /// 检查当前棋子是否获胜
        /// </summary>
        /// <param name="pos"></param>
        public void ChecckIfWin(Vector2Int pos)
        {
            // winPos holds winCount cells when the last stone completed a run. The win is credited
            // to IsBlackTurn, the side that just played.
            Vector2Int[] winPos = Chessboard.GetWinPosition(pos);
            if (winPos != null)
            {
                gomokuDisplayer.BlinkWinTip(winPos);
                gameState.GameHasWin(IsBlackTurn);
            }
        }

        /// <summary>
        /// 开始下一回合
        /// </summary>
        public void NextTurn()
        {
            IsBlackTurn = !IsBlackTurn;
            turnCount++;

            gameState.NextTurn(IsBlackTurn);
            Notify();
        }

        /// <summary>
        /// 通知玩家动作
        /// </summary>
        public void Notify()
        {
            if (IsGameOver)
            {
                return;
            }
            // Any AI computation in progress is stopped before the next player is notified.
            aiController.StopThinking();
            if (IsBlackTurn)
                players[0].BeNotified(true);
            else
                players[1].BeNotified(false);

            //发送当前落子方
            this.SendMsg(Events.NextTurn, IsBlackTurn);
        }

        /// <summary>
        /// 让最后一步无效
        /// </summary>
        public void Undo()
        {

            // With nothing to undo it returns at once, leaving IsGameOver and the turn as they
            // were.
            if (recorder.HasLastStep == false)
                return;
            IsGameOver = false;
            Step lastStep = recorder.Undo();

            gomokuDisplayer.HideAllTips();
            gomokuMover.HideMovePath();

            this.SendMsg(Events.Undo, null);

            // A move is reversed by moving the stone back. The last-move marker returns only after
            // the slide ends, at the target of the step now on top of the recorder.
            if (lastStep.isMove)
            {
                chessboard.Move(lastStep.to, lastStep.from);
                gomokuDisplayer.MovePiece(lastStep.to, lastStep.from, delegate
                {
                    if (recorder.HasLastStep)
                        gomokuDisplayer.ShowLastTip(recorder.LastStep.to);
                });
            }
            else
            {
                // A placement is reversed by removing the stone. IsBlackTurn still names the side
                // after the undone step, so the refund goes to the other index: black placed, the
                // turn passed to white (false), and false ? 1 : 0 gives 0, which is black.
                chessboard.Remove(lastStep.to);
                gomokuDisplayer.RemovePiece(lastStep.to);
                if (recorder.HasLastStep)
                    gomokuDisplayer.ShowLastTip(recorder.LastStep.to);
                //无限落子数复原
                if (lastStep.isUnlimitedStep)
                    leftUnlimitedCount[IsBlackTurn ? 1 : 0]++;
            }
            // Before the flip below, IsBlackTurn is the side that made the step now on top, so the
            // re-shown hint takes that side's colour.
            if (recorder.HasLastStep && recorder.LastStep.isMove)
                gomokuDisplayer.ShowMoveTip(recorder.LastStep.from);
            IsBlackTurn = !IsBlackTurn;
            turnCount--;
            // If the restored turn belongs to the AI, its step is undone as well. This repeats
            // until a non-AI side is to move or no steps remain, so undoing after an AI reply
            // takes back two steps.
            if (CurrentPlayer is AIController)
            {
                Undo();
                return;
            }
            else if (gameState is PuzzleGameState)
            {
                PuzzleGameState puzzleGameState = gameState as PuzzleGameState;
                // In a puzzle, undoing back to the player's own turn returns one turn to the
                // player's remaining count and to its on-screen counter.
                if (IsBlackTurn == puzzleGameState.puzzle.isPlayerBlack)
                {
                    puzzleGameState.leftTurnCount++;
                    leftTurnCountTip.LeftTurnCount++;
                }
            }

            Notify();
        }

        /// <summary>
        /// 开发临时使用：由按钮调用，将当前下棋信息输出到编辑器
        /// </summary>
        public void CopyStepsString()
        {
            string stepsString = recorder.OutputStepsString();
            Debug.Log("已复制文本：" + stepsString);
            CommonUtil.CopyText(stepsString);
        }

        /// <summary>
        /// 开发临时使用：由按钮调用，根据输入框输入重现复盘
        /// </summary>
        public void InputRecord()
        {
            NewGame();
            // Starts a new game, then replays the parsed steps through the normal AddPiece and
            // MovePiece, so rules, sounds and the recorder all apply. The text comes from
            // whichever InputField FindObjectOfType returns.
            LoadSteps(recorder.InputStepsString(FindObjectOfType<InputField>().text));
        }


        /// <summary>
        /// 加载之前的步骤
        /// </summary>
        /// <param name="steps"></param>
        public void LoadSteps(Step[] steps)
        {
            for (int i = 0; i < steps.Length; i++)
            {
                if (steps[i].isMove)
                {
                    MovePiece(steps[i].from, steps[i].to);
                }
                else
                {
                    AddPiece(steps[i].to);
                }
            }
            // Overrides the turn from step parity, with black moving first: after 3 steps white is
            // to move, after 4 black.
            IsBlackTurn = steps.Length % 2 == 0;
        }


        /// <summary>
        /// Places a stone with no rule check, recording, win check or turn change. It then hides
        /// the last-move marker that the displayer's AddPiece showed.
        /// </summary>
        public void AddPieceDirectly(bool isBlack, Vector2Int pos)
        {
            chessboard.Add(new GoPiece(isBlack), pos);
            gomokuDisplayer.AddPiece(new GoPiece(isBlack), pos);

            gomokuDisplayer.HideLastTip();
        }
        public void RemovePieceDirectly(Vector2Int pos)
        {
            chessboard.Remove(pos);
            gomokuDisplayer.RemovePiece(pos);
        }

        

        /// <summary>
        /// Rebuilds the view and the board from a pattern, black stones first. The recorder and the
        /// turn state are left unchanged.
        /// </summary>
        public void LoadPattern(Pattern pattern)
        {
            gomokuDisplayer.ClearPiece();
            chessboard = new GomokuChessboard(15, 15, () => { return new Grid<GoPiece>(); });
            foreach(Vector2Int pos in pattern.blackPosition)
            {
                AddPieceDirectly(true, pos);
            }
            foreach (Vector2Int pos in pattern.whitePosition)
            {
                AddPieceDirectly(false, pos);
            }
        }

        public Pattern SavePattern()
        {
            return Pattern.ChessboardToPattern(chessboard);
        }

        public void CopyPuzzleString()
        {
            Pattern pattern = Pattern.ChessboardToPattern(chessboard);
            string patternString = recorder.OutputPatternString(pattern);
            Debug.Log("已复制文本：" + patternString);
            CommonUtil.CopyText(patternString);
        }

        public void InputPuzzleString()
        {
            NewGame();
            LoadPattern(recorder.InputPatternString(FindObjectOfType<InputField>().text));
        }
    }
}
