// Stand-in for Unity (UnityEngine): not the real engine; just enough for the game's code to run outside Unity.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;

namespace UnityEngine
{
    // The Java side: a small table of the classes the game names, each answered by plain C#.
    // Calls into any other class (or member) return default and are logged once.
    public class AndroidJavaObject : IDisposable
    {
        delegate object Handler(AndroidJavaObject self, string member, object[] args);

        static readonly HashSet<string> logged = new HashSet<string>();
        public static readonly HashSet<string> installedApps = new HashSet<string>();
        static readonly Dictionary<string, Handler> classes = new Dictionary<string, Handler>
        {
            ["com.lanvania.cpppluginframework.jni.CpppluginFrameworkJniInterface"] = (self, m, a) =>
                m == "encrypt" ? JniCipher.Encrypt((byte[])a[0]) : m == "decrypt" ? JniCipher.Decrypt((byte[])a[0]) : Unknown(self, m),
            ["com.unity3d.player.UnityPlayer"] = (self, m, a) =>
                m == "currentActivity" ? new AndroidJavaObject("android.app.Activity") : Unknown(self, m),
            ["android.app.Activity"] = (self, m, a) =>
                m == "getApplicationContext" ? new AndroidJavaObject("android.app.Activity") :
                m == "getPackageManager" ? new AndroidJavaObject("android.content.pm.PackageManager") :
                m == "getIntent" ? new AndroidJavaObject("android.content.Intent") :
                m == "getPackageName" ? Application.identifier : Unknown(self, m),
            // getApplicationInfo finds only the apps in installedApps (none unless the host or a test adds one).
            ["android.content.pm.PackageManager"] = (self, m, a) =>
                m == "GET_META_DATA" ? 128 : m == "getApplicationInfo" ? (installedApps.Contains((string)a[0]) ? self : null) : Unknown(self, m),
            ["android.content.Intent"] = (self, m, a) =>
                m == "getAction" ? "android.intent.action.MAIN" : m == "getData" ? null : Unknown(self, m),
            ["com.dorbetor.cs1.Storage"] = Storage,
            ["com.dorbetor.cs1.Social"] = (self, m, a) => { Debug.Log("[Java] Social." + m + "(" + string.Join(", ", a) + ")"); return m == "Result" ? (object)0 : null; },
            ["jp.co.dorbetor.oe.trois.MemoryChecker"] = (self, m, a) =>
                m == "instance" ? new AndroidJavaObject("jp.co.dorbetor.oe.trois.MemoryChecker") :
                m == "_getFreeMemory" ? (object)(int)Math.Min(int.MaxValue, GC.GetGCMemoryInfo().TotalAvailableMemoryBytes - GC.GetGCMemoryInfo().MemoryLoadBytes) : Unknown(self, m),
            ["java.lang.Runtime"] = (self, m, a) => m == "totalMemory" ? (object)GC.GetGCMemoryInfo().HeapSizeBytes : Unknown(self, m),
        };

        static object Storage(AndroidJavaObject self, string m, object[] a)
        {
            switch (m)
            {
                case "RequestPermission": return null;
                case "DeleteFile": if (File.Exists((string)a[0])) File.Delete((string)a[0]); return null;
                case "GetFileList": return Directory.Exists((string)a[0]) ? Directory.GetFiles((string)a[0]) : new string[0];
                case "GetPersistentDataDir": return Application.persistentDataPath;
                case "GetPublicPictureDir": return Path.Combine(Application.persistentDataPath, "Pictures");
                case "IsMediaMounted": return true;
                default: return Unknown(self, m);
            }
        }

        static object Unknown(AndroidJavaObject self, string member)
        {
            string key = self.className + "." + member;
            lock (logged) if (logged.Add(key)) Debug.LogWarning("[Java] no stand-in for " + key + "; returning default");
            return null;
        }

        readonly string className;

        /// <summary>
        /// Only the class name is kept and args are ignored, whereas Unity builds the Java object
        /// through JNI with those arguments.
        /// </summary>
        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        object Invoke(string member, object[] args)
        {
            // A class or member not in the table gives null here, so Call<T> returns default(T),
            // while Unity throws an AndroidJavaException.
            return classes.TryGetValue(className, out var h) ? h(this, member, args ?? new object[0]) : Unknown(this, member);
        }

        static T As<T>(object r)
        {
            if (r == null) return default(T);
            if (r is T t) return t;
            return (T)Convert.ChangeType(r, typeof(T));
        }

        public void Call(string methodName, params object[] args) { Invoke(methodName, args); }
        public T Call<T>(string methodName, params object[] args) => As<T>(Invoke(methodName, args));
        public void CallStatic(string methodName, params object[] args) { Invoke(methodName, args); }
        public T CallStatic<T>(string methodName, params object[] args) => As<T>(Invoke(methodName, args));
        public T GetStatic<T>(string fieldName) => As<T>(Invoke(fieldName, null));
        /// <summary>
        /// Does nothing, unlike Unity, whose Dispose frees the JNI reference to the Java object.
        /// </summary>
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        /// <summary>
        /// Accepts any class name, unlike Unity, which throws if the Java class cannot be found.
        /// </summary>
        public AndroidJavaClass(string className) : base(className) { }
    }

    // The native encryption plugin's cipher: AES-128-CBC, PKCS7, fixed key and IV.
    // Public so the game-server stand-in can read requests back.
    public static class JniCipher
    {
        static readonly byte[] Key = { 0x60, 0x4F, 0x6b, 0x31, 0x44, 0x6E, 0x70, 0x59, 0x30, 0x76, 0x4e, 0x6E, 0x37, 0x37, 0x7F, 0x4D };
        static readonly byte[] IV = { 0x43, 0x70, 0x70, 0x50, 0x6c, 0x75, 0x67, 0x69, 0x6e, 0x2d, 0x49, 0x56, 0x2d, 0x30, 0x30, 0x31 };

        static Aes Create() { var a = Aes.Create(); a.Key = Key; a.IV = IV; a.Mode = CipherMode.CBC; a.Padding = PaddingMode.PKCS7; return a; }
        public static byte[] Encrypt(byte[] data) { using (var a = Create()) return a.EncryptCbc(data, IV, PaddingMode.PKCS7); }
        public static byte[] Decrypt(byte[] data) { using (var a = Create()) return a.DecryptCbc(data, IV, PaddingMode.PKCS7); }
    }
}
