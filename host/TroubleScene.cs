// The "Trouble" scene: a visitor (Trouble) comes to the table, waits StandbyTime with its bar draining in its message
// box, and scatters what lies on the table as it leaves, unless it is handed an item it likes (an item dragged into
// its trigger is taken) or the pepper spray sends it off first. On the table: items (two shells of one id), a crab
// (GeneralMovement) and a shovel (Tool), bodies without gravity.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Host.Builder;

namespace Host
{
    public static class TroubleScene
    {
        public static void Build()
        {
            MainMenuScene.Common().gameObject.AddComponent<Physics2DRaycaster>();
            Obj("GameManager", null).AddComponent<GameManager>();

            Transform table = Obj("Table", null).transform;
            ItemBody("Shell", table, -6f, -2.5f, 1);
            ItemBody("Shell", table, -3f, -2.5f, 1);
            ItemBody("Bottle", table, 0f, -2.5f, 2);
            ItemBody("Starfish", table, 1.5f, -2.5f, 3);
            Body("Crab", table, 4.5f, -3.5f, 1f, 0.6f).AddComponent<GeneralMovement>();
            Body("Shovel", table, 3f, -4.5f, 1.6f, 0.4f).AddComponent<Tool>();

            // The visitor: Arriving (its end sends Arrived), then Idle until it leaves; Leaving outlasts the pushed
            // bodies' StopRigidbody and ends with Leaved.
            GameObject go = WorldSprite("Trouble", null, 0f, 3.5f, 2f, 2f);
            go.Add<BoxCollider2D>().isTrigger = true;
            AnimationClip arriving = AnimationClip.Placeholder("Arriving", 0.5f);
            arriving.AddEvent(new AnimationEvent(0.5f, "Arrived"));
            AnimationClip leaving = AnimationClip.Placeholder("Leaving", 1.5f);
            leaving.AddEvent(new AnimationEvent(1.5f, "Leaved"));
            go.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController()
                .AddState("Arriving", arriving, "Idle")
                .AddState("Idle", AnimationClip.Placeholder("Idle", 1f, true))
                .AddState("Leaving", leaving);
            Trouble trouble = go.AddComponent<Trouble>();
            trouble.StandbyTime = 10f;
            trouble.MaxItemForce = 200f;
            trouble.LikedItems = new[] { Prefab(() => ItemBody("Starfish", null, 0f, 0f, 3)).GetComponent<Item>() };

            GameObject canvas = Canvas("Canvas");
            GameObject box = UI("MessageBox", canvas.transform, 260, 400, 240, 120).Inactive();
            box.Image("MessageBox");
            Image slider = UI("Slider", box.transform, 0, -40, 200, 20).Image("SliderFill");
            slider.type = Image.Type.Filled;
            trouble.MessageBox = box;
            trouble.Slider = slider;
            Button("PepperSprayButton", canvas.transform, trouble, "PepperSpray", 760, -440, 240, 80);
        }

        /// <summary>A body lying on the table: no gravity, a box collider of its sprite's size.</summary>
        static GameObject Body(string name, Transform parent, float x, float y, float w, float h)
        {
            GameObject go = WorldSprite(name, parent, x, y, w, h);
            go.Add<Rigidbody2D>().gravityScale = 0f;
            go.Add<BoxCollider2D>();
            return go;
        }

        static GameObject ItemBody(string name, Transform parent, float x, float y, int id)
        {
            GameObject go = Body(name, parent, x, y, 1f, 1f);
            go.AddComponent<Item>().ItemId = id;
            return go;
        }
    }
}
