using UnityEngine;
using Telrorex.sound;

namespace Telrorex
{
	public class SeManager : Framework.CriSeManager<eSE_ID>
	{
		/// <summary>
		/// キュー名からSEのID取得
		/// </summary>
		/// <param name="id_name"></param>
		/// <returns></returns>
		public override int GetSEID(string id_name)
		{
			int se_id = 0;

			if (!string.IsNullOrEmpty(id_name))
			{
				int tmp;
				// Numeric strings are never looked up and return 0, like names missing from
				// eSE_ID.
				if (int.TryParse(id_name, out tmp))
				{
					// キューIDを指定した場合はここに入る
				}
				else
				{
					try
					{
						// キュー名を指定した場合はここが使用される
						se_id = (int)System.Enum.Parse(typeof (eSE_ID), id_name);
					}
					catch
					{
						// Enumに定義されていない場合は0のまま
					}
				}
			}

			return se_id;
		}

		/// <summary>
		/// 指定されたIDのキューID取得
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		public override int GetCueID(int id)
		{
			SE.Cues.Params param = SE.Cues.GetParam((eSE_ID)id);
			return (param != null) ? param.ID : SE.Cues.InvalidID;
		}

		/// <summary>
		/// 指定されたIDのキュー名取得
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		public override string GetCueName(int id)
		{
			SE.Cues.Params param = SE.Cues.GetParam((eSE_ID)id);
			return (param != null) ? param.Name : SE.Cues.InvalidName;
		}

		/// <summary>
		/// 指定されたIDのキューシート名取得
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		public override string GetCueSheetName(int id)
		{
			// Unlike BgmManager there is no None check; Query returns "Invalid" for any ID outside
			// 1–121.
			return SE.SheetNames.Query((eSE_ID)id);
		}
	}
}
