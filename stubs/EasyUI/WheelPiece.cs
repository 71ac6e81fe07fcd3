// Stand-in for EasyUI's PickerWheelUI.WheelPiece (the EasyUI "Picker Wheel" asset): one slice of the
// wheel, with its reward and its chance of being picked.
using System;
using UnityEngine;

namespace EasyUI.PickerWheelUI
{
    [Serializable]
    public class WheelPiece
    {
        public Sprite Icon;
        public string Label;
        public int Amount;
        /// <summary>Relative weight; a piece with Chance 0 is never picked.</summary>
        public float Chance = 100f;

        [HideInInspector] public int Index;
    }
}
