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
            store.content = GameDIYStore.Shelf(root.transform, 0, -40, 1500, 800, 5);
            store.electronicsStoreMusic = Assets.Clip("electronics", 120f);
            store.displayLastTutorialButton = GameDIYStore.PlaceHud(root.transform);
            root.SetActive(false);
            return root;
        }
    }
}
