/*
 * Per-object UI settings set in the inspector: a resident flag, a don't-hide flag and an
 * untouchable-wall option. Overwrite can replace the wall option at runtime.
 */
using UnityEngine;

namespace Framework
{
	public class UiOption : MonoBehaviour
	{
		[SerializeField]
		bool	_resident;
		[SerializeField]
		bool	_dontHide;
		[SerializeField]
		UiUntouchableWall.Option	_untouchableWall = null;

		public bool	Resident
		{
			get{ return _resident; }
			set{ _resident = value; }
		}
		public bool	DontHide
		{
			get{ return _dontHide; }
			set{ _dontHide = value; }
		}
		public UiUntouchableWall.Option	UntouchableWall
		{
			get{ return _untouchableWall; }
		}
		
		// ================ //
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
		/// <summary>
		/// Points the wall option at the runtime option's Option object, so both share one
		/// instance. Resident and DontHide keep their inspector values.
		/// </summary>
		public void	Overwrite(UiRuntimeOption runtime_option)
		{
			_untouchableWall = runtime_option.UntouchableWall;
		}
	}
}
