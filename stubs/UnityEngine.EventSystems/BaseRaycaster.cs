// Stand-in for UnityEngine.EventSystems.BaseRaycaster: the base of the raycasters, and their registry.
//
// The contract, for every raycaster (GraphicRaycaster for UI, Physics2DRaycaster for world objects...):
// - While enabled on an active object, a raycaster is in the registry (OnEnable/OnDisable here: a subclass that
//   needs them overrides them and calls base). EventSystem.RaycastAll asks each registered raycaster in turn.
// - Raycast(eventData, list) APPENDS a RaycastResult for each object under eventData.position (a screen point),
//   top-most first within this raycaster, and never clears the list. Each result sets:
//   gameObject (the hit), module (this raycaster), distance (from the camera along its view; 0 for overlay UI),
//   index (the result's place among this raycaster's hits), depth (drawing order: higher is drawn later; world
//   raycasters may leave 0), sortingLayer (the layer's order value, 0 for Default), sortingOrder (the renderer's
//   or canvas's order in its layer), worldPosition (the hit point), screenPosition (eventData.position).
// - RaycastAll then orders all hits top-most first: hits of raycasters that draw over the whole screen
//   (sortOrderPriority != int.MinValue: screen-overlay canvases) first; then sortingLayer descending, sortingOrder
//   descending, depth descending, distance ascending; ties keep the order the raycasters gave.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public abstract class BaseRaycaster : UIBehaviour
    {
        static readonly List<BaseRaycaster> s_Raycasters = new List<BaseRaycaster>();

        static BaseRaycaster() { Engine.OnReset += () => s_Raycasters.Clear(); }

        /// <summary>The enabled raycasters, in the order they were enabled.</summary>
        internal static List<BaseRaycaster> all { get { return s_Raycasters; } }

        /// <summary>Appends the hits under eventData.position to the list, top-most first (see the contract above).</summary>
        public abstract void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList);

        /// <summary>The camera the raycaster sees through (null for screen-overlay UI).</summary>
        public abstract Camera eventCamera { get; }

        /// <summary>Not int.MinValue for raycasters drawn over the whole screen (overlay canvases): their hits come first.</summary>
        public virtual int sortOrderPriority { get { return int.MinValue; } }
        public virtual int renderOrderPriority { get { return int.MinValue; } }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (!s_Raycasters.Contains(this)) s_Raycasters.Add(this);
        }

        protected override void OnDisable()
        {
            s_Raycasters.Remove(this);
            base.OnDisable();
        }

        public override string ToString()
        {
            return "Name: " + gameObject + "\neventCamera: " + eventCamera + "\nsortOrderPriority: " + sortOrderPriority +
                   "\nrenderOrderPriority: " + renderOrderPriority;
        }
    }
}
