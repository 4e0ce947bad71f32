using UnityEngine;

namespace Framework
{
	/// <summary>
	/// 準備中を設けたMonoBehaviour
	/// 読み込み待ち、アニメーション読み込みなどに利用します
	/// ・継承先が利用可能な関数
	/// onAwake() : 初期化処理
	/// onStartPreparing() : 準備開始
	/// onPrepared() : 準備完了
	/// onStart() : 開始
	/// onUpdate() : 更新
	/// onDestroy() : 破棄
	/// </summary>
	public class ResourceBehavior : MonoBehaviour
	{
		/// <summary>
		/// Prepareの準備が終わったのか
		/// 継承先でPrepareの読み込み方を変更する場合はこれを利用してください
		/// ※Prepareが終了したら必らず true をセットしてください
		/// </summary>
		public bool Prepared { get { return this._bPrepared; } protected set { this._bPrepared = value; } }
		bool _bPrepared = false;

		TinyMode _seqMode = new TinyMode();

		void Awake()
		{
			// モード開始
			// 処理を行います
			this.onAwake();
		}

		void Start()
		{
			// モード開始
			// リソースロードを開始します
			this._seqMode.Req( seq_Prepare );
		}

		void Update()
		{
			this._seqMode.Exec( Time.deltaTime );
		}

		void OnDestroy()
		{
			this.onDestroy();
		}

		protected virtual void onAwake()
		{
		}

		/// <summary>
		/// The default marks preparation finished at once. An override that skips base must set
		/// Prepared to true itself, or the wait step never moves on.
		/// </summary>
		protected virtual void onStartPreparing()
		{
			// Startに行く前に読み込む必要があるものがあれば記述
			this.Prepared = true;
		}

		protected virtual void onPrepare()
		{
			// onStartPreparing()で Prepareをfalseにしていたらここから来る
			// prepareが読み込み完了したらここで記述を書く
		}

		protected virtual void onPrepared()
		{
			// 準備完了したら一度だけ呼ばれる
		}

		protected virtual void onStart()
		{
		}

		protected virtual void onUpdate()
		{
		}

		protected virtual void onDestroy()
		{
		}

		void seq_Prepare()
		{
			// Startで呼ばれる処理待ち状態に入る一歩前の処理です
			// Prepareの読み込み開始がしてあれば開始状態へ
			this.onStartPreparing();
			this._seqMode.ReqExec( seq_PrepareWait );
		}

		void seq_PrepareWait()
		{
			// Prepareが終わったかどうか
			this.onPrepare();
			// Only a true Prepared leads to seq_Prepared. While it is false, onPrepare is called
			// again each time this step runs.
			bool bPreparing = true;
			if ( !Prepared ) bPreparing = false;
			if ( bPreparing ) this._seqMode.ReqExec( seq_Prepared );
		}

		void seq_Prepared()
		{
			// Prepareが読み込み完了したら一度だけ来る
			this.onPrepared();
			// onPrepared always runs before onStart, and onUpdate is reached only after both.
			this.onStart();
			this._seqMode.ReqExec( seq_Main );
		}

		void seq_Main()
		{
			// Start()で呼ばれるUpdate()です
			this.onUpdate();
		}
	}
}
