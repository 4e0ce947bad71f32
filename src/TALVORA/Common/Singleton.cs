/*
 * Keeps one static instance of T. Instance finds a T in the scene and runs its Awake on first
 * access, Awake destroys the GameObject of any later duplicate, and OnDestroy clears the slot so
 * the next access searches again.
 */
using UnityEngine;

namespace TALVORA.Common
{
	// シーンに置かれた T を Instance で返すシングルトン
	public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
	{
		private static T s_Instance;

		public static T Instance
		{
			get
			{
				if( s_Instance == null )
				{
					var obj = FindObjectOfType( typeof(T) ) as T;
					if( obj != null )
					{
						( obj as Singleton<T> ).Awake();
					}
				}
				return s_Instance;
			}
		}

		private bool m_awaked = false;

		protected void Awake()
		{
			// Makes the setup run only once, even when both Instance and Unity call Awake.
			if( m_awaked )
			{
				return;
			}
			if( s_Instance != null && s_Instance != this )
			{
				Destroy( gameObject );
				return;
			}
			m_awaked = true;
			s_Instance = this as T;
			// 初めてInstanceプロパティにアクセスされた時に一度だけ呼ばれる
			OnSingletonAwake();
		}

		protected void OnDestroy()
		{
			if( s_Instance == this )
			{
				// OnDestroyの前に呼ばれる
				OnSingletonDestroy();
				s_Instance = null;
			}
		}

		protected virtual void OnSingletonAwake()
		{
		}

		protected virtual void OnSingletonDestroy()
		{
		}
	}
}
