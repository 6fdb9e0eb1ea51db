using UnityEngine;
using UnityEngine.UI;

namespace ElbeMex.ChessBoard.Example
{
    /// <summary>
    /// Test helper that takes the AI search engine's board when it starts.
    /// </summary>
    public class GridForTest : MonoBehaviour
    {
        Image image;
        public VirtualChessBoard chessBoard;


        // Start is called before the first frame update
        void Start()
        {
            image = this.GetComponent<Image>();
            // Needs an AIController in the scene; without one this throws at start.
            chessBoard = GameObject.FindObjectOfType<AIController>().gomokuSearchEngine.Target;
        }

        // Update is called once per frame
        void Update()
        {
            if (Input.GetKeyDown(KeyCode.W))
            {
            }
        }
    }
}
