using UnityEngine;

/// <summary>
/// DEBUG模式向けにビルド時にセットアップされるインスペクタ情報
/// </summary>
public class DebugInfo : ScriptableObject {
	/// <summary>
	/// Scripting define symbols, held together in a single string.
	/// </summary>
	public string _definedSymbols;
}
