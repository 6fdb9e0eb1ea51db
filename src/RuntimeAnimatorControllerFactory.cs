/*
 * Resource factory for RuntimeAnimatorController assets whose constructor sets the base Path to
 * Animator/.
 */
using UnityEngine;

namespace ElbeMex {
    public class RuntimeAnimatorControllerFactory : BaseResourceFactory<RuntimeAnimatorController, RuntimeAnimatorControllerFactory> {
        public RuntimeAnimatorControllerFactory() {
            Path = "Animator/";
        }
    }
}
