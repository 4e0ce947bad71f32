/*
 * Read-only static access to build time, version, revision, branch and asset version directory.
 * Each property reads a field of BuildTimeObject.setting, so the first access triggers that lazy
 * load.
 */
using UnityEngine;

namespace Framework
{
    /// <summary>
    /// ビルド日時
    /// </summary>
    public class BuildTime
    {
        public static string BUILD_TIME{
			get { return BuildTimeObject.setting._time; }
        }

        public static string BUILD_VERSION{
			get { return BuildTimeObject.setting._version; }
        }

        public static string BUILD_REVISION{
			get { return BuildTimeObject.setting._revision; }
        }

        public static string BUILD_BRANCH{
			get { return BuildTimeObject.setting._branch; }
        }
        
        public static string ASSET_VERSION_DIR{
			get { return BuildTimeObject.setting._assetVer; }
        }
    }
}
