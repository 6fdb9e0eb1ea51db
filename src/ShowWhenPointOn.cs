/*
 * Shows ShowingGO while the pointer is over this UI element and hides it when the pointer leaves.
 * Enabling the component also hides it, so it starts hidden.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace ElbeMex
{
    public class ShowWhenPointOn : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        public GameObject ShowingGO;

        public void OnEnable()
        {
            ShowingGO.SetActive(false);
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            ShowingGO.SetActive(true);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            ShowingGO.SetActive(false);
        }
    }
}
