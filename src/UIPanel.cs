/*
 * Base class for panels. ShowPanel, HidePanel and FadePanel are empty virtual hooks for
 * subclasses. Hide runs HidePanel and then deactivates the object, and Delay runs an action after
 * a wait.
 */
using System;
using System.Collections;
using UnityEngine;

namespace ElbeMex {
    /// <summary>
    /// UI面板
    /// </summary>
    public class UIPanel : MonoBehaviour {
        public virtual void ShowPanel(UIData data) {

        }

        public virtual void HidePanel() {

        }

        public virtual void FadePanel(Action onComplete) {
            
        }

        /// <summary>
        /// 隐藏面板
        /// </summary>
        public virtual void Hide() {
            HidePanel();
            gameObject.SetActive(false);
        }

        /// <summary>
        /// The coroutine runs on this panel, so deactivating or destroying the panel before the
        /// wait ends stops the action from running.
        /// </summary>
        public void Delay(float seconds, Action action) {
            StartCoroutine(delay(seconds, action));
        }

        private IEnumerator delay(float seconds, Action action) {
            yield return new WaitForSeconds(seconds);
            action();
        }
    }
}
