/*
 * Holds groups of materials in an asset, each group with one render queue value, and when OnAwake
 * is called it writes that value onto every non-null material in each group. It changes the
 * material assets themselves, so every renderer using them takes the new order.
 */
using System;
using UnityEngine;

namespace Framework
{
    /// <summary>
    /// 描画順制御用スクリプタブルオブジェクト.
    /// </summary>
    public class MaterialSettings : ScriptableObject
    {
        public RenderQueueControll[] _renderQueueControll;

        #region Awake.

        /// <summary>
        /// Unity側で作りたいオブジェクトのAwakeタイミングで実行するメソッド
        /// </summary>
        public void OnAwake()
        {
            foreach (var setting in _renderQueueControll)
            {
                setting.SetupRenderQueue();
            }
        }

        #endregion

        /// <summary>
        /// 描画順制御用クラス.
        /// </summary>
        [Serializable]
        public class RenderQueueControll
        {
            public Material[] _materials;
            
            /// <summary>
            /// The default of 3000 is Unity's queue for transparent geometry.
            /// </summary>
            public int _renderQueue = 3000;

            /// <summary>
            /// 描画順を割り振るメソッド.
            /// </summary>
            public void SetupRenderQueue()
            {
                foreach (var m in _materials)
                {
                    if (m)
                    {
                        m.renderQueue = _renderQueue;
                    }
                }
            }
        }
    }
}
