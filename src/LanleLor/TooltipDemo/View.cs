/*
 * Static helpers for showing, hiding and destroying the object behind a GameObject or
 * MonoBehaviour, and for running an action over its children or child components with a running
 * index. Each MonoBehaviour overload forwards its gameObject to the GameObject version.
 */
using System;
using UnityEngine;

namespace LanleLor.TooltipDemo
{
    public static class View
    {
        public static void Hide(GameObject o) {
            // SetActive is called only when the state actually changes.
            if (o.activeSelf) {
                o.SetActive(false);
            }
        }

        public static void Hide(MonoBehaviour o) {
            Hide(o.gameObject);
        }

        public static void Show(GameObject o) {
            if (!o.activeSelf) {
                o.SetActive(true);
            }
        }

        public static void Show(MonoBehaviour o) {
            Show(o.gameObject);
        }

        public static void Destroy(MonoBehaviour o) {
            GameObject.Destroy(o.gameObject);
        }

        public static void ForEachChild(GameObject o, Action<int, GameObject> action) {
            // Visits only direct children, in sibling order, passing each child's index.
            for(int i = 0; i < o.transform.childCount; i++) {
                Transform t = o.transform.GetChild(i);
                action(i, t.gameObject);
            }
        }

        public static void ForEachChild(MonoBehaviour mb, Action<int, GameObject> action) {
            ForEachChild(mb.gameObject, action);
        }

        public static void ForEachChildComponent<T>(GameObject o, Action<int, T> action) {
            // GetComponentsInChildren also returns components on the object itself and on all
            // deeper descendants, skipping inactive ones, so the index counts found components,
            // not children.
            T[] components = o.gameObject.GetComponentsInChildren<T>();
            for(var i = 0; i < components.Length; i++) {
                action(i, components[i]); 
            }
        }

        public static void ForEachChildComponent<T>(MonoBehaviour mb, Action<int, T> action) {
            ForEachChildComponent(mb.gameObject, action);
        }

        public static void ForEachChildComponent<T>(GameObject o, Action<int, T> action, bool includeInactive) {
            // As above, but includeInactive true also collects components on inactive objects.
            T[] components = o.gameObject.GetComponentsInChildren<T>(includeInactive);
            for(var i = 0; i < components.Length; i++) {
                action(i, components[i]);
            }
        }

        public static void ForEachChildComponent<T>(MonoBehaviour mb, Action<int, T> action, bool includeInactive) {
            ForEachChildComponent<T>(mb.gameObject, action, includeInactive);
        }
    }
}
