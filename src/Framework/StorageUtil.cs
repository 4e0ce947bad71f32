/*
 * Wraps a Java storage helper for permission requests, file listing, file deletion and public
 * picture paths, and caches Unity's path properties in static fields. Each cached path is read
 * once and reused while it is non-empty. persistentDataPath falls back to the Java helper when
 * Unity reports an empty path.
 */
using UnityEngine;

namespace Framework {
public static class StorageUtil
{

    static AndroidJavaClass _strageClass;
    /// <summary>
    /// The Java class handle is created on first use and then kept in the static field for the rest
    /// of the process.
    /// </summary>
    static AndroidJavaClass strageClass
    {
        get
        {
            if (_strageClass == null)
            {
                _strageClass = new AndroidJavaClass("com.dorbetor.cs1.Storage");

            }
            return _strageClass;
        }
    }

    public static void RequestPermission() {
        strageClass.CallStatic("RequestPermission");
    }

    public static void DeleteFile(string path){
        strageClass.CallStatic("DeleteFile" , new object[] { path });
    }

    public static string[] GetFiles( string directory ){        
        // Returns the Java GetFileList result as it is; WebTextureLoader joins each entry to the
        // directory path with "/" before deleting it.
        return strageClass.CallStatic<string[]>("GetFileList",new object[] { directory });      
    }


    public static string firstSavePath {
        get {

            string path = strageClass.CallStatic<string>("GetPublicPictureDir");
            return path;                                    
        }
    }

    public static bool IsMediaMounted {
        get {
            return strageClass.CallStatic<bool>("IsMediaMounted");
        }
    }

    /// <summary>
    /// Returns an int code from the Java side, not a bool; what each value means is decided there.
    /// </summary>
    public static int HasPermission {
        get {
            return strageClass.CallStatic<int>("HasPermission");
        }
    }

    static string temporaryCachePathCache;
    public static string temporaryCachePath {
        get{
            // An empty result is not cached, so the next read asks Unity again.
            if (string.IsNullOrEmpty(temporaryCachePathCache)) { temporaryCachePathCache = Application.temporaryCachePath; }
            return temporaryCachePathCache;
        }
    }


    static string persistentDataPathCache;
	public static string persistentDataPath {
        get{
            if (string.IsNullOrEmpty (persistentDataPathCache)) {
                persistentDataPathCache = Application.persistentDataPath;
                // Falls back to the Java helper only when Unity's own path is empty; if that is
                // empty too, the next access tries both again.
                if(string.IsNullOrEmpty(persistentDataPathCache)) { 
                    persistentDataPathCache = strageClass.CallStatic<string>("GetPersistentDataDir");
                }
            }
            return persistentDataPathCache;
        }
    }

    static string dataPathCache;
    public static string dataPath {
        get {
            if (string.IsNullOrEmpty(dataPathCache)) { dataPathCache = Application.dataPath; }
            return dataPathCache;
        }
    }

}

}
