/*
 * Paged help screen that fades in and fades out back to StartPanel. UpdatePageIndex sets the
 * buttons and the "n/4" label for pages 0 to 3: Last is disabled on page 0, and Exit replaces Next
 * on page 3. Leaving, by Exit or Escape, fades down and shows StartPanel after fadeDuration.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ElbeMex.ChessBoard.Example
{
    public class HelpPanel : UIPanelWithFader
    {
        public Text pageIndex;
        public Button btn_Last;
        public Button btn_Next;
        public Button btn_Exit;

        public override void ShowPanel(UIData data)
        {
            ShowEffect(Direction.Down);
        }

        public void UpdatePageIndex(int index)
        {
            // On page 0 Last is disabled and Next shown, also when it comes straight from the last
            // page.
            if(index <= 0)
            {
                btn_Last.interactable = false;
                btn_Next.gameObject.SetActive(true);
                btn_Exit.gameObject.SetActive(false);
            }
            else if (index >= 3)
            {
                // Last keeps the state left by the page before, which is interactable when
                // arriving from page 2.
                btn_Next.gameObject.SetActive(false);
                btn_Exit.gameObject.SetActive(true);
            }
            else
            {
                btn_Last.interactable = true;
                btn_Next.gameObject.SetActive(true);
                btn_Exit.gameObject.SetActive(false);
            }
            // index is zero-based, so page 2 reads "3/4".
            pageIndex.text = (index + 1) + "/4";
        }

        public void BackToStart()
        {
            HideEffect(Direction.Down);
            Delay(fadeDuration, () => { Hide(); UIManager.Instance.ShowPanel<StartPanel>(); });
        }

        public override void Escape()
        {
            BackToStart();
        }
    }

}
