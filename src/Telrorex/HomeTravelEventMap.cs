using UnityEngine;

using Telrorex.Network;

namespace Telrorex {
/**
 * トラベルイベント  謎マップ管理
 */
public class HomeTravelEventMap : MonoBehaviour {
	/// <summary>
	/// Stage transforms, serialized so they can be set in the Inspector.
	/// </summary>
	public Transform[] m_stageTransformArray;

	void Awake() {
	}

    // Use this for initialization
    void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void OnDestroy() {
	}
}
}
