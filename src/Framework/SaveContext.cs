/*
 * Exposes persisted player preferences as static properties over SystemFunction's string and int
 * storage, each bound to a fixed key. Getters supply defaults for missing keys. The account setter
 * also notifies onLoginAccountUpdated, and the stored uuid is filled only after the PrepareUUID
 * coroutine completes.
 */
using System.Collections;
using UnityEngine;

namespace Framework
{
    public class SaveContext
    {
        const string LOG_LABEL = "SaveContext";
        public static readonly string keyLoginAccount = "account_id";
        static readonly string keyLoginWorld = "login_world";

        static readonly string keyLanguage = "use_language";

        static readonly string keyNoti = "notiEnable";

        // ユーザ識別ID
        static readonly string keyUuid = "device_uuid";

        /// <summary>
        /// インストール毎にユニークな値が変わる
        /// </summary>
        public static string loginAccount
        {
            set
            {
                // Saves first, then passes the new value to any subscribers.
                SystemFunction.SaveString(keyLoginAccount, value);
                if (onLoginAccountUpdated != null)
                    onLoginAccountUpdated.Invoke(value);
            }
            get
            {
                return SystemFunction.LoadString(keyLoginAccount, string.Empty);
            }
        }

        public static System.Action<string> onLoginAccountUpdated;

        public static int loginWorld
        {
            set
            {
                SystemFunction.SaveInt(keyLoginWorld, value);
            }
            get
            {
                // Returns -1 when no world has been saved.
                return SystemFunction.LoadInt(keyLoginWorld, -1);
            }
        }

        /// <summary>
        /// 通知を許可するかフラグを取得、設定
        /// </summary>
        public static bool notiEnable
        {
            set
            {
                SystemFunction.SaveInt(keyNoti, value ? 1 : 0);
            }
            get
            {
                // A missing key means notifications are allowed; the flag is stored as 1 or 0.
                if(SystemFunction.HasKey(keyNoti))
                    return SystemFunction.LoadInt(keyNoti, 1) > 0;
                return true;
            }
        }

        public static string uuid
        {
            get
            {
                // Empty until PrepareUUID has saved a value.
                if (SystemFunction.HasKey(keyUuid))
                    return SystemFunction.LoadString(keyUuid, string.Empty);
                else
                    return string.Empty;
            }
        }
        /// <summary>
        /// Must run as a coroutine: it requests the id, polls each frame until BundleVersion
        /// returns a non-empty one, then saves it. It never finishes if no id arrives.
        /// </summary>
        public static IEnumerator PrepareUUID()
        {
            BundleVersion.RequestUUID();
            while (string.IsNullOrEmpty(BundleVersion.GetUUID()))
                yield return null;
            SystemFunction.SaveString(keyUuid, BundleVersion.GetUUID());
        }
        public static int language
        {
            get
            {
                var def = 0;
                switch(Application.systemLanguage)
                {
                    case SystemLanguage.Japanese:
                        def = 0;
                        break;
                    case SystemLanguage.English:
                        def = 0;
                        break;
                }
                return SystemFunction.LoadInt(keyLanguage, def);
            }
            set
            {
                SystemFunction.SaveInt(keyLanguage, value);
            }
        }

        public static void ResetAccount()
        {
            // Deletes the key through PlayerPrefs directly rather than through SystemFunction, and
            // does not invoke onLoginAccountUpdated.
            if (PlayerPrefs.HasKey(keyLoginAccount)) PlayerPrefs.DeleteKey(keyLoginAccount);
        }
    }
}
