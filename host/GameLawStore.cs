// The law store of the "Game" scene, "LAWStore", as its scene file would hold it: the offers' grid (Content),
// the office's ambience and music and the HUD; and its offer, greyed by its price tag when it can't be bought.
using UnityEngine;
using static Host.Builder;

namespace Host
{
    public static class GameLawStore
    {
        public static GameObject Build(Transform canvas)
        {
            foreach (LawOfficeUpgrade upgrade in Assets.Table<LawOfficeUpgradeList>().upgrades)
            {
                if (upgrade.Image == null) upgrade.Image = Assets.Sprite("LawUpgrade" + upgrade.Id);
                if (upgrade.StoreImage == null) upgrade.StoreImage = Assets.Sprite("LawUpgradeStore" + upgrade.Id);
            }

            GameObject root = UI("LAWStore", canvas, 0, 0, 1920, 1080);
            LawStoreManager store = root.Add<LawStoreManager>();
            UI("Background", root.transform, 0, 0, 1920, 1080).Image("LawStoreBackground");
            store.content = GameDIYStore.Shelf(root.transform, 0, -40, 1500, 800, 5);
            store.lawStoreAmbLoop = GameDIYStore.Source("LawStoreAmbLoop", root.transform, 30f, true);
            store.LawStoreMusic = Assets.Clip("law", 120f);
            store.displayLastTutorialButton = GameDIYStore.PlaceHud(root.transform);
            root.SetActive(false);
            return root;
        }

        /// <summary>GameManagerTB.LawStoreUpgradePrefab: the stores' offer with the law card's two price tags.</summary>
        public static GameObject Offer()
        {
            GameObject offer = GameDIYStore.Offer<LawShopUpgradeInfo>("LawStoreUpgrade");
            LawShopUpgradeInfo info = offer.transform.GetChild(0).GetComponent<LawShopUpgradeInfo>();
            info.disabledSprite = Assets.Sprite("PriceTagDisabled");
            info.enabledSprite = Assets.Sprite("PriceTagEnabled");
            return offer;
        }
    }
}
