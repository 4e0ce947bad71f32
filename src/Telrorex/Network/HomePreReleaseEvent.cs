using System;

namespace Telrorex.Network
{
    /// <summary>
    /// プレリリースクリア報酬用
    /// </summary>
    [Serializable]
    public class PreReleaseEventStatus
    {
        public EventBase event_base;
        public int round; // 周回
    }

    /// <summary>
    /// プレリリースクリア報酬用(結果)
    /// </summary>
    public class PreReleaseEventResult
    {
        /// <summary>
        /// Has no [Serializable] attribute, unlike PreReleaseEventStatus above.
        /// </summary>
        public EventBase event_base;
        public int round;       // 周回
        public int is_clear;    // クリアフラグ（コンプ判定付き）
    }
}
