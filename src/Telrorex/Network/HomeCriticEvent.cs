using System;

namespace Telrorex.Network
{
    /// <summary>
    /// ゲーム内ミッション達成報酬タイプ1用（Too Meetイベント）
    /// </summary>
    [Serializable]
    public class CriticEventComplete
    {
        /// <summary>
        /// Int flag. The award and mission texts are there for display when it is set.
        /// </summary>
        public int is_complete;     // ミッション達成フラグ
        public int award_id;        // アワードID
        public string text_award;   // アワード名
        public string text_mission; // ミッション名
        public PrizeData[] prize_list;  // 報酬リスト
    }
}
