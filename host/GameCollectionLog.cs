// The new collection log's prefabs, as GameManagerTB's inspector holds them: the panel (a row per collection on
// the left, the open collection's details with its item cards on the right, the arrows and the wheel scrolling
// the cards), its collection row and its item card; and the demo's wishlist panel shown on day 4.
using UnityEngine;
using UnityEngine.UI;
using static Host.Builder;

namespace Host
{
    public static class GameCollectionLog
    {
        /// <summary>CollectionLogPanelNEW: faded in from alpha 0; child 0 holds "CollectionLogPanel" (CollectionLogNew,
        /// CloseButton), which GameCanvas.OnCancelKey finds as GetChild(0).Find("CollectionLogPanel").</summary>
        public static GameObject Panel()
        {
            return Prefab(() =>
            {
                GameObject root = UI("CollectionLogPanelNEW", null, 0, 0, 1920, 1080);
                root.Image("Dim");
                root.Group(0f);
                GameObject book = UI("Book", root.transform, 0, 0, 1400, 900);
                book.Image("CollectionLogBook");
                GameObject panel = UI("CollectionLogPanel", book.transform, 0, 0, 1400, 900);
                panel.Group(0f);
                panel.Add<Studio.Game.CanvasGroupInheritor>().Set("inheritAlpha", true);
                CollectionLogNew log = panel.Add<CollectionLogNew>();
                CloseButton close = panel.Add<CloseButton>();
                Button("CloseButton", panel.transform, close, "ClosePanel", 660, 410, 60, 60);

                // the collections, one row each, in a vertical list on the left page
                ScrollRect collections = Scroll("Collections", panel.transform, -350, 0, 600, 760, false, 600, 760);
                collections.content.gameObject.Add<VerticalLayoutGroup>().spacing = 10;
                log.collectionsContent = collections.content;

                // the open collection's details on the right page
                GameObject details = UI("CollectionDetails", panel.transform, 350, 0, 600, 760).Inactive();
                log.collectionDetails = details;
                log.collectionDetailsCollectionNameText = Label("CollectionNameText", details.transform, "", 0, 330, 560, 60);
                log.collectionDetailsCollectionImage = UI("CollectionImage", details.transform, 0, 200, 160, 160).Image();
                log.collectionDetailsCollectionDescriptionText = Label("CollectionDescriptionText", details.transform, "", 0, 60, 560, 100);
                ScrollRect items = Scroll("Items", details.transform, 0, -200, 400, 120, true, 800, 120);
                items.content.gameObject.Add<HorizontalLayoutGroup>().spacing = 20;
                items.gameObject.Add<MouseWheelScroll>();
                log.collectionItemsContent = items.content;

                GameObject arrows = UI("Arrows", details.transform, 0, -200, 600, 120);
                HorizontalScrollController scroller = arrows.Add<HorizontalScrollController>();
                scroller.scrollRect = items;
                scroller.leftArrow = Button("LeftArrow", arrows.transform, scroller, "ScrollToStart", -250, 0, 60, 100);
                scroller.leftArrow.gameObject.Group(0f);
                scroller.rightArrow = Button("RightArrow", arrows.transform, scroller, "ScrollToEnd", 250, 0, 60, 100);
                scroller.rightArrow.gameObject.Group(0f);
                return root;
            });
        }

        /// <summary>A scroll view: the ScrollRect, its viewport and its content (contentWidth x contentHeight).</summary>
        static ScrollRect Scroll(string name, Transform parent, float x, float y, float w, float h, bool horizontal, float contentWidth, float contentHeight)
        {
            GameObject go = UI(name, parent, x, y, w, h);
            go.Image(name).color = new Color(1f, 1f, 1f, 0f);
            ScrollRect scroll = go.Add<ScrollRect>();
            GameObject viewport = UI("Viewport", go.transform, 0, 0, w, h);
            scroll.viewport = (RectTransform)viewport.transform;
            // the content starts at the viewport's left or top edge
            scroll.content = (RectTransform)UI("Content", viewport.transform, (contentWidth - w) / 2, (h - contentHeight) / 2, contentWidth, contentHeight).transform;
            scroll.horizontal = horizontal;
            scroll.vertical = !horizontal;
            return scroll;
        }

        /// <summary>A collection's row: its picture, name, "$1 out of $2 items found" and its completion mark.</summary>
        public static GameObject ListElement()
        {
            return Prefab(() =>
            {
                GameObject go = UI("CollectionLogListElementNew", null, 0, 0, 560, 100);
                go.Image("CollectionLogListElement");
                CollectionLogListElementInfoNew info = go.Add<CollectionLogListElementInfoNew>();
                info.collectionImage = UI("CollectionImage", go.transform, -220, 0, 80, 80).Image();
                info.collectionImage.raycastTarget = false;
                info.titleText = Label("TitleText", go.transform, "", 40, 20, 400, 40);
                info.progressText = Label("ProgressText", go.transform, "", 40, -25, 400, 40);
                GameObject mark = UI("CompletionImage", go.transform, 240, 0, 50, 50);
                mark.Image("CompletionMark").raycastTarget = false;
                mark.Group(0f);
                info.completionImage = mark;
                return go;
            });
        }

        /// <summary>An item's card: its tooltip the item's name, child 0 its picture (shown once found).</summary>
        public static GameObject ItemCard()
        {
            return Prefab(() =>
            {
                GameObject go = UI("CollectionItemListElement", null, 0, 0, 75, 75);
                go.Image("CollectionItemListElement");
                go.Add<LanleLor.TooltipDemo.ReactToPointer>();
                go.Add<SiblingIndexModifier>();
                CollectionItemListElementInfo info = go.Add<CollectionItemListElementInfo>();
                info.itemImage = UI("ItemImage", go.transform, 0, 0, 70, 70).Image();
                info.itemImage.raycastTarget = false;
                return go;
            });
        }

        /// <summary>The demo's wishlist panel (day 4): Wishlist opens the store page, Close fades it.</summary>
        public static GameObject WishlistPanel(DemoManager demoManager)
        {
            return Prefab(() =>
            {
                GameObject go = UI("WishlistPanel", null, 0, 0, 800, 500);
                go.Image("WishlistPanel");
                go.Group(0f);
                Label("Text", go.transform, "Enjoying the demo? Add the game to your wishlist!", 0, 120, 700, 80);
                Button("WishlistButton", go.transform, demoManager, "Wishlist", -150, -150, 200, 60);
                Button("CloseButton", go.transform, go.Add<CloseButton>(), "ClosePanel", 150, -150, 200, 60);
                return go;
            });
        }
    }
}
