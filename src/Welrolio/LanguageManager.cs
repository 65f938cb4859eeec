/*
 * Provides localized text. Data classes mirror two JSON tables from the welroliogamedata bundle,
 * one of general strings and one of chat lines, and each row holds one column per language.
 * LanguageManager loads both tables into dictionaries keyed by ID, and GetText picks the column
 * matching GameDataManager.Language, checking the general table first. Init fixes the language on
 * first run from the system language and saves it to settings.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Welrolio
{
    /// <summary>
    /// 文案表
    /// </summary>
    [Serializable]
    public class ChatTexts
    {
        public ChatText[] chatTexts;
    }
    /// <summary>
    /// 文案
    /// </summary>
    [Serializable]
    public class ChatText
    {
        public string ID;
        public string Ch;
        public string En;
        public string Ge;
        public string Ru;
        public string Fr;
        public string Ja;
        public string Rok;
        public string Des = string.Empty;

        public string RoleID;
        public int RolePlace;
        public string RoleNameID;
        public int Shake;
    }

    /// <summary>
    /// 对话UI数据
    /// </summary>
    [Serializable]
    public class ChatRolelData
    {
        public string RoleImageID;
        public int RolePlace;
        public string RoleNameID;
        public int Shake;
        public string text = String.Empty;
		
    }

    public class LanguageData
    {
        public LanguageModel[] languageText;
    }

    [Serializable]
    public class LanguageModel
    {
        public string ID;
        public string Ch;
        public string En;
        public string Ge;
        public string Ru;
        public string Fr;
        public string Ja;
        public string Rok;
    }

    /// <summary>
    /// 多语言管理
    /// </summary>
    public class LanguageManager
    {
        private static LanguageManager m_Instance;
        public static LanguageManager Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = new LanguageManager();
                }
                return m_Instance;
            }
        }

        private Dictionary<string, LanguageModel> m_LanguageDic = new Dictionary<string, LanguageModel>();
        private Dictionary<string, ChatText> m_ChatTextDic = new Dictionary<string, ChatText>();

        public void Init()
        {
            // -1 is the stored default, so detection runs only once; after that the saved choice
            // wins.
            if (GameDataManager.Language == -1)
            {
                GameDataManager.Language = GetSystemLanguage();
            }
            GetLanguageInfo();
        }

        /// <summary>
        /// 系统语言对应的语言类型 1中 2英 3德 4俄 5法 6日 7韩
        /// </summary>
        private int GetSystemLanguage()
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.Chinese:
                case SystemLanguage.ChineseSimplified:
                case SystemLanguage.ChineseTraditional:
                    return 1;
                case SystemLanguage.German:
                    return 3;
                case SystemLanguage.Russian:
                    return 4;
                case SystemLanguage.French:
                    return 5;
                case SystemLanguage.Japanese:
                    return 6;
                case SystemLanguage.Korean:
                    return 7;
                default:
                    // Every system language not listed above falls back to 2, English.
                    return 2;
            }
        }

        /// <summary>
        /// 加载文案表
        /// </summary>
        public void GetLanguageInfo()
        {
            // Both tables are cleared first, so a repeated call replaces their contents instead of
            // merging.
            m_LanguageDic.Clear();
            m_ChatTextDic.Clear();
            TextAsset languageAsset = AssetBundleManager.Instance.LoadAsset<TextAsset>(AssetBundleNames.welroliogamedata, "LanguageData");
            if (languageAsset != null)
            {
                foreach (LanguageModel model in JsonUtility.FromJson<LanguageData>(languageAsset.text).languageText)
                {
                    // Uses indexer assignment, so a repeated ID keeps the last row instead of
                    // throwing.
                    m_LanguageDic[model.ID] = model;
                }
            }
            TextAsset chatAsset = AssetBundleManager.Instance.LoadAsset<TextAsset>(AssetBundleNames.welroliogamedata, "ChatTexts");
            if (chatAsset != null)
            {
                // If either asset is missing, its table simply stays empty.
                foreach (ChatText chatText in JsonUtility.FromJson<ChatTexts>(chatAsset.text).chatTexts)
                {
                    m_ChatTextDic[chatText.ID] = chatText;
                }
            }
        }

        private string SelectText(string Ch, string En, string Ge, string Ru, string Fr, string Ja, string Rok)
        {
            // Codes 1 and 3 to 7 map to their own columns; 2 and any other value give the English
            // column.
            switch (GameDataManager.Language)
            {
                case 1: return Ch;
                case 3: return Ge;
                case 4: return Ru;
                case 5: return Fr;
                case 6: return Ja;
                case 7: return Rok;
                default: return En;
            }
        }

        /// <summary>
        /// 获取当前语言的文本
        /// </summary>
        public string GetText(string ID)
        {
            // A null ID returns an empty string rather than throwing in the dictionary lookup.
            if (ID == null)
            {
                return string.Empty;
            }
            LanguageModel model;
            if (m_LanguageDic.TryGetValue(ID, out model))
            {
                // When an ID exists in both tables, the general table wins.
                return SelectText(model.Ch, model.En, model.Ge, model.Ru, model.Fr, model.Ja, model.Rok);
            }
            ChatText chatText;
            if (m_ChatTextDic.TryGetValue(ID, out chatText))
            {
                return SelectText(chatText.Ch, chatText.En, chatText.Ge, chatText.Ru, chatText.Fr, chatText.Ja, chatText.Rok);
            }
            Debug.LogWarning("没有文本:" + ID);
            // A missing ID is logged and returned unchanged as the text.
            return ID;
        }

        /// <summary>
        /// 获取对话数据
        /// </summary>
        public ChatRolelData GetChatRolelDataForId(string ID)
        {
            ChatRolelData data = new ChatRolelData();
            ChatText chatText;
            // An unknown ID returns a ChatRolelData with default fields and empty text.
            if (m_ChatTextDic.TryGetValue(ID, out chatText))
            {
                data.RoleImageID = chatText.RoleID;
                data.RolePlace = chatText.RolePlace;
                data.RoleNameID = chatText.RoleNameID;
                data.Shake = chatText.Shake;
                // The text goes through GetText, so a general-table row with the same ID takes
                // precedence over this chat row's text.
                data.text = GetText(ID);
            }
            return data;
        }
    }
}
