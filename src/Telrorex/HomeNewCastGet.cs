/*
 * Introduces a newly obtained character. Preparation reads the character ID from
 * HomeResultManager, downloads that character's asset bundle, places the model under
 * m_castObjRoot, fills the name and story labels, and marks itself prepared. On destroy, the model
 * is destroyed. If an ID was set, the character's bundle is also unloaded and the ID is reset to
 * 0.
 */
using UnityEngine;
using Framework;
using Telrorex.Network;

namespace Telrorex{

	/*
	 * ガチャ結果からの新規キャラ紹介
	 */
	public class HomeNewCastGet : UiWindow
	{
		[Header("- HomeEventPrereleaseScout")]
		public Transform m_castObjRoot;		//! キャラクターモデルのペアレント

		[Space( 8.0f )]
		public UILabel m_labelCast;			//! キャラクター名
		public UILabel m_labelStory;		//! ストーリー名

		private GameObject m_charaObj;		//! キャラクターモデル
		private int m_charaId;				//! キャラクターID

		//! 初期化
		protected override void UiAwake()
		{
			base.UiAwake();

			// The labels stay blank until routine_prepare fills them.
			m_labelCast.text = string.Empty;
			m_labelStory.text = string.Empty;
		}

		//! 破棄
		protected override void UiOnDestroy()
		{
			Util.SafeDestroy( ref m_charaObj );
			//@memo 尻拭い（基本的には想定上必要ないはず）
			if( m_charaId > 0 ){
				CommonContainer.AssetBundle.Character.UnloadRequest( m_charaId );
				AssetBundleManager.UnloadExec();
				m_charaId = 0;
			}
		}

		//! 準備処理
		protected override void onStartPreparing()
		{
			var manager = HomeResultManager.Instance;
			m_charaId = manager.newCastGetEach;
			StartCoroutine( routine_prepare() );
		}

		/*
		 * 準備用ルーチン
		 */
		private System.Collections.IEnumerator routine_prepare()
		{
			//キャラクターの情報をリクエストしてDLして
			CommonContainer.AssetBundle.Character.AddRequest( m_charaId );
			yield return StartCoroutine( AssetBundleManager.LoadStorageOrDownloadExec() );
			//モデルの挿入
			m_charaObj = CommonContainer.InstantiateCharacter( m_charaId );
			// Passing false keeps the model's local transform, so it sits relative to the root.
			m_charaObj.transform.SetParent( m_castObjRoot, false );

			//表示情報の初期化
			m_labelCast.text =  PorthosComm.GetCharacterBase(m_charaId).name;
			m_labelStory.text = PorthosComm.GetFairytaleNameByCharaID(m_charaId);

			//準備が終わったよ
			selfPrepared = true;
		}

	}
}
