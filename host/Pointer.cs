// The host's input device: moves the pointer onto objects and presses the mouse and keys over frames,
// through the legacy Input that the EventSystem and the scripts read.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Host
{
    public static class Pointer
    {
        /// <summary>The screen point of an object: the centre of its rect, of its collider, or its position, seen by
        /// its canvas's camera (none for an overlay canvas, whose world is the screen) or the main camera.</summary>
        public static Vector2 PointOf(GameObject go)
        {
            Vector3 world;
            Collider2D col = go.GetComponent<Collider2D>();
            if (go.transform is RectTransform rt) world = rt.TransformPoint(rt.rect.center);
            else if (col != null) world = col.bounds.center;
            else world = go.transform.position;
            Canvas canvas = go.GetComponentInParent<Canvas>(true);
            Camera cam = canvas == null ? Camera.main : canvas.rootCanvas.renderMode == RenderMode.ScreenSpaceOverlay ? null : canvas.rootCanvas.worldCamera;
            return RectTransformUtility.WorldToScreenPoint(cam, world);
        }

        public static void MoveTo(GameHost host, GameObject go)
        {
            Input.SetMousePosition(PointOf(go));
            host.Frames(1);
        }

        public static void Click(GameHost host, GameObject go)
        {
            MoveTo(host, go);
            Input.Press(KeyCode.Mouse0);
            host.Frames(1);
            Input.Release(KeyCode.Mouse0);
            host.Frames(1);
        }

        public static void Hold(GameHost host, GameObject go, float seconds)
        {
            MoveTo(host, go);
            Input.Press(KeyCode.Mouse0);
            host.Wait(seconds);
            Input.Release(KeyCode.Mouse0);
            host.Frames(1);
        }

        /// <summary>Presses on an object with the keys held, drags it onto the target, rests there at least two
        /// fixed steps (or the given seconds) so that physics sees it there, then releases. As with a mouse, the drag
        /// starts with a first small move just past the drag threshold, then the pointer goes the rest of the way.</summary>
        public static void Drag(GameHost host, GameObject from, GameObject to, float seconds, List<KeyCode> keys)
        {
            Vector2 start = PointOf(from), end = PointOf(to);
            Input.SetMousePosition(start);
            foreach (KeyCode k in keys) Input.Press(k);
            host.Frames(1);
            Input.Press(KeyCode.Mouse0);
            host.Frames(1);
            float threshold = EventSystem.current == null ? 0f : EventSystem.current.pixelDragThreshold;
            start = Vector2.MoveTowards(start, end, threshold + 1f);
            Input.SetMousePosition(start);
            host.Frames(1);
            const int steps = 12;
            for (int i = 1; i <= steps; i++)
            {
                Input.SetMousePosition(Vector2.Lerp(start, end, i / (float)steps));
                host.Frames(1);
            }
            float rested = Time.fixedTime + 2f * Time.fixedDeltaTime - 1e-4f;
            if (seconds > 0f) host.Wait(seconds);
            for (int i = 0; i < 60 && Time.timeScale > 0f && Time.fixedTime < rested; i++) host.Frames(1);
            Input.Release(KeyCode.Mouse0);
            host.Frames(1);
            foreach (KeyCode k in keys) Input.Release(k);
            host.Frames(1);
        }

        public static void Keys(GameHost host, List<KeyCode> keys)
        {
            foreach (KeyCode k in keys) Input.Press(k);
            host.Frames(1);
            foreach (KeyCode k in keys) Input.Release(k);
            host.Frames(1);
        }

        /// <summary>Turns the mouse wheel by notches (negative: down) with the pointer where it is.</summary>
        public static void Wheel(GameHost host, int notches)
        {
            Input.Scroll(new Vector2(0f, notches));
            host.Frames(1);
        }
    }
}
