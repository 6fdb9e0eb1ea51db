/*
 * Holds a typed board element on a MonoBehaviour and exposes it untyped through IChessUnit, with
 * Init as a virtual hook.
 */
using UnityEngine;


namespace ElbeMex.ChessBoard
{
    public class ChessUnit<T> : MonoBehaviour, IChessUnit where T : ILocatable2D
    {
        public T element;
        public ILocatable2D Element => element;
        public virtual void Init(T element)
        {

        }

        public void Move(Vector2Int target)
        {

        }
    }
}
