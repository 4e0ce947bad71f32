using UnityEngine;
using Framework;

namespace Telrorex
{
	/// <summary>
	/// サウンドモニター
	/// </summary>
	public class SoundMonitor : Framework.SoundMonitor
	{
		// Use this for initialization
		void Awake()
		{
		}

		// Use this for initialization
		void Start()
		{
		}

		// Update is called once per frame
		void Update()
		{
		}

		void OnDestroy()
		{
		}
	}
}
