// Stand-in for Spine.Skeleton: the posed instance of a skeleton's data; holds the current skin. The placeholder
// data has no bones, slots or attachments, so there is no pose to compute beyond the skin choice.
using System;
using Spine.Unity;

namespace Spine
{
    public class Skeleton
    {
        readonly SkeletonDataAsset m_Data;

        public Skeleton(SkeletonDataAsset data)
        {
            m_Data = data ?? throw new ArgumentNullException(nameof(data), "data cannot be null.");
            Skin = data.FindSkin("default");
        }

        /// <summary>The skin in use (the "default" skin until SetSkin).</summary>
        public Skin Skin { get; private set; }

        /// <summary>Sets the skin by name; a name the data lacks throws, as in Spine.</summary>
        public void SetSkin(string skinName)
        {
            Skin skin = m_Data.FindSkin(skinName);
            if (skin == null) throw new ArgumentException("Skin not found: " + skinName, nameof(skinName));
            Skin = skin;
        }

        /// <summary>Puts every slot back to its setup pose for the current skin. The placeholder skeleton has no
        /// slots, so the skin is all the pose there is.</summary>
        public void SetSlotsToSetupPose() { }
    }
}
