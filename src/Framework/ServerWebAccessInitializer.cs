/*
 * Builds the web access object tree once at startup: a webaccess_facade object with
 * ServerWebRequestFacade, and under it one manager object per SERVER_TYPE value below MAX, each
 * holding a ServerWebAccessControl and a ServerWebAccessManager. Only SIM gets verbose logging,
 * parameter encryption and a user agent.
 */
using UnityEngine;
using Framework.Extension;

namespace Framework
{
	public class ServerWebAccessInitializer : MonoBehaviour
	{
		void Awake()
		{
			// サーバーリクエストを受け取るオブジェクトを生成
			GameObject gameObjectFacade = new GameObject("webaccess_facade");
			gameObjectFacade.AddComponent<ServerWebRequestFacade>();
			gameObjectFacade.transform.parent = transform.parent;

			for (int i = 0; i < (int)SERVER_TYPE.MAX; ++i) 
			{
				// ゲーム用
				GameObject gameObjectManager = new GameObject("webaccess_manager_" + (SERVER_TYPE)i);
				ServerWebAccessManager.ConfigParam confParamManager = new ServerWebAccessManager.ConfigParam();
				ServerWebAccessControl.ConfigParam confParamControl = new ServerWebAccessControl.ConfigParam();
				switch ((SERVER_TYPE)i) {
				case SERVER_TYPE.SIM:
					confParamManager.verbose = true;
					confParamControl.encryptParam = true;
					confParamControl.stUserAgent = "Example Web Client for CCV 2014";
					break;
				}

				// The controller is initialized first because the manager's Init takes it as an
				// argument.
				ServerWebAccessControl	controller = gameObjectManager.AddComponent<ServerWebAccessControl>().Init((SERVER_TYPE)i, confParamControl);
				gameObjectManager.AddComponent<ServerWebAccessManager>().Init((SERVER_TYPE)i, controller, confParamManager);
				gameObjectManager.transform.parent = gameObjectFacade.transform;
			}


			// The initializer removes itself once the tree exists.
			gameObject.CallDestroy ();
		}
	}
}
