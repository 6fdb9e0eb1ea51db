using UnityEngine;
using UnityEngine.UI;

namespace ElbeMex.ChessBoard.Example
{
    /// <summary>
    /// Empty page script.
    /// </summary>
    public class AILevelChoosePage : MonoBehaviour
    {
        // Start is called before the first frame update
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
