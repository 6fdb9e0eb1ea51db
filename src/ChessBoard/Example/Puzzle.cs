using System.Collections.Generic;
using UnityEngine;

namespace ElbeMex.ChessBoard.Example
{
    /// <summary>
    /// Puzzles are assets created from the editor menu and read back through Resources.
    /// </summary>
    [CreateAssetMenu]
    public class Puzzle : ScriptableObject
    {
        public static readonly string savePath = PathManager.Puzzle;

        public Pattern pattern;

        public List<Vector2Int> HintPositions;

        public bool isPlayerBlack;

        public int leftTurnCount;

        public int difficulty;

        public string description;

        /// <summary>
        /// Returns null when Resources holds no puzzle for the index; callers must check before
        /// using the result.
        /// </summary>
        public static Puzzle Load(int index)
        {
            string path = savePath + string.Format("{0}.asset", index);
            // Resources, not the project's asset folder, is what a built player has.
            Puzzle puzzle = Resources.Load<Puzzle>("Puzzle/" + index);
            if (puzzle != null)
            {
                return puzzle;
            }
            else
            {
                Debug.LogError("未找到路径" + path);
                return null;
            }
        }
    }
}
