/*
 * A MonoBehaviour whose only method, Start, is empty.
 */
using UnityEngine;

namespace ElbeMex {
    public class FactoryManager : MonoBehaviour
    {
        private void Start() {

        }
    }
}
