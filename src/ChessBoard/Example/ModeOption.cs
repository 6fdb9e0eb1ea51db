/*
 * Toggles between the game and edit option groups with a single button. Each mode method relabels
 * the button, swaps its click listener to the other method and shows one group while hiding the
 * other. Start hides the button and enters game mode.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ElbeMex.ChessBoard.Example
{
    public class ModeOption : MonoBehaviour
    {
        public Button button;
        public GameObject GameOptionGo;
        public GameObject EditOptionGo;
        // Start is called before the first frame update
        void Start()
        {
            button.gameObject.SetActive(false);
            ToGameMode();
        }

        public void ToGameMode()
        {
            button.GetComponentInChildren<Text>().text = "切换至编辑模式";
            // Removing the listener first keeps only one handler on the button; RemoveListener
            // does nothing when that handler was not added, as on the first call from Start.
            button.onClick.RemoveListener(ToGameMode);
            button.onClick.AddListener(ToEditMode);
            GameOptionGo.SetActive(true);
            EditOptionGo.SetActive(false);
        }

        public void ToEditMode()
        {
            button.GetComponentInChildren<Text>().text = "切换至游戏模式";
            button.onClick.RemoveListener(ToEditMode);
            button.onClick.AddListener(ToGameMode);
            GameOptionGo.SetActive(false);
            EditOptionGo.SetActive(true);
        }
    }
}
