/*
 * Gives each MonoBehaviour subclass one static instance: the first object to run Awake claims
 * s_Instance and gets OnSingletonAwake, later ones call CallDestroy on their GameObject, and
 * OnDestroy frees the slot.
 */
using UnityEngine;
using Framework.Extension;

namespace Framework
{
	public class SingletonBase<Type> : MonoBehaviour where Type : MonoBehaviour
	{
    	private static Type		s_Instance;
        public static Type Instance
		{
			get
			{
    			if(null == s_Instance)
    			{
					// Before Unity calls Awake, Instance finds an object and runs Awake early;
					// _awaked blocks a second run.
					var obj = FindObjectOfType(typeof(Type)) as Type;
					if (null != obj)
					{
						(obj as SingletonBase<Type>).Awake();
					}
				}
 
				return s_Instance;
			}
		}

		public static bool Exists
		{
			get{
				return s_Instance != null;
			}
		}

		bool _awaked = false;
		void Awake()
		{
			if (_awaked)
			{
				return;
			}

			if (null != s_Instance)
			{
				gameObject.CallDestroy ();
				return;
			}

			s_Instance = this as Type;
			OnSingletonAwake ();
			
			if(null == transform.parent)
			{
				DontDestroyOnLoad(gameObject);
			}
			
			_awaked = true;
    	}
		
		void OnDestroy()
		{
			if(s_Instance == this)
			{
				s_Instance = null;
				OnSingletonDestroy ();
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
