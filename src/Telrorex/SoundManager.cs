/*
 * Registers the se_sys sound-effect cue sheet, by its enum name, for loading at first load.
 */
using UnityEngine;
using Telrorex.sound;

namespace Telrorex
{
	public class SoundManager : Framework.CriSoundManager<eCategory>
	{
		/// <summary>
		/// 初回にロードするキューシートの追加
		/// </summary>
		protected override void makeUpFirstLoadCueSheets()
		{
			// 常駐音を設定
			addFirstLoadCueSheet(Framework.sound.eKind.SE, SE.eSheetID.se_sys.ToString());
		}
	}
}
