/*
 * Score display singleton whose value lives in CppPorthos.PlayData.score rather than in this
 * component. Set and Add write that value and redraw it on whichever figure array is active.
 * SetFever swaps between the normal and fever arrays and hides the other one. Awake zeroes the
 * score, initializes both arrays and starts in normal mode.
 */
using UnityEngine;
using System;
using Telrorex.Network;



namespace Telrorex
{
	public class UiScore : Framework.SingletonBase<UiScore>
	{
		public UiFigure[] m_normalArray;
		[Space(8)]
		public UiFigure[] m_feverArray;


		UiFigure[]	m_activeFigureArray;

		ulong score_value
		{
			get { return CppPorthos.PlayData.score; }
			set { CppPorthos.PlayData.score = value; }
		}

		public static ulong Value { get { return Instance != null ? Instance.score_value : 0; } }

		/// <summary>
		/// Adds three bonuses to the current score: the level and item values are divided by 1000,
		/// the room value by 100, and each term drops its remainder. With score 10000, level 50,
		/// item 20 and room 5, the result is 10000 + 500 + 200 + 500 = 11200.
		/// </summary>
		public static ulong ExpectationValue
		{
			get {
				var tmp_extension = PorthosComm.networkData.gameExtension;
				var tmp_param = PorthosComm.networkData.gameStartData.GetRoomImpactParam(RoomDef.eItemParamType.ScoreUp);

				var tmp_value = Value;

				var tmp_levelUpBonuc = (tmp_value * (ulong)tmp_extension.level_bonus_percent) / 1000;
				var tmp_itemBonus = (tmp_value * (ulong)tmp_extension.item_bonus_percent) / 1000;
				var tmp_roomBonus = (tmp_value * (ulong)tmp_param) / 100;

				return tmp_value + tmp_levelUpBonuc + tmp_itemBonus + tmp_roomBonus;
			}
		}


		protected override void OnSingletonAwake()
		{
			score_value = 0;

			Array.ForEach<UiFigure>(m_normalArray, (e) => { e.Initialize(); });
			Array.ForEach<UiFigure>(m_feverArray,  (e) => { e.Initialize(); });

			set_fever(false);
		}
		protected override void OnSingletonDestroy() {}

		void Start() {}
		void Update() {}

		public static void Set(ulong score) { if (Instance != null) Instance.set(score); }
		public static void Add(ulong add_score) { if (Instance != null) Instance.add(add_score); }

		/// <summary>
		/// Unlike Set and Add, this has no existence check, so an instance is required.
		/// </summary>
		public static void SetFever(bool in_onoff)
		{
			Instance.set_fever(in_onoff);
		}

		void set(ulong in_score)
		{
			score_value = in_score;

			set_active_figure(score_value);
		}

		void add(ulong in_addScore)
		{
			set(score_value + in_addScore);
		}

		void set_fever(bool in_onoff)
		{
			UiFigure[]	tmp_toActiveFalseArray;

			if (in_onoff) {
				m_activeFigureArray = m_feverArray;
				tmp_toActiveFalseArray = m_normalArray;
			}
			else {
				m_activeFigureArray = m_normalArray;
				tmp_toActiveFalseArray = m_feverArray;
			}

			Array.ForEach<UiFigure>(tmp_toActiveFalseArray, (e) => {
				e.m_rootObj.SetActive(false);
			});

			set_active_figure(score_value);
		}

		void set_active_figure(ulong in_score)
		{
			UiFigure.SetFigureArray(m_activeFigureArray, in_score);
		}
	}
}
