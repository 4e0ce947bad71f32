/*
 * Receives Noah SDK callbacks, one string message per method. Each method raises its matching
 * event with a result code read from the message's leading digits, plus the message itself.
 */
using UnityEngine;

// Noah SDK からのコールバック(UnitySendMessage)を受け取り, イベントで通知する.
public class SysNoahHandler : MonoBehaviour
{
    public delegate void OnHandlerCompleted(NoahUnity.Noah.ResultState result, string msg);

    public event OnHandlerCompleted OnConnectCompleted;
    public event OnHandlerCompleted OnCommitCompleted;
    public event OnHandlerCompleted OnBannerViewCompleted;
    public event OnHandlerCompleted OnReviewCompleted;
    public event OnHandlerCompleted OnSetGUIDCompleted;
    public event OnHandlerCompleted OnOfferCompleted;
    public event OnHandlerCompleted OnRewardCompleted;
    public event OnHandlerCompleted OnDeleteCompleted;

    /// <summary>
    /// These private methods are reached by name through UnitySendMessage, so renaming one stops
    /// its callback from arriving.
    /// </summary>
    void OnConnect(string msg)    { raise(OnConnectCompleted, msg); }
    void OnCommit(string msg)     { raise(OnCommitCompleted, msg); }
    void OnBannerView(string msg) { raise(OnBannerViewCompleted, msg); }
    void OnReview(string msg)     { raise(OnReviewCompleted, msg); }
    void OnSetGUID(string msg)    { raise(OnSetGUIDCompleted, msg); }
    void OnOffer(string msg)      { raise(OnOfferCompleted, msg); }
    void OnReward(string msg)     { raise(OnRewardCompleted, msg); }
    void OnDelete(string msg)     { raise(OnDeleteCompleted, msg); }

    // msg の先頭は結果コード(ResultState の数値).
    private static void raise(OnHandlerCompleted handler, string msg)
    {
        int code;
        // A null message is handled as empty and gives code 0.
        string s = msg ?? "";
        // Only leading ASCII digits are counted: "3abc" gives len 1 and code 3, while "-1" or
        // "abc" gives len 0.
        int len = 0;
        while (len < s.Length && s[len] >= '0' && s[len] <= '9') len++;
        // TryParse leaves code at 0 when the digit run is empty or too large for int, e.g. eleven
        // digits.
        int.TryParse(s.Substring(0, len), out code);
        if (handler != null)
        {
            // The unmodified msg, including null, is passed through.
            handler((NoahUnity.Noah.ResultState)code, msg);
        }
    }
}
