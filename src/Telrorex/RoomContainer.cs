/*
 * A singleton that holds the room screen's UI prefabs in an array indexed by RoomDef.eUiPrefab.
 * Static wrappers forward to the instance: LoadReq requests every prefab file, Initialize then
 * initializes each one, and GetUiPrefab, CreateUi and CreateUiByPool read a prefab and instantiate
 * it through UiManager or PoolManager. When the singleton is destroyed, unloads are requested for
 * every file and AssetBundleManager.UnloadExec runs. InstantiateCharacter builds a character
 * through CommonContainer, parents it, adds RoomCast and shifts its widget depths.
 */
using UnityEngine;
using Framework;
using Telrorex.Network;

namespace Telrorex
{
	/// <summary>
	/// 部屋画面で使うLoadしたリソースを保管する
	/// </summary>
	public class RoomContainer : SingletonBase<RoomContainer>
	{
		//====================================================
		// variable
		//====================================================
		[SerializeField]
		[ArrayEnumLabel(typeof(RoomDef.eUiPrefab))]
		private Util.PrefabFile[] m_uiPrefabFileArray = null;

		/// <summary>
		/// The scene name captured at singleton awake; every UI created through create_ui is
		/// instantiated under this tag.
		/// </summary>
		private string m_uiTag;

		//====================================================
		// SingletonBase
		//
		// OnSingletonDestroy():UIを叩いたりすると、これを呼び出したときにインスタンスが須消えているの場合がある
		//====================================================
		protected override void OnSingletonAwake()
		{
			m_uiTag = SceneManager.CurrentScene.name;
		}

		void Start()
		{

		}

		void Update()
		{

		}

		protected override void OnSingletonDestroy()
		{
			// Unload requests are queued for every prefab file before
			// AssetBundleManager.UnloadExec is called, so the exec step runs after this
			// container's requests are in place.
			this.unload_req();
			AssetBundleManager.UnloadExec();
		}
		//====================================================

		public static void LoadReq()
		{
			SingletonBase<RoomContainer>.Instance.load_req();
		}

		public static void Initialize()
		{
			SingletonBase<RoomContainer>.Instance.initialize();
		}

		public static GameObject GetUiPrefab(RoomDef.eUiPrefab in_eUiPrefab)
		{
			return SingletonBase<RoomContainer>.Instance.get_ui_prefab(in_eUiPrefab);
		}

		public static GameObject CreateUi(RoomDef.eUiPrefab in_eUiPrefab, UiManager.ePanel in_panel = UiManager.ePanel.Middle)
		{
			return CreateUi(GetUiPrefab(in_eUiPrefab), in_panel);
		}

		public static GameObject CreateUi(RoomDef.eUiPrefab in_eUiPrefab, Transform in_parentTransform)
		{
			return CreateUi(GetUiPrefab(in_eUiPrefab), in_parentTransform);
		}

		public static GameObject CreateUi(GameObject in_uiPrefab, UiManager.ePanel in_panel = UiManager.ePanel.Middle)
		{
			return SingletonBase<RoomContainer>.Instance.create_ui(in_uiPrefab, in_panel);
		}

		public static GameObject CreateUi(GameObject in_uiPrefab, Transform in_parentTransform)
		{
			return SingletonBase<RoomContainer>.Instance.create_ui(in_uiPrefab, in_parentTransform);
		}

		public static GameObject CreateUiByPool(RoomDef.eUiPrefab in_eUiPrefab, Transform in_parentTransform)
		{
			return CreateUiByPool(GetUiPrefab(in_eUiPrefab), in_parentTransform);
		}

		public static GameObject CreateUiByPool(GameObject in_uiPrefab, Transform in_parentTransform)
		{
			return SingletonBase<RoomContainer>.Instance.create_ui_by_pool(in_uiPrefab, in_parentTransform);
		}

		public static GameObject InstantiateCharacter(int in_charaId, Transform in_root, int in_depthOffset)
		{
			// 親に繋げ、自身が持っているアニメーションを再生させるためにCommonContainerから取得し、各キャラクターが持っているアニメーションを再生させないようにした
			GameObject objChara = CommonContainer.InstantiateCharacter(in_charaId);
			// A null from CommonContainer is returned as is, with no parenting or depth change.
			if (objChara != null)
			{
				// worldPositionStays is false, so the character keeps its local position, rotation
				// and scale relative to in_root.
				objChara.transform.SetParent(in_root, false);
				objChara.AddComponent<RoomCast>();
				// An offset of zero skips the walk. Otherwise every UIWidget under the character
				// is shifted; for example, an offset of 10 turns depth 3 into 13.
				if (0 != in_depthOffset)
				{
					UIWidget[] widgets = objChara.GetComponentsInChildren<UIWidget>();
					foreach (UIWidget widget in widgets)
					{
						widget.depth += in_depthOffset;
					}
				}
			}
			return objChara;
		}

		//====================================================
		// private methods
		//====================================================
		private void load_req()
		{
			foreach (Util.PrefabFile file in m_uiPrefabFileArray)
			{
				//parentはnullとする
				file.LoadReq(null);
			}
		}

		private void initialize()
		{
			foreach (Util.PrefabFile file in m_uiPrefabFileArray)
			{
				file.Initialize();
			}
		}

		private void unload_req()
		{
			foreach (Util.PrefabFile file in m_uiPrefabFileArray)
			{
				file.UnloadReq();
			}
		}

		private GameObject get_ui_prefab(RoomDef.eUiPrefab in_eUiPrefab)
		{
			// The array is indexed by the enum's integer value, so entries must follow
			// RoomDef.eUiPrefab order. A value past the array's end throws
			// IndexOutOfRangeException.
			GameObject uiPrefab = m_uiPrefabFileArray[(int)in_eUiPrefab].m_prefab;
			return uiPrefab;
		}

		private GameObject create_ui(GameObject in_uiPrefab, UiManager.ePanel in_panel)
		{
			var ui = SingletonBase<Framework.UiManager>.Instance.Instantiate(in_uiPrefab, m_uiTag, in_panel);
			return ui;
		}

		private GameObject create_ui(GameObject in_uiPrefab, Transform in_parentTransform)
		{
			var ui = SingletonBase<Framework.UiManager>.Instance.Instantiate(in_uiPrefab, m_uiTag, in_parentTransform);
			return ui;
		}

		private GameObject create_ui_by_pool(GameObject in_uiPrefab, Transform in_parentTransform)
		{
			GameObject ui = PoolManager.PopInstance(in_uiPrefab, in_parentTransform, PoolManager.ePOOL_TYPE.OBJECT);
			// The local transform is reset to the identity so the popped object sits at the
			// parent's origin with unit scale, whatever state it had before.
			ui.transform.localPosition = Vector3.zero;
			ui.transform.localScale = Vector3.one;
			ui.transform.localRotation = Quaternion.identity;
			return ui;
		}
	}
}
