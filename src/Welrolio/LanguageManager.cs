using System;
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
}
