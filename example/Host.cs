// The host's part at start: what Unity does when the game's scene loads, and no more. It registers
// the blank structure that the start path indexes (one window panel per Depth under UIRoot, the
// Canvas and CanvasScaler beside it, the sprite and widget slots the windows index), with no art
// and no puzzle content. Every other prefab is the engine's blank placeholder.
using System;
using UnityEngine;
using UnityEngine.UI;
using Welrolio;

namespace Example
{
    public static class Host
    {
        public const string Prefabs = "welrolioprefabs";

        /// <summary>Registers the start path's prefabs in the prefab bundle.</summary>
        public static void RegisterStartPrefabs()
        {
            GameObject ui = EngineHost.BlankPrefab("UIRoot", typeof(UIRoot), typeof(Canvas), typeof(CanvasScaler), typeof(GraphicRaycaster));
            UIRoot root = ui.GetComponent<UIRoot>();
            root.m_WindowPanels = EngineHost.Blanks<RectTransform>(root, "WindowPanel", Enum.GetValues(typeof(Depth)).Length);
            root.m_PopPanel.gameObject.AddComponent<RectMask2D>();
            root.m_GraphicRaycast = ui.GetComponent<GraphicRaycaster>();
            root.m_PopCloseMask.enabled = false;
            EngineHost.Blanks<Text>(root.m_shadeImage, "dayText", 1)[0].name = "dayText";
            root.m_missionBlink.m_keepOutImage = EngineHost.Blanks<Image>(root.m_missionBlink, "KeepOut", 2);
            AssetBundle.RegisterPrefab(Prefabs, ui);

            GameObject start = EngineHost.BlankPrefab("Window_Start", typeof(Window_Start));
            Window_Start window = start.GetComponent<Window_Start>();
            window.soundSprite = EngineHost.Blanks<Sprite>(window, "Sound", 2);
            window.m_titleSprite = EngineHost.Blanks<Sprite>(window, "Title", 3);
            window.m_moreGameSprite = EngineHost.Blanks<Sprite>(window, "MoreGame", 3);
            window.m_MissionSprites = EngineHost.Blanks<Sprite>(window, "Mission", Enum.GetValues(typeof(MissionName)).Length);
            AssetBundle.RegisterPrefab(Prefabs, start);

            GameObject common = EngineHost.BlankPrefab("Window_Common", typeof(Window_Common));
            Window_Common commonWindow = common.GetComponent<Window_Common>();
            commonWindow.m_freeSprite = EngineHost.Blanks<Sprite>(commonWindow, "FreeGold", 3);
            commonWindow.m_ClickEffectTrans.gameObject.AddComponent<Image>();
            AssetBundle.RegisterPrefab(Prefabs, common);

            GameObject bag = EngineHost.BlankPrefab("Window_Bag", typeof(Window_Bag));
            Window_Bag bagWindow = bag.GetComponent<Window_Bag>();
            bagWindow.m_VerticalTrans.gameObject.AddComponent<VerticalLayoutGroup>();
            bagWindow.m_BagItemPrefab = EngineHost.BlankPrefab("BagItem", typeof(BagItem));
            BagItem bagItem = bagWindow.m_BagItemPrefab.GetComponent<BagItem>();
            bagItem.m_bgSprite = EngineHost.Blanks<Sprite>(bagItem, "ItemBg", 2);
            bagItem.m_Icon.gameObject.AddComponent<Outline>();
            AssetBundle.RegisterPrefab(Prefabs, bag);

            GameObject chat = EngineHost.BlankPrefab("Window_Chat", typeof(Window_Chat));
            Window_Chat chatWindow = chat.GetComponent<Window_Chat>();
            chatWindow.m_ChImages = EngineHost.Blanks<Image>(chatWindow, "ChImage", 2);
            chatWindow.m_ChNameTexts = EngineHost.Blanks<Text>(chatWindow, "ChName", 2);
            chatWindow.m_ChNameBgTrans = EngineHost.Blanks<RectTransform>(chatWindow, "ChNameBg", 2);
            AssetBundle.RegisterPrefab(Prefabs, chat);

            GameObject ad = EngineHost.BlankPrefab("AdManager", typeof(AdManager));
            ad.GetComponent<AdManager>().NoNetWorkTipObj.SetActive(false);
            AssetBundle.RegisterPrefab("Resources", ad);
        }

        /// <summary>Creates the GameManager object: the engine calls its Awake, which starts the game.</summary>
        public static GameManager StartGame()
        {
            return new GameObject("GameManager").AddComponent<GameManager>();
        }
    }
}
