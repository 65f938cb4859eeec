/*
 * Keeps the game's saved state in static collections and writes each change to storage as JSON
 * through FileUtils. A settings dictionary goes to the "JY_Setting" file, a mission dictionary and
 * a bag item list go to mission save files, and a tip table goes to "JY_TipConsume". Read-only
 * tables for bag items, chat paragraphs and skip costs come from text assets in the
 * welroliogamedata bundle. Init must run before any settings accessor, because the settings
 * dictionary is null until InitSettingData runs. GetMissionDatas must run before the bag and
 * mission methods. SerializationList and SerializationDictionary let JsonUtility write and read
 * these collections.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Welrolio
{
    /// <summary>
    /// 游戏数据管理
    /// </summary>
    public static class GameDataManager
    {
        /// <summary>
        /// 设置数据
        /// </summary>
        public static Dictionary<string, string> m_SettingDic { get; private set; }
        /// <summary>
        /// 设置文件名
        /// </summary>
        public static string settingStr = "JY_Setting";
        /// <summary>
        /// 任务存档数据
        /// </summary>
        public static Dictionary<string, string> m_MissionDic { get; private set; }
        /// <summary>
        /// 背包数据
        /// </summary>
        public static List<string> m_BagData { get; private set; }
        /// <summary>
        /// 背包道具静态配置数据
        /// </summary>
        public static Dictionary<string, BagInfo> m_BagItemDic { get; private set; }
        /// <summary>
        /// 对话数据
        /// </summary>
        public static Dictionary<string, ChatDataItem> m_ChatParagraphDic { get; private set; }


        /// <summary>
        /// 服务器是否返回过数据
        /// </summary>
        public static bool ServerBackInfo = false;
        /// <summary>
        /// 是否显示广告
        /// </summary>
        public static bool IsShowAd = true;
        /// <summary>
        /// 时间戳
        /// </summary>
        public static Int64 ServerTime;

        /// <summary>
        /// Name of the mission save file. GetMissionDatas sets it, and InitMissionData,
        /// SaveMissionData and SaveOperationData read it, so it must be set before any of them
        /// runs.
        /// </summary>
        private static string m_MissionFileName;
        /// <summary>
        /// Name of the bag save file: the mission file name with "Bag" appended, which gives
        /// "MissionInletBag".
        /// </summary>
        private static string m_BagFileName;

        /// <summary>
        /// 获取广告次数
        /// </summary>
        public static int AdCount
        {
            get
            {
                // An absent key yields 0. Stored text that is not an integer makes int.Parse throw
                // FormatException.
                return int.Parse(GetSetttingData("AdCount", "0"));
            }

            set
            {
                // Each assignment goes through SaveSetting, so it rewrites the whole settings
                // file.
                SaveSetting("AdCount", value.ToString());
            }
        }

        /// <summary>
        /// 游戏中拥有多少金币
        /// </summary>
        public static int Gold
        {
            get
            {
                // With no stored value the getter returns 9999999.
                return int.Parse(GetSetttingData("Gold", "9999999"));
            }

            set
            {
                SaveSetting("Gold", value.ToString());
                // The common window refreshes its total only when it is currently open. When
                // GetWindow returns null, the value is still saved but no UI update happens.
                Window_Common common = WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common);
                if (common != null)
                    common.RefreshToalGold();
            }
        }

        /// <summary>
        /// 记录获取金币的时间
        /// </summary>
        public static void SaveGiftBagTime()
        {
            // Uses the current time zone, so the epoch below is expressed in local time.
            TimeZone timeZone = TimeZone.CurrentTimeZone;
            DateTime dtStart = timeZone.ToLocalTime(new DateTime(1970, 1, 1, 0, 0, 0, 0));
            // Ticks are 100 ns units, so dividing by 10000000 gives whole seconds; 12 * 3600 =
            // 43200 seconds is then added. For example, 1000 seconds past dtStart is stored as
            // 44200.
            long time = ((DateTime.Now.Ticks - dtStart.Ticks) / 10000000 + 12 * 3600);
            SaveSetting("GiftBagTime", time.ToString());
        }

        /// <summary>
        /// 是否购买了去广告
        /// </summary>
        public static bool IsBuyAd
        {
            get
            {
                // The stored text must be exactly "True", which is what bool.ToString writes in
                // the setter. Any other text, including "true", reads false.
                return GetSetttingData("BuyAd", "False") == "True";
            }
            set
            {
                SaveSetting("BuyAd", value.ToString());
            }
        }
        
        /// <summary>
        /// 是否给评价过
        /// </summary>
        public static bool IsAppraise
        {
            get
            {
                return GetSetttingData("Appraise", "False") == "True";
            }
            set
            {
                SaveSetting("Appraise", value.ToString());
            }
        }

        /// <summary>
        /// 音效开启
        /// </summary>
        public static bool IsOpenSound
        {
            get
            {
                // Sound counts as on when the key is absent.
                return GetSetttingData("OpenSound", "True") == "True";
            }

            set
            {
                SaveSetting("OpenSound", value.ToString());
            }
        }

        /// <summary>
        /// 语言类型
        /// </summary>
        public static int Language
        {
            get
            {
                // -1 means no language has been chosen yet. LanguageManager.Init replaces it with
                // a code derived from the system language.
                return int.Parse(GetSetttingData("Language", "-1"));
            }

            set
            {
                SaveSetting("Language",value.ToString());
            }
        }

        /// <summary>
        /// 上一关卡
        /// </summary>
        public static int LastMission
        {
            get
            {
                // -1 means no mission has been recorded. GameManager.StartMission treats it as
                // mission 0, and DeleteSave writes -1 back.
                return int.Parse(GetSetttingData("LastMission", "-1"));
            }
            set
            {
                SaveSetting("LastMission", value.ToString());
            }
        }

        /// <summary>
        /// 游戏中的章节数
        /// </summary>
        public static int ChapterIndex
        {
            get
            {
                // Reads the mission dictionary rather than settings, so the chapter belongs to the
                // loaded mission save and defaults to 1. The int literal selects the int overload
                // of GetMissionData.
                return GetMissionData("Chapter", 1);
            }
            set
            {
                SaveMissionData("Chapter", value.ToString());
            }
        }

        /// <summary>
        /// 是否通过第二关
        /// </summary>
        public static bool IsCompleteTwoMission
        {
            get
            {
                // An absent key yields the empty string, which is not equal to "True", so the
                // getter reads false.
                return GetSetttingData("IsCompleteTwoMission", string.Empty) == "True";
            }
            set
            {
                SaveSetting("IsCompleteTwoMission", value.ToString());
            }
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public static void Init()
        {
            // Settings load first, then the bundle tables. Every step after settings reads the
            // already loaded welroliogamedata bundle, which is why GameManager calls this only
            // after its bundle wait finishes.
            InitSettingData();
            InitBagItemDic();
            InitChatsData();
            InitTipData();
            InitSkipData();
        }

        /// <summary>
        /// 获取任务数据
        /// </summary>
        /// <param name="MissionIndex">任务名称</param>
        public static void GetMissionDatas(int MissionIndex)
        {
            // The file names must be set before the two loads, because InitBagData and
            // InitMissionData read them. The bag is loaded before the mission dictionary.
            m_MissionFileName = "MissionInlet";
            m_BagFileName = m_MissionFileName + "Bag";
            InitBagData();
            InitMissionData();
        }

        /// <summary>
        /// 清空当前关卡的游戏数据
        /// </summary>
        /// <param name="MissionIndex"></param>
        public static void ClearMissionDatas(int MissionIndex)
        {
            // The file names come from the text of the MissionName enum member for the index, plus
            // that text with "Bag" appended. Only the files are deleted; the in-memory collections
            // stay until ClearData or GetMissionDatas replaces them.
            string _MissionName = ((MissionName)MissionIndex).ToString();
            string _BagMissionName = _MissionName + "Bag";

            FileUtils.DeleteFile(_MissionName);
            FileUtils.DeleteFile(_BagMissionName);
        }

        /// <summary>
        /// Swaps in empty bag and mission collections without touching the files. The next
        /// SaveGetBagData or SaveMissionData call then overwrites the stored file with only the new
        /// entries.
        /// </summary>
        public static void ClearData()
        {
            m_BagData = new List<string>();
            m_MissionDic = new Dictionary<string, string>();
        }

        /// <summary>
        /// 初始化道具静态配置
        /// </summary>
        public static void InitBagItemDic()
        {
            TextAsset textAsset = AssetBundleManager.Instance.LoadAsset<TextAsset>(AssetBundleNames.welroliogamedata, "BagItem");

            // The asset's text is read without a null check, so "BagItem" must exist in the loaded
            // bundle.
            BagData _BagItemInfo = JsonUtility.FromJson<BagData>(textAsset.text);

            m_BagItemDic = new Dictionary<string, BagInfo>();

            for (int i = 0; i < _BagItemInfo.bagItem.Length; i++)
            {
                // Entries whose Name is flagged by ExtendClass.IsNull are skipped. A repeated name
                // makes Dictionary.Add throw ArgumentException, which ends the load.
                if (!ExtendClass.IsNull(_BagItemInfo.bagItem[i].Name))
                {
                    m_BagItemDic.Add(_BagItemInfo.bagItem[i].Name, _BagItemInfo.bagItem[i]);
                }
            }
        }
        /// <summary>
        /// 获取使用某个道具的模拟参数
        /// </summary>
        /// <param name="ItemName"></param>
        /// <returns></returns>
        public static ItemInfo GetItemInfo(string ItemName)
        {
            BagInfo _BagInfo;
            if (m_BagItemDic.TryGetValue(ItemName,out _BagInfo))
            {
                int _Type = 0;
                // A missing or non-numeric Type leaves _Type at 0, because TryParse writes 0 when
                // it fails, so such items get ItemType value 0.
                int.TryParse(_BagInfo.Type, out _Type);
                ItemInfo _ItemInfo = new ItemInfo(ItemName, (ItemType)_Type);
                _ItemInfo.m_Sprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.welroliotextures, _BagInfo.PicName);
                // BigPicName is optional. When it is null or empty, m_BigSprite is not assigned.
                if (!string.IsNullOrEmpty(_BagInfo.BigPicName))
                {
                    _ItemInfo.m_BigSprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.welroliotextures, _BagInfo.BigPicName);
                }
                return _ItemInfo;
            }
            else {
                // An unknown name logs an error and returns null, so callers must check the
                // result.
                Debug.LogError("没有道具:"+ItemName+"的信息");
                return null;
            }
        }

        /// <summary>
        ///  初始化设置数据
        /// </summary>
        public static void InitSettingData()
        {
            SerializationDictionary<string, string> _SettingObj = null;
            try
            {
                // Any read or parse exception is caught, logged, shown as floating text, and
                // leaves _SettingObj null.
                _SettingObj = JsonUtility.FromJson<SerializationDictionary<string, string>>(FileUtils.ReadFile(settingStr));
            }
            catch (Exception e)
            {
                Debug.LogError("设置存档损坏！" + e.ToString());
                UIRoot.Instance.ShowFloatingText("设置存档损坏！", true);
            }

            // A null here means the load failed or produced no object. Settings then start empty,
            // so every getter falls back to its default value.
            if (_SettingObj == null)
            {
                m_SettingDic = new Dictionary<string, string>();
            }
            else 
            {
                m_SettingDic = _SettingObj.ToDictionary();
            }
        }

        /// <summary>
        /// 获取设置数据
        /// </summary>
        public static string GetSetttingData(string Key, string defaultValue = "")
        {
            // A missing key returns the caller's default. Stored values come back exactly as
            // written, with no conversion.
            if (m_SettingDic.TryGetValue(Key, out string _Value)) {
                return _Value;
            }
            return defaultValue;
        }

        /// <summary>
        /// In this bool overload, any non-empty stored value counts as true, so "0" and "False"
        /// both read true. An empty value gives false, and an absent key gives the default. For
        /// example, ServerBackInfo stores "1" under "SaveInstallTime" and afterwards reads true.
        /// </summary>
        public static bool GetSetttingData(string Key, bool defaultValue = false)
        {
            if (m_SettingDic.TryGetValue(Key, out string _Value))
            {
                return !string.IsNullOrEmpty(_Value);
            }
            return defaultValue;
        }

        public static void SaveSetting(string Key, string Value)
        {
            // Updates the key or adds it, then serializes the whole dictionary, so every call
            // costs a full file write.
            if (m_SettingDic.ContainsKey(Key))
            {
                m_SettingDic[Key] = Value;
            }
            else
            {
                m_SettingDic.Add(Key, Value);
            }
            // The wrapper's OnBeforeSerialize turns the dictionary into parallel key and value
            // lists that JsonUtility can write.
            string _Json = JsonUtility.ToJson(new SerializationDictionary<string, string>(m_SettingDic));
            FileUtils.WriteFile(settingStr, _Json);
        }

        /// <summary>
        /// 初始化对话数据
        /// </summary>
        public static void InitChatsData()
        {
            // The dictionary is rebuilt from scratch on each call, so a repeated Init does not add
            // entries twice.
            m_ChatParagraphDic = new Dictionary<string, ChatDataItem>();
            TextAsset textAsset = AssetBundleManager.Instance.LoadAsset<TextAsset>(AssetBundleNames.welroliogamedata, "ChatData");

            ChatData _ChatData = JsonUtility.FromJson<ChatData>(textAsset.text);
            for (int i = 0; i < _ChatData.chatData.Length; i++)
            {
                // Entries with an empty ID are skipped before the IsNull check.
                if (_ChatData.chatData[i].ID.Length > 0)
                {
                    // Dictionary.Add throws on a duplicate ID. The catch logs the offending ID and
                    // rethrows, so one duplicate aborts the whole chat load.
                    try
                    {
                        if (!ExtendClass.IsNull(_ChatData.chatData[i].ID))
                        {
                            m_ChatParagraphDic.Add(_ChatData.chatData[i].ID, _ChatData.chatData[i]);
                        }
                    }
                    catch (Exception)
                    {
                        Debug.LogError("ChatIDs:"+ _ChatData.chatData[i].ID);
                        throw;
                    }
                }
            }
            Debug.Log("InitChatsData");
        }

        /// <summary>
        /// 初始化背包数据
        /// </summary>
        public static void InitBagData()
        {
            SerializationList<string> _BagList = null;
            try
            {
                // Reads the bag file named by GetMissionDatas. A failure is reported and falls
                // through to an empty list.
                _BagList = JsonUtility.FromJson<SerializationList<string>>(FileUtils.ReadFile(m_BagFileName));
            }
            catch (Exception e)
            {
                Debug.LogError("道具存档信息损坏！" + e.ToString());
                UIRoot.Instance.ShowFloatingText("道具存档信息损坏！", true);
            }

            if (_BagList == null)
            {
                m_BagData = new List<string>();
            }
            else
            {
                // The deserialized list becomes the live bag, and SaveGetBagData and
                // SaveUseBagData later serialize this same list.
                m_BagData = _BagList.ToList();
            }
        }
        /// <summary>
        /// 获取某个道具加入到背包
        /// </summary>
        public static void SaveGetBagData(string Key)
        {
            // Duplicates are kept, so picking up the same key twice stores it twice.
            m_BagData.Add(Key);
            string _Json = JsonUtility.ToJson(new SerializationList<string>(m_BagData));
            FileUtils.WriteFile(m_BagFileName, _Json);
        }
        /// <summary>
        /// 使用某个道具之后从背包删除
        /// </summary>
        public static void SaveUseBagData(string Key)
        {
            // List.Remove drops only the first matching entry. A key that is not in the bag
            // changes nothing, but the file is still rewritten.
            m_BagData.Remove(Key);
            string _Json = JsonUtility.ToJson(new SerializationList<string>(m_BagData));
            FileUtils.WriteFile(m_BagFileName, _Json);
        }

        /// <summary>
        /// 初始化任务数据
        /// </summary>
        public static void InitMissionData()
        {
            SerializationDictionary<string, string> _MissionObj = null;
            try
            {
                // Reads the mission file with the same recovery as the settings load: on failure
                // an error is shown and the dictionary starts empty.
                _MissionObj = JsonUtility.FromJson<SerializationDictionary<string, string>>(FileUtils.ReadFile(m_MissionFileName));
            }
            catch (Exception e)
            {
                Debug.LogError("关卡存档损坏！" + e.ToString());
                UIRoot.Instance.ShowFloatingText("关卡存档损坏！",true);
            }

            if (_MissionObj == null)
            {
                m_MissionDic = new Dictionary<string, string>();
            }
            else {
                m_MissionDic = _MissionObj.ToDictionary();
            }
        }

        /// <summary>
        /// 获取任务数据
        /// </summary>
        public static int GetMissionData(string Key, int defaultValue = 0)
        {
            if (m_MissionDic.TryGetValue(Key,out string _Value)){
                // A stored value that is not an integer, such as "1.5", makes int.Parse throw.
                return int.Parse(_Value);
            }
            return defaultValue;
        }

        /// <summary>
        /// 获取任务数据
        /// </summary>
        public static float GetMissionData(string Key, float defaultValue = 0.0f)
        {
            if (m_MissionDic.TryGetValue(Key, out string _Value))
            {
                // float.Parse uses the current culture's number format.
                return float.Parse(_Value);
            }
            return defaultValue;
        }

        /// <summary>
        /// 保存任务数据
        /// </summary>
        public static void SaveMissionData(string Key,string value)
        {
            // Works the same way as SaveSetting, but targets the mission dictionary and the
            // mission file.
            if (m_MissionDic.ContainsKey(Key))
            {
                 m_MissionDic[Key] = value;
            }
            else {
                m_MissionDic.Add(Key, value);
            }

            string _Json = JsonUtility.ToJson(new SerializationDictionary<string, string>(m_MissionDic));
            FileUtils.WriteFile(m_MissionFileName, _Json);
        }

        /// <summary>
        /// 读取关卡信息
        /// </summary>
        /// <param name="Key"></param>
        /// <returns></returns>
        public static bool GetOpreationData(string Key)
        {
            if (m_MissionDic.TryGetValue(Key, out string _Value))
            {
                // An operation flag is set when its value is "1". The "0" written by
                // DeleteLasetData, and any other value, reads false.
                return _Value == "1";
            }
            return false;
        }

        /// <summary>
        /// 是否看过对话
        /// </summary>
        /// <param name="ParagraphId"></param>
        /// <returns></returns>
        public static bool GetWatchChat(string ParagraphId)
        {
            // The key is "WatchChat" followed by the paragraph ID; for example, paragraph "12"
            // uses "WatchChat12".
            return GetOpreationData("WatchChat" + ParagraphId);
        }

        /// <summary>
        /// 某个道具合成后数据
        /// </summary>
        public static bool GetCombineBagData(string Key)
        {
            // The key is "Combine_" followed by the item key, and it uses the same "1" rule as
            // other operation flags.
            return GetOpreationData("Combine_" + Key);
        }

        /// <summary>
        /// 撤销上一个记录的操作
        /// </summary>
        public static void DeleteLasetData()
        {
            // Collects every key whose value is "1", inserting each at the front. As a result,
            // _Keys[0] is the last flagged key the dictionary enumeration yields.
            List<string> _Keys = new List<string>();
            foreach (var item in m_MissionDic.Keys)
            {
                if (GetOpreationData(item))
                {
                    _Keys.Insert(0, item);
                }
                Debug.Log("key = " + item);
            }
            if (_Keys.Count > 0)
            {
                Debug.Log("list =" + _Keys[0]);
                // Shows the key being undone in the top text before clearing it.
                UIRoot.Instance.ShowTopStr("删除"+_Keys[0]);
                // Writes "0" instead of removing the key, so the entry stays in the dictionary but
                // reads false. Repeated calls therefore walk back one flag at a time.
                SaveMissionData(_Keys[0], "0");
            }
        }

        /// <summary>
        /// 保存操作执行记录
        /// </summary>
        /// <param name="Key"></param>
        public static void SaveOperationData(string Key)
        {
            // Unlike SaveMissionData, this does nothing when mission data has not been loaded yet.
            if (m_MissionDic != null)
            {
                if (m_MissionDic.ContainsKey(Key))
                {
                    m_MissionDic[Key] = "1";
                }
                else
                {
                    m_MissionDic.Add(Key, "1");
                }
                string _Json = JsonUtility.ToJson(new SerializationDictionary<string, string>(m_MissionDic));
                FileUtils.WriteFile(m_MissionFileName, _Json);
            }
        }

        /// <summary>
        /// 得到提示关闭从
        /// </summary>
        /// <param name="Key"></param>
        /// <returns></returns>
        public static bool GetQuidData(string Key)
        {
            // These flags live in the settings dictionary, so they persist across missions and are
            // cleared only with the settings file. GameManager.StartMission checks "PickupHint"
            // this way.
            if (m_SettingDic.TryGetValue(Key, out string _Value))
            {
                return _Value == "1";
            }
            return false;
        }
        /// <summary>
        /// 保存关闭提示弹出
        /// </summary>
        /// <param name="Key"></param>
        public static void SaveQuidData(string Key)
        {
            Debug.Log("SaveQuidData"+Key);
            SaveSetting(Key, "1");
        }

        /// <summary>
        /// 得到马关卡提示等级
        /// </summary>
        /// <param name="Key"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public static int GetMissionMyKey(string Key, int defaultValue = 0)
        {
            // The value is stored as text in settings; non-integer text makes int.Parse throw.
            if (m_SettingDic.TryGetValue(Key, out string _Value))
            {
                return int.Parse(_Value);
            }
            return defaultValue;
        }

        /// <summary>
        /// 保存关卡提示等级
        /// </summary>
        public static void SaveMissionMyKey(string Key, int value)
        {
            // Stores the value in the settings file, not in the mission save.
            SaveSetting(Key, value.ToString());
        }

        /// <summary>
        /// Name of the save file for the tip table.
        /// </summary>
        public static string strTipName = "JY_TipConsume";

        /// <summary>
        /// 提示数据
        /// </summary>
        public static TipData tipData { get; private set; }

        /// <summary>
        /// 初始化提示数据
        /// </summary>
        public static void InitTipData()
        {
            TipData value = null;
            try
            {
                // A saved copy takes priority over the bundled table, so changes written by
                // SaveTipData persist across launches. Exceptions are only logged and leave value
                // null.
                value = JsonUtility.FromJson<TipData>(FileUtils.ReadFile(strTipName));
            }
            catch (Exception e)
            {
                Debug.Log(e);
            }

            if (value == null)
            {
                // When there is no usable saved copy, the bundled "TipConsume" table is loaded and
                // written out at once, so later launches read the file instead.
                TextAsset asset = AssetBundleManager.Instance.LoadAsset<TextAsset>(AssetBundleNames.welroliogamedata, "TipConsume");
                if (asset != null)
                {
                    value = JsonUtility.FromJson<TipData>(asset.text);
                    if (value != null)
                    {
                        string s = JsonUtility.ToJson(value);
                        FileUtils.WriteFile(strTipName, s);
                    }
                }
            }
            // Init builds the ID lookup that GetTipInfoByID needs, and value must be non-null at
            // this point.
            value.Init();
            tipData = value;
        }

        /// <summary>
        /// 保存提示数据
        /// </summary>
        public static void SaveTipData(TipData data)
        {
            // Null data is ignored. Otherwise both the file and tipData are replaced, and Init is
            // not called, so lookups work only if data was already initialized, as the current
            // tipData is.
            if (data != null)
            {
                string s = JsonUtility.ToJson(data);
                FileUtils.WriteFile(strTipName, s);
                tipData = data;
            }
        }

        /// <summary>
        /// 技能数据
        /// </summary>
        public static SkipData skipData { get; private set; }
        /// <summary>
        /// 初始化技能数据
        /// </summary>
        public static void InitSkipData()
        {
            SkipData value = null;

            // Skip costs come only from the bundle and are never written to a save file.
            TextAsset asset = AssetBundleManager.Instance.LoadAsset<TextAsset>(AssetBundleNames.welroliogamedata, "SkipConsume");
            if (asset != null)
            {
                value = JsonUtility.FromJson<SkipData>(asset.text);
                // Init indexes the entries by lockName. If the asset is missing, skipData stays
                // null.
                value.Init();
            }
            skipData = value;
        }

        /// <summary>
        /// 通关
        /// </summary>
        /// <returns></returns>
        public static bool IsPassMission() {

            // Uses the bool overload, so any non-empty "AlPassMission" value counts as passed.
            return GetSetttingData("AlPassMission",false);
        }

        /// <summary>
        /// 清楚存档
        /// </summary>
        public static void DeleteSave()
        {
            // The sound setting is read before the wipe, because clearing the settings dictionary
            // would lose it.
            bool _IsOpenSound = IsOpenSound;
            FileUtils.DeleteFile(settingStr);
            // Deletes the mission save files named after MissionName value 0.
            ClearMissionDatas(0);

            // The in-memory settings must be cleared as well as the file; otherwise the next
            // SaveSetting would write the old values back.
            m_SettingDic.Clear();
            MissionManager.Instance.ClearAll();
            

            // These two assignments recreate the settings file, holding only OpenSound and
            // LastMission = -1.
            IsOpenSound = _IsOpenSound;
            LastMission = -1;
            // The in-memory bag and mission data are emptied last.
            ClearData();
        }
    }

    /// <summary>
    /// 用于序列化List
    /// </summary>
    [Serializable]
    public class SerializationList<T>
    {
        /// <summary>
        /// JsonUtility writes this under the field name "target", so the JSON is an object with one
        /// array field rather than a bare array.
        /// </summary>
        [SerializeField]
        private List<T> target;

        public SerializationList(List<T> target)
        {
            this.target = target;
        }

        /// <summary>
        /// Returns the same list instance, not a copy.
        /// </summary>
        public List<T> ToList()
        {
            return this.target;
        }
    }

    /// <summary>
    /// 用于序列化字典
    /// </summary>
    /// <typeparam name="TKey"></typeparam>
    /// <typeparam name="TValue"></typeparam>
    [Serializable]
    public class SerializationDictionary<TKey, TValue> : ISerializationCallbackReceiver
    {
        /// <summary>
        /// Parallel lists: keys[i] pairs with values[i]. OnBeforeSerialize fills them and
        /// OnAfterDeserialize consumes them.
        /// </summary>
        [SerializeField]
        public List<TKey> keys;

        [SerializeField]
        public List<TValue> values;

        /// <summary>
        /// Not serialized. After JSON is read it exists only because OnAfterDeserialize rebuilds
        /// it.
        /// </summary>
        private Dictionary<TKey, TValue> target;

        public SerializationDictionary(Dictionary<TKey, TValue> target)
        {
            this.target = target;
        }

        public Dictionary<TKey, TValue> ToDictionary()
        {
            return this.target;
        }

        public void OnBeforeSerialize()
        {
            // The Keys and Values of a single Dictionary enumerate in the same order, so the
            // indexes of the two lists line up.
            keys = new List<TKey>(target.Keys);
            values = new List<TValue>(target.Values);
        }

        public void OnAfterDeserialize()
        {
            // Pairs entries up to the shorter list. For example, 3 keys and 2 values give 2
            // entries, and the third key is dropped.
            var count = Math.Min(keys.Count, values.Count);
            target = new Dictionary<TKey, TValue>(count);
            for (var i = 0; i < count; ++i)
            {
                // A repeated key in the JSON makes Add throw.
                target.Add(keys[i], values[i]);
            }
        }
    }
}
