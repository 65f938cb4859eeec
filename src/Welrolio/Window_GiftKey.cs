/*
 * Redeems a typed gift code against a web endpoint. Btn_Ok escapes the code into the query URL,
 * shows a loading overlay, and on reply closes it, Base64-decodes the body and parses the JSON
 * into GiftInfo. Any failure in those steps falls back to a default GiftInfo. IapGift then turns a
 * positive num into an IAP item delivered through the store's purchase handler, or shows a
 * not-found message.
 */
namespace Welrolio
{
    using System;
    using System.Text;
    using UnityEngine;
    using UnityEngine.UI;

    public class Window_GiftKey : WindowBase
    {
        public InputField m_InputField;
        public Text m_Text;

        public void ChangeText()
        {
        }

        public static string Base64Decode(string message)
        {
            // Convert.FromBase64String throws FormatException on malformed input, which Btn_Ok
            // catches.
            byte[] bytes = Convert.FromBase64String(message);
            return Encoding.GetEncoding("utf-8").GetString(bytes);
        }

        public void Btn_Ok()
        {
            string format = "http://api.giftcode.example/littlegametime.php?gameid={0}&exchange=yes";
            // Escaping keeps spaces or & in the typed code from breaking the query, and null text
            // becomes empty.
            string url = string.Format(format, Uri.EscapeDataString(this.m_InputField.text ?? string.Empty));
            UIRoot.Instance.ShowTransLoading();
            HttpRequestManager.Instance.Request(url, delegate (string result)
            {
                // Closed first so the overlay goes away whatever the reply contains.
                UIRoot.Instance.CloseLoading(false);
                string message = string.Empty;
                try
                {
                    message = Base64Decode(result);
                }
                catch (Exception exception)
                {
                    Debug.LogWarning(string.Empty + exception);
                }
                GiftInfo info = null;
                try
                {
                    info = JsonUtility.FromJson<GiftInfo>(message);
                }
                catch (Exception exception2)
                {
                    Debug.LogWarning(string.Empty + exception2);
                }
                // A failed decode or parse ends here with a default GiftInfo whose num of "0"
                // leads to the not-found message.
                if (info == null)
                {
                    info = new GiftInfo();
                }
                this.IapGift(info);
            }, true, false);
        }

        private void IapGift(GiftInfo info)
        {
            string num = info.num;
            int result = 0;
            // Non-numeric text leaves result at 0, which counts as not found.
            int.TryParse(num, out result);
            if (result > 0)
            {
                // E.g. num "12" looks up IAP item 12. If no such item exists, nothing is shown.
                IAPItem iAPItemByID = IAPManager.Instance.GetIAPItemByID(result);
                if (iAPItemByID != null)
                {
                    IAPResult iAPResult = new IAPResult();
                    iAPResult.ID = iAPItemByID.ID;
                    iAPResult.BuyNum = iAPItemByID.BuyNum;
                    // The store is opened so its purchase handler can deliver the item, and it is
                    // closed again right after.
                    WindowManager.Instance.OpenWindow<Window_Store>(WindowName.Window_Store).BuyPuoductCall(iAPResult.ID, iAPResult);
                    WindowManager.Instance.CloseWindow(WindowName.Window_Store, false);
                }
            }
            else
            {
                UIRoot.Instance.ShowFloatingText("兑换码不存在或已领取",true);
            }
        }

        public static Window_GiftKey OpenWindow()
        {
            return WindowManager.Instance.OpenWindow<Window_GiftKey>(WindowName.Window_GiftKey);
        }
    }

    [Serializable]
    public class GiftInfo
    {
        public int code;
        /// <summary>
        /// Defaults to "0" so a reply without num is treated as not found.
        /// </summary>
        public string num = "0";
    }
}
