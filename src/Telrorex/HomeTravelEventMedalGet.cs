/*
 * Runs the medal box reward screen. Preparation builds one box item per slot from the server's
 * medal box list, taken from the game clear response or, after a forced scene exit, from the saved
 * recovery list. A fresh run then plays a timed sequence (special medal reveal, boxes closing, a
 * sideways shuffle) before boxes become tappable, while recovery goes straight to waiting for
 * taps. A tap opens a box for free or after a CP payment dialog, sends an open request, and
 * replaces m_medalBoxDataArray and m_needCp from the reply; these two fields also drive the cost
 * label.
 */
using System;
using Math = System.Math;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Framework;
using Telrorex.Network;

namespace Telrorex {
/**
 * メダルゲット演出
 */
public class HomeTravelEventMedalGet : UiWindow {
	/// <summary>
	/// Shuffle tuning: m_rotateSpeed is multiplied by π per second, so 2 gives one full swing cycle
	/// per second, and the other two are the fraction of the full distance removed per second.
	/// </summary>
	[System.Serializable]
	public class shuffle_param_t {
		public float m_rotateSpeed; /* 回転速度  週/sec */
		public float m_reduceRadiusSpeed; /* 半径減少速度  ratio/sec */
		public float m_restorePosSpeed; /* 座標戻し速度  ratio/sec */
	};

	[Header("- HomeTravelEventMedalGet")]
	public GameObject m_boxPrefab; /* ボックスアイテムプレハブ */

	[Space(8)]
	public Transform[] m_boxTransformArray;

	[Space(8)]
	public GameObject m_useDiaExpObj; /* 「ダイヤx扉」表示オブジェクト */
	public UILabel m_useDiaExpLabel; /* 「ダイヤx扉」メッセージラベル */

	[Space(8)]
	public shuffle_param_t m_suffleParam;

	/// <summary>
	/// Play id of the first box; when it is above zero the server is told on close that the reward
	/// has ended.
	/// </summary>
	private int m_playId;
	/// <summary>
	/// Set only when data came from the recovery list. It selects the short onPrepared path and the
	/// busy clear on destroy.
	/// </summary>
	private bool m_isRecoveryMode;
	/// <summary>
	/// Cost to open the next box; zero means opening is free and hides the cost label.
	/// </summary>
	private int m_needCp;
	private MedalBoxData[] m_medalBoxDataArray;
	
	/* 以下ワーク */
	private List<HomeTravelEventMedalGet_Item> m_itemList = new List<HomeTravelEventMedalGet_Item>(); /* 生成側で管理 */
	
	/**
	 * 初期化
	 */
	protected override void UiAwake() {
		base.UiAwake();
		// The return button stays off during the sequence. It is enabled again after a box opens,
		// or in recovery when a box is already open.
		isReturnButtonEnabled = false;
		m_useDiaExpObj.SetActive(false);
	}
	
	// Use this for initialization
	protected override void onStartPreparing() {
		StartCoroutine(routine_prepare());
	}

	/* 準備完了 */
	protected override void onPrepared() {
		if (!m_isRecoveryMode) {
			StartCoroutine(routine_select_box()); /* 宝箱選択 */
		}
		else {
			// Recovered boxes got their recovery close trigger during preparation, and any that
			// are still unopened become tappable at once.
			m_itemList.ForEach((HomeTravelEventMedalGet_Item item)=>{
					if (!item.isOpened) {
						item.WaitForTapReq();
					}
				});
		}
	}


	/**
	 * ウインドウ終了
	 */
	protected override void UiOnClose() {
		/* 報酬終了通知 */
		if (m_playId > 0) {
			PorthosComm.Event.SendExitMedalBox(m_playId);
		}
    }
	
	/**
	 * ウインドウ削除
	 */
	protected override void UiOnDestroy() {
		/* ビジー解除 */
		if (m_isRecoveryMode) {
	        HomeManager.Instance.ClearChildBusy();
		}
	}
	
	/**
	 * 準備開始
	 */
	private IEnumerator routine_prepare() {
		/* データ取得 */
		if (HomeStatics.Instance.gameClearResponse != null) {
			// A fresh clear response wins, and the recovery list is read only when there is none.
			m_medalBoxDataArray = HomeStatics.Instance.gameClearResponse.travel_medal_box_list;
		}
		/* 強制シーン終了からのリカバリの場合は、取得済みの宝箱リストを取り出す */
		else if (PorthosComm.networkData.recoveryEventMedalBoxList.Count > 0) {
			m_isRecoveryMode = true;
			m_medalBoxDataArray = PorthosComm.networkData.recoveryEventMedalBoxList.ToArray();
			m_needCp = PorthosComm.networkData.recoveryEventMedalBoxNeepCp;
		}
		// With no box data it stops without creating items or setting selfPrepared.
		if (m_medalBoxDataArray == null || m_medalBoxDataArray.Length <= 0) {
			yield break;
		}
		m_playId = m_medalBoxDataArray[0].play_id;

		// Data beyond the slots is not shown: 5 boxes of data and 3 slots give 3 items.
		int active_box_num = Mathf.Min(m_medalBoxDataArray.Length, m_boxTransformArray.Length);
		m_itemList.Clear();
		
		/* アイテムを生成 */
		for (int i = 0; i < active_box_num; i++) {
			GameObject box_obj = UiManager.Instance.Instantiate(m_boxPrefab, UiManager.TAG_DEFAULT, m_boxTransformArray[i]);
			HomeTravelEventMedalGet_Item item = box_obj.GetComponent<HomeTravelEventMedalGet_Item>();
			item.medalBoxData = m_medalBoxDataArray[i];
			item.onTapFunc = new HomeTravelEventMedalGet_Item.on_tap_func_t(on_tap);
			// Items start out showing the base count. The real count appears later through the
			// special reveal or on opening.
			item.SetBaseMedalNum();
			m_itemList.Add(item);
		}

		update_use_dia_message();
		
		/* リカバリ時に閉じた箱があれば開くのをまたせる */
		if (m_isRecoveryMode) {
			// Return is allowed only if at least one box was already opened before the exit.
			isReturnButtonEnabled = m_itemList.Exists((item)=>{return (item.isOpened);}); /* 少なくとも1つは開いていればキャンセル可にしておく */
			m_itemList.ForEach((HomeTravelEventMedalGet_Item item)=>{
					if (!item.isOpened) {
						item.RecoveryCloseReq();
					}
				});
		}
		
		selfPrepared = true;
	}
	
	/**
	 * 宝箱選択へ
	 */
	private IEnumerator routine_select_box() {
		/* メダル獲得してから少し待つ */
		yield return new WaitForSeconds(1.0f);
		
		/* 特殊宝箱演出 */
		yield return StartCoroutine(routine_show_special());
		
		/* 飾りで置いていたメダル宝箱を「箱へ」 */
		m_itemList.ForEach((HomeTravelEventMedalGet_Item item)=>{
				item.CloseReq();
			});
		
		/* アニメーション待ち */
		yield return new WaitForSeconds(1.0f);
		
		/* シャッフル */
		yield return StartCoroutine(routine_shuffle_box());
		
		// Buttons are enabled only once the shuffle has finished or been cut short.
		m_itemList.ForEach((HomeTravelEventMedalGet_Item item)=>{
				item.WaitForTapReq();
			});
	}
	
	/**
	 * 特殊宝箱演出
	 */
	private IEnumerator routine_show_special() {
		/* 特殊表示用の宝箱アイテムを集める */
		List<HomeTravelEventMedalGet_Item> item_list = m_itemList.FindAll((item)=>{return (item.isSpecial);});
		// With no special boxes, the reveal and its waits are skipped entirely.
		if (item_list.Count <= 0) {
			yield break;
		}
		
		/* アニメーションさせる */
		item_list.ForEach((item)=>{item.ShowSpecialReq();});
		
		/* メダル数回転 */
		float ratio = 0.0f;
		float anim_wait_time = 1.5f;
		while (true) {
			item_list.ForEach((item)=>{item.SetLerpMedalNum(ratio);});
			// The count rises at 1.5 per second and reaches the end after about 0.67 seconds.
			// anim_wait_time drops by the same time, so a full run leaves about 0.83 of its 1.5
			// seconds still to wait.
			ratio += 1.5f * Util.deltaTime;
			anim_wait_time -= Util.deltaTime;
			/* 規定時間待つかタップしなければならない */
			if (ratio >= 1.0f) {
				break;
			}
			if (Input.GetMouseButton(0) /* タップ判定 */) {
				// A held tap or click ends the count early and also drops the remaining wait.
				anim_wait_time = 0.0f;
				break;
			}
			yield return null;
		}
		// Snaps to the exact final count, whether the loop finished or was cut short.
		item_list.ForEach((item)=>{item.SetMedalNum();});
		if (anim_wait_time > 0.0f) {
			yield return new WaitForSeconds(anim_wait_time);
		}
	}
	
	/**
	 * シャッフルさせる
	 */
	private IEnumerator routine_shuffle_box() {
		bool is_finish = false;
		// timer counts from the start of the shuffle. A tap skips the shuffle only once 0.25
		// seconds have passed since it began, and an earlier tap waits out the rest.
		float timer = 0.25f;
		Coroutine coroutine_sub = StartCoroutine(routine_shuffle_box_sub(()=>{is_finish = true;})); /* 演出 */
		/* 終了したかユーザーがタップするまで待つ */
		while (!is_finish) {
			if (Input.GetMouseButton(0)) {
				/* クリックを受けて終了 */
				while (!is_finish && timer > 0.0f) {
					timer -= Util.deltaTime;
					yield return null;
				}
				if (!is_finish) {
					// If the shuffle has not finished by then, it is stopped and every box goes
					// back to the origin of its slot.
					StopCoroutine(coroutine_sub); /* 演出停止 */
					/* 座標を戻す */
					m_itemList.ForEach((item)=>{item.transform.localPosition = Vector3.zero;});
				}
				break;
			}
			timer -= Util.deltaTime;
			yield return null;
		}
	}
	
	private IEnumerator routine_shuffle_box_sub(System.Action in_onFinish) {
		
		/* 中心座標取得 */
		float center_x = 0.0f;
		float radius = 0.0f;
		// The center is halfway between the first item's x and the largest x in world space, and
		// the radius is half that span.
		float left_x = m_itemList[0].transform.position.x;
		float right_x = left_x;
		m_itemList.ForEach((item)=>{
				if (item.transform.position.x > right_x) {
					right_x = item.transform.position.x;
				}
			});
		center_x = (left_x + right_x) * 0.5f;
		radius = Mathf.Abs(center_x - left_x);
		
		/* 自身の初期ラジアン値を計算 */
		m_itemList.ForEach((item)=>{
				// The starting angle is acos of the world x divided by radius. For negative v, π −
				// acos(−v) gives the same value as acos(v).
				float v = item.transform.position.x / radius;
				if (v >= 0.0f) {
					item.shuffleRotRadian = Mathf.Acos(v);
				}
				else {
					item.shuffleRotRadian = (float)Math.PI - Mathf.Acos(-v);
				}
			});
		
		/* シャッフル */
		float ratio = 1.0f;
		while (true) {
			// Only x is driven, so boxes swing side to side along a shrinking cosine. With
			// m_rotateSpeed 2 at 60 fps, each frame adds about 0.105 radians.
			float delta_rotate_speed = m_suffleParam.m_rotateSpeed * (float)Math.PI * Util.deltaTime;
			foreach (HomeTravelEventMedalGet_Item item in m_itemList) {
				item.shuffleRotRadian += delta_rotate_speed;
				Vector3 pos = item.transform.position;
				pos.x = center_x + Mathf.Cos(item.shuffleRotRadian) * radius * ratio;
				item.transform.position = pos;
			}
			// The check comes after the move, so the last frame places every box at ratio 0,
			// exactly on center_x.
			if (ratio <= 0.0f) {
				break;
			}
			// With m_reduceRadiusSpeed 0.5, the swing shrinks to nothing over two seconds.
			ratio = Mathf.Max(0.0f, ratio - m_suffleParam.m_reduceRadiusSpeed * Util.deltaTime);
			yield return null;
		}
		
		yield return new WaitForSeconds(0.1f);
		
		/* 全宝箱のX座標を元に戻す */
		for (ratio = 1.0f; ; ) {
			foreach (HomeTravelEventMedalGet_Item item in m_itemList) {
				Vector3 target_pos = item.transform.parent.position;
				Vector3 item_pos = item.transform.position;
				// Moves each box from center_x back toward its slot's x as ratio falls, and ratio
				// 0 lands exactly on the slot.
				item_pos.x = target_pos.x + (center_x - target_pos.x) * ratio;
				item.transform.position = item_pos;
			}
			if (ratio <= 0.0f) {
				break;
			}
			ratio = Mathf.Max(0.0f, ratio - m_suffleParam.m_restorePosSpeed * Util.deltaTime);
			yield return null;
		}
		
		if (in_onFinish != null) {
			in_onFinish();
		}
	}
	
	
	/**
	 * リカバリ演出
	 */
	private IEnumerator routine_recoverty() {
		yield return new WaitForSeconds(1.0f);
		
		/* 閉じたBOXを開くのを許可する */
		m_itemList.ForEach((HomeTravelEventMedalGet_Item item)=>{
				if (!item.isOpened) {
					item.WaitForTapReq();
				}
			});
	}

	/**
	 * 宝箱をタップしたとき
	 */
	private Coroutine m_coroutineOnTap;
	private void on_tap(HomeTravelEventMedalGet_Item in_item) {
		if (m_coroutineOnTap == null) {
			// Taps are ignored while a tap coroutine is running, or once no box remains unopened.
			if (Array.Exists(m_medalBoxDataArray, box => box.open_flg <= 0 /* 開いていない宝箱がある */)) {
				if (0 < m_needCp) {
					m_coroutineOnTap = StartCoroutine(routine_need_cp(in_item)); /* 必要CP処理 */
				}
				else {
					m_coroutineOnTap = StartCoroutine(routine_open_box(in_item)); /* 無料宝箱開封 */
				}
			}
		}
	}

	/**
	 * 必要なCPを支払う処理
	 */
	private IEnumerator routine_need_cp(HomeTravelEventMedalGet_Item in_item) {
		string fmt = LocalizationManager.Get("EVENT_TRAVEL_MEDAL_GET_USE_DIA_FORMAT");
		string msg = string.Format(fmt, m_needCp);
		// The loop asks again after a successful purchase; any other outcome ends it.
		while (true) {
			var handle = UiDialogFactory.OpenYesNoBuyCp("DIALOG_INFORMATION", msg, "DIALOG_NO", "DIALOG_YES", UiManager.ePanel.Middle, false);
			yield return StartCoroutine(handle.WaitForClose());
			if (handle.Result == UiDialogHandle.eResult.Yes) {
				/* CPがまだ足りない */
				if (PorthosComm.networkData.userData.cp < m_needCp) {
					// When CP is short, the shop's lack-of-money flow runs, and the loop waits
					// until the shop is closed before checking CP again.
					yield return StartCoroutine(ShopManager.Instance.OpenLackMoneyProcess(HomeShopMoney.eShopType.CP, UiManager.ePanel.Middle));
					while (ShopManager.IsShopActive()) {
						yield return null;
					}
					if (PorthosComm.networkData.userData.cp >= m_needCp) {
						continue; /* 購入できたらもう一度聞く */
					}
				}
				if (PorthosComm.networkData.userData.cp >= m_needCp) {
					// The open routine is started but not awaited, and it clears m_coroutineOnTap
					// itself when it finishes.
					StartCoroutine(routine_open_box(in_item));
				}
			}
			break;
		}
		m_coroutineOnTap = null;
	}

	/**
	 * 宝箱を開く処理
	 */
	private IEnumerator routine_open_box(HomeTravelEventMedalGet_Item in_item) {
		// Only boxes whose buttons are on now are disabled and later re-enabled, so opened boxes
		// stay disabled.
		List<HomeTravelEventMedalGet_Item> other_close_item_list = m_itemList.FindAll((item)=>{return (item != in_item && item.m_button.isEnabled);}); /* 対象以外で扉が開いていないアイテムを集める */
		/* 対象以外の扉を閉じる */
		other_close_item_list.ForEach((item)=>{item.m_button.isEnabled = false;});
		isReturnButtonEnabled = false;
		m_useDiaExpObj.SetActive(false);
		
		/* 通信 */
		SimServerComm comm = GetComponent<SimServerComm>();
		GameOpenMedalBoxResponse open_medal_box_response = null;
		// The callback stores a response only on success, so a null response after communication
		// ends means the request failed.
		comm.RequestComm(GameOpenMedalBoxRequest.Create(in_item.playId, in_item.boxId),
			delegate (bool success, ServerWebResponse response) {
				if (success) {
					open_medal_box_response = response as GameOpenMedalBoxResponse;
				}
			});
		while (comm.isCommunicating) {
			yield return null;
		}
		/* レスポンスが取れなかった */
		if (open_medal_box_response == null) {
			/* リトライ終端なのでアウト */
			if (HomeResultManager.Exists) {
				// Failure handling is passed to HomeResultManager through m_isCommDisconnect. This
				// screen only restores the buttons, the return button and the tap guard.
				HomeResultManager.Instance.m_isCommDisconnect = true;
			}
			/* goto TOPの汎用リトライ機能はフレームワーク側にあるためHomeResult側へ丸投げ */
			other_close_item_list.ForEach((item)=>{item.m_button.isEnabled = true;}); isReturnButtonEnabled = true; m_coroutineOnTap = null; /* 失敗時もタップを戻す */
			yield break;
		}
		
		/* 獲得アイテムとメダル取得枚数を更新 */
		PorthosComm.networkData.Set(open_medal_box_response);

		/* 残り宝箱情報を更新 */
		m_needCp = open_medal_box_response.need_cp_open_box;
		m_medalBoxDataArray = open_medal_box_response.travel_medal_box_list;
		
		/* 開けた宝箱を探す */
		int medal_box_idx = Array.FindIndex(m_medalBoxDataArray, box => box.open_now_flg > 0);
		if (medal_box_idx >= 0) {
			/* 更新を反映 */
			in_item.medalBoxData = m_medalBoxDataArray[medal_box_idx];
			in_item.SetMedalNum();
			// Refreshes which label is visible, since isSpecial now reads the new data.
			in_item.SetSpecial(in_item.isSpecial);
			/* 開封演出をさせる */
			in_item.TapReq();
			
			/* 開封演出が始まったので少し待つ */
			yield return new WaitForSeconds(1.5f);
		}

		update_use_dia_message();
		
		/* 対象以外の扉を元に戻す */
		other_close_item_list.ForEach((item)=>{item.m_button.isEnabled = true;});
		isReturnButtonEnabled = true;

		m_coroutineOnTap = null;
	}

	/**
	 * 必要ダイヤ数の表示を更新
	 */
	private void update_use_dia_message() {
		// The label appears only when opening costs CP and some box is still closed.
		if (0 < m_needCp && Array.Exists(m_medalBoxDataArray, box => box.open_flg <= 0 /* 開いていない宝箱がある */)) {
			m_useDiaExpObj.SetActive(true);
			m_useDiaExpLabel.text = string.Format(LocalizationManager.Get("EVENT_TRAVEL_MEDAL_GET_USE_DIA_EXP_FORMAT"), m_needCp);
		}
		else {
			m_useDiaExpObj.SetActive(false);
			m_useDiaExpLabel.text = string.Empty;
		}
	}
}
}
