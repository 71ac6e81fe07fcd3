/*
 * Each frame copies the chosen CanvasGroup settings from the nearest CanvasGroup above this object
 * onto its own CanvasGroup, so it follows its ancestor.
 */
using UnityEngine;

namespace Studio.Game
{
    public class CanvasGroupInheritor : MonoBehaviour
    {
        [SerializeField] private bool inheritAlpha;
        [SerializeField] private bool inheritInteractable;
        [SerializeField] private bool inheritBlocksRaycasts;

        private CanvasGroup myCanvasGroup;

        public void Update()
        {
            // The own group is looked up lazily and cached; nothing is copied while either group
            // is absent.
            SetMyCanvasGroup();
            CanvasGroup parentCanvasGroup = GetParentCanvasGroup();

            if (myCanvasGroup == null || parentCanvasGroup == null) {
                return;
            }

            if (inheritAlpha)
            {
                myCanvasGroup.alpha = parentCanvasGroup.alpha;
            }
            if (inheritInteractable)
            {
                myCanvasGroup.interactable = parentCanvasGroup.interactable;
            }
            if (inheritBlocksRaycasts)
            {
                myCanvasGroup.blocksRaycasts = parentCanvasGroup.blocksRaycasts;
            }
        }

        private void SetMyCanvasGroup() {
            if (myCanvasGroup == null)
            {
                myCanvasGroup = gameObject.GetComponent<CanvasGroup>();
            }
        }

        private CanvasGroup GetParentCanvasGroup() {
            // Searching from the parent skips this object's own CanvasGroup; the parent is checked
            // first, then its ancestors.
            return gameObject.transform.parent.GetComponentInParent<CanvasGroup>();
        }
    }
}
