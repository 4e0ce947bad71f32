/*
 * Shows one row of the rank-up list. HomeRankingUp sets RankingType, RefData and sometimes
 * IsPlayerRank and Rank before Start, which fills any unset rank, the name, the score and the face
 * icon. The tween coroutines grow and restore the row during the climb, and Skip cuts them short.
 */
using System.Collections;
using Framework;
using Telrorex;
using Telrorex.Network;
using UnityEngine;

namespace Telrorex
{
	public class HomeRankingUpCell : MonoBehaviour
	{
		[SerializeField]
		private UILabel _labelRank;

		[SerializeField]
		private UILabel _labelName;

		[SerializeField]
		private UILabel _labelScore;

		[SerializeField]
		private UISprite _cellBg;

		[SerializeField]
		private UISprite _rankBg;

		[SerializeField]
		private UISprite _spriteFace;

		[SerializeField]
		private TweenScale _tweenScale;

		private NetworkData.ranking_data_t _refData;
		/// <summary>
		/// -1 means unset, so Start falls back to RefData.ranking.
		/// </summary>
		private int _rank = -1;
		private bool _isPlayerRank;
		private bool _skip;

		public NetworkData.ranking_data_t RefData
		{
			get
			{
				return _refData;
			}
			set
			{
				_refData = value;
			}
		}

		public int Rank
		{
			get
			{
				return _rank;
			}
			set
			{
				_rank = value;
				_labelRank.text = value.ToString();
				// IsPlayerRank is read here, so it has to be set before Rank for the player's
				// background to show.
				_rankBg.spriteName = get_rank_bg_sprite_name(value, IsPlayerRank);
			}
		}

		public bool IsPlayerRank
		{
			get
			{
				return _isPlayerRank;
			}
			set
			{
				_isPlayerRank = value;
			}
		}

		public bool Skip
		{
			get
			{
				return _skip;
			}
			set
			{
				_skip = value;

				// Turning Skip on stops the tween and snaps this transform to scale 1; turning it
				// off changes nothing else.
				if (_skip)
				{
					_tweenScale.enabled = false;
					ResetScale();
				}
			}
		}

		public HomeRankingUp.eRankingType RankingType
		{
			set
			{
				_cellBg.spriteName = (value == HomeRankingUp.eRankingType.friend) ? "rank_list_cell_fr" : "rank_list_cell_ri";
			}
		}

		private void Awake()
		{
		}

		private void Start()
		{
			if (Rank < 0)
			{
				Rank = RefData.ranking;
			}
			_labelName.text = RefData.GetName(_labelName.trueTypeFont);
			_labelScore.text = RefData.score.ToString("#,0");

			var spriteId = CommonContainer.GetSpriteId(RefData.use_character_id);
			Framework.Generic.Pair<UIAtlas, string> iconData = CommonContainer.FindSmallIconSpriteData(spriteId);
			_spriteFace.atlas = iconData.first;
			_spriteFace.spriteName = iconData.second;
		}

		private void Update()
		{
		}

		private void OnDestroy()
		{
		}


		/// <summary>
		/// Waits for the tween's duration, or less once Skip is set.
		/// </summary>
		public IEnumerator TweenToLargeScale()
		{
			_tweenScale.enabled = true;
			_tweenScale.PlayForward();
			yield return StartCoroutine(co_wait_sec(_tweenScale.duration));
		}

		public IEnumerator TweenToNormalScale()
		{
			float duration = 0.35f;
			// Tweens back to scale 1 over 0.35 s.
			TweenScale.Begin(_tweenScale.gameObject, duration, new Vector3(1.0f, 1.0f, 1.0f));
			yield return StartCoroutine(co_wait_sec(duration));
		}

		private void ResetScale()
		{
			transform.localScale = Vector3.one;
		}

		string get_rank_bg_sprite_name(int in_rank, bool in_isPlayerRank)
		{
			string result = null;
			// Ranks 1 to 3 get their own base sprites; rank 5, for example, gives rank_num_base01
			// for the player and rank_num_base00 for others.
			switch (in_rank)
			{
				case 1:
					result = "rank_num_base_1";
					break;
				case 2:
					result = "rank_num_base_2";
					break;
				case 3:
					result = "rank_num_base_3";
					break;
				default:
					result = (in_isPlayerRank) ? "rank_num_base01" : "rank_num_base00";
					break;
			}
			return result;
		}

		IEnumerator co_wait_sec(float in_sec)
		{
			float elapsed_time = 0f;
			while (true)
			{
				if (Skip)
				{
					break;
				}

				// Same wait as in HomeRankingUp, but it stops on this cell's own Skip flag.
				elapsed_time += Time.deltaTime;
				if (elapsed_time >= in_sec)
				{
					break;
				}
				yield return null;
			}
		}
	}
}
