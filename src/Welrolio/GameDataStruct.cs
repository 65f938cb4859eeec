/*
 * Holds the plain data shapes that JsonUtility fills from the game's JSON tables, so public field
 * names must match the JSON keys. TipData and SkipData also keep a private lookup dictionary that
 * is not serialized. Their Init method builds it from the deserialized list, and their getters
 * read it, so Init must run after every deserialization and before any lookup.
 */
using System;
using System.Collections.Generic;

namespace Welrolio
{
    [Serializable]
    public class GameDatas
    {
        public GameData[] Infos;
    }

    [Serializable]
    public class GameData
    {
        public string[] Texts;
    }

    /// <summary>
    /// HTTP请求返回的数据
    /// </summary>
    [Serializable]
    public class AdInfo
    {
        public bool showInters = true;
        public string chinaView = string.Empty;
        public string moregame = string.Empty;
        public long time;
    }

    [Serializable]
    public class ChatData
    {
        public ChatDataItem[] chatData;
    }

    [Serializable]
    public class ChatDataItem
    {
        public string ID;
        public string[] ChatIDS;
        public string EndGetSetBagItem = string.Empty;
    }

    [Serializable]
    public class TipData
    {
        /// <summary>
        /// 看广告获取提示的专用Dic
        /// </summary>
        public List<TipsInfo> tipConsume;

        /// <summary>
        /// Built by Init and keyed by ID. It is not part of the JSON.
        /// </summary>
        private Dictionary<int, TipsInfo> m_Dic;

        public void Init()
        {
            m_Dic = new Dictionary<int, TipsInfo>();

            for (int i = 0, len = tipConsume.Count; i < len; ++i)
            {
                // Only positive IDs are indexed, so an entry with ID 0 is never found. A repeated
                // ID makes Add throw.
                if (tipConsume[i].ID > 0)
                    m_Dic.Add(tipConsume[i].ID, tipConsume[i]);
            }
        }

        public TipsInfo GetTipInfoByID(int id)
        {
            TipsInfo tips;
            // On a miss, TryGetValue leaves tips null, and null is returned.
            m_Dic.TryGetValue(id, out tips);
            return tips;
        }
    }

    /// <summary>
    /// 每个提示信息
    /// </summary>
    [Serializable]
    public class TipsInfo
    {
        public int ID;
        public string picName;
        public int useGold;
        public bool unlock;
        public string condition;
    }

    [Serializable]
    public class SkipData
    {
        public List<SkipInfo> skipConsume;

        private Dictionary<string, SkipInfo> m_Dic;

        public void Init()
        {
            m_Dic = new Dictionary<string, SkipInfo>();

            for (int i = 0, len = skipConsume.Count; i < len; ++i)
            {
                // Every entry is indexed by lockName, and a duplicate lockName throws.
                m_Dic.Add(skipConsume[i].lockName, skipConsume[i]);
            }
        }

        public int GetSkipInfoByNameForGold(string name)
        {
            SkipInfo info;
            m_Dic.TryGetValue(name, out info);

            // An unknown name costs 1 gold instead of failing.
            if (info != null)
                return info.useGold;
            else
                return 1;
        }
    }

    /// <summary>
    /// 每个技能信息
    /// </summary>
    [Serializable]
    public class SkipInfo
    {
        public int ID;
        public string lockName;
        public int useGold;
        public string say;
    }
}
