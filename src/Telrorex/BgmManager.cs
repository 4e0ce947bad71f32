/*
 * Maps BGM identifiers for the framework CRI BGM manager. GetBGMID turns a cue name into an
 * eBGM_ID value, and the cue ID, cue name and cue sheet lookups cast an int back to eBGM_ID and
 * hand it to the BGM tables.
 */
using UnityEngine;
using Telrorex.sound;

namespace Telrorex
{
	public class BgmManager : Framework.CriBgmManager<eBGM_ID>
	{
		/// <summary>
		/// BGMのキュー名からIDを取得するのに使用する独自の実装（NULLは弾く）
		/// </summary>
		/// <param name="id_name"></param>
		/// <returns></returns>
		public override int GetBGMID(string id_name)
		{
			int bgm_id = 0;

			if (!string.IsNullOrEmpty(id_name))
			{
				int tmp;
				// A purely numeric string is not converted and falls through with bgm_id still 0,
				// so only enum member names map to an ID. An unknown name makes Enum.Parse throw,
				// which is caught and also leaves 0.
				if (int.TryParse(id_name, out tmp))
				{
					// Cueに対応したBGM_IDを指定した場合はここに入る
				}
				else
				{
					try
					{
						// Cue名を指定した場合はここが使用される
						bgm_id = (int)System.Enum.Parse(typeof (eBGM_ID), id_name);
					}
					catch
					{
						// Enumに定義されていない場合は0のまま
					}
				}
			}

			// リストにない場合は0(空)が返却される
			return bgm_id;
		}

		/// <summary>
		/// 指定されたIDのキューID取得
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		public override int GetCueID(int id)
		{
			BGM.Cues.Params param = BGM.Cues.GetParam((eBGM_ID)id);
			return (param != null) ? param.ID : BGM.Cues.InvalidID;
		}

		/// <summary>
		/// 指定されたIDのキュー名取得
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		public override string GetCueName(int id)
		{
			BGM.Cues.Params param = BGM.Cues.GetParam((eBGM_ID)id);
			return (param != null) ? param.Name : BGM.Cues.InvalidName;
		}

		/// <summary>
		/// 指定されたIDのキューシート名取得
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		public override string GetCueSheetName(int id)
		{
			// None yields null instead of the table's "Invalid" name; every other value goes to
			// SheetNames.Query.
			if (!id.Equals((int)eBGM_ID.None))
			{
				return BGM.SheetNames.Query((eBGM_ID)id);
			}

			return null;
		}
	}
}
