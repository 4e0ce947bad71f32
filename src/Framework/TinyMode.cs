/*
 * Runs one mode function on each Exec call and switches to a requested function, optionally after
 * a wait. Req stores the next function and a wait predicate. Each Exec first calls the wait
 * predicate, and nothing runs while it returns true. Once it returns false, the predicate is
 * dropped, the pending function becomes current, and the current function runs. The delay overload
 * counts down by the value passed to Exec, so that value must be the time per call for the delay
 * to be measured in seconds.
 */
namespace Framework {
/// <summary>
/// 簡易的なモードクラスです.
/// </summary>
public class TinyMode {

	/// <summary>
	/// モード関数デリゲート.
	/// </summary>
	public delegate void ModeFuncDelegate();

	/// <summary>
	/// 待ち関数デリゲート.
	/// </summary>
	/// <returns>trueで待ちを継続する.falseの場合待ちを継続せず次のモードに進行する.</returns>
	public delegate bool WaitFuncDelegate(float in_elapsed_time);

	/// <summary>現在のモード法数</summary>
	ModeFuncDelegate currentFunc = null;
	public ModeFuncDelegate CurrentFunc { get { return this.currentFunc; } }

	/// <summary>モード実行前の経過時間</summary>
	float elapsedTime = 0f;
	public float ElapsedTime { get { return elapsedTime; } }

	public void Exec(float in_elapsedTime)
	{
		bool is_wait = false;

		// モードを更新.
		elapsedTime = in_elapsedTime;

		// 待ち処理.
		if (waitFunc != null )
		{
			// 待ち成立を判定.
			is_wait = waitFunc(in_elapsedTime);

			// 待ち成立.
			if ( !is_wait ) waitFunc = null;
		}

		// 待ち中でない.
		if ( !is_wait )
		{
			// A request made by the current function during this call takes effect on the next
			// Exec, because the switch happens before the call.
			if ( isNextRequested )
			{
				currentFunc = nextFuncReq;

				nextFuncReq = null;
				isNextRequested = false;
			}

			if ( currentFunc != null ) currentFunc();
		}
	}

	/// <summary>
	/// 次のモード処理を実行する。
	/// </summary>
	/// <param name="in_func">In_func.</param>
	public void Req(ModeFuncDelegate in_func)
	{
		// Resets the shared countdown; a later Req with a delay overwrites it, so only one delay
		// is ever pending.
		delayTimer = 0;

		Req( in_func, null );
	}

	public void Req(ModeFuncDelegate in_func, float in_delay)
	{
		delayTimer = in_delay;

		Req(in_func, DelayTimerWait);
	}

	public void Req(ModeFuncDelegate in_func, WaitFuncDelegate in_waitFunc)
	{
		nextFuncReq = in_func;
		waitFunc = in_waitFunc;
		isNextRequested = true;
	}

	/// <summary>
	/// 次のモードをリクエストして
	/// 即時Execを実行する。
	/// タイマー０で、タイマー消耗待ちさせたくない場合
	/// 直ちにシフトさせたい場合に使う
	/// </summary>
	/// <param name="in_func">In_func.</param>
	public void ReqExec(ModeFuncDelegate in_func)
	{
		Req(in_func);
		// The function runs now and the request stays pending, so the next Exec switches to it and
		// runs it again.
		if ( in_func != null ) in_func();
	}

	// ---------------- private

	ModeFuncDelegate nextFuncReq = null;
	bool		isNextRequested = false;
	float		delayTimer		= 0f;
	WaitFuncDelegate waitFunc = null;

	private bool DelayTimerWait(float in_elapsed_time)
	{
		delayTimer -= in_elapsed_time;
		// For example, a delay of 0.5 with steps of 0.2 returns true, true, then false on the
		// third call, when the remainder is -0.1.
		return ( delayTimer > 0f );
	}
}

}
