/*
 * Runs the title screen. Showing it slides three titles in behind covering masks and then opens
 * the masks. Each mode button closes the masks and, after a delay, opens GamePanel with the chosen
 * GameMode (or HelpPanel) and deactivates this panel. The info button opens its popup over this
 * panel without closing it, and Escape quits the application.
 */
using DG.Tweening;
using UnityEngine;

namespace ElbeMex.ChessBoard.Example
{
    public class StartPanel : UIPanelWithFader
    {
        public Transform[] trans_Title = new Transform[3];

        public GameObject titleMask;

        public override void ShowPanel(UIData data)
        {
            // The masks start active so the panel is covered until ShowEffect reveals it; the
            // title mask covers the titles while they slide in.
            foreach (var item in Masks)
            {
                item.gameObject.SetActive(true);
            }
            titleMask.SetActive(true);

            // Title 0 enters from the left to x -225, title 1 drops from above to y 0 after 0.2s,
            // and title 2 enters from the right to x 225 after 0.4s. Each move takes 0.5s, so the
            // last one lands at 0.9s. The array needs three entries.
            trans_Title[0].localPosition = new Vector3(-800, 0);
            trans_Title[0].DOLocalMoveX(-225, 0.5f).SetEase(Ease.OutQuart);
            trans_Title[1].localPosition = new Vector3(0, 800);
            trans_Title[1].DOLocalMoveY(0, 0.5f).SetDelay(.2f).SetEase(Ease.OutQuart);
            trans_Title[2].localPosition = new Vector3(800, 0);
            trans_Title[2].DOLocalMoveX(225, 0.5f).SetDelay(.4f).SetEase(Ease.OutQuart);

            // At 0.5s the masks start opening downward while titles 1 and 2 are still moving.
            Delay(0.5f, () => 
            { 
                ShowEffect(Direction.Down);
                titleMask.SetActive(false);
            });
        }

        public override void HidePanel()
        {
            HideEffect(Direction.Down);
        }

        public void ToAIMode()
        {
            MonoSingleton<AudioManager>.Instance.PlaySound("Button");
            HideEffect(Direction.Down);
            // The 0.75s delay matches the default fadeDuration, so the switch happens once the
            // masks have closed.
            Delay(0.75f, () => { MonoSingleton<UIManager>.Instance.ShowPanel<GamePanel>(new GamePanel.GameUIData(GameMode.AI)); gameObject.SetActive(false); });
        }

        public void ToLocalMode()
        {
            MonoSingleton<AudioManager>.Instance.PlaySound("Button");
            HideEffect(Direction.Down);
            Delay(0.75f, () => { MonoSingleton<UIManager>.Instance.ShowPanel<GamePanel>(new GamePanel.GameUIData(GameMode.Local)); gameObject.SetActive(false); });
        }

        public void ToPuzzleMode()
        {
            MonoSingleton<AudioManager>.Instance.PlaySound("Button");
            HideEffect(Direction.Down);
            Delay(0.75f, () => { MonoSingleton<UIManager>.Instance.ShowPanel<GamePanel>(new GamePanel.GameUIData(GameMode.Puzzle)); gameObject.SetActive(false); });
        }

        public void ToHelpPage()
        {
            MonoSingleton<AudioManager>.Instance.PlaySound("Button");
            HideEffect(Direction.Down);
            Delay(0.75f, () => { MonoSingleton<UIManager>.Instance.ShowPanel<HelpPanel>(null); gameObject.SetActive(false); });
        }

        public void ToInfoPage()
        {
            MonoSingleton<UIManager>.Instance.ShowPanel<InfoPopup>(null);
        }

        public override void Escape()
        {
            Application.Quit();
        }
    }
}
