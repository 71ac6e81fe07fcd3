// The host's input device: moves the pointer onto objects and presses the mouse and keys over frames,
// through the legacy Input that the EventSystem and the scripts read.
using System.Collections.Generic;
using UnityEngine;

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

        public static void Drag(GameHost host, GameObject from, GameObject to)
        {
            Vector2 start = PointOf(from), end = PointOf(to);
            Input.SetMousePosition(start);
            host.Frames(1);
            Input.Press(KeyCode.Mouse0);
            host.Frames(1);
            const int steps = 12;
            for (int i = 1; i <= steps; i++)
            {
                Input.SetMousePosition(Vector2.Lerp(start, end, i / (float)steps));
                host.Frames(1);
            }
            Input.Release(KeyCode.Mouse0);
            host.Frames(1);
        }

        public static void Keys(GameHost host, List<KeyCode> keys)
        {
            foreach (KeyCode k in keys) Input.Press(k);
            host.Frames(1);
            foreach (KeyCode k in keys) Input.Release(k);
            host.Frames(1);
        }
    }
}
