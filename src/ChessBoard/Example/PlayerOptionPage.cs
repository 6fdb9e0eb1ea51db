/*
 * Swaps who controls each colour in the running gomoku game from UI choices, and sets the AI
 * difficulty. Slot 0 of the controller's players array is black and slot 1 is white. A choice of 0
 * installs the scene's GomokuMover, and any other value installs the scene's AIController. An AI
 * being replaced is told to stop thinking first. The controller is notified only when the changed
 * side is the one to move, so the new player picks up the current turn.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ElbeMex.ChessBoard.Example
{
    public class PlayerOptionPage : MonoBehaviour
    {
        public void ChangeBlackPlayer(int p)
        {
            if (MonoSingleton<GomokuGameController>.Instance.players[0] is AIController)
            {
                (MonoSingleton<GomokuGameController>.Instance.players[0] as AIController).StopThinking();
            }
            if (p == 0)
            {
                MonoSingleton<GomokuGameController>.Instance.players[0] = FindObjectOfType<GomokuMover>();
            }
            else
            {
                MonoSingleton<GomokuGameController>.Instance.players[0] = FindObjectOfType<AIController>();
            }
            // Notify is skipped on white's turn, since black's new controller has nothing to do
            // until black moves.
            if (MonoSingleton<GomokuGameController>.Instance.IsBlackTurn)
            {
                MonoSingleton<GomokuGameController>.Instance.Notify();
            }
        }

        public void ChangeWhitePlayer(int p)
        {
            if (MonoSingleton<GomokuGameController>.Instance.players[1] is AIController)
            {
                (MonoSingleton<GomokuGameController>.Instance.players[1] as AIController).StopThinking();
            }
            if (p == 0)
            {
                MonoSingleton<GomokuGameController>.Instance.players[1] = FindObjectOfType<GomokuMover>();
            }
            else
            {
                MonoSingleton<GomokuGameController>.Instance.players[1] = FindObjectOfType<AIController>();
            }
            if (!MonoSingleton<GomokuGameController>.Instance.IsBlackTurn)
            {
                MonoSingleton<GomokuGameController>.Instance.Notify();
            }
        }

        public void ChangeAILevel(int level)
        {
            // The int is cast straight to AILevel, so callers must pass values that line up with
            // that enum's members, such as a dropdown index.
            FindObjectOfType<AIController>().CurrentLevel = (AIController.AILevel)level;
        }
    }
}
