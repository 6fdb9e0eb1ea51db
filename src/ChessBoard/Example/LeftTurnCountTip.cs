/*
 * Shows the remaining turn count as a row of pooled stone objects under pieceTrans. Setting
 * LeftTurnCount takes "Piece" objects from GameObjectFactory until the stack holds that many, or
 * returns the surplus to the pool, so only the difference is created or released. isBlack should
 * be set before the count rises, because new stones take their colour from it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ElbeMex.ChessBoard.Example
{
    public class LeftTurnCountTip : MonoBehaviour
    {
        Stack<GameObject> pieceGos;
        public Transform pieceTrans;

        public int LeftTurnCount
        {
            get { return leftTurnCount; }
            set
            {
                leftTurnCount = value;
                // For example, going from 5 to 2 pops three stones, and going from 2 to 4 pushes
                // two new ones; an equal count changes nothing.
                if (pieceGos.Count < leftTurnCount)
                {
                    while (pieceGos.Count < leftTurnCount)
                    {
                        var go = GameObjectFactory.Instance.GetItem("Piece");
                        go.transform.Identity(pieceTrans);
                        // Each new stone gets its own GoPiece in the current isBlack colour;
                        // stones already shown keep theirs.
                        go.GetComponent<MovingGomokuPiece>().Init(new GoPiece(isBlack));
                        pieceGos.Push(go);
                    }
                }
                else if (pieceGos.Count > leftTurnCount)
                {
                    while (pieceGos.Count > leftTurnCount)
                    {
                        var go = pieceGos.Pop();
                        GameObjectFactory.Instance.PushItem("Piece", go);
                    }
                }
            } 
        }
        int leftTurnCount;
        public bool isBlack;


        private void Awake()
        {
            // The stack is created in Awake, so LeftTurnCount should not be set before this has
            // run.
            pieceGos = new Stack<GameObject>();
        }

        private void Start()
        {
        }
    }
}
