/*
 * Singleton that shows a free-memory figure on a UILabel on the same GameObject, refreshed every
 * frame unless disabled. The figures come from Android Java objects created by LoadPlugin: a
 * plugin instance built from the current Unity activity, and a java.lang.Runtime object. The
 * static queries call LoadPlugin themselves when the plugin is still null, so they can be used
 * before Start runs. Results are divided by 1024.
 */
using UnityEngine;
using System;
using Framework;
using Framework.Extension;

namespace Framework
{
	public class Memory : SingletonBase<Memory>
	{
		private UILabel	m_Text;
		private bool	m_Disable	= false;

		public bool disable
		{
			get { return m_Disable; }
			set
			{
				if (m_Disable != value)
				{
					m_Disable = value;

					if (m_Disable == true)
					{
						// The label is cleared once here because Update stops writing to it while
						// disabled.
						m_Text.text = string.Empty;
					}
				}
			}
		}

		private static AndroidJavaObject	m_AndroidPlugin	= null;
		private static AndroidJavaObject	m_JavaRuntime	= null;

		void Start()
		{
			LoadPlugin();
		}

		static void LoadPlugin()
		{
			AndroidJavaClass	jc		= new AndroidJavaClass( "com.unity3d.player.UnityPlayer" ); 
			AndroidJavaObject	jo		= jc.GetStatic<AndroidJavaObject>("currentActivity");
			
			AndroidJavaClass	jcpl	= new AndroidJavaClass ("jp.co.dorbetor.oe.trois.MemoryChecker");
			m_AndroidPlugin				= jcpl.CallStatic<AndroidJavaObject> ( "instance" , jo );

			m_JavaRuntime				= new AndroidJavaObject ("java.lang.Runtime");
		}

		void Update()
		{
			if (m_Disable) {
				return;
			}

			if (m_Text)
			{
				// The "0,000,000" format pads to at least seven digits with group separators; for
				// example, 1234 shows as 0,001,234 with comma grouping.
				m_Text.text	= string.Format("{0:0,000,000}" , FreeMemory() );
			}
		}

		protected override void OnSingletonAwake()
		{
			m_Text = GetComponent<UILabel> ();
			// Without a UILabel, the component calls CallDestroyComponent and skips setting the
			// colour.
			if (m_Text == null) {
				this.CallDestroyComponent ();
				return;
			}

			m_Text.color = Color.magenta;
		}

		protected override void OnSingletonDestroy()
		{
			
		}

		// total system memory in kilobytes
		public static int TotalMemory() { return SystemInfo.systemMemorySize * 1024; }
		
		// Free memory for this process in kilobytes
		public static int FreeMemory()
		{
			if(m_AndroidPlugin == null)
				LoadPlugin ();
			
			return m_AndroidPlugin.Call<int> ("_getFreeMemory") / 1024;
		}
		
		public static int UseMemory()
		{
			if(m_AndroidPlugin == null)
				LoadPlugin ();

			// The Java long is cast to int before the division by 1024.
			return (int)m_JavaRuntime.Call<long> ("totalMemory") / 1024;
		}
		public static string totalMemory
		{
			get { return string.Format("{0:0,000,000}", (Memory.TotalMemory())); }
		}
		public static string useMemory
		{
			get { return string.Format("{0:0,000,000}", (Memory.FreeMemory())); }
		}
	}
}
