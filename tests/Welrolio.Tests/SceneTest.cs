using System;
using Example;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Welrolio;
using Xunit;

namespace Welrolio.Tests
{
    /// <summary>Plays a scene prefab's part for the scene scripts: the script sits in the scene's pops.</summary>
    public abstract class SceneTest : GameTest
    {
        /// <summary>Registers the scene with one popup of type T and returns the prefab's popup to fill.</summary>
        protected static T PopIn<T>(MissionName scene) where T : PopBase
        {
            GameObject m = ScenePrefab<MissionBase>(scene).gameObject;
            GameObject p = EngineHost.BlankPrefab(typeof(T).Name, typeof(T));
            p.transform.SetParent(m.transform, false);
            m.GetComponent<MissionBase>().m_Pops = new PopBase[] { p.GetComponent<T>() };
            return p.GetComponent<T>();
        }

        /// <summary>Registers a blank scene prefab and returns its scene script to fill.</summary>
        protected static T ScenePrefab<T>(MissionName scene) where T : MissionBase
        {
            GameObject m = EngineHost.BlankPrefab(scene.ToString(), typeof(MissionBase).Assembly.GetType("Welrolio." + scene));
            AssetBundle.RegisterPrefab("welrolioprefabs", m);
            return m.GetComponent<T>();
        }

        protected static T Prefab<T>(string name) where T : Component
        {
            return EngineHost.BlankPrefab(name, typeof(T)).GetComponent<T>();
        }

        /// <summary>Registers the prefab and opens it as a bag popup for a frame; returns the opened copy.</summary>
        protected static T OpenBagPop<T>(T prefab) where T : BagPopBase
        {
            AssetBundle.RegisterPrefab(Host.Prefabs, prefab.gameObject);
            MissionManager.Instance.OpenBagPop(prefab.name);
            EngineHost.Frame();
            return MissionManager.Instance.m_PopPanel.Find(prefab.name + "(Clone)").GetComponent<T>();
        }

        /// <summary>A blank child of the prefab carrying the script T.</summary>
        protected static T Child<T>(Component parent) where T : Component
        {
            return EngineHost.Blanks<T>(parent, typeof(T).Name, 1)[0];
        }

        /// <summary>Opens the scene and its popup as the player does.</summary>
        protected static T Open<T>(MissionName scene) where T : PopBase
        {
            Scene<MissionBase>(scene);
            if (ChatWindow.gameObject.activeSelf) EndChat();
            T pop = (T)MissionManager.Instance.m_MissionNow.m_Pops[0];
            pop.Btn_Open();
            EngineHost.RunSeconds(1);
            return pop;
        }

        protected static T Scene<T>(MissionName scene) where T : MissionBase
        {
            MissionManager.Instance.OpenMission(scene);
            EngineHost.RunSeconds(1);
            return (T)MissionManager.Instance.m_MissionNow;
        }

        protected static Window_Chat ChatWindow { get { return WindowManager.Instance.GetWindow<Window_Chat>(WindowName.Window_Chat); } }

        protected static void Give(params string[] items)
        {
            foreach (string i in items) Bag.GetItem(GameDataManager.GetItemInfo(i), false);
        }

        /// <summary>Selects the item in the bag (picked up first when missing).</summary>
        protected static void Select(string item)
        {
            BagItem b;
            if (!Bag.GetItem(item, out b)) b = Bag.GetItem(GameDataManager.GetItemInfo(item), false);
            b.Btn_ItemClick();
        }

        protected static void Save(params string[] ops)
        {
            foreach (string o in ops) GameDataManager.SaveOperationData(o);
        }

        protected static bool Saved(string op) { return GameDataManager.GetOpreationData(op); }

        /// <summary>The first line of the chat on screen ("" when none).</summary>
        protected static string Chat()
        {
            EngineHost.RunSeconds(3);
            return ChatWindow != null && ChatWindow.gameObject.activeSelf ? ChatWindow.m_ContentText.text : "";
        }

        /// <summary>Taps through the chat on screen until it closes or the next paragraph starts.</summary>
        protected static void EndChat()
        {
            string text = ChatWindow.m_ContentText.text;
            string paragraph = text.Substring(0, Math.Max(0, text.LastIndexOf('_')));
            int i = 0;
            for (; i < 40 && ChatWindow.gameObject.activeSelf && ChatWindow.m_ContentText.text.StartsWith(paragraph); i++)
            {
                ChatWindow.Btn_ContentClick();
                EngineHost.RunSeconds(1);
            }
            Assert.True(i < 40);
        }

        /// <summary>The lock's trigger images, each with its button.</summary>
        protected static Image[] Triggers(LockBase lk, int count)
        {
            Image[] t = EngineHost.Blanks<Image>(lk, "Trigger", count);
            foreach (Image i in t) i.gameObject.AddComponent<Button>();
            return lk.m_Triggers = t;
        }

        /// <summary>Taps the lock's triggers in order.</summary>
        protected static void Tap(LockBase lk, params int[] index)
        {
            foreach (int i in index) lk.m_Triggers[i].GetComponent<Button>().onClick.Invoke();
            EngineHost.RunSeconds(1);
        }

        protected static PointerEventData Pointer(Vector2 position)
        {
            return new PointerEventData(EventSystem.current) { position = position };
        }

        protected static void Click(Component target)
        {
            ExecuteEvents.ExecuteHierarchy<IPointerClickHandler>(target.gameObject, Pointer(Vector2.zero), (h, d) => h.OnPointerClick((PointerEventData)d));
        }

        protected static void Drag(Component c, Vector2 delta)
        {
            var e = new PointerEventData(EventSystem.current) { delta = delta };
            ((IBeginDragHandler)c).OnBeginDrag(e);
            ((IDragHandler)c).OnDrag(e);
            ((IEndDragHandler)c).OnEndDrag(e);
        }

        /// <summary>Waits for the next chat, checks it is the paragraph and taps it through.</summary>
        protected static void Next(string paragraph)
        {
            EngineHost.RunUntil(() => ChatWindow.gameObject.activeSelf, 900);
            Assert.Equal(Line(paragraph), Chat());
            EndChat();
        }

        protected static string Line(string paragraph) { return "en:chat " + paragraph + "_1"; }
    }
}
