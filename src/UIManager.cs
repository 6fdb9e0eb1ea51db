/*
 * Keeps a list of UIPanel components and shows, hides or returns them by panel type. Awake
 * rebuilds the list from the GameObjects in PanelGOList, and RegisterFromAssetPath replaces it
 * with panels found on GameObjects under a Resources folder. Each lookup returns the first panel
 * that is an instance of the requested type, so a subclass panel also matches a request for its
 * base type.
 */
using System.Collections.Generic;
using System.Linq;
using ElbeMex;
using UnityEngine;

namespace ElbeMex {
    /// <summary>
    /// UI管理器
    /// </summary>
    public class UIManager : MonoSingleton<UIManager> {
        public List<UIPanel> Panels;
        public List<GameObject> PanelGOList;

        private void Awake() {
            // Clearing first discards anything already in Panels, so only panels from PanelGOList
            // remain.
            Panels.Clear();
            foreach (var g in PanelGOList) {
                if(g.TryGetComponent(out UIPanel panel)) {
                    Panels.Add(panel);
                } else {
                    Debug.LogWarningFormat("{0}物体上没有挂载没有UIPanel", g);
                }
            }
        }

        /// <summary>
        /// 从文件夹加载Panel
        /// </summary>
        /// <param name="path"></param>
        public void RegisterFromAssetPath(string path) {
            // GameObjects without a UIPanel are skipped without a warning, unlike in Awake.
            Panels = Resources.LoadAll<GameObject>(path).Select(g=>g.GetComponent<UIPanel>()).Where(p=>p!=null).ToList();
        }

        public void ShowPanel<P>(UIData data = null) where P : UIPanel {
            var target = Panels.Find(p => p is P);
            if(target == null) {
                Debug.LogWarningFormat("未找到UIPanel：{0}", typeof(P));
                return;
            }
            // The GameObject is activated before ShowPanel runs, so the panel's show code runs on
            // an active object.
            target.gameObject.SetActive(true);
            target.ShowPanel(data);
        }

        public void HidePanel<P>() where P : UIPanel {
            var target = Panels.Find(p => p is P);
            if (target == null) {
                Debug.LogWarningFormat("未找到UIPanel：{0}", typeof(P));
                return;
            }
            // This deactivates the object before calling HidePanel, the reverse order of
            // UIPanel.Hide, so the panel's hide code runs on an inactive object.
            target.gameObject.SetActive(false);
            target.HidePanel();
        }

        public P GetPanel<P>() where P : UIPanel {
            return Panels.Find(p => p is P) as P;
        }

        public void HideAll() {
            foreach (var panel in Panels) {
                Debug.Log(panel);
                // Each panel's Hide runs HidePanel first and then deactivates the panel.
                panel.Hide();
            }
        }
    }
}
