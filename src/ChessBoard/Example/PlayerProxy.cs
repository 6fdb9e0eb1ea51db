/*
 * IPlayer implementation whose notification and move methods are empty, so it reacts to nothing it
 * receives.
 */
using UnityEngine;

namespace ElbeMex.ChessBoard.Example
{
    public class PlayerProxy : MonoBehaviour, IPlayer
    {
        // Update is called once per frame
        void Update()
        {

        }

        public void BeNotified(bool isBlackTurn) {}

        public void GetMove() { }

        public void MakeMove() { }
    }
}
