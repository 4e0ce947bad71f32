/*
 * Stops every BGM handle through BgmManagerBase when the object carrying this component is
 * destroyed.
 */
using UnityEngine;
using Framework;

namespace Framework
{
/// <summary>
/// シーン遷移時におき去りになっているBGMを消すスクリプト
/// </summary>
public class StopBGM : MonoBehaviour {
    void Awake() {
    }

    void Start() {

    }

    void Update() {
    }

    void OnDestroy() {
        BgmManagerBase.Stop();
    }
}
}
