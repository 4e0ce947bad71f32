/*
 * Puts a decoration on the event button that matches the running event. Activate first destroys
 * any earlier decoration, then picks a file for collection or travel events, loads or downloads it
 * as an asset bundle, and instantiates it under m_root with the home tag. Any other event type
 * leaves the button bare.
 */
using UnityEngine;
using System.Collections;
using Framework;
using Telrorex.Network;
using System.Collections.Generic;

namespace Telrorex
{
	public class HomeEventBtnDeco : MonoBehaviour
	{
		public Transform	m_root;
		
		string				m_decoFilename;
		GameObject			m_decoObj;

		void Awake()
		{
		}

		void Start()
		{
		}

		void Update()
		{
		}

		void OnDestroy()
		{
		}

		public void Activate()
		{
			StartCoroutine( routine_activate() );
		}

		IEnumerator routine_activate()
		{
			Util.SafeDestroy( ref m_decoObj );

			string		filename		= null;
			switch( PorthosComm.Event.eventType )
			{
			//! コレクションイベント
			case Network.GameDef.eEVENT_TYPE.COLLECTION:
				filename	= CommonContainer.Event.Collection.collectionBtnDecoFile;
				break;

			//! トラベルイベント
			case Network.GameDef.eEVENT_TYPE.TRAVEL:
				filename	= CommonContainer.Event.Travel.btnDecoFile;
				break;
			}
			if( !string.IsNullOrEmpty(filename) )
			{
				AssetBundleManager.LoadStorageOrDownloadFile( filename );
				// Waits for loading to finish before instantiating, since the file must be
				// available by then.
				yield return StartCoroutine( AssetBundleManager.LoadStorageOrDownloadExec(null,null,false) );
				m_decoObj	= UiManager.Instance.Instantiate( filename , UiManager.TAG_HOME , m_root );
			}
		}
	}
}
