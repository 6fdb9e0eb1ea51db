/*
 * Main game screen that sets up a game mode and forwards button presses to GomokuGameController.
 * ShowPanel takes a GameUIData, installs that mode's game state and two players, starts a new game
 * and shows only the option groups the mode uses. Undo, restart and seat swapping call straight
 * into the controller, while the level buttons step currentAIlevel and push it to the AI
 * controller. Leaving goes through ExitPopup, whose confirm calls BackToStart to fade out and show
 * StartPanel.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ElbeMex.ChessBoard.Example
{
    public class GamePanel : UIPanelWithFader
    {
        public GameObject goChessboard;//棋盘显示物体
        public GameObject goMainOption;
        public GameObject goAIOption;
        public GameObject goPuzzleTip;

        /// <summary>
        /// Data passed to ShowPanel to choose the mode; any other UIData leaves the game setup
        /// untouched and only plays the show effect.
        /// </summary>
        public class GameUIData : UIData
        {
            public GameMode gameMode;
            public GameUIData(GameMode gameMode)
            {
                this.gameMode = gameMode;
            }
        }
        private GomokuGameController gameController;
        public Text txt_ModeTip;

        public Text txt_CurrentLevel;
        /// <summary>
        /// Index 0 lowers the level and index 1 raises it, as SetAILevelButtonInteraction disables
        /// 0 at Easy and 1 at Master.
        /// </summary>
        public Button[] btns_AILevel = new Button[2];
        private AIController.AILevel currentAIlevel;

        public override void ShowPanel(UIData data)
        {
            gameController = GomokuGameController.Instance;
            // Each time the panel is shown the level goes back to Easy, and the controller is
            // told; a mode's GameStart, run below, may then set its own level.
            currentAIlevel = AIController.AILevel.Easy;
            SetAILevelButtonInteraction(); 
            if (data is GameUIData gameData)
            {
                switch (gameData.gameMode)
                {
                    case GameMode.Local:
                        gameController.gameState = new NormalGameState(gameController);
                        // Both seats hold the same GomokuMover, so one local user plays both
                        // colours.
                        gameController.players[0] = gameController.players[1] = gameController.gomokuMover;
                        gameController.NewGame();
                        goPuzzleTip.SetActive(false);
                        goAIOption.SetActive(false);
                        txt_ModeTip.text = "双人模式";
                        break;
                    case GameMode.AI:
                        gameController.gameState = new NormalGameState(gameController);
                        gameController.players[0] = gameController.gomokuMover;
                        // The human takes seat 0 and the AI takes seat 1; SwitchPlayer can swap
                        // them later.
                        gameController.players[1] = gameController.aiController;
                        gameController.NewGame();
                        goPuzzleTip.SetActive(false);
                        goAIOption.SetActive(true);
                        txt_ModeTip.text = "人机模式";
                        break;
                    case GameMode.Puzzle:
                        // The puzzle state sets the stones, the side to move and the Hard AI level
                        // itself, so the Easy level set above does not hold in this mode.
                        gameController.gameState = new PuzzleGameState(gameController);
                        gameController.players[0] = gameController.gomokuMover;
                        gameController.players[1] = gameController.aiController;
                        gameController.NewGame();
                        goPuzzleTip.SetActive(true);
                        goAIOption.SetActive(false);
                        txt_ModeTip.text = "残局模式";
                        break;
                }
            }
            ShowEffect(Direction.Down);
        }

        public void ClickHome()
        {
            AudioManager.Instance.PlaySound("Button");
            UIManager.Instance.ShowPanel<ExitPopup>();
        }

        public void BackToStart()
        {
            HideEffect(Direction.Down);
            // Hide and the StartPanel switch wait fadeDuration, so the hide effect can finish
            // first.
            Delay(fadeDuration,()=> { Hide(); UIManager.Instance.ShowPanel<StartPanel>(); });
        }

        public override void Escape()
        {
            // Escape opens the same exit confirmation as the home button instead of leaving at
            // once.
            ClickHome();
        }

        public void ClickUndo()
        {
            AudioManager.Instance.PlaySound("Error");
            gameController.Undo();
        }

        public void ClickRestart()
        {
            AudioManager.Instance.PlaySound("Restart");
            gameController.NewGame();
        }

        public void SwitchPlayer()
        {
            AudioManager.Instance.PlaySound("Button");
            // The two seats are swapped, then Notify is called so listeners see the new seating.
            var temp = gameController.players[0];
            gameController.players[0] = gameController.players[1];
            gameController.players[1] = temp;
            gameController.Notify();
        }

        public void HigherAILevel()
        {
            AudioManager.Instance.PlaySound("Button");
            // No bound is checked here; the raise button, disabled at Master, keeps the level from
            // going past it.
            currentAIlevel = currentAIlevel + 1;
            SetAILevelButtonInteraction();    
        }

        public void LowerAILevel()
        {
            AudioManager.Instance.PlaySound("Button");
            currentAIlevel = currentAIlevel - 1;
            SetAILevelButtonInteraction();
        }

        void SetAILevelButtonInteraction()
        {
            // The level is pushed to the AI controller before the label and buttons change, so
            // each call keeps the controller and the display in step.
            gameController.aiController.CurrentLevel = currentAIlevel;
            switch (currentAIlevel)
            {
                case AIController.AILevel.Easy:
                    txt_CurrentLevel.text = "简单";
                    break;
                case AIController.AILevel.Normal:
                    txt_CurrentLevel.text = "中等";
                    break;
                case AIController.AILevel.Hard:
                    txt_CurrentLevel.text = "困难";
                    break;
                case AIController.AILevel.Master:
                    txt_CurrentLevel.text = "大师";
                    break;
            }

            // Relies on the enum order Easy < Normal < Hard < Master; for example, from Hard,
            // HigherAILevel gives Master, which disables the raise button and enables the lower
            // one.
            if (currentAIlevel >= AIController.AILevel.Master)
            {
                btns_AILevel[0].interactable = true;
                btns_AILevel[1].interactable = false;
                return;
            }
            if (currentAIlevel <= AIController.AILevel.Easy)
            {
                btns_AILevel[0].interactable = false;
                btns_AILevel[1].interactable = true;
                return;
            }
            btns_AILevel[0].interactable = true;
            btns_AILevel[1].interactable = true;
        }
    }

}
