/*
 * Singleton that sets the object factory's load path to "Prefab/" in Awake, before any Start asks
 * the factory for items, and then opens the start panel.
 */
using UnityEngine;

namespace ElbeMex.ChessBoard.Example
{
    public class GameManager : MonoSingleton<GameManager>
    {
        [HideInInspector]
        public GomokuGameController gameController;
        [HideInInspector]
        public UIManager uiManager;

        void Awake()
        {
            GameObjectFactory.Instance.loadPath = "Prefab/";
        }

        private void Start()
        {
            UIManager.Instance.ShowPanel<StartPanel>(null);
        }
    }
}
