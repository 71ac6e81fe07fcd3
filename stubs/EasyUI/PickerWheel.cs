// Stand-in for EasyUI's PickerWheelUI.PickerWheel (the EasyUI "Picker Wheel" asset): a wheel that
// spins, picks one of its pieces at random by their Chance weights, eases to a stop on that piece
// and then calls the spin-end callback with it.
using System;
using System.Collections;
using UnityEngine;

namespace EasyUI.PickerWheelUI
{
    public class PickerWheel : MonoBehaviour
    {
        public WheelPiece[] wheelPieces = new WheelPiece[0];
        /// <summary>The part that turns; the pointer sits at the top. Defaults to this transform.</summary>
        public Transform wheelCircle;
        public float spinDuration = 4f;
        public int fullTurns = 5;

        private Action<WheelPiece> onSpinEnd;
        private float wheelAngle;

        public bool IsSpinning { get; private set; }

        /// <summary>
        /// Sets the callback for the end of the spin; each call replaces the previous one.
        /// </summary>
        public void OnSpinEnd(Action<WheelPiece> action)
        {
            onSpinEnd = action;
        }

        /// <summary>
        /// Starts a spin unless one is running or no piece can be picked.
        /// </summary>
        public void Spin()
        {
            if (IsSpinning)
            {
                return;
            }
            int index = PickIndex();
            if (index < 0)
            {
                return;
            }
            StartCoroutine(SpinTo(index));
        }

        private int PickIndex()
        {
            float total = 0f;
            for (int i = 0; i < wheelPieces.Length; i++)
            {
                wheelPieces[i].Index = i;
                total += Mathf.Max(0f, wheelPieces[i].Chance);
            }
            if (total <= 0f)
            {
                return -1;
            }

            float roll = UnityEngine.Random.value * total;
            float cumulative = 0f;
            int last = -1;
            for (int i = 0; i < wheelPieces.Length; i++)
            {
                float weight = Mathf.Max(0f, wheelPieces[i].Chance);
                if (weight <= 0f)
                {
                    continue;
                }
                last = i;
                cumulative += weight;
                if (roll < cumulative)
                {
                    return i;
                }
            }
            return last;
        }

        /// <summary>
        /// Piece i is centred at i * (360 / count) degrees clockwise from the top, so a wheel angle
        /// of that value (counter-clockwise) brings it under the pointer.
        /// </summary>
        private IEnumerator SpinTo(int index)
        {
            IsSpinning = true;
            Transform circle = wheelCircle != null ? wheelCircle : transform;

            float pieceAngle = 360f / wheelPieces.Length;
            float offset = UnityEngine.Random.Range(-0.4f, 0.4f) * pieceAngle;
            float start = wheelAngle;
            float target = index * pieceAngle + offset;
            float delta = (target - start) % 360f;
            if (delta < 0f)
            {
                delta += 360f;
            }
            delta += 360f * fullTurns;

            float elapsed = 0f;
            while (elapsed < spinDuration)
            {
                elapsed += Time.deltaTime;
                float t = Mathf.Clamp01(elapsed / spinDuration);
                // Ease-out: fast at first, slowing to a stop.
                float eased = 1f - (1f - t) * (1f - t) * (1f - t);
                circle.localRotation = Quaternion.Euler(0f, 0f, start + delta * eased);
                yield return null;
            }
            wheelAngle = (start + delta) % 360f;
            circle.localRotation = Quaternion.Euler(0f, 0f, wheelAngle);

            IsSpinning = false;
            if (onSpinEnd != null)
            {
                onSpinEnd(wheelPieces[index]);
            }
        }
    }
}
