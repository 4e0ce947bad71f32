/// <summary>
/// Noah初期化のシーケンス管理
/// </summary>
public class NoahInitSequence : TALVORA.Common.Singleton<NoahInitSequence>
{
    //====================================================================================================
    /// <summary>
    /// Verbose
    /// </summary>
    //====================================================================================================
    public class Verbose : TALVORA.Common.Verbose<Verbose> {}
    /// <summary>
    /// Null until Start creates it, which is why OnApplicationPause checks it before calling set.
    /// </summary>
    private TALVORA.Common.Mode m_Mode;

    /// <summary>
    /// None means nothing more to do until the next resume; Init re-runs its checks every frame
    /// until it can move on; WaitSetGUID idles until OnSetGUIDCompleted picks the next state.
    /// </summary>
    private enum State
    {
        None,
        Init,
        WaitSetGUID,
    }

    //----------------------------------------------------------------------------------------------------
    // 起動時処理
    //----------------------------------------------------------------------------------------------------
    private void Start()
    {
        // Init_Proc and WaitSetGUID_Proc share their names with the Init and WaitSetGUID states
        // and nothing in this class calls them directly, so they are reached through this object;
        // setting Init makes the first Update start the checks.
        m_Mode = TALVORA.Common.Mode.create<State>(this);
        m_Mode.set(State.Init);
    }

    //----------------------------------------------------------------------------------------------------
    // 更新
    //----------------------------------------------------------------------------------------------------
    private void Update()
    {
        // Runs the current state each frame; Start must have run first, since m_Mode is only
        // created there.
        m_Mode.proc();
    }

    //----------------------------------------------------------------------------------------------------
    // アプリケーションがポーズ状態になった時に通知
    //----------------------------------------------------------------------------------------------------
    public void OnApplicationPause(bool flag)
    {
        // Only the resume notification (flag false) restarts from Init; SysNoahFacade's own resume
        // handling resets its results and calls Connect, so Init_Proc waits again until Connected
        // turns true.
        if (!flag && null != m_Mode)
        {
            m_Mode.set(State.Init);
        }
    }

    //----------------------------------------------------------------------------------------------------
    // シングルトン初期化
    // 初めてInstanceプロパティにアクセスされた時に一度だけ呼ばれる
    //----------------------------------------------------------------------------------------------------
    protected override void OnSingletonAwake()
    {
    }

    //----------------------------------------------------------------------------------------------------
    // シングルトン破棄
    // OnDestroyの前に呼ばれる
    //----------------------------------------------------------------------------------------------------
    protected override void OnSingletonDestroy()
    {
    }

    //--------------------------------------------------
    // 広告ID取得完了時に通知
    // 継承クラスでオーバーライドして使用
    //--------------------------------------------------
    protected virtual void OnSetGUIDSuccess(string noahID)
    {
    }

    //====================================================================================================
    // 初期化処理
    //====================================================================================================
    private void Init_Proc()
    {
        //--------------------------------------------------
        // 初期化に失敗していたら以降の処理を行わない
        //--------------------------------------------------
        if (SysNoahFacade.IsNoahUnavailable)
        {
            // SysNoahFacade sets this after its connect retries run out; stopping here keeps the
            // sequence idle until a later resume sets Init again.
            m_Mode.set(State.None);
            return;
        }

        //--------------------------------------------------
        // connectが成功していなければスキップ
        //--------------------------------------------------
        if (!SysNoahFacade.Connected)
        {
            // Returning without changing state keeps the sequence in Init, so these checks repeat
            // every frame until the connect result is OK or Noah becomes unavailable.
            return;
        }

        //--------------------------------------------------
        // 前に一回GUIDが成功していたらスキップ
        //--------------------------------------------------
        if (SysNoahFacade.HasSetGUID)
        {
            // HasSetGUID is only true when GUID is non-empty and the last SetGUID result was OK,
            // so no second request is sent.
            m_Mode.set(State.None);
        }
        else if(!string.IsNullOrEmpty(SysNoahFacade.Instance.GUID))
        {
            // With an empty GUID neither branch runs and the state stays Init, so the check
            // repeats each frame; SetGUID itself only sends while Connected, which was checked
            // above.
            SysNoahFacade.Instance.SetGUID();
            // NOAH側からのレスポンス通知を受け取るコールバックを設定
            SysNoahFacade.Instance.OnSetGUIDCompleted += new SysNoahFacade.OnHandlerCompleted(OnSetGUIDCompleted);
            // WaitSetGUID_Proc is empty, so the state only changes when OnSetGUIDCompleted runs.
            m_Mode.set(State.WaitSetGUID);
        }
    }

    //====================================================================================================
    // GUID認証リクエスト完了待ち処理
    //====================================================================================================
    private void WaitSetGUID_Proc()
    {
    }

    //----------------------------------------------------------------------------------------------------
    // GUID認証リクエスト完了時に通知を受け取る
    //----------------------------------------------------------------------------------------------------
    private void OnSetGUIDCompleted(NoahUnity.Noah.ResultState resultState)
    {
        // Unsubscribing first means each request gets one callback; Init_Proc subscribes again
        // before every new wait, and removal with a fresh delegate works because delegates compare
        // equal by target and method.
        SysNoahFacade.Instance.OnSetGUIDCompleted -= new SysNoahFacade.OnHandlerCompleted(OnSetGUIDCompleted);

        // Results other than COMMIT, OK and ERROR match no case and leave the state as it is.
        switch (resultState)
        {
            //--------------------------------------------------
            // NOAH_RESULT_STATE_COMMIT
            //--------------------------------------------------
            case NoahUnity.Noah.ResultState.COMMIT:
                // コミットが行われていないので再度コミットさせるためにInit_Procへ進める
                m_Mode.set( State.Init );
            // COMMIT is also the value SysNoahFacade resets its results to, so going back to Init
            // re-runs the checks and sends SetGUID again while connected.
            break;

            //--------------------------------------------------
            // NOAH_RESULT_STATE_OK で成功
            //--------------------------------------------------
            case NoahUnity.Noah.ResultState.OK:
                if (!string.IsNullOrEmpty(SysNoahFacade.NoahID))
                {
                    // NoahID is empty when Noah is unavailable, so subclasses only see a non-empty
                    // ID.
                    OnSetGUIDSuccess(SysNoahFacade.NoahID);
                }

                // 以降処理なし
                m_Mode.set(State.None);
                break;

            //--------------------------------------------------
            // NOAH_RESULT_STATE_ERROR 失敗
            //--------------------------------------------------
            case NoahUnity.Noah.ResultState.ERROR:
                // 以降処理なし
                m_Mode.set(State.None);
                break;
        }
    }
}
