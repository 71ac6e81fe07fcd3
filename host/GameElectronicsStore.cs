// The electronics store of the "Game" scene, "ElectronicsStore", as its scene file would hold it: the offers'
// grid (Content, under the manager, where UpgradeButton rechecks them), the store's music and the HUD.
using UnityEngine;
using static Host.Builder;

namespace Host
{
    public static class GameElectronicsStore
    {
        public static GameObject Build(Transform canvas)
        {
            GameObject root = UI("ElectronicsStore", canvas, 0, 0, 1920, 1080);
            ElectronicsStoreManager store = root.Add<ElectronicsStoreManager>();
            UI("Background", root.transform, 0, 0, 1920, 1080).Image("ElectronicsStoreBackground");
            // Eight to a row: two rows hold the most the store offers at once (one of each tier, and the rest).
            store.content = GameDIYStore.Shelf(root.transform, 0, -40, 1840, 800, 8);
            store.electronicsStoreMusic = Assets.Clip("electronics", 120f);
            store.displayLastTutorialButton = GameDIYStore.PlaceHud(root.transform);
            root.SetActive(false);
            return root;
        }
    }
}
