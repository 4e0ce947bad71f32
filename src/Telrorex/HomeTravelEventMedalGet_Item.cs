/*
 * Represents one medal box: it holds the box's server data, shows its medal count on a normal and
 * a special label, turns state requests into animator triggers, and forwards clicks to onTapFunc.
 * The button is off from Awake until WaitForTapReq and goes off again on TapReq.
 */
using UnityEngine;

using Telrorex.Network;

namespace Telrorex {
/**
 * メダルゲット演出：アイテム
 */
public class HomeTravelEventMedalGet_Item : MonoBehaviour {

	/* 自分がタップされたとき */
	public delegate void on_tap_func_t(HomeTravelEventMedalGet_Item in_item);

	public Animator m_animator;
	public UILabel m_medalNumLabel;
	public UILabel m_medalNumSpLabel;
	public UIButton m_button;
	
	/* 以下ワーク */

	public MedalBoxData medalBoxData { private get; set; }
	public int playId { get { return medalBoxData.play_id; } }
	public int boxId { get { return medalBoxData.box_id; } }
	/// <summary>
	/// A box is special when its real count exceeds its base count.
	/// </summary>
	public bool isSpecial { get { return medalBoxData.medal_num > medalBoxData.base_medal_num; } }
	public float shuffleRotRadian { get; set; } /* シャッフル用回転ラジアン */
	/// <summary>
	/// Write-only: the same count goes to both labels, and SetSpecial picks which one is visible.
	/// </summary>
	private int medalNum { set {
			m_medalNumLabel.text = "×" + value;
			m_medalNumSpLabel.text = "×" + value;
	} }
	public bool isOpened { get { return (medalBoxData.open_flg > 0); }}
	public on_tap_func_t onTapFunc { private get; set; }

	/**
	 * 初期化
	 */
	void Awake() {
		// Starts with the button off and the normal label showing, before any data is assigned.
		m_button.isEnabled = false;
		SetSpecial(false);
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void OnDestroy() {
	}

	/**
	 * 自分をタップしたかどうか
	 */
	public void OnClick() {
		if (onTapFunc != null) {
			onTapFunc.Invoke(this);
		}
	}
	
	/**
	 * メダル枚数を設定(デフォルト枚数)
	 */
	public void SetBaseMedalNum() {
		medalNum = medalBoxData.base_medal_num;
	}

	/**
	 * メダル枚数を設定(実際の枚数)
	 */
	public void SetMedalNum() {
		medalNum = medalBoxData.medal_num;
	}
	
	/**
	 * メダル枚数を設定(補間値算出)
	 */
	public void SetLerpMedalNum(float in_ratio) {
		// Interpolates from the base count to the real count, and the int cast truncates: base 10
		// and real 20 at ratio 0.55 show 15.
		medalNum = Mathf.Clamp((int)Mathf.Lerp(medalBoxData.base_medal_num, medalBoxData.medal_num, in_ratio), medalBoxData.base_medal_num, medalBoxData.medal_num + 1);
	}

	/**
	 * 特殊アイテム表示onoff
	 */
	public void SetSpecial(bool in_onoff) {
		m_medalNumLabel.gameObject.SetActive(!in_onoff);
		m_medalNumSpLabel.gameObject.SetActive(in_onoff);
	}

	/**
	 * メダル数特殊化表示アニメーションをトリガー
	 */
	public void ShowSpecialReq() {
		m_animator.SetTrigger("medal_sp_req");
		SetSpecial(true);
	}

	/**
	 * 閉じる
	 */
	public void CloseReq() {
		m_animator.SetTrigger("medal_in_req");
	}

	/**
	 * 箱状態にして開けるのを待つ
	 */
	public void WaitForTapReq() {
		m_animator.SetTrigger("box_wait_req");
		m_button.isEnabled = true;
	}
	
	/**
	 * 箱を開ける
	 */
	public void TapReq() {
		m_animator.SetTrigger("box_open_req");
		m_button.isEnabled = false;
	}

	/**
	 * リカバリ終了リクエスト
	 */
	public void RecoveryCloseReq() {
		m_animator.SetTrigger("recovery_close_req");
	}
}
}
