/*
 * Turns pointer messages received by this GameObject into requests for UiManager to open the
 * prefab assigned to each event. Those events are click, double click, press, release, hover over
 * and hover out. Events with no prefab assigned are ignored.
 */
using UnityEngine;

namespace Framework
{
	public class UiPushEventTrigger : MonoBehaviour
	{
		[SerializeField]
		GameObject	_onClick = null;
		[SerializeField]
		GameObject	_onDoubleClick = null;
		
		[SerializeField]
		GameObject	_onPress = null;
		[SerializeField]
		GameObject	_onRelease = null;
		
		[SerializeField]
		GameObject	_onHoverOver = null;
		[SerializeField]
		GameObject	_onHoverOut = null;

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

		void OnClick()
		{
			this.pushRequest(_onClick);
		}
		void OnDoubleClick()
		{
			this.pushRequest(_onDoubleClick);
		}

		/// <summary>
		/// One message carries both press and release, and the flag decides which prefab is opened.
		/// </summary>
		void OnPress(bool pressed)
		{
			if( pressed ){
				this.pushRequest(_onPress);
			} else {
				this.pushRequest(_onRelease);
			}
		}
		void OnHover(bool isOver)
		{
			if( isOver ){
				this.pushRequest(_onHoverOver);
			} else {
				this.pushRequest(_onHoverOut);
			}
		}

		// ================ //
		void	pushRequest(GameObject in_uiPrefab)
		{
			if( in_uiPrefab!=null )
			{
				UiManager.CommandReq(
					this,
					UiManager.eCommand.Open,
					in_uiPrefab,
					null
					);
			}
		}
	}
}
