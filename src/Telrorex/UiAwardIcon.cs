/*
 * Award icon cell that loads its texture by path and forwards presses to its parent. Setting Path
 * unloads any previously loaded icon, then starts a coroutine that builds the file path under the
 * award icon root, fetches it from storage or by download, and assigns the loaded texture. OnPush
 * sends the stored Id to the parent HomeAwards only when a parent has been set. Destroying the
 * component unloads the file.
 */
using System.Collections;
using UnityEngine;
using Framework;

namespace Telrorex
{
public class UiAwardIcon : MonoBehaviour
{
    [SerializeField]
    private UITexture _uiTexture = null;

    private int         _id;
    private string      _iconFile;
    private HomeAwards _parent;

    public int Id
    {
        set { this._id = value; }
    }

    public string Path
    {
        set
        {
            // Releasing first unloads the old file before _iconFile is replaced by the new path.
            this.release_icon_data();
            StartCoroutine( this.co_init_icon_data(value) );
        }
    }

    public HomeAwards Parent
    {
        set { this._parent = value; }
    }

    private void OnDestroy()
    {
        this.release_icon_data();
    }

    public void OnPush()
    {
        if(this._parent != null)
        {
            this._parent.OnPush(this._id);
        }
    }


    private IEnumerator co_init_icon_data(string path)
    {
        this._iconFile = SingletonBase<CommonContainer>.Instance.m_awardIconTextureRoot + "/" + path;
        // The file is only queued here; LoadStorageOrDownloadExec runs the queue, and the texture
        // is read from ResourceLoader only after that finishes.
        AssetBundleManager.LoadStorageOrDownloadFile(this._iconFile);

        yield return StartCoroutine(AssetBundleManager.LoadStorageOrDownloadExec(null, null, false));

        Texture2D tex = ResourceLoader.Load<Texture2D>(this._iconFile);
        this._uiTexture.mainTexture = tex;
    }

    private void release_icon_data()
    {
        // _iconFile is set when the coroutine starts, so a release during a pending load still
        // unloads that path; the null reset keeps a second release from unloading it again.
        if (!string.IsNullOrEmpty(this._iconFile))
        {
            AssetBundleManager.UnloadFile(this._iconFile);
            this._iconFile = null;
        }

        this._uiTexture.mainTexture = null;
    }
}
}
