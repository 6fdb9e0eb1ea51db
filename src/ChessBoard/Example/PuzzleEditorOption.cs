/*
 * Editor panel for building puzzle assets from the live board. It lists the saved puzzles, loads
 * one onto the board, and writes the board and the panel's settings back to an asset. Its board
 * edits (shift, swap colours, mirror) each snapshot the board as a Pattern, change the lists, and
 * reload it through the controller. The option buttons pick which GridState GomokuEditor places,
 * with Space switching between the two stone colours. Saving goes through UnityEditor's
 * AssetDatabase.
 */
using System.Collections.Generic;
using System.IO;
using UnityEditor;
using UnityEngine;
using UnityEngine.UI;

namespace ElbeMex.ChessBoard.Example
{
    public class PuzzleEditorOption : MonoBehaviour
    {

        public Toggle tog_IsPlayerBlack;
        public Toggle[] togs_TurnCount;
        public InputField input_Description;
        public InputField input_Difficulty;

        private readonly string savePath = PathManager.Puzzle;
        private int optionIndex = 1;

        private Dropdown dropdown;

        private int CurrentIndex { get { return dropdown.value; } }

        //当前关卡
        private Puzzle CurrentPuzzle;
        //上一次的状态
        private Pattern LastPattern;

        public Button[] btn_Options;

        public Color yellow;

        GomokuEditor gomokuEditor;

        /// <summary>
        /// OnEnable runs before Start and again each time the panel is enabled, so the dropdown is
        /// refilled on every showing.
        /// </summary>
        private void OnEnable()
        {
            dropdown = GetComponentInChildren<Dropdown>();
            UpdateDropdown();
        }

        private void Start()
        {
            // gomokuEditor is set in the controller's Awake, which has already run by the time
            // this Start runs.
            gomokuEditor = GomokuGameController.Instance.gomokuEditor;
            ChangeEditOption(1);
        }

        private void Update()
        {

            // While Black is selected, Space picks option 2; while White is selected, it picks
            // option 1. Any other selection ignores it.
            if (Input.GetKeyDown(KeyCode.Space))
            {
                if (gomokuEditor.CurrentType == GridState.Black)
                {
                    ChangeEditOption(2);
                }
                else if (gomokuEditor.CurrentType == GridState.White)
                {
                    ChangeEditOption(1);
                }
            }
        }
        /// <summary>
        /// The index is cast straight to GridState and also picks the highlighted button, so
        /// btn_Options must be ordered by GridState value.
        /// </summary>
        public void ChangeEditOption(int index)
        {
            optionIndex = index;
            gomokuEditor.CurrentType = (GridState)index;
            for (int i = 0; i < btn_Options.Length; i++)
            {
                if (i == index)
                    btn_Options[i].GetComponent<Image>().color = yellow;
                else
                    btn_Options[i].GetComponent<Image>().color = Color.white;
            }
        }

        private void UpdateDropdown()
        {
            dropdown.options = new List<Dropdown.OptionData>();
            // Lists puzzle numbers from 0 upward while the matching file exists, stopping at the
            // first gap or at 100, so option i is puzzle i. For example, with puzzles 0, 1 and 3
            // saved, only 0 and 1 are listed.
            for (int i = 0; i < 100; i++)
            {
                if (!File.Exists(savePath + string.Format("{0}.asset", i)))
                {
                    break;
                }
                dropdown.options.Add(new Dropdown.OptionData(i.ToString()));
            }
        }


        public void AddPuzzle()
        {
            Puzzle puzzle = ScriptableObject.CreateInstance<Puzzle>();
            FillPuzzle(puzzle);
            // The new asset takes the number after the listed ones: with 0 to 2 listed, it is
            // saved as 3.asset.
            AssetDatabase.CreateAsset(puzzle, savePath + string.Format("{0}.asset", dropdown.options.Count));
            UpdateDropdown();
        }

        /// <summary>
        /// The board and the puzzle's settings as the controls show them.
        /// </summary>
        private void FillPuzzle(Puzzle puzzle)
        {
            puzzle.pattern = GomokuGameController.Instance.SavePattern();
            puzzle.isPlayerBlack = tog_IsPlayerBlack.isOn;
            // The last ticked toggle wins, giving toggle i a count of i + 1. With none ticked,
            // leftTurnCount keeps its previous value.
            for (int i = 0; i < togs_TurnCount.Length; i++)
            {
                if (togs_TurnCount[i].isOn)
                {
                    puzzle.leftTurnCount = i + 1;
                }
            }
            // int.Parse throws on text that is not a whole number, leaving the puzzle partly
            // filled so that the caller's save step is not reached.
            puzzle.difficulty = int.Parse(input_Difficulty.text);
            puzzle.description = input_Description.text;
        }

        /// <summary>
        /// Saves the board first so ClickReturn can restore it; a failed load leaves CurrentPuzzle
        /// null and the board as it was.
        /// </summary>
        public void ClickLoad()
        {
            LastPattern = GomokuGameController.Instance.SavePattern();
            CurrentPuzzle = Puzzle.Load(CurrentIndex);
            if (CurrentPuzzle == null)
                return;
            GomokuGameController.Instance.LoadPattern(CurrentPuzzle.pattern);
            Debug.Log("已加载关卡" + CurrentIndex);
        }

        public void ClickWrite()
        {
            // Overwrites the puzzle last loaded by ClickLoad with the current board and settings.
            FillPuzzle(CurrentPuzzle);
            EditorUtility.SetDirty(CurrentPuzzle);
            AssetDatabase.SaveAssets();
        }

        public void ClickReturn()
        {
            GomokuGameController.Instance.LoadPattern(LastPattern);
        }
        /// <summary>
        /// Shifts every piece one grid in the given direction by saving the board, editing the
        /// lists and reloading it. If any piece would leave the board, nothing moves.
        /// </summary>
        public void ClickMove(int direction)
        {
            // The pattern is a fresh snapshot, so returning early leaves the board untouched.
            Pattern pattern = GomokuGameController.Instance.SavePattern();
            for (int i = 0; i < pattern.blackPosition.Count; i++)
            {
                if (GomokuGameController.Chessboard.isWithinRange(pattern.blackPosition[i].
                    Adjacent(direction)) == false)
                {
                    Debug.LogError("不安全操作:使用移动时，有棋子超出边界");
                    return;
                }
                pattern.blackPosition[i] = pattern.blackPosition[i].Adjacent(direction);
            }
            for (int i = 0; i < pattern.whitePosition.Count; i++)
            {
                if (GomokuGameController.Chessboard.isWithinRange(pattern.whitePosition[i].
                    Adjacent(direction)) == false)
                {
                    Debug.LogError("不安全操作:使用移动时，有棋子超出边界");
                    return;
                }
                pattern.whitePosition[i] = pattern.whitePosition[i].Adjacent(direction);
            }
            GomokuGameController.Instance.LoadPattern(pattern);
        }

        public void ClickReverse()
        {
            Pattern pattern = GomokuGameController.Instance.SavePattern();
            // Swapping the two lists turns every black stone white and every white stone black.
            List<Vector2Int> temp = pattern.blackPosition;
            pattern.blackPosition = pattern.whitePosition;
            pattern.whitePosition = temp;
            GomokuGameController.Instance.LoadPattern(pattern);
        }

        public void ClickHorizontalFlip()
        {
            // Mirrors y with 14 - y, matching the 15-cell side of the controller's board: y = 2
            // becomes 12, and the middle row, 7, stays.
            Pattern pattern = GomokuGameController.Instance.SavePattern();
            for (int i = 0; i < pattern.blackPosition.Count; i++)
            {
                pattern.blackPosition[i] = new Vector2Int(pattern.blackPosition[i].x,
                    14 - pattern.blackPosition[i].y);
            }
            for (int i = 0; i < pattern.whitePosition.Count; i++)
            {
                pattern.whitePosition[i] = new Vector2Int(pattern.whitePosition[i].x,
                    14 - pattern.whitePosition[i].y);
            }
            GomokuGameController.Instance.LoadPattern(pattern);
        }
        public void ClickVerticalFlip()
        {
            // The same mirror, applied to x.
            Pattern pattern = GomokuGameController.Instance.SavePattern();
            for (int i = 0; i < pattern.blackPosition.Count; i++)
            {
                pattern.blackPosition[i] = new Vector2Int(14 - pattern.blackPosition[i].
                    x, pattern.blackPosition[i].y);
            }
            for (int i = 0; i < pattern.whitePosition.Count; i++)
            {
                pattern.whitePosition[i] = new Vector2Int(14 - pattern.whitePosition[i].
                    x, pattern.whitePosition[i].y);
            }
            GomokuGameController.Instance.LoadPattern(pattern);
        }
    }
}
