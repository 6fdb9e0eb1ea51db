/*
 * Game rule states built on three hooks: GameStart, NextTurn and GameHasWin. NormalGameState
 * starts with black to move and sets the second leftUnlimitedCount entry to one, then clears it
 * when turnCount reaches five. PuzzleGameState loads a stored puzzle, places its stones, sets the
 * side, turn budget and AI level, and ends the game as a loss when the budget runs out before a
 * win.
 */
using UnityEngine;

namespace ElbeMex.ChessBoard.Example
{
    public abstract class BaseGameState
    {
        public GomokuGameController gameController;


        public abstract void GameStart();
        public abstract void NextTurn(bool isBlack);
        public abstract void GameHasWin(bool isBlack);

        protected BaseGameState(GomokuGameController gameController)
        {
            this.gameController = gameController;
        }
    }

    public class NormalGameState : BaseGameState
    {
        public NormalGameState(GomokuGameController gameController) : base(gameController) { }

        public override void GameStart()
        {
            // Index 1 is set to 1 here and cleared in NextTurn only when turnCount is exactly 5.
            gameController.leftUnlimitedCount[1] = 1;
            gameController.IsBlackTurn = true;
        }

        public override void GameHasWin(bool isBlackTurn)
        {
            // Sends GameOver carrying the isBlackTurn flag before marking the game as over.
            gameController.SendMsg(Events.GameOver, isBlackTurn);
            gameController.IsGameOver = true;
        }

        public override void NextTurn(bool isBlack)
        {
            if (gameController.turnCount == 5)
            {
                gameController.leftUnlimitedCount[1] = 0;
            }
        }
    }

    public class PuzzleGameState : BaseGameState
    {
        public int leftTurnCount;
        public Puzzle puzzle;

        public PuzzleGameState(GomokuGameController gameController) : base(gameController) { }


        public override void GameStart()
        {
            // Loads the stored puzzle with index 7 on every start; the pattern is placed before
            // the side to move is set.
            puzzle = Puzzle.Load(7); 
            gameController.LoadPattern(puzzle.pattern);
            gameController.IsBlackTurn = puzzle.isPlayerBlack;

            this.leftTurnCount = puzzle.leftTurnCount;
            gameController.leftTurnCountTip.isBlack = puzzle.isPlayerBlack;
            gameController.leftTurnCountTip.LeftTurnCount = this.leftTurnCount;

            // Puzzles play against the Hard level whatever the game panel last showed.
            gameController.aiController.CurrentLevel = AIController.AILevel.Hard;
        }

        public override void GameHasWin(bool isBlack)
        {
            // The puzzle is decided, so running out of turns afterwards is no loss.
            gameController.IsGameOver = true;
            if (isBlack == puzzle.isPlayerBlack)
            {
                Debug.Log("TODO:玩家赢");
            }
            else
            {
                Debug.Log("TODO:玩家输");
            }
        }

        public override void NextTurn(bool isBlack)
        {
            // Only turns of the side other than the player's spend the budget; for example, a
            // leftTurnCount of 3 reaches 0 after three such turns and ends the game.
            if(isBlack != puzzle.isPlayerBlack)
            {
                leftTurnCount--;
                gameController.leftTurnCountTip.LeftTurnCount = leftTurnCount;
                // Running out of turns while the game goes on is the player's loss, and ends it.
                if (leftTurnCount == 0 && !gameController.IsGameOver)
                {
                    gameController.IsGameOver = true;
                    Debug.Log("TODO:玩家输");
                }
            }
        }
    }




}
