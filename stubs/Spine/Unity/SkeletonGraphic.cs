// Stand-in for Spine.Unity.SkeletonGraphic: a Spine skeleton drawn as a UI graphic. It builds its Skeleton and
// AnimationState from skeletonDataAsset at Awake (or at first use, or Initialize), setting initialSkinName and
// playing startingAnimation on track 0; then, each frame it is active and enabled and not frozen, its
// AnimationState advances by the frame's time (scaled, or unscaled if UnscaledTime) times timeScale and is applied,
// after the scripts' Update (Engine.OnUpdate). It draws as a plain Graphic (no skeleton mesh).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Spine.Unity
{
    public class SkeletonGraphic : MaskableGraphic
    {
        static readonly List<SkeletonGraphic> s_All = new List<SkeletonGraphic>();

        public SkeletonDataAsset skeletonDataAsset;
        public string initialSkinName;
        public string startingAnimation;
        public bool startingLoop;
        public float timeScale = 1f;
        /// <summary>A frozen skeleton does not advance.</summary>
        public bool freeze;
        [SerializeField] protected bool unscaledTime;

        [NonSerialized] Skeleton m_Skeleton;
        [NonSerialized] AnimationState m_State;

        static SkeletonGraphic()
        {
            Engine.OnUpdate += UpdateAll;
            Engine.OnReset += () => s_All.Clear();
        }

        protected override void Awake()
        {
            base.Awake();
            s_All.Add(this);
            Initialize(false);
        }

        /// <summary>Advance on unscaled time (Time.unscaledDeltaTime) instead of scaled time.</summary>
        public bool UnscaledTime { get { return unscaledTime; } set { unscaledTime = value; } }
        public bool IsValid { get { return m_Skeleton != null; } }
        /// <summary>The skeleton (null when there is no skeletonDataAsset).</summary>
        public Skeleton Skeleton { get { Initialize(false); return m_Skeleton; } }
        /// <summary>The animation state (null when there is no skeletonDataAsset).</summary>
        public AnimationState AnimationState { get { Initialize(false); return m_State; } }

        /// <summary>Builds the Skeleton and AnimationState from skeletonDataAsset; with overwrite, rebuilds them
        /// (listeners of the old state are not carried over). A null asset leaves both null.</summary>
        public void Initialize(bool overwrite)
        {
            if (IsValid && !overwrite) return;
            m_Skeleton = null;
            m_State = null;
            if (skeletonDataAsset == null) return;
            Skeleton skeleton = new Skeleton(skeletonDataAsset);
            if (!string.IsNullOrEmpty(initialSkinName) && initialSkinName != "default") skeleton.SetSkin(initialSkinName);
            AnimationState state = new AnimationState(skeletonDataAsset);
            m_Skeleton = skeleton;
            m_State = state;
            if (!string.IsNullOrEmpty(startingAnimation)) state.SetAnimation(0, startingAnimation, startingLoop);
        }

        void Advance()
        {
            if (freeze) return;
            Initialize(false);
            if (m_State == null) return;
            float delta = (unscaledTime ? Time.unscaledDeltaTime : Time.deltaTime) * timeScale;
            m_State.Update(delta);
            m_State.Apply(m_Skeleton);
        }

        static void UpdateAll()
        {
            foreach (SkeletonGraphic g in s_All.ToArray())
            {
                if (g.m_Destroyed) { s_All.Remove(g); continue; }
                if (!g.isActiveAndEnabled) continue;
                try { g.Advance(); }
                catch (Exception e) { Engine.Report(e); }
            }
        }
    }
}
