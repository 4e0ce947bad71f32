/*
 * Hides UiManager while this object lives and asks UiManager to push a prefab. The push happens in
 * Start or whenever Generate is called. OnDestroy shows UiManager again.
 */
using UnityEngine;

namespace Framework
{
	public class UiStarter : MonoBehaviour
	{
		[SerializeField]
		bool _GenerateOnStart;
		public bool AutoGenerate
		{
			get{ return _GenerateOnStart; }
		}

		[SerializeField]
		GameObject _prefab;

		// 生成済みならtrue.
		private bool _generated = false;
		public bool Generated
		{
			get{ return _generated; }
			protected set{ _generated = value; }
		}

		// =============== //
		void Awake()
		{
		}
		void Start()
		{
			UiManager.Hide();
			
			if( _GenerateOnStart == true ){
				Generate();
			}
		}
		void Update()
		{
		}
		void OnDestroy()
		{
			UiManager.Show();
		}
		// =============== //

		// =============== //
		// Event Callbacks
		// =============== //
		public void Generate()
		{
			// Generated is set before onGenerate runs, and Generate does not check it, so each
			// call pushes the prefab again.
			this.Generated = true;

			onGenerate();
		}

		//---------------//
		protected virtual void onGenerate()
		{
			// The default push sends only the prefab with a null argument; subclasses can override
			// it to push something else.
			UiManager.CommandReq(
				UiManager.eCommand.Push,
				_prefab,
				null
				);
		}
		// =============== //
	}
}
