/*
 * Drives the turn indicator and a status line from game events. Awake looks up its Text and Image
 * children and registers handlers, so later events update the turn text, the piece sprite and the
 * txt_Child line. Messages and warnings share txt_Child, and each kills that text's running tweens
 * before starting its own fade.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace ElbeMex.ChessBoard.Example
{
    public class PlayerTip : MonoBehaviour
    {
        public Sprite black;
        public Sprite white;

        Text txt_Turn;
        Image img_Piece;
        public Text txt_Child;

        public Color warningColor;

        private void Awake()
        {
            txt_Turn = transform.Find("TurnTip").GetComponentInChildren<Text>();
            img_Piece = GetComponentInChildren<Image>();
            txt_Child = transform.Find("txt_Child").GetComponent<Text>();

            this.Register(Events.NextTurn, ChangeText);
            this.Register(Events.GameOver, GameOver);
            this.Register(Events.Popup, (str) => ShowMessage(str.ToString()));
            this.Register(Events.CantAdd, _ => ShowWarning("无法在此处落子！"));
            this.Register(Events.Undo, _ => ShowMessage("返回到上一步"));
            this.Register(Events.NewGame, _ => ShowMessage("新一局游戏"));
            this.Register(Events.PrepareMove, _ =>
            {
                txt_Child.text = "移动棋子";
                // Killing tweens cancels any pending fade-out, so this prompt stays visible until
                // PointerUp.
                txt_Child.DOKill();
                txt_Child.color = Color.black;
            });
            this.Register(Events.PointerUp, _ =>
            {
                // Only the PrepareMove prompt is cleared here; a message or warning shown in the
                // meantime is left to fade on its own.
                if (txt_Child.text.Equals("移动棋子"))
                {
                    txt_Child.text = "";
                }
            });
        }

        public void ChangeText(object obj)
        {
            // A zero-length fade hides the status line at once on every turn change.
            txt_Child.DOFade(0, 0);
            img_Piece.sprite = MonoSingleton<GomokuGameController>.Instance.IsBlackTurn ? black : white;
            if (MonoSingleton<GomokuGameController>.Instance.IsGameOver)
            {
                txt_Turn.text = "游戏结束";
            }
            else if (MonoSingleton<GomokuGameController>.Instance.CurrentPlayer is GomokuMover)
            {
                txt_Turn.text = "玩家回合";
            }
            else if (MonoSingleton<GomokuGameController>.Instance.CurrentPlayer is AIController)
            {
                txt_Turn.text = "AI正在思考…";
            }
            // The suffix is added only on white's turn after turn 2, and only while slot 1 of
            // leftUnlimitedCount is above zero.
            if (!MonoSingleton<GomokuGameController>.Instance.IsBlackTurn &&
                MonoSingleton<GomokuGameController>.Instance.leftUnlimitedCount[1] > 0 &&
                MonoSingleton<GomokuGameController>.Instance.turnCount > 2)
            {
                txt_Turn.text += "（无限制回合）";
            }
        }

        public void GameOver(object obj)
        {
            // The payload must be a bool; true means black won.
            if ((bool)obj)
            {
                txt_Turn.text = "黑棋获胜";
            }
            else
            {
                txt_Turn.text = "白棋获胜";
            }
        }

        public void ShowWarning(string str)
        {
            txt_Child.text = str;
            txt_Child.color = warningColor;
            txt_Child.DOKill();
            // Timeline: the text turns red over 0.1s, goes back to black from 0.1s to 1.1s, starts
            // fading at 2.5s and is fully gone at 3.0s.
            txt_Child.DOColor(Color.red, 0.1f);
            txt_Child.DOColor(Color.black, 1.0f).SetDelay(0.1f);
            txt_Child.DOFade(0, 0.5f).SetDelay(2.5f);

            Debug.Log(str);
        }

        public void ShowMessage(string str)
        {
            txt_Child.text = str;
            txt_Child.color = Color.black;
            txt_Child.DOKill();
            txt_Child.DOFade(0, 0.5f).SetDelay(2.5f);

            Debug.Log(str);
        }

        public void HideMessage()
        {
            // Sets alpha to zero directly; tweens already running on txt_Child are not stopped and
            // may change it again.
            txt_Child.color = new Color(0, 0, 0, 0);
        }
    }
}
