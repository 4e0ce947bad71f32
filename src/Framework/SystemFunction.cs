using UnityEngine;
using Framework.Extension;
using System.Collections.Generic;
using System.Text;

namespace Framework
{
	public class SystemFunction
	{
		public class Event
		{
			public Collider							collider;

			public UIEventListener					eventListener;
			public UIEventListener.VoidDelegate		onSubmit;
			public UIEventListener.VoidDelegate		onClick;
			public UIEventListener.VoidDelegate		onDoubleClick;
			public UIEventListener.BoolDelegate		onHover;
			public UIEventListener.BoolDelegate		onPress;
			public UIEventListener.BoolDelegate		onSelect;
			public UIEventListener.FloatDelegate	onScroll;
			public UIEventListener.VectorDelegate	onDrag;
			public UIEventListener.ObjectDelegate	onDrop;
			public UIEventListener.KeyCodeDelegate	onKey;
		}

		public delegate void indicator_delegate_t( bool in_onoff ) ;

		/// <summary>
		/// インジケータ処理用デリゲート
		/// </summary>
		public static indicator_delegate_t indicatorDelegate
		{
			private get;
			set;
		}


		//--------
		// Prefab
		//--------
		public static GameObject Instantiate( string path )
		{
			return Instantiate(path, null);
		}
		public static GameObject Instantiate( string path, Transform trs )
		{
			return Instantiate(path, trs, null);
		}
		public static GameObject Instantiate( string path, Transform trs, string name )
		{
			return Instantiate(ResourceLoader.Load(path), trs, name);
		}
		public static GameObject Instantiate( Object obj, Transform trs, string name )
		{
			return _Instantiate(obj, trs, name);
		}

		public static GameObject InstantiateReplacement( string path, Transform trs )
		{
			return InstantiateReplacement(path, trs, null);
		}
		public static GameObject InstantiateReplacement( string path, Transform trs, string name )
		{
			return InstantiateReplacement(path, trs, name, false);
		}
		public static GameObject InstantiateReplacement( string path, Transform trs, string name, bool destroy )
		{
			return InstantiateReplacement(ResourceLoader.Load(path), trs, name, destroy);
		}
		public static GameObject InstantiateReplacement( Object obj, Transform trs, string name, bool destroy )
		{
			return _InstantiateReplacement(obj, trs, name, destroy);
		}

		public static GameObject InstantiateRefPosition( string path, Transform trs )
		{
			return InstantiateRefPosition(path, trs, null);
		}
		public static GameObject InstantiateRefPosition( string path, Transform trs, string name )
		{
			return InstantiateRefPosition(ResourceLoader.Load(path), trs, name);
		}
		public static GameObject InstantiateRefPosition( Object obj, Transform trs, string name )
		{
			return _InstantiateRefPosition(obj, trs, name);
		}

		public static GameObject InstantiateNonRefPosition( string path, Transform trs )
		{
			return InstantiateNonRefPosition(path, trs, null);
		}
		public static GameObject InstantiateNonRefPosition( string path, Transform trs, string name )
		{
			return InstantiateNonRefPosition(ResourceLoader.Load(path), trs, name);
		}
		public static GameObject InstantiateNonRefPosition( Object obj, Transform trs, string name )
		{
			return _InstantiateNonRefPosition(obj, trs, name);
		}

		public static GameObject InstantiateRefTransform( string path, Transform trs )
		{
			return InstantiateRefTransform(path, trs, null);
		}
		public static GameObject InstantiateRefTransform( string path, Transform trs, string name )
		{
			return InstantiateRefTransform(ResourceLoader.Load(path), trs, name);
		}
		public static GameObject InstantiateRefTransform( Object obj, Transform trs, string name )
		{
			return _InstantiateRefTransform(obj, trs, name);
		}



		// 無効化していたイベントを戻します
		public static void EnableEvents( GameObject go )
		{
			EnableEvents(go, true);
		}
		public static void EnableEvents( GameObject go, bool release )
		{
			if (s_DisableEventsStack.ContainsKey(go) == false) return;

			foreach (var it in s_DisableEventsStack[go])
			{
				if (it == null) continue;
				if (it.collider == null) continue;

				it.collider.enabled = true;
				it.eventListener.onSubmit	= it.onSubmit;
				it.eventListener.onClick	= it.onClick;
				it.eventListener.onDoubleClick = it.onDoubleClick;
				it.eventListener.onHover	= it.onHover;
				it.eventListener.onPress	= it.onPress;
				it.eventListener.onSelect	= it.onSelect;
				it.eventListener.onScroll	= it.onScroll;
				it.eventListener.onDrag		= it.onDrag;
				it.eventListener.onDrop		= it.onDrop;
				it.eventListener.onKey		= it.onKey;
			}

			if (release)
			{
				s_DisableEventsStack[go].Clear();
				s_DisableEventsStack[go] = null;
				s_DisableEventsStack.Remove(go);
			}
		}

		// GameObject配下のコライダーに設定されているイベントを無効化します
		public static void DisableEvents( GameObject go )
		{
			DisableEvents(go, false);
		}
		public static void DisableEvents( GameObject go, bool stack )
		{
			if (s_DisableEventsStack.ContainsKey(go)) return;
			if (stack)
			{
				s_DisableEventsStack[go] = new List<Event>();
			}

			Collider[] cols = go.GetComponentsInChildren<Collider>();
			for (int i=0 ; i<cols.Length ; i++)
			{
				if (cols[i].enabled == false) continue;

				UIEventListener obj = cols[i].GetComponent<UIEventListener>();
				if (obj == null) continue;

				if (stack)
				{
					Event e				= new Event();
					e.collider			= cols[i];
					e.eventListener		= obj;
					e.onSubmit			= obj.onSubmit;
					e.onClick			= obj.onClick;
					e.onDoubleClick		= obj.onDoubleClick;
					e.onHover			= obj.onHover;
					e.onPress			= obj.onPress;
					e.onSelect			= obj.onSelect;
					e.onScroll			= obj.onScroll;
					e.onDrag			= obj.onDrag;
					e.onDrop			= obj.onDrop;
					e.onKey				= obj.onKey;

					s_DisableEventsStack[go].Add(e);
				}

				cols[i].enabled			= false;
				obj.onSubmit			= null;
				obj.onClick				= null;
				obj.onDoubleClick		= null;
				obj.onHover				= null;
				obj.onPress				= null;
				obj.onSelect			= null;
				obj.onScroll			= null;
				obj.onDrag				= null;
				obj.onDrop				= null;
				obj.onKey				= null;
			}
		}

		// 無効化していたイベントの記録を削除します
		public static void ClearEvents( GameObject go )
		{
			if (s_DisableEventsStack.ContainsKey(go) == false)
			{
				return;
			}
			s_DisableEventsStack[go].Clear();
			s_DisableEventsStack[go] = null;
			s_DisableEventsStack.Remove(go);
		}



		// パネル内に表示できるアイテム数を返す
		public static int GetDraggablePanelInItems(UIPanel panel, UIGrid grid)
		{
			if( grid.arrangement == UIGrid.Arrangement.Horizontal )
			{
				float clip_width = panel.finalClipRegion.z;
				if( panel.clipping == UIDrawCall.Clipping.SoftClip )
				{
					// UIPanel のClipRegion+Softnessと
					// UIWidgetは比較するRageが違うようで、
					// ClipRegionで表示できないアイテムになるので、引いておく
					clip_width -= panel.clipSoftness.x * 2;
				}
				return Mathf.FloorToInt( clip_width / grid.cellWidth );
			}
			else
			{
				float clip_height = panel.finalClipRegion.w;
				if( panel.clipping == UIDrawCall.Clipping.SoftClip )
				{
					// UIPanel のClipRegion+Softnessと
					// UIWidgetは比較するRageが違うようで、
					// ClipRegionで表示できないアイテムになるので、引いておく
					clip_height -= panel.clipSoftness.y * 2;
				}
				return Mathf.FloorToInt( clip_height / grid.cellHeight );
			}
		}

		// カメラのクリップ幅を返す
		public static float GetDraggableCameraClipWidth(Camera camera)
		{
			UIViewport view_port = camera.GetComponent<UIViewport>();
			Transform left = view_port.topLeft;
			Transform right = view_port.bottomRight;

			float clip_left_position = left.localPosition.x;
			float clip_right_position = right.localPosition.x;

			Transform clip_left = left;
			while( clip_left != null )
			{
				UIRoot root = clip_left.GetComponent<UIRoot>();
				if( root != null ) break;
				clip_left_position *= clip_left.localScale.x;
				clip_left = clip_left.parent;
			}
			Transform clip_right = right;
			while( clip_right != null )
			{
				UIRoot root = clip_right.GetComponent<UIRoot>();
				if( root != null ) break;
				clip_right_position *= clip_right.localScale.x;
				clip_right = clip_right.parent;
			}

			return Mathf.Abs(clip_right_position - clip_left_position);
		}

		// カメラのクリップ高さを返す
		public static float GetDraggableCameraClipHeight(Camera camera)
		{
			UIViewport view_port = camera.GetComponent<UIViewport>();
			Transform left = view_port.topLeft;
			Transform right = view_port.bottomRight;

			float clip_left_position = left.localPosition.y;
			float clip_right_position = right.localPosition.y;

			Transform clip_left = left;
			while( clip_left != null )
			{
				UIRoot root = clip_left.GetComponent<UIRoot>();
				if( root != null ) break;
				clip_left_position *= clip_left.localScale.y;
				clip_left = clip_left.parent;
			}
			Transform clip_right = right;
			while( clip_right != null )
			{
				UIRoot root = clip_right.GetComponent<UIRoot>();
				if( root != null ) break;
				clip_right_position *= clip_right.localScale.y;
				clip_right = clip_right.parent;
			}

			return Mathf.Abs(clip_right_position - clip_left_position);
		}

		public static int GetDraggableCameraInItems(Camera camera, UIGrid grid)
		{
			if( grid.arrangement == UIGrid.Arrangement.Horizontal )
			{
				return Mathf.FloorToInt(
					SystemFunction.GetDraggableCameraClipWidth( camera )
					/ grid.cellWidth );
			}
			else
			{
				return Mathf.FloorToInt(
					SystemFunction.GetDraggableCameraClipHeight( camera )
					/ grid.cellHeight );
			}
		}



		// 保存
		public static void SaveInt(string key, int value)
		{
			PlayerPrefs.SetInt(key, value);
#if UNITY_WEBGL && !UNITY_EDITOR
			PlayerPrefs.Save();
#endif
		}

		public static void SaveFloat(string key, float value)
		{
			PlayerPrefs.SetFloat(key, value);
#if UNITY_WEBGL && !UNITY_EDITOR
			PlayerPrefs.Save();
#endif
		}

		public static void SaveString(string key, string value)
		{
			PlayerPrefs.SetString(key, value);
#if UNITY_WEBGL && !UNITY_EDITOR
			PlayerPrefs.Save();
#endif
		}



		// 読み込み
		public static int LoadInt(string key, int defaultValue)
		{
			return PlayerPrefs.GetInt(key, defaultValue);
		}

		public static float LoadFloat(string key, float defaultValue)
		{
			return PlayerPrefs.GetFloat(key, defaultValue);
		}

		public static string LoadString(string key, string defaultValue)
		{
			return PlayerPrefs.GetString(key, defaultValue);
		}


		// キーを削除する
		public static void DeleteKey(string key)
		{
			PlayerPrefs.DeleteKey(key);
		}



		// キーの存在チェック
		public static bool HasKey(string key)
		{
			return PlayerPrefs.HasKey(key);
		}



		// インジケータの表示を参照カウントで切り替える
		public static void ShowIndicator( bool in_onoff )
		{
			if(in_onoff)
			{
				if(s_indicatorRefCount == 0 && indicatorDelegate != null )
				{
					indicatorDelegate( true ) ;
				}

				s_indicatorRefCount++;
			}
			else
			{
				s_indicatorRefCount--;

				if(s_indicatorRefCount <= 0)
				{
					if(indicatorDelegate != null )
					{
						indicatorDelegate( false ) ;
					}

					if(s_indicatorRefCount < 0)
					{
						s_indicatorRefCount = 0 ;
					}
				}
			}
		}



		// インジケータの表示を強制的に切り替える
		public static bool ShowIndicatorForce( bool in_onoff )
		{
			if(in_onoff == false)
			{
				if( s_indicatorRefCount > 0 )
				{
					if( indicatorDelegate != null )
					{
						indicatorDelegate( false ) ;
					}
					return true ;
				}
			}
			else
			{
				if( indicatorDelegate != null )
				{
					indicatorDelegate( true ) ;
				}
				return true ;
			}
			return false ;
		}

		public static string ParseNewLine(string text)
		{
			return text == null ? null : text.Replace("<BR>", "\n");
		}



		// -------
		// Privates
		// -------
		private static Dictionary<GameObject, List<Event>> s_DisableEventsStack = new Dictionary<GameObject, List<Event>>();
		private static int s_indicatorRefCount;

		private static string WorldKey
		{
			get
			{
				return "world=" + SaveContext.loginWorld.ToString() + ":";
			}
		}



		// Prefab初期化
		private static GameObject _Instantiate( Object obj, Transform trs, string name )
		{
			GameObject go = Object.Instantiate(obj) as GameObject;
			if (string.IsNullOrEmpty(name))
			{
				go.name = go.name.Replace("(Clone)", string.Empty);
			}
			else
			{
				go.name = name;
			}
			if (trs != null)
			{
				Vector3 localPosition = go.transform.localPosition;
				Quaternion localRotation = go.transform.localRotation;
				Vector3 localScale = go.transform.localScale;

				go.transform.parent = trs;
				go.transform.localPosition = localPosition;
				go.transform.localRotation = localRotation;
				go.transform.localScale = localScale;
				NGUITools.SetLayer(go, trs.gameObject.layer);
			}
			return go;
		}

		private static GameObject _InstantiateReplacement( Object obj, Transform trs, string name, bool destroy )
		{
			GameObject go = Object.Instantiate(obj) as GameObject;
			if (string.IsNullOrEmpty(name))
			{
				go.name = go.name.Replace( "(Clone)", string.Empty );
			}
			else
			{
				go.name = name;
			}
			if( trs != null )
			{
				Vector3 localPosition = trs.localPosition;
				Quaternion localRotation = trs.localRotation;
				Vector3 localScale = trs.localScale;

				go.transform.parent = trs.parent;
				go.transform.localPosition = localPosition;
				go.transform.localRotation = localRotation;
				go.transform.localScale = localScale;
				NGUITools.SetLayer( go, trs.gameObject.layer );

				if( destroy )
				{
					trs.gameObject.CallDestroy();
				}
			}
			return go;
		}

		private static GameObject _InstantiateRefPosition( Object obj, Transform trs, string name )
		{
			GameObject go = Object.Instantiate(obj) as GameObject;
			if (string.IsNullOrEmpty(name))
			{
				go.name = go.name.Replace("(Clone)", string.Empty);
			}
			else
			{
				go.name = name;
			}
			if( trs != null )
			{
				Quaternion localRotation = go.transform.localRotation;
				Vector3 localScale = go.transform.localScale;

				go.transform.parent = trs;
				go.transform.localPosition = Vector3.zero;
				go.transform.localRotation = localRotation;
				go.transform.localScale = localScale;
				NGUITools.SetLayer(go, trs.gameObject.layer);
			}
			return go;
		}

		private static GameObject _InstantiateNonRefPosition( Object obj, Transform trs, string name )
		{
			GameObject go = Object.Instantiate(obj) as GameObject;
			if (string.IsNullOrEmpty(name))
			{
				go.name = go.name.Replace("(Clone)", string.Empty);
			}
			else
			{
				go.name = name;
			}
			if( trs != null )
			{
				Quaternion localRotation = go.transform.localRotation;
				Vector3 localScale = go.transform.localScale;

				go.transform.parent = trs;
				go.transform.localRotation = localRotation;
				go.transform.localScale = localScale;
				NGUITools.SetLayer(go, trs.gameObject.layer);
			}
			return go;
		}

		private static GameObject _InstantiateRefTransform( Object obj, Transform trs, string name )
		{
			GameObject go = Object.Instantiate(obj) as GameObject;
			if (string.IsNullOrEmpty(name))
			{
				go.name = go.name.Replace("(Clone)", string.Empty);
			}
			else
			{
				go.name = name;
			}
			if( trs != null )
			{
				go.transform.parent = trs;
				go.transform.localPosition = Vector3.zero;
				go.transform.localRotation = Quaternion.identity;
				go.transform.localScale = Vector3.one;
				NGUITools.SetLayer(go, trs.gameObject.layer);
			}
			return go;
		}
	}
}
