// Stand-in for Spine.Unity.SkeletonDataAsset: the asset a skeleton component plays. Here it is a placeholder the
// host declares in code: its name, its animations (name, duration, events at given times) and its skins:
//   SkeletonDataAsset.Create("CurtainSkeletonData")
//       .AddAnimation("wave-1", 2f, ("transition", 1f))
//       .AddAnimation("idle", 1f)
//       .AddSkin("better");
// Every asset has the "default" skin.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonDataAsset : ScriptableObject
    {
        readonly List<Animation> m_Animations = new List<Animation>();
        readonly List<Skin> m_Skins = new List<Skin> { new Skin("default") };
        readonly Dictionary<string, EventData> m_EventData = new Dictionary<string, EventData>();

        /// <summary>Makes an empty asset (with the "default" skin) of that name.</summary>
        public static SkeletonDataAsset Create(string name)
        {
            SkeletonDataAsset asset = CreateInstance<SkeletonDataAsset>();
            asset.name = name;
            return asset;
        }

        /// <summary>Declares an animation of that length in seconds, with its events (name, time in seconds).</summary>
        public SkeletonDataAsset AddAnimation(string name, float duration, params (string name, float time)[] events)
        {
            if (string.IsNullOrEmpty(name)) throw new ArgumentException("An animation needs a name.", nameof(name));
            if (FindAnimation(name) != null) throw new ArgumentException("Animation already declared: " + name, nameof(name));
            Animation animation = new Animation(name, duration);
            foreach ((string eventName, float time) in events)
            {
                if (!m_EventData.TryGetValue(eventName, out EventData data)) m_EventData[eventName] = data = new EventData(eventName);
                animation.AddEvent(data, time);
            }
            m_Animations.Add(animation);
            return this;
        }

        /// <summary>Declares a skin by name.</summary>
        public SkeletonDataAsset AddSkin(string name)
        {
            if (string.IsNullOrEmpty(name)) throw new ArgumentException("A skin needs a name.", nameof(name));
            if (FindSkin(name) == null) m_Skins.Add(new Skin(name));
            return this;
        }

        public IReadOnlyList<Animation> Animations { get { return m_Animations; } }
        public IReadOnlyList<Skin> Skins { get { return m_Skins; } }

        public Animation FindAnimation(string animationName)
        {
            foreach (Animation a in m_Animations) if (a.Name == animationName) return a;
            return null;
        }

        public Skin FindSkin(string skinName)
        {
            foreach (Skin s in m_Skins) if (s.Name == skinName) return s;
            return null;
        }
    }
}
