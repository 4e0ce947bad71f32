/*
 * Gives listed renderers their own render queue by swapping each shared material for a copy with
 * the wanted queue. One copy is shared among all components that ask for the same original and
 * queue. A static list counts the users of each copy: Awake takes a copy for each renderer,
 * OnDestroy gives it back, and a copy leaves the list when its count reaches zero.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Framework
{
    /// <summary>
    /// 描写順 設定用コンポーネント 
    /// </summary>
    public class SetRenderQueue : MonoBehaviour
    {
        /// <summary>
        /// renderer情報、描画順用クラス.
        /// </summary>
        [Serializable]
        public class RendererAndRenderQueue
        {
            public Renderer renderer;
            public int renderQueue;
            public RendererAndRenderQueue(Renderer in_renderer)
            {
                renderer = in_renderer;
                // Starts from the shared material's current queue, so a new entry keeps its
                // present order until edited; the renderer must have a shared material here.
                renderQueue = in_renderer.sharedMaterial.renderQueue;
            }
        }
        public List<RendererAndRenderQueue> _renderers = new List<RendererAndRenderQueue>();

        #region play.実行時担当.
        private bool _awaked;
        /// <summary>
        /// メモリ削減目的で描写オブジェクトが使うmaterialが重複している場合、修正及び管理する為のクラス.
        /// </summary>
        private class ModifiedMaterialSet
        {
            public int renderQueue;
            public int count = 0;

            //本当は使いたいUnityのレンダラーで使用されているマテリアルのインスタンス.
            public Material instance;

            //インスタンスの作成元.
            public Material original;
            public ModifiedMaterialSet(Material org, int queue)
            {
                original = org;
                renderQueue = queue;
                count = 1;
                instance = new Material(org);
                instance.renderQueue = queue;
            }
        }
        /// <summary>
        /// Static, so entries are shared across every instance of this component.
        /// </summary>
        private static readonly List<ModifiedMaterialSet> _materialList = new List<ModifiedMaterialSet>();

        /// <summary>
        /// Unity組み込みメソッド.
        /// </summary>
        private void Awake()
        {
            for (int i = 0, n = _renderers.Count; i < n; i++)
            {
                var target = _renderers[i];
                if (target.renderer && target.renderer.sharedMaterial)
                {
                    // After this the renderer holds the copy, which OnDestroy later looks up by
                    // instance.
                    target.renderer.sharedMaterial = GetMaterial(target.renderer.sharedMaterial, target.renderQueue);
                }
            }
            _awaked = true;
        }

        /// <summary>
        /// Unity組み込みメソッド.
        /// </summary>
        private void OnDestroy()
        {
            // Skipped when Awake never ran, so no count is lowered for a copy that was never
            // taken.
            if (_awaked)
            {
                for (int i = 0, n = _renderers.Count; i < n; i++)
                {
                    var target = _renderers[i];
                    if (target.renderer && target.renderer.sharedMaterial)
                    {
                        ReleaseMaterial(_renderers[i].renderer.sharedMaterial, target.renderQueue);
                    }
                }
            }
        }

        /// <summary>
        /// マテリアルの取得用メソッド.
        /// </summary>
        /// <param name="original">元になるマテリアル</param>
        /// <param name="renderQueue">描画用ID</param>
        /// <returns></returns>
        private static Material GetMaterial(Material original, int renderQueue)
        {
            // Matches on both the original and the queue: the same material at 3000 and at 3100
            // gives two copies, while a second request for 3000 reuses the first copy and raises
            // its count to 2.
            ModifiedMaterialSet set = _materialList.Find(
                e => e.renderQueue == renderQueue && e.original == original);
            if (set != null)
            {
                set.count++;
                return set.instance;
            }
            set = new ModifiedMaterialSet(original, renderQueue);
            _materialList.Add(set);
            return set.instance;
        }

		/// <summary>
		/// マテリアルの解放メソッド.
		/// </summary>
		/// <param name="instance">使用楽だったマテリアルのインスタンス</param>
		/// <param name="renderQueue">描画用ID</param>
		private static void ReleaseMaterial(Material instance, int renderQueue)
        {
            // Matches by the copy rather than the original, so a renderer whose material was
            // replaced after Awake finds no entry and nothing is released.
            ModifiedMaterialSet set = _materialList.Find(
                e => e.renderQueue == renderQueue && e.instance == instance);
            if (set != null)
            {
                set.count--;
                if (set.count == 0)
                {
                    _materialList.Remove(set);
                }
            }
            return;
        }
        #endregion
	}
}
