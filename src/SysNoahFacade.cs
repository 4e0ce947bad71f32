/*
 * Wraps the NoahUnity.Noah SDK as an abstract singleton whose subclasses supply the keys and the
 * GUID. Start and every resume reset results, subscribe to the SysNoahHandler events, resume the
 * SDK and call Connect; pausing closes the banner, suspends, unsubscribes and resets. Each handler
 * callback stores its result in the matching ResultState property and forwards it to the public
 * delegate of the matching name, while connect success chains into Commit and commit success into
 * SetGUID when a GUID was already accepted. Failed connects and commits are retried by coroutines
 * after an interval, and running out of connect retries marks Noah unavailable.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// NOAH SDKをUnity用にラップするシングルトンクラスです。
/// ハンドラをGameObjectにアタッチしてから使用してください。
/// </summary>
public abstract class SysNoahFacade : TALVORA.Common.Singleton<SysNoahFacade>
{
    //====================================================================================================
    /// <summary>
    /// Verbose
    /// </summary>
    //====================================================================================================
    public class Verbose : TALVORA.Common.Verbose<Verbose> {}

    /// <summary>
    /// バナーの表示位置
    /// </summary>
    public enum BANNER_POS_TYPE
    {
        /// <summary>
        /// 通常
        /// </summary>
        NORMAL = 0,
        /// <summary>
        /// センター
        /// </summary>
        CENTER,
        /// <summary>
        /// 対角
        /// </summary>
        OPPOSITE,
    }

    /// <summary>
    /// ハンドラー
    /// </summary>
    public delegate void OnHandlerCompleted(NoahUnity.Noah.ResultState result);

    //====================================================================================================
    // 変数
    //====================================================================================================
    private static bool noahDebug;  // デバッグフラグ(コンソールログの表示を切り替えます。)
    /// <summary>
    /// Static, so IsNoahUnavailable and NoahID can read it without an instance; set only when
    /// connect retries run out, and cleared by Connect and InitResultStatus.
    /// </summary>
    private static bool noahUnavailable;  // 初期化失敗
    /// <summary>
    /// Serialized default for the debug flag; OnSingletonAwake copies it into the static noahDebug,
    /// which Start then passes to the SDK.
    /// </summary>
    [SerializeField]
    private bool NOAH_DEBUG_FLAG = true;
    /// <summary>
    /// Counts every Connect call, the first included: with 3, Start's call plus two retries are
    /// made, and the third failure sees connectCount 3 &gt;= 3 and sets noahUnavailable.
    /// </summary>
    public int  connectRetryMax = 3;
    /// <summary>
    /// Seconds measured from lastConnectTime, the moment Connect was called, not from the failure:
    /// with 10 and a failure reported 4 seconds after the call, the retry comes about 6 seconds
    /// later.
    /// </summary>
    public float  connectRetryInterval = 10.0f;
    /// <summary>
    /// Counts Commit() calls the same way, but running out only stops the commit retries; it does
    /// not mark Noah unavailable.
    /// </summary>
    public int  commitRetryMax = 3;
    public float  commitRetryInterval = 10.0f;
    /// <summary>
    /// Static and resolved in OnSingletonAwake; AttachDelegateOnComplete and
    /// DetachDelegateOnComplete use it without a null check, so it must be found before Start.
    /// </summary>
    private static SysNoahHandler noahHandler = null;    //　Noahからイベントを受け取るハンドラー

    /// <summary>
    /// Starts as NORMAL, the enum's zero value, until BannerPosType is set.
    /// </summary>
    private BANNER_POS_TYPE m_BannerPosType;   //予約された表示位置

    /// <summary>
    /// These counters and timestamps are zeroed by InitResultStatus and read by the retry logic and
    /// coroutines.
    /// </summary>
    private int       connectCount;         // connect呼び出した回数
    private float     lastConnectTime;      // 最後にconnectを呼び出した時間
    private int       commitCount;          // commit呼び出した回数
    private float     lastCommitTime;       // 最後にcommitを呼び出した時間

    private bool      isWebView    = false;    // WebView表示状態(※Unity上では別に開く仕様は無い為、常にfalse想定)

    #region デリゲート
    /// <summary>
    /// Raised after the facade has stored the result and reacted to it, so subscribers already see
    /// the updated state; NoahInitSequence uses OnSetGUIDCompleted.
    /// </summary>
    public OnHandlerCompleted OnConnectCompleted;
    public OnHandlerCompleted OnCommitCompleted;
    public OnHandlerCompleted OnBannerViewCompleted;
    public OnHandlerCompleted OnReviewCompleted;
    public OnHandlerCompleted OnSetGUIDCompleted;
    public OnHandlerCompleted OnOfferCompleted;
    public OnHandlerCompleted OnRewardCompleted;
    public OnHandlerCompleted OnDeleteCompleted;
    #endregion
    #region アプリケーションID
    /// <summary>
    /// Consumer_key, Secret_key and Action_id go to every Connect; Action_id is also the key used
    /// by the parameterless Commit.
    /// </summary>
    public abstract string Consumer_key{ get; }     // Publisher ID
    public abstract string Secret_key { get; }      // アプリケーションキー
    public abstract string Action_id { get; }       // イベントキー
    /// <summary>
    /// An empty or null GUID keeps HasSetGUID false and makes NoahInitSequence skip the SetGUID
    /// request.
    /// </summary>
    public abstract string GUID { get; }            // 広告ID
    #endregion
    /// <summary>
    /// バナーが表示される位置
    /// </summary>
    public BANNER_POS_TYPE BannerPosType { get { return m_BannerPosType;} set{m_BannerPosType = value;} }

    /// <summary>
    /// 画面の向き
    /// </summary>
    public virtual NoahUnity.Noah.Orientation orientation { get { return NoahUnity.Noah.Orientation.P; } }    // インストールをユーザーに促す画面の向きを変更

    /// <summary>
    /// バナー表示の際の挙動
    /// </summary>
    public virtual NoahUnity.Noah.BannerEffect noahBannerEffect { get { return NoahUnity.Noah.BannerEffect.IN; } }

    /// <summary>
    /// リワード画面表示の際の挙動
    /// </summary>
    public virtual NoahUnity.Noah.RewardEffect noahRewardEffect { get { return NoahUnity.Noah.RewardEffect.S_CUR; } }

    /// <summary>
    /// 現在の表示向きを取得
    /// </summary>
    private NoahUnity.Noah.Orientation screenOrientation
    {
        // Reduces the configured orientation to P or L; for D it reads the device, and any device
        // state other than the two landscape and two portrait values, or any other configured
        // value, yields D. Example: L_H_R gives L, D with the device face up gives D.
        get
        {
            switch (orientation)
            {
                case NoahUnity.Noah.Orientation.P:
                case NoahUnity.Noah.Orientation.P_H:
                case NoahUnity.Noah.Orientation.P_H_R:
                    return NoahUnity.Noah.Orientation.P;

                case NoahUnity.Noah.Orientation.L:
                case NoahUnity.Noah.Orientation.L_H:
                case NoahUnity.Noah.Orientation.L_H_R:
                    return NoahUnity.Noah.Orientation.L;

                case NoahUnity.Noah.Orientation.D:
                    switch (Input.deviceOrientation)
                    {
                        case DeviceOrientation.LandscapeLeft:
                        case DeviceOrientation.LandscapeRight:
                            return NoahUnity.Noah.Orientation.L;

                        case DeviceOrientation.Portrait:
                        case DeviceOrientation.PortraitUpsideDown:
                            return NoahUnity.Noah.Orientation.P;

                        default:
                            break;
                    }

                    break;
            }

            return NoahUnity.Noah.Orientation.D;
        }
    }

    /// <summary>
    /// 現在の表示領域はHDであるかどうか
    /// </summary>
    private bool isHDScreen
    {
        // Only the width is compared, against the width GetBannerSize reports for the HD size of
        // the current orientation; a D orientation always counts as not HD.
        get
        {
            // HD広告サイズが表示領域以下かどうか
            int width  = ScreenInfo.GetRenderScreenWidth();

            switch (screenOrientation)
            {
                case NoahUnity.Noah.Orientation.P:
                    return width >= NoahUnity.Noah.Instance.GetBannerSize(NoahUnity.Noah.BannerSize.HD_320_48).x;

                case NoahUnity.Noah.Orientation.L:
                    return width >= NoahUnity.Noah.Instance.GetBannerSize(NoahUnity.Noah.BannerSize.HD_480_48).x;

                default:
                    break;
            }

            return false;
        }
    }

    /// <summary>
    /// バナー広告のサイズを取得
    /// </summary>
    private NoahUnity.Noah.BannerSize BannerSize
    {
        // Landscape picks HD_480_48 or SD_480_32 and portrait HD_320_48 or SD_320_32 by
        // isHDScreen; D yields SIZE_NONE.
        get
        {
            if (NoahUnity.Noah.Orientation.L == screenOrientation)
            {
                // 横向き
                if (isHDScreen)
                {
                    return NoahUnity.Noah.BannerSize.HD_480_48;
                }
                else
                {
                    return NoahUnity.Noah.BannerSize.SD_480_32;
                }
            }
            else if (NoahUnity.Noah.Orientation.P == screenOrientation)
            {
                // 縦向き
                if (isHDScreen)
                {
                    return NoahUnity.Noah.BannerSize.HD_320_48;
                }
                else
                {
                    return NoahUnity.Noah.BannerSize.SD_320_32;
                }
            }

            return NoahUnity.Noah.BannerSize.SIZE_NONE;
        }
    }

    /// <summary>
    /// バナー広告の表示位置を取得
    /// </summary>
    private Vector2 BannerPosition
    {
        // x always centres the banner; y uses 0 as the top edge, as the inline comments show, and
        // DROP swaps the NORMAL and OPPOSITE positions used by IN. Example: width 1080, height
        // 1920 and a size of (640, 96) give (220, 1824) for IN with NORMAL. Any other effect
        // yields Vector2.zero.
        get
        {
            Vector2 size = NoahUnity.Noah.Instance.GetBannerSize(BannerSize);
            int width  = ScreenInfo.GetRenderScreenWidth();
            int height = ScreenInfo.GetRenderScreenHeight();

            switch (noahBannerEffect)
            {
                case NoahUnity.Noah.BannerEffect.IN:
                    switch (m_BannerPosType)
                    {
                    case SysNoahFacade.BANNER_POS_TYPE.NORMAL:
                        //下
                        return new Vector2((width - size.x) * 0.5f, height - size.y);
                    case BANNER_POS_TYPE.CENTER:
                        //画面中心
                        return new Vector2((width - size.x) * 0.5f, (height - size.y) * 0.5f);
                    case SysNoahFacade.BANNER_POS_TYPE.OPPOSITE:
                        //上
                        return new Vector2((width - size.x) * 0.5f, 0);
                    }
                    break;

                case NoahUnity.Noah.BannerEffect.DROP:
                    switch (m_BannerPosType)
                    {
                    case BANNER_POS_TYPE.NORMAL:
                        //上
                        return new Vector2((width - size.x) * 0.5f, 0);
                    case BANNER_POS_TYPE.CENTER:
                        //画面中心
                        return new Vector2((width - size.x) * 0.5f, (height - size.y) * 0.5f);
                    case BANNER_POS_TYPE.OPPOSITE:
                        //下
                        return new Vector2((width - size.x) * 0.5f,  height - size.y);
                    }
                    break;
            }

            return Vector2.zero;
        }
    }

    /// <summary>
    /// ユーザーID(adid)を取得
    /// </summary>
    public static string NoahID
    {
        get
        { 
            // Empty while Noah is unavailable, so the SDK is not asked for an ID after connect
            // retries have run out.
            return IsNoahUnavailable ? string.Empty : NoahUnity.Noah.Instance.GetNoahID();
        }
    }

    /// <summary>
    /// 初期化失敗フラグを取得
    /// </summary>
    public static bool IsNoahUnavailable { get { return noahUnavailable; } }

    /// <summary>
    /// connect呼び出し結果
    /// </summary>
    public NoahUnity.Noah.ResultState ConnectResultState { get; private set; }

    /// <summary>
    /// commit呼び出し結果
    /// </summary>
    public NoahUnity.Noah.ResultState CommitResultState { get; private set; }

    /// <summary>
    /// Banner呼び出し結果
    /// </summary>
    public NoahUnity.Noah.ResultState BannerResultState { get; private set; }

    /// <summary>
    /// review呼び出し結果
    /// </summary>
    public NoahUnity.Noah.ResultState ReviewResultState { get; private set; }

    /// <summary>
    /// setGUID呼び出し結果
    /// </summary>
    public NoahUnity.Noah.ResultState SetGUIDResultState { get; private set; }

    /// <summary>
    /// Offer呼び出し結果
    /// </summary>
    public NoahUnity.Noah.ResultState OfferResultState { get; private set; }

    /// <summary>
    /// RewardView呼び出し結果
    /// </summary>
    public NoahUnity.Noah.ResultState RewardViewResultState { get; private set; }

    /// <summary>
    /// DeleteAll呼び出し結果
    /// </summary>
    public NoahUnity.Noah.ResultState DeleteReustState { get; private set; }

    /// <summary>
    /// 有効状態
    /// </summary>
    public static bool Enabled { get { return true; } }

    /// <summary>
    /// 接続しているかどうか
    /// </summary>
    public static bool Connected
    {
        get
        {
            // Only an OK connect result counts; InitResultStatus resets it to COMMIT, so this
            // stays false after Start or a resume until the connect callback reports OK.
            return   (null                 != SysNoahFacade.Instance)
                  && (NoahUnity.Noah.ResultState.OK == SysNoahFacade.Instance.ConnectResultState);
        }
    }

    /// <summary>
    /// バナーが表示されているかどうか
    /// </summary>
    public static bool IsBannerDisplayed
    {
        get
        {
            // Both OK and SHOW_COMPLETE count as displayed, so CloseBanner acts in either case.
            return   (null != SysNoahFacade.Instance)
                  && ((NoahUnity.Noah.ResultState.OK == SysNoahFacade.Instance.BannerResultState)
                  ||  (NoahUnity.Noah.ResultState.SHOW_COMPLETE == SysNoahFacade.Instance.BannerResultState));
        }
    }

    /// <summary>
    /// GUID認証を一回以上やったかどうか
    /// </summary>
    public static bool HasSetGUID
    {
        get
        {
            // Because InitResultStatus resets SetGUIDResultState to COMMIT, this is false after
            // every Start or resume until a new SetGUID reports OK.
            return   (null                != SysNoahFacade.Instance)
                  && (!string.IsNullOrEmpty(SysNoahFacade.Instance.GUID))
                  && (NoahUnity.Noah.ResultState.OK == SysNoahFacade.Instance.SetGUIDResultState);
        }
    }

    /// <summary>
    /// アプリ誘導出来るかどうか
    /// </summary>
    public static bool IsOfferEnable
    {
        get
        {
            // Offer needs a connection, an accepted GUID and the SDK's offer flag all at once.
            return Connected && HasSetGUID && NoahUnity.Noah.Instance.GetOfferFlag();
        }
    }

    /// <summary>
    /// デバッグフラグを取得する
    /// </summary>
    public static bool IsDebugMode{ get{return noahDebug;} }

#region Unityコールバックメソッド

    /// <summary>
    /// シングルトン初期化
    /// 初めてInstanceプロパティにアクセスされた時に一度だけ呼ばれる
    /// </summary>
    protected override void OnSingletonAwake()
    {
        // イベントを受け取るハンドラー
        noahHandler = GetComponent<SysNoahHandler>();
        // Falls back to the object named "Noah" that NoahInitializer creates, where the handler is
        // added before the facade.
        if( noahHandler == null )
        {
            noahHandler = GameObject.Find("Noah").GetComponent<SysNoahHandler>();
        }

        // デバッグフラグを反映
        noahDebug = NOAH_DEBUG_FLAG;
    }

    /// <summary>
    /// startメソッド
    /// </summary>
    protected virtual void Start()
    {
        // Results are reset and events subscribed before Connect, so connectCount starts at 0 and
        // becomes 1, and the connect callback is already routed to handlerOnConnectCompleted.
        InitResultStatus();
        AttachDelegateOnComplete();

        // 通信を再開する(Pauseしているなら)
        NoahUnity.Noah.Instance.Resume();

        // デバッグ動作を切り替えてconnectを呼ぶ
        NoahUnity.Noah.Instance.SetDebugMode( noahDebug );
        Connect();
    }

    //----------------------------------------------------------------------------------------------------
    // サスペンド・リジューム通知
    //----------------------------------------------------------------------------------------------------
    public void OnApplicationPause(bool flag)
    {
        // Pausing unsubscribes before resetting, so results reported while paused are not stored
        // and Connected reads false until resumed.
        if (flag)
        {
            // バナーを非表示にして
            NoahUnity.Noah.Instance.CloseBanner();

            // 通信を中断する
            NoahUnity.Noah.Instance.Suspend();

            // 初期化
            DetachDelegateOnComplete();
            InitResultStatus();
        }
        else
        {
            // 初期化
            InitResultStatus();
            // Resume repeats Start's order: reset, subscribe, resume the SDK, then connect.
            AttachDelegateOnComplete();

            // 通信を再開する
            NoahUnity.Noah.Instance.Resume();

            // connect～GUIDの処理を一通り行う
            SysNoahFacade.Instance.Connect();
        }
    }

    /// <summary>
    /// シングルトン破棄
    /// OnDestroyの前に呼ばれる
    /// </summary>
    protected override void OnSingletonDestroy()
    {
        // コルーチンを終了
        StopAllCoroutines();

        // 通信を中断する
        NoahUnity.Noah.Instance.Suspend();

        // 全ての通信を終了する
        NoahUnity.Noah.Instance.Close();

        // 親クラスの呼び出し
        base.OnSingletonDestroy();
    }
#endregion

#region 公開メソッド

    /// <summary>
    /// NOAHサーバーへ接続する
    /// </summary>
    public void Connect()
    {
        // Clears the unavailable flag but not connectCount: after retries ran out with a count of
        // 3, an explicit Connect makes it 4 and one more failure sets the flag again without a
        // retry.
        noahUnavailable = false;
        connectCount++;
        NoahUnity.Noah.Instance.Connect(Consumer_key, Secret_key, Action_id, null);
        // Recorded after the SDK call; RetryConnect measures its interval from this time.
        lastConnectTime = Time.time;
    }

    /// <summary>
    /// 既定のイベントキーでコミットする
    /// </summary>
    public void Commit()
    {
        // Not gated on Connected; it is reached from a successful connect and from RetryCommit,
        // and these calls are the ones commitCount limits.
        commitCount++;
        NoahUnity.Noah.Instance.Commit(Action_id, null);
        lastCommitTime = Time.time;
    }

    /// <summary>
    /// 指定のイベントキーでコミットする
    /// </summary>
    public void Commit(string action_id)
    {
        // Unlike the default Commit, this does not touch commitCount or lastCommitTime.
        if (Connected)
        {
            NoahUnity.Noah.Instance.Commit(action_id, null);
        }
    }

    /// <summary>
    /// バナーを表示する
    /// </summary>
    public void OpenBanner()
    {
        if (isWebView)
        {
            return;
        }

        if (Connected)
        {
            NoahUnity.Noah.Instance.SetBannerEffect(noahBannerEffect);
            // With orientation D the size passed here is SIZE_NONE.
            NoahUnity.Noah.Instance.ShowBannerView(BannerSize, (int)BannerPosition.x, (int)BannerPosition.y, null);
        }
    }

    /// <summary>
    /// バナーを閉じる
    /// </summary>
    public void CloseBanner()
    {
        // Only closes when IsBannerDisplayed; OnApplicationPause closes the SDK banner directly
        // without this check.
        if (IsBannerDisplayed)
        {
            NoahUnity.Noah.Instance.CloseBanner();
        }
    }

    /// <summary>
    /// アプリ誘導画面を表示する
    /// </summary>
    public void Offer()
    {
        if (IsOfferEnable)
        {
            // Passes the configured orientation, not the reduced screenOrientation used for
            // banners.
            NoahUnity.Noah.Instance.Offer(GUID, orientation, null);
        }
    }

    /// <summary>
    /// リワード画面を表示する
    /// </summary>
    public void ShowRewardView()
    {
        if (Connected)
        {
            NoahUnity.Noah.Instance.SetRewardEffect(noahRewardEffect);
            // Always requested at (0, 0), after setting the reward effect from noahRewardEffect.
            NoahUnity.Noah.Instance.GetRewardView(0, 0, null);
        }
    }

    /// <summary>
    /// GUID認証を行う
    /// </summary>
    public void SetGUID()
    {
        if (Connected)
        {
            // Sends nothing while not connected; handlerOnSetGUIDCompleted is where
            // SetGUIDResultState, and so HasSetGUID, get updated.
            NoahUnity.Noah.Instance.SetGUID(GUID, null);
        }
    }

    /// <summary>
    /// レビュー誘導ダイアログを表示する
    /// </summary>
    public void LeadReview()
    {
        if (Connected)
        {
            NoahUnity.Noah.Instance.Review(null);
        }
    }

    /// <summary>
    /// デバッグ動作を切り替える
    /// </summary>
    public void SetDebugMode(bool isDebug)
    {
        // Keeps the static flag read by IsDebugMode in step with the SDK setting.
        noahDebug = isDebug;
        NoahUnity.Noah.Instance.SetDebugMode(isDebug);
    }

    /// <summary>
    /// 広告IDのダイアログを表示する
    /// </summary>
    public void ShowAdIDDialog()
    {
        // Unlike the other public methods, not gated on Connected or availability.
        NoahUnity.Noah.Instance.AdAlert();
    }
#endregion

#region 内部処理

    //----------------------------------------------------------------------------------------------------
    // 結果と呼び出し回数を初期化
    //----------------------------------------------------------------------------------------------------
    private void InitResultStatus()
    {
        // COMMIT serves as the no-result-yet value; since Connected, IsBannerDisplayed and
        // HasSetGUID test for OK or SHOW_COMPLETE, all read false after this reset.
        ConnectResultState    = NoahUnity.Noah.ResultState.COMMIT;
        CommitResultState     = NoahUnity.Noah.ResultState.COMMIT;
        BannerResultState     = NoahUnity.Noah.ResultState.COMMIT;
        ReviewResultState     = NoahUnity.Noah.ResultState.COMMIT;
        SetGUIDResultState    = NoahUnity.Noah.ResultState.COMMIT;
        OfferResultState      = NoahUnity.Noah.ResultState.COMMIT;
        RewardViewResultState = NoahUnity.Noah.ResultState.COMMIT;
        DeleteReustState      = NoahUnity.Noah.ResultState.COMMIT;

        noahUnavailable = false;
        // Zeroing the counts gives each Start or resume a full set of connect and commit retries.
        connectCount    = 0;
        lastConnectTime = 0.0f;
        commitCount     = 0;
        lastCommitTime  = 0.0f;
    }

    //----------------------------------------------------------------------------------------------------
    // ハンドラーの完了通知を登録
    //----------------------------------------------------------------------------------------------------
    private void AttachDelegateOnComplete()
    {
        // 二重登録を防ぐ
        DetachDelegateOnComplete();

        // The detach just before this keeps each handler subscribed once even when Start and a
        // resume both attach; removing a delegate that is not subscribed leaves the event
        // unchanged.
        noahHandler.OnConnectCompleted    += new SysNoahHandler.OnHandlerCompleted(handlerOnConnectCompleted);
        noahHandler.OnCommitCompleted     += new SysNoahHandler.OnHandlerCompleted(handlerOnCommitCompleted);
        noahHandler.OnBannerViewCompleted += new SysNoahHandler.OnHandlerCompleted(handlerOnBannerViewCompleted);
        noahHandler.OnReviewCompleted     += new SysNoahHandler.OnHandlerCompleted(handlerOnReviewCompleted);
        noahHandler.OnSetGUIDCompleted    += new SysNoahHandler.OnHandlerCompleted(handlerOnSetGUIDCompleted);
        noahHandler.OnOfferCompleted      += new SysNoahHandler.OnHandlerCompleted(handlerOnOfferCompleted);
        noahHandler.OnRewardCompleted     += new SysNoahHandler.OnHandlerCompleted(handlerOnRewardCompleted);
        noahHandler.OnDeleteCompleted     += new SysNoahHandler.OnHandlerCompleted(handlerOnDeleteCompleted);
    }

    //----------------------------------------------------------------------------------------------------
    // ハンドラーの完了通知を解除
    //----------------------------------------------------------------------------------------------------
    private void DetachDelegateOnComplete()
    {
        // Fresh delegate instances remove the earlier ones because delegates compare equal by
        // target and method.
        noahHandler.OnConnectCompleted    -= new SysNoahHandler.OnHandlerCompleted(handlerOnConnectCompleted);
        noahHandler.OnCommitCompleted     -= new SysNoahHandler.OnHandlerCompleted(handlerOnCommitCompleted);
        noahHandler.OnBannerViewCompleted -= new SysNoahHandler.OnHandlerCompleted(handlerOnBannerViewCompleted);
        noahHandler.OnReviewCompleted     -= new SysNoahHandler.OnHandlerCompleted(handlerOnReviewCompleted);
        noahHandler.OnSetGUIDCompleted    -= new SysNoahHandler.OnHandlerCompleted(handlerOnSetGUIDCompleted);
        noahHandler.OnOfferCompleted      -= new SysNoahHandler.OnHandlerCompleted(handlerOnOfferCompleted);
        noahHandler.OnRewardCompleted     -= new SysNoahHandler.OnHandlerCompleted(handlerOnRewardCompleted);
        noahHandler.OnDeleteCompleted     -= new SysNoahHandler.OnHandlerCompleted(handlerOnDeleteCompleted);
    }

    //----------------------------------------------------------------------------------------------------
    // connect完了通知
    //----------------------------------------------------------------------------------------------------
    private void handlerOnConnectCompleted(NoahUnity.Noah.ResultState resultState, string msg)
    {
        ConnectResultState = resultState;

        // A successful connect starts the commit step straight away, using the default Action_id.
        if (NoahUnity.Noah.ResultState.OK == ConnectResultState)
        {
            // 接続成功したのでコミットする
            Commit();
        }
        else if (NoahUnity.Noah.ResultState.COMMIT == ConnectResultState
              || NoahUnity.Noah.ResultState.ERROR == ConnectResultState)
        {
            // Stops any pending RetryConnect before deciding, so at most one waits at a time;
            // stopping by name works because the coroutine is started by name below.
            StopCoroutine("RetryConnect");

            // Both COMMIT and ERROR count as failures here; reaching the limit sets
            // noahUnavailable, which NoahInitSequence's Init state treats as a reason to stop and
            // which makes NoahID return empty.
            if (connectCount >= connectRetryMax)
            {
                // リトライ回数を超えたので初期化失敗
                noahUnavailable = true;
            }
            else
            {
                // The interval is passed as the coroutine's argument, so a changed
                // connectRetryInterval applies to the next retry.
                StartCoroutine("RetryConnect", connectRetryInterval);
            }
        }

        if (null != OnConnectCompleted)
        {
            OnConnectCompleted(resultState);
        }
    }

    //----------------------------------------------------------------------------------------------------
    // commit完了通知
    //----------------------------------------------------------------------------------------------------
    private void handlerOnCommitCompleted(NoahUnity.Noah.ResultState resultState, string msg)
    {
        CommitResultState = resultState;

        if (NoahUnity.Noah.ResultState.OK == CommitResultState)
        {
            // After a reset HasSetGUID is false, so on a fresh Start or resume this sends nothing
            // and the first SetGUID comes from NoahInitSequence.
            if (HasSetGUID)
            {
                SetGUID();
            }
        }
        else if (NoahUnity.Noah.ResultState.ERROR == CommitResultState)
        {
            // Only ERROR retries a commit; a COMMIT result neither retries nor moves on to
            // SetGUID.
            StopCoroutine("RetryCommit");

            // Running out of commit retries still proceeds to SetGUID under the same HasSetGUID
            // condition as success.
            if (commitCount >= commitRetryMax)
            {
                if (HasSetGUID)
                {
                    SetGUID();
                }
            }
            else
            {
                StartCoroutine("RetryCommit", commitRetryInterval);
            }
        }

        if (null != OnCommitCompleted)
        {
            OnCommitCompleted(resultState);
        }
    }

    //----------------------------------------------------------------------------------------------------
    // バナー表示完了通知
    //----------------------------------------------------------------------------------------------------
    private void handlerOnBannerViewCompleted(NoahUnity.Noah.ResultState resultState, string msg)
    {
        // Each remaining handler only stores its result and forwards it; BannerResultState here
        // drives IsBannerDisplayed.
        BannerResultState = resultState;

        if (null != OnBannerViewCompleted)
        {
            OnBannerViewCompleted(resultState);
        }
    }

    //----------------------------------------------------------------------------------------------------
    // レビュー誘導完了通知
    //----------------------------------------------------------------------------------------------------
    private void handlerOnReviewCompleted(NoahUnity.Noah.ResultState resultState, string msg)
    {
        ReviewResultState = resultState;

        if (null != OnReviewCompleted)
        {
            OnReviewCompleted(resultState);
        }
    }

    //----------------------------------------------------------------------------------------------------
    // GUID認証完了通知
    //----------------------------------------------------------------------------------------------------
    private void handlerOnSetGUIDCompleted(NoahUnity.Noah.ResultState resultState, string msg)
    {
        // Stored before forwarding, so when NoahInitSequence receives OK for a non-empty GUID,
        // HasSetGUID already reads true.
        SetGUIDResultState = resultState;

        if (null != OnSetGUIDCompleted)
        {
            OnSetGUIDCompleted(resultState);
        }
    }

    //----------------------------------------------------------------------------------------------------
    // アプリ誘導完了通知
    //----------------------------------------------------------------------------------------------------
    private void handlerOnOfferCompleted(NoahUnity.Noah.ResultState resultState, string msg)
    {
        OfferResultState = resultState;

        if (null != OnOfferCompleted)
        {
            OnOfferCompleted(resultState);
        }
    }

    //----------------------------------------------------------------------------------------------------
    // リワード表示完了通知
    //----------------------------------------------------------------------------------------------------
    private void handlerOnRewardCompleted(NoahUnity.Noah.ResultState resultState, string msg)
    {
        RewardViewResultState = resultState;

        if (null != OnRewardCompleted)
        {
            OnRewardCompleted(resultState);
        }
    }

    //----------------------------------------------------------------------------------------------------
    // 削除完了通知
    //----------------------------------------------------------------------------------------------------
    private void handlerOnDeleteCompleted(NoahUnity.Noah.ResultState resultState, string msg)
    {
        DeleteReustState = resultState;

        if (null != OnDeleteCompleted)
        {
            OnDeleteCompleted(resultState);
        }
    }

    //----------------------------------------------------------------------------------------------------
    // 一定時間待ってconnectを再実行
    //----------------------------------------------------------------------------------------------------
    private IEnumerator RetryConnect(float interval)
    {
        // Waits frame by frame until interval seconds have passed since the last Connect: with a
        // connect at 2.0 and an interval of 10, it runs at the first frame where Time.time >=
        // 12.0, or at once if that time has already passed.
        while (Time.time < lastConnectTime + interval)
        {
            yield return null;
        }

        // Goes through Connect, so this attempt counts toward connectRetryMax.
        Connect();
    }

    //----------------------------------------------------------------------------------------------------
    // 一定時間待ってcommitを再実行
    //----------------------------------------------------------------------------------------------------
    private IEnumerator RetryCommit(float interval)
    {
        // Same timing as RetryConnect, measured from lastCommitTime.
        while (Time.time < lastCommitTime + interval)
        {
            yield return null;
        }

        // Goes through the default Commit, so the attempt counts toward commitRetryMax and uses
        // Action_id.
        Commit();
    }
#endregion
}
