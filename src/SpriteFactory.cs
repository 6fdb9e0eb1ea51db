/*
 * Resource factory for Sprite assets whose constructor sets the base Path to Pictures/.
 */
using UnityEngine;

namespace ElbeMex {
    public class SpriteFactory : BaseResourceFactory<Sprite, SpriteFactory> {
        public SpriteFactory() {
            Path = "Pictures/";
        }
    }
}
