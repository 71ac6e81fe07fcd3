using UnityEngine;

namespace LanleLor.TooltipDemo
{
    /// <summary>
    /// The drawn cursor (the system one is hidden). It follows the mouse, and shows its Holding
    /// image while the left button is down and its Normal image otherwise.
    /// </summary>
    public class PointerViewController : MonoBehaviour
    {
        public GameObject Normal;
        public GameObject Holding;
        public PointerDisplayMode Mode;

        /// <summary>
        /// Screen position of the cursor hotspot; Tooltip places itself from it.
        /// </summary>
        public Vector2 Position
        {
            get { return transform.position; }
        }

        void Update()
        {
            transform.position = Input.mousePosition;
            Mode = Input.GetMouseButton(0) ? PointerDisplayMode.Holding : PointerDisplayMode.Normal;
            if (Normal != null)
            {
                Normal.SetActive(Mode == PointerDisplayMode.Normal);
            }
            if (Holding != null)
            {
                Holding.SetActive(Mode == PointerDisplayMode.Holding);
            }
        }
    }
}
