/*
 * Animates the player's climb in a friend or rival ranking. UiStart sets the title and calls
 * initialize_ranking, which picks up to MAX_RANK_IN_LIST rows of RankingTable around the new
 * position and builds them as the ranking stood before the climb. rank_up_process then finds the
 * player's row and the rows it passes, and co_rank_up_effect slides the player up while those rows
 * drop one cell, finally setting every row to its new rank. A click sets Skip, which ends the
 * waits and finishes the moves in one frame.
 */
using System.Collections;
using System.Collections.Generic;
using Framework;
using Telrorex.Network;
using UnityEngine;

namespace Telrorex
{
	public class HomeRankingUp : UiWindow
	{
		public enum eRankingType
		{
			friend,
			rival
		}

		public static int MAX_RANK_IN_LIST = 10;
		/// <summary>
		/// At most this many rows are shown above the player's new position.
		/// </summary>
		public static int OPTIMUM_RANK_ABOVE_NEW_RANK = 3;

		[SerializeField] private int _diffBetweenRanks = 999;

		/// <summary>
		/// Set to MAX_RANK_IN_LIST - 3 in UiAwake. When the old position is out of view, the list
		/// keeps this many rows, then a dots row, a blank object and the player's old row.
		/// </summary>
		private int _maxRankWithDots = -1;

		[Header("- Prefabs")]
		[SerializeField]
		private GameObject _rankListItem;

		[SerializeField]
		private GameObject _dotsPrefab;

		[Header("- Components")]
		[SerializeField]
		private UILabel _title;

		[SerializeField]
		private Transform _gridTransform;

		[SerializeField]
		private UIGrid _grid;

		[Header("- Properties")]
		[SerializeField]
		private float _gridUpSpeed;

		public bool Skip
		{
			get
			{
				return _skip;
			}

			set
			{
				_skip = value;
				// Also passed to the player's row once the animation has found it, which stops
				// that row's scale tween.
				if (_player_grid_data != null)
				{
					_player_grid_data.Skip = value;
				}
			}
		}

		public eRankingType RankingType
		{
			get
			{
				return _rankingType;
			}
			set
			{
				_rankingType = value;
			}
		}

		public RankingTable RankingTable
		{
			get
			{
				return _rankingTable;
			}
			set
			{
				_rankingTable = value;
			}
		}

		private eRankingType _rankingType;
		private RankingTable _rankingTable;
		private HomeRankingUpCell _player_grid_data;
		private bool _skip;

		protected override void UiAwake()
		{
			base.UiAwake();

			HomeContainer.CreateCracker(rootAnimatorController.transform, gameObject);

			_maxRankWithDots = MAX_RANK_IN_LIST - 3;
		}

		protected override void onStartPreparing()
		{
			StartCoroutine(co_Prepare());
		}

		protected override void UiStart()
		{
			if (RankingType == eRankingType.friend)
			{
				_title.text = Localization.Get("RESULT_TITLE_FRIEND_RANK_UP");
			}
			else
			{
				_title.text = Localization.Get("RESULT_TITLE_RIVAL_RANK_UP");
			}
			initialize_ranking();
		}

		protected override void UiUpdate()
		{
			base.UiUpdate();
			// Any press sets Skip for the rest of the window's life; nothing clears it.
			if (Input.GetMouseButtonDown(0))
			{
				Skip = true;
			}
		}

		void initialize_ranking()
		{
			var rankingData = new List<NetworkData.ranking_data_t>();
			NetworkData.SetRankingData(ref rankingData, RankingTable);

			long before_score = RankingTable.before_score;
			int before_rank = RankingTable.before_ranking;
			int before_index = RankingTable.before_index;
			int user_index = RankingTable.user_index;

			int count = Mathf.Min(rankingData.Count, MAX_RANK_IN_LIST);
			int start_index = -1;

			int diff_with_most_top_and_bottom_indices = before_index - user_index;
			int up_offset_index = user_index;

			if (count < MAX_RANK_IN_LIST)
			{
				start_index = 0;
			}
			else
			{
				// Example with 50 rows, new index 20 and old index 24: offset_up is 3 and
				// offset_down is 10 - 5 = 5, so the list starts at 17 and shows 17 to 26 with the
				// old spot at 24. With old index 40, offset_down is -11, clamped to 0, so the list
				// starts at the new position.
				int offset_up = Mathf.Min(up_offset_index, OPTIMUM_RANK_ABOVE_NEW_RANK);
				int offset_down = (MAX_RANK_IN_LIST - (diff_with_most_top_and_bottom_indices + 1));
				int start_offset = Mathf.Min(offset_up, offset_down);

				if (start_offset < 0)
				{
					start_offset = 0;
				}

				start_index = user_index - start_offset;

				// Keeps the ten-row window from running past the end of the data.
				int over_index_end_offset = rankingData.Count - MAX_RANK_IN_LIST;
				if (over_index_end_offset < start_index)
				{
					start_index = over_index_end_offset;
				}
			}

			// True when the old and new positions fit in one list; only then are no dots added.
			bool isRankWithDots = before_index - user_index < MAX_RANK_IN_LIST;
			for (int i = start_index; i < count + start_index; i++)
			{
				GameObject _go = UiManager.Instance.Instantiate(_rankListItem, UiManager.TAG_DEFAULT, _gridTransform);
				HomeRankingUpCell _cell = _go.GetComponent<HomeRankingUpCell>();
				_cell.RankingType = RankingType;

				if (i < user_index)
				{
					//요청한 유저의 위에 있는 경우
					if (rankingData.Count > i)
					{
						_cell.RefData = rankingData[i];
					}
				}
				else
				{
					if (before_index != user_index &&
						(i == user_index ||
						 i < before_index))
					{
						//요청한 유저의 아래에 있는 경우
						if (rankingData.Count > i + 1)
						{
							// Rows between the new and old spots show the entry one below in the
							// new data with its rank minus one, which is where it stood before the
							// player passed it; a score equal to before_score takes before_rank.
							_cell.RefData = rankingData[i + 1];
							_cell.Rank = (_cell.RefData.score == before_score)
								? before_rank
								: _cell.RefData.ranking - 1;
						}
					}
					else if (i == before_index)
					{
						//요청한 유저 본인 이전 랭킹
						if (rankingData.Count > user_index)
						{
							_cell.RefData = rankingData[user_index];
							_cell.IsPlayerRank = true;
							_cell.Rank = before_rank;
						}
					}
					else
					{
						if (rankingData.Count > i)
						{
							_cell.RefData = rankingData[i];
							_cell.Rank = (_cell.RefData.score == before_score)
								? before_rank
								: _cell.RefData.ranking;
						}
					}
				}

				// With a maximum of 10 this fires after the seventh row, so the dots, the blank
				// object and the player's row make ten entries and the player's row sits at list
				// position 9.
				if (!isRankWithDots && (i + 1) == _maxRankWithDots + start_index)
				{
					UiManager.Instance.Instantiate(_dotsPrefab, UiManager.TAG_DEFAULT, _gridTransform);
					GameObject hideObj = new GameObject();
					UiManager.Instance.Instantiate(hideObj, UiManager.TAG_DEFAULT, _gridTransform);
					_go = UiManager.Instance.Instantiate(_rankListItem, UiManager.TAG_DEFAULT, _gridTransform);
					_cell = _go.GetComponent<HomeRankingUpCell>();
					_cell.RankingType = RankingType;
					if (rankingData.Count > user_index)
					{
						_cell.RefData = rankingData[user_index];
						_cell.IsPlayerRank = true;
						_cell.Rank = before_rank;
					}
					break;
				}
			}

			_grid.Reposition();
			rank_up_process(before_index, user_index, start_index, isRankWithDots);
		}

		void rank_up_process(
			int in_beforeRankIdx,
			int in_newRankIdx,
			int in_startIndex,
			bool in_isRankDiffWithinList)
		{
			// 뒤에서 부터, 내려가야 겹치는 데이터 없이 자료가 이동한다.
			List<Transform> gridList = _grid.GetChildList();
			List<Transform> moveDownGridList = new List<Transform>();

			// Position of the player's old row in the grid: old minus start when in view, else 9
			// after the dots. In the 17/20/24 example, rows 3 to 6 move down and row 7 moves up to
			// row 3.
			int last_index_to_move = in_isRankDiffWithinList
										 ? in_beforeRankIdx - in_startIndex
										 : MAX_RANK_IN_LIST - 1;
			int first_index_to_move = in_newRankIdx - in_startIndex;
			for (int listIndex = first_index_to_move; listIndex < last_index_to_move; ++listIndex)
			{
				if (gridList.Count > listIndex)
				{
					moveDownGridList.Add(gridList[listIndex]);
				}
			}

			Transform targetGrid = null;
			if (moveDownGridList.Count > 0)
			{
				targetGrid = moveDownGridList[0];
			}
			Transform startGrid = null;
			if (gridList.Count > last_index_to_move)
			{
				startGrid = gridList[last_index_to_move];
			}

			if (startGrid != null)
			{
				StartCoroutine(co_rank_up_effect(
					targetGrid,
					startGrid,
					moveDownGridList,
					first_index_to_move,
					last_index_to_move));
			}
		}

		private IEnumerator co_rank_up_effect(
			Transform in_targetGrid,
			Transform in_startGrid,
			List<Transform> in_moveDownGridList,
			int in_targetRankIdx,
			int in_startRankIdx)
		{
			var grids_to_update_rank_list = new List<HomeRankingUpCell>();

			yield return StartCoroutine(co_wait_sec(1.0f));

			// 하트 위치하게
			var widgets = in_startGrid.GetComponentsInChildren<UIWidget>();
			foreach (var widget in widgets)
			{
				// Raises the player's row so it draws over the rows it passes.
				widget.depth += 20;
			}

			// ---

			Vector3 curPosition = in_startGrid.localPosition;
			Vector3 targetPosition = Vector3.zero;
			float height_to_up = 0.0f;
			if (in_targetGrid != null)
			{
				targetPosition = in_targetGrid.localPosition;
				height_to_up = Mathf.Abs(targetPosition.y - curPosition.y);
			}

			float height_to_down = _grid.cellHeight;
			int diff_in_rank = in_startRankIdx - in_targetRankIdx;

			// Scaled by the number of rows passed, while each passed row moves one cellHeight at
			// the original speed, so with even spacing both finish together. E.g. 4 rows,
			// cellHeight 100, speed 200: the player covers 400 at 800 per second and the others
			// cover 100 at 200 per second, both in 0.5 s.
			_gridUpSpeed *= diff_in_rank;

			_player_grid_data = in_startGrid.GetComponent<HomeRankingUpCell>();
			grids_to_update_rank_list.Add(_player_grid_data);

			foreach (var grid in in_moveDownGridList)
			{
				var grid_data = grid.GetComponent<HomeRankingUpCell>();
				if (grid_data != null)
				{
					grids_to_update_rank_list.Add(grid_data);
				}
			}

			if (!Skip)
			{
				yield return StartCoroutine(_player_grid_data.TweenToLargeScale());
			}

			//가장 저렴한 방법(비용순) 그리드 이동 : 내가 이동, 밀린 애들은 한칸씩 아래로
			while (height_to_up > 0)
			{
				curPosition = in_startGrid.localPosition;
				float move_dist = _gridUpSpeed * Time.deltaTime;
				// The last step, or any step under Skip, moves by exactly the remaining distance.
				if (height_to_up - move_dist < 0 || Skip)
				{
					move_dist = height_to_up;
				}

				curPosition.y += move_dist;
				if (curPosition.y > targetPosition.y)
				{
					curPosition.y = targetPosition.y; // 떨림 방지용
				}

				in_startGrid.localPosition = curPosition;
				height_to_up -= move_dist;

				// 내가 이동한 거리는 기준으로해서 밀린 몹들 이동
				if (height_to_down > 0)
				{
					move_dist = _gridUpSpeed / diff_in_rank * Time.deltaTime;
					if (height_to_down - move_dist < 0 || Skip)
					{
						move_dist = height_to_down;
					}

					for (int i = 0; i < in_moveDownGridList.Count; ++i)
					{
						Vector3 oriPos = in_moveDownGridList[i].localPosition;
						oriPos.y -= move_dist;
						in_moveDownGridList[i].localPosition = oriPos;
					}

					height_to_down -= move_dist;
				}
				yield return new WaitForEndOfFrame();
			}

			// ---

			if (!Skip)
			{
				yield return StartCoroutine(_player_grid_data.TweenToNormalScale());
			}

			// 그리드 상태 업데이트.
			List<Transform> _ranking_list_transform = _grid.GetChildList();
			for (int j = 0; j < _ranking_list_transform.Count; ++j)
			{
				var cell = _ranking_list_transform[j].GetComponent<HomeRankingUpCell>();
				if (cell != null)
				{
					// After the move every row shows its new ranking from RefData; children
					// without a HomeRankingUpCell are skipped.
					cell.Rank = cell.RefData.ranking;
				}
			}
		}

		/// <summary>
		/// Counts scaled frame time and ends early as soon as Skip is set.
		/// </summary>
		IEnumerator co_wait_sec(float in_sec)
		{
			float elapsed_time = 0f;
			while (true)
			{
				if (Skip)
				{
					break;
				}

				elapsed_time += Time.deltaTime;
				if (elapsed_time >= in_sec)
				{
					break;
				}
				yield return null;
			}
		}

		System.Collections.IEnumerator co_Prepare()
		{
			while (HomeStatics.Instance == null || HomeResultManager.Instance == null)
			{
				yield return null;
			}

			selfPrepared = true;
		} // prepare()
	}
}
