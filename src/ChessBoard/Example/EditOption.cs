/*
 * Empty MonoBehaviour component with no fields or behaviour of its own.
 */
using UnityEngine;

namespace ElbeMex.ChessBoard.Example
{
    public class EditOption : MonoBehaviour
    {
    }
}
