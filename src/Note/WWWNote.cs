using UnityEngine;
using ElbeMex;

namespace ElbeMex.Note
{
    /// <summary>
    /// Empty component with no behaviour.
    /// </summary>
    public class WWWNote : MonoBehaviour
    {
        void Start()
        {

        }

        void Update()
        {

        }
    }
}
