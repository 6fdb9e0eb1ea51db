/*
 * Declares an empty MonoBehaviour with no members.
 */
using UnityEngine;

namespace ElbeMex
{
    public class EditorUtil : MonoBehaviour
    {

    }
}
