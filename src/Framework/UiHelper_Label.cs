using UnityEngine;

namespace Framework {
/// <summary>
/// Adds nothing beyond UiHelper&lt;UILabel&gt; and needs a UILabel on the same object.
/// </summary>
[RequireComponent(typeof(UILabel))]
public class UiHelper_Label : UiHelper<UILabel> {

	// Use this for initialization
	void Awake () {
	
	}
	
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnDestroy () {
	
	}
}
}
