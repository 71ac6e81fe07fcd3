// `show`: prints the active objects, indented, with their text, sprite, button state, tooltip message, the
// animation a Spine object plays on track 0, the clip and volume of a playing sound and an enabled UIEffect; then
// the labels the scripts' OnGUI drew this frame.
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Spine.Unity;

namespace Host
{
    public static class ScreenPrinter
    {
        public static string Screen()
        {
            StringBuilder sb = new StringBuilder();
            foreach (GameObject root in Engine.Roots())
                if (root.activeInHierarchy) Append(sb, root, 0);
            foreach (string label in GUI.Labels) sb.Append("GUI label \"").Append(label).Append("\"\n");
            return sb.ToString();
        }

        public static string Print(GameObject go)
        {
            StringBuilder sb = new StringBuilder();
            Append(sb, go, 0);
            return sb.ToString();
        }

        /// <summary>One line of what an object shows.</summary>
        public static string Describe(GameObject go)
        {
            StringBuilder sb = new StringBuilder(go.name);
            TMP_Text tmp = go.GetComponent<TMP_Text>();
            if (tmp != null && tmp.enabled) sb.Append(" text=\"").Append(tmp.text).Append('"');
            Text text = go.GetComponent<Text>();
            if (text != null && text.enabled) sb.Append(" text=\"").Append(text.text).Append('"');
            Image image = go.GetComponent<Image>();
            if (image != null && image.enabled && image.sprite != null) sb.Append(" sprite=").Append(image.sprite.name);
            SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
            if (sr != null && sr.enabled && sr.sprite != null) sb.Append(" sprite=").Append(sr.sprite.name);
            Button button = go.GetComponent<Button>();
            if (button != null) sb.Append(button.IsInteractable() ? " [button]" : " [button, disabled]");
            CanvasGroup group = go.GetComponent<CanvasGroup>();
            if (group != null && group.alpha <= 0f) sb.Append(" (transparent)");
            LanleLor.TooltipDemo.ReactToPointer tip = go.GetComponent<LanleLor.TooltipDemo.ReactToPointer>();
            if (tip != null && tip.enabled && !string.IsNullOrEmpty(tip.TooltipMessage)) sb.Append(" tooltip=\"").Append(tip.TooltipMessage).Append('"');
            SkeletonGraphic spine = go.GetComponent<SkeletonGraphic>();
            Spine.TrackEntry track = spine != null && spine.enabled && spine.IsValid ? spine.AnimationState.GetCurrent(0) : null;
            if (track != null) sb.Append(" animation=").Append(track.Animation.Name);
            AudioSource audio = go.GetComponent<AudioSource>();
            if (audio != null && audio.enabled && audio.isPlaying)
                sb.Append(" playing=").Append(audio.clip != null ? audio.clip.name : "").Append(" volume=").Append(audio.volume.ToString("0.##", CultureInfo.InvariantCulture));
            Coffee.UIEffects.UIEffect effect = go.GetComponent<Coffee.UIEffects.UIEffect>();
            if (effect != null && effect.enabled) sb.Append(" [UIEffect]");
            return sb.ToString();
        }

        static void Append(StringBuilder sb, GameObject go, int depth)
        {
            sb.Append(' ', depth * 2).Append(Describe(go)).Append('\n');
            foreach (Transform child in go.transform)
                if (child.gameObject.activeSelf) Append(sb, child.gameObject, depth + 1);
        }
    }
}
