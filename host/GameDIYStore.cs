// The DIY store of the "Game" scene, "DIYStore", as its scene file would hold it: the shelf of the day's offers
// (Content, a grid), Grandma behind the counter with her voices, the store's ambience and the HUD; and its
// prefabs: the offer (also the electronics and law stores' offers) and the store lady's message.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using static Host.Builder;

namespace Host
{
    public static class GameDIYStore
    {
        public static GameObject Build(Transform canvas)
        {
            foreach (DIYStoreUpgrade upgrade in Assets.Table<DIYStoreUpgradesList>().upgrades)
            {
                if (upgrade.Icon == null) upgrade.Icon = Assets.Sprite("DIYUpgrade" + upgrade.Id);
                if (upgrade.StoreImage == null) upgrade.StoreImage = Assets.Sprite("DIYUpgradeStore" + upgrade.Id);
            }

            GameObject root = UI("DIYStore", canvas, 0, 0, 1920, 1080);
            DIYStoreManager store = root.Add<DIYStoreManager>();
            UI("Background", root.transform, 0, 0, 1920, 1080).Image("DIYStoreBackground");

            // The shelf first: Grandma, and the message put just before her, are drawn over it.
            store.content = Shelf(root.transform, -250, 0, 1200, 800, 4);

            GameObject grandma = UI("Grandma", root.transform, 600, -100, 300, 500);
            grandma.Image("Grandma");
            List<AudioSource> voices = new List<AudioSource>();
            for (int i = 1; i <= 4; i++)
                voices.Add(Source("DIYTeyze" + i, grandma.transform, 2f, false));
            grandma.Add<DIYStoreGrandma>().sources = voices.ToArray();
            store.diyAmbLoop = Source("DIYAmbLoop", root.transform, 30f, true);
            store.DIYStoreMusic = Assets.Clip("Recycle DIY (Radio) 2", 120f);
            store.storeLadyMessageInfoPrefab = StoreLadyMessage();
            store.displayLastTutorialButton = PlaceHud(root.transform);
            root.SetActive(false);
            return root;
        }

        /// <summary>What a place holds over its own objects: the map button, the last-tutorial button (hidden) and
        /// the HUD. Returns the last-tutorial button.</summary>
        public static GameObject PlaceHud(Transform root)
        {
            GameMap.MapButton(root);
            GameObject lastTutorial = LastTutorialButton(root);
            GameMap.Hud(root);
            return lastTutorial;
        }

        /// <summary>The grid a store lays its offers out in.</summary>
        public static Transform Shelf(Transform root, float x, float y, float w, float h, int columns)
        {
            GameObject content = UI("Content", root, x, y, w, h);
            GridLayoutGroup grid = content.Add<GridLayoutGroup>();
            grid.cellSize = new Vector2(w / columns, 380);
            grid.constraint = GridLayoutGroup.Constraint.FixedColumnCount;
            grid.constraintCount = columns;
            return content.transform;
        }

        /// <summary>An AudioSource object with a silent clip of its name.</summary>
        public static AudioSource Source(string name, Transform parent, float seconds, bool loop)
        {
            AudioSource source = Obj(name, parent).Add<AudioSource>();
            source.clip = Assets.Clip(name, seconds);
            source.loop = loop;
            source.playOnAwake = false;
            return source;
        }

        /// <summary>A store's offer: the card (child 0) with the info script T and its tooltip, whose child 0 is
        /// the buy button (UpgradeButton); the panel, the picture and the price tag over it.</summary>
        public static GameObject Offer<T>(string name) where T : MonoBehaviour
        {
            return Prefab(() =>
            {
                GameObject go = UI(name, null, 0, 0, 280, 380);
                GameObject card = UI("Info", go.transform, 0, 0, 260, 360);
                card.Image("UpgradeCard");
                card.Add<LanleLor.TooltipDemo.ReactToPointer>();

                GameObject buy = UI("BuyButton", card.transform, 0, -140, 200, 60);
                buy.Image("BuyButton");
                UpgradeButton upgradeButton = buy.Add<UpgradeButton>();
                buy.Add<Button>().onClick.AddPersistentListener(upgradeButton, "UpgradeButtonOnClick");

                Image panel = UI("Panel", card.transform, 0, 40, 240, 240).Image();
                Image picture = UI("UpgradeImage", card.transform, 0, 40, 160, 160).Image();
                Image priceTag = UI("PriceTag", card.transform, 0, -80, 160, 50).Image();
                TextMeshProUGUI price = Label("PriceText", card.transform, "", 0, -80, 150, 40);
                panel.raycastTarget = picture.raycastTarget = priceTag.raycastTarget = false;

                T info = card.AddComponent<T>();
                info.Set("upgradeImage", picture).Set("priceText", price).Set("panelImage", panel).Set("priceTagImage", priceTag)
                    .Set("panels", new List<Sprite> { Assets.Sprite("UpgradePanel1"), Assets.Sprite("UpgradePanel2") })
                    .Set("priceTags", new List<Sprite> { Assets.Sprite("PriceTag1"), Assets.Sprite("PriceTag2") });
                return go;
            });
        }

        /// <summary>DIYStoreManager.storeLadyMessageInfoPrefab: her line in a bubble, closed by a click once its
        /// timer has run out.</summary>
        static GameObject StoreLadyMessage()
        {
            return Prefab(() =>
            {
                GameObject go = TimedBox("StoreLadyMessagePrefab", 250, 360, out TextMeshProUGUI text, out Image timer);
                StoreLadyMessageInfo info = go.Add<StoreLadyMessageInfo>();
                info.storeLadyLineText = text;
                info.timerImage = timer;
                go.Add<Button>().onClick.AddPersistentListener(info, "FadeAndDestroyObject");
                return go;
            });
        }
    }
}
