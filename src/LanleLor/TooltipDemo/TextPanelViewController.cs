/*
 * Sizes a tooltip panel to its text every frame and can pin one of its corners to the parent.
 * Start caches the rects and records the starting position and width. LateUpdate then measures the
 * text unwrapped, rewraps it at MaxWidth if needed, and sets the panel, background and text rects
 * from the result. In cursor mode the pinned corner comes from the flags or, with
 * AutoFlipToScreenEdges, from where the pointer sits on screen, and the background is mirrored to
 * match.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LanleLor.TooltipDemo
{
    public class TextPanelViewController : MonoBehaviour
    {
        public TMPro.TMP_Text Text;
        public Image Image;

        [UnityEngine.Tooltip("Maximum panel width in pixels. 0 = no limit.")]
        public float MaxWidth = 0f;

        [UnityEngine.Tooltip("Automatically flip anchor corner based on screen position.")]
        public bool AutoFlipToScreenEdges = true;

        [UnityEngine.Tooltip("Screen X fraction where the panel flips to grow leftward.")]
        [Range(0f, 1f)]
        public float FlipHorizontalThreshold = 0.5f;

        [UnityEngine.Tooltip("Screen Y fraction where the panel stays anchored to the top edge. Below this, anchor to the bottom edge.")]
        [Range(0f, 1f)]
        public float FlipVerticalThreshold = 0.5f;

        [UnityEngine.Tooltip("Offset from the cursor hotspot when AnchorToCursor is enabled.")]
        public Vector2 CursorAnchorOffset = Vector2.zero;

        [UnityEngine.Tooltip("Pin a panel corner to the parent origin (cursor hotspot).")]
        public bool AnchorToCursor = false;

        [UnityEngine.Tooltip("Pin the top-right corner to the cursor so the tooltip grows leftward.")]
        public bool AnchorTopRight = false;

        [UnityEngine.Tooltip("Pin the bottom edge to the cursor so the tooltip grows upward.")]
        public bool AnchorBottom = false;

        public bool Center = false;
        public float Padding = 15;

        public string Label {
            get { return Text.text; }
            set { Text.text = value; }
        }

        private Vector2 _initialPosition;
        private Vector2 _initialSize;
        private RectTransform _panelRect;
        private RectTransform _textRect;
        private RectTransform _imageRect;

        void Start()
        {
            _panelRect = transform as RectTransform;
            _textRect = Text.rectTransform;
            _imageRect = Image.rectTransform;

            // Margins are zeroed so the only inset around the text is the half-Padding offset
            // applied in LateUpdate.
            Text.margin = Vector4.zero;

            _initialPosition = _panelRect.anchoredPosition;
            // Only the width loses Padding; Center later measures growth against it. An image 115
            // wide with Padding 15 stores 100.
            _initialSize = _imageRect.sizeDelta - Vector2.right * Padding;
        }

        void LateUpdate()
        {
            float half = Padding * 0.5f;
            // Wrapping off and a 10000-unit rect let renderedWidth report the natural single-line
            // width; ForceMeshUpdate makes it current this frame.
            Text.textWrappingMode = TMPro.TextWrappingModes.NoWrap;
            _textRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 10000);
            _textRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 10000);
            Text.ForceMeshUpdate();

            float measuredWidth = Text.renderedWidth;
            float measuredHeight = Text.renderedHeight;

            // With Padding 15 and MaxWidth 200, text 300 wide gives 315 > 200, so it is rewrapped
            // at 185, the height is remeasured, and the panel ends up 200 wide.
            if (MaxWidth > 0 && measuredWidth + Padding > MaxWidth)
            {
                measuredWidth = MaxWidth - Padding;
                Text.textWrappingMode = TMPro.TextWrappingModes.Normal;
                _textRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, measuredWidth);
                _textRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 10000);
                Text.ForceMeshUpdate();
                measuredHeight = Text.renderedHeight;
            }

            float panelWidth = measuredWidth + Padding;
            float panelHeight = measuredHeight + Padding;
            _panelRect.sizeDelta = new Vector2(panelWidth, panelHeight);

            if (AnchorToCursor)
            {
                bool isRight = AnchorTopRight;
                bool isTop = !AnchorBottom;

                // At 1920x1080 with thresholds 0.5, a pointer at (1200, 300) gives isRight true
                // and isTop false, so the panel grows left and up from the cursor.
                if (AutoFlipToScreenEdges)
                {
                    Vector2 pointerPos = GetPointerScreenPosition();
                    isRight = pointerPos.x >= Screen.width * FlipHorizontalThreshold;
                    isTop = pointerPos.y >= Screen.height * FlipVerticalThreshold;
                }

                Vector2 anchor = new Vector2(isRight ? 1 : 0, isTop ? 1 : 0);
                _panelRect.pivot = anchor;
                _panelRect.anchorMax = _panelRect.anchorMin = new Vector2(0.5f, 0.5f);

                // The offset's signs are ignored; it always pushes the panel away from the cursor
                // in the direction it grows.
                Vector2 direction = new Vector2(isRight ? -1 : 1, isTop ? -1 : 1);
                _panelRect.anchoredPosition = new Vector2(Mathf.Abs(CursorAnchorOffset.x) * direction.x, Mathf.Abs(CursorAnchorOffset.y) * direction.y);

                // The background stretches to fill the panel, with a centred pivot so the negative
                // scale below mirrors it in place.
                _imageRect.anchorMin = Vector2.zero;
                _imageRect.anchorMax = Vector2.one;
                _imageRect.pivot = new Vector2(0.5f, 0.5f);
                _imageRect.anchoredPosition = Vector2.zero;
                _imageRect.sizeDelta = Vector2.zero;
                _imageRect.offsetMin = Vector2.zero;
                _imageRect.offsetMax = Vector2.zero;

                _imageRect.localScale = new Vector3(isRight ? -1 : 1, isTop ? 1 : -1, 1);
            }
            else
            {
                // Without cursor pinning the background is sized directly and moved down by half
                // its height.
                _imageRect.sizeDelta = new Vector2(panelWidth, panelHeight);
                _imageRect.anchoredPosition = new Vector2(0, -panelHeight / 2);
            }

            // Text fills the panel inset by half Padding on each side, matching the full Padding
            // added to the panel size.
            _textRect.anchorMin = Vector2.zero;
            _textRect.anchorMax = Vector2.one;
            _textRect.pivot = new Vector2(0.5f, 0.5f);
            _textRect.anchoredPosition = Vector2.zero;
            _textRect.offsetMin = new Vector2(half, half);
            _textRect.offsetMax = new Vector2(-half, -half);
            Text.horizontalAlignment = TMPro.HorizontalAlignmentOptions.Left;
            Text.ForceMeshUpdate();

            // Moves the panel left by half the width gained since Start: a new width of 215
            // against the stored 100 shifts it by 57.5.
            if (!AnchorToCursor && Center)
            {
                Vector2 shift = _imageRect.sizeDelta - _initialSize;
                _panelRect.anchoredPosition = _initialPosition - new Vector2(shift.x / 2, 0);
            }
        }

        /// <summary>
        /// Uses the parent's world position when a parent exists, otherwise the mouse position; the
        /// flip thresholds compare it with the screen size.
        /// </summary>
        private Vector2 GetPointerScreenPosition()
        {
            if (transform.parent != null)
            {
                return transform.parent.position;
            }
            return Input.mousePosition;
        }
    }
}
