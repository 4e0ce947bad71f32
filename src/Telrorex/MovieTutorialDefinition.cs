/*
 * Holds the tutorial movie file names, one slot per tutorial flag value, and an alpha speed value.
 * The shared instance is reached through the PuzzleTutorialManager singleton. LoadReq and
 * UnloadReq walk the same array and skip null or empty slots, so a load and its later unload act
 * on the same files.
 */
using UnityEngine;
using Telrorex;
//using Animation = Framework.Animation;	// Framework.Animation は存在しない（未使用）
using Telrorex.Network;
using GameDef = Telrorex.Network.GameDef;

namespace Telrorex
{
//--------------------------------------------------------------
// Class  MovieTutorialDefinition
//--------------------------------------------------------------
// チュートリアルムービー用データ .
// チュートリアルでのみ使用  .
//--------------------------------------------------------------
public class MovieTutorialDefinition : ScriptableObject
{
	public float m_alphaAddSpeed;

	/// <summary>
	/// Slots are addressed by casting the flag enum to int, so the array needs an entry at every
	/// flag value it is asked for; unused flags can be left empty.
	/// </summary>
	[ArrayEnumLabel(typeof(GameDef.eTUTORIAL_FLAG_TYPE))]
	public string[]	m_fileNameArray;

	//================================================
	
	// ムービーデータを取得   .
	public static MovieTutorialDefinition Instance
	{
		get
		{
			return Framework.SingletonBase<PuzzleTutorialManager>.Instance.movieTutorialDefinition;
		}
	}
	// ムービーデータ読み込み .
	public void LoadReq()
	{
		foreach(string file in m_fileNameArray)
		{
			if(string.IsNullOrEmpty(file)) continue;
			Framework.AssetBundleManager.LoadStorageOrDownloadFile(file);
		}
	}
	// ムービーデータ破棄 .
	public void UnloadReq()
	{
		foreach(string file in m_fileNameArray)
		{
			if(string.IsNullOrEmpty(file)) continue;
			Framework.AssetBundleManager.UnloadFile(file);
		}
	}
	// ファイルパスを取得. 
	public string GetFileName(GameDef.eTUTORIAL_FLAG_TYPE in_tutorialFlag)
	{
		// There is no bounds check, so a flag past the array end throws IndexOutOfRangeException,
		// and an empty slot is returned as is.
		return m_fileNameArray[(int)in_tutorialFlag];
	}
}

} // Porthos
