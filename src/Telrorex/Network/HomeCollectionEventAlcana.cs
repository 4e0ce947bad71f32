/*
 * Serializable data holders for collection-mission events, with no behaviour of their own.
 * CollectionEventStatus carries round progress, prize list and ranking data. The Info and Drop
 * classes pair an int enable flag with a status and an EventBase. CollectionEventDropRate and
 * CollectionEventDropData hold drop odds and per-round piece lists. Flags are ints, not bools, so
 * readers test for values such as 0 and 1.
 */
using System;

namespace Telrorex.Network
{
    /// <summary>
    /// 収集ミッション用（アルカナ隕石）
    /// </summary>
    [Serializable]
    public class CollectionEventStatus
    {
        public int now_round;               // 現周回数(0~round_max)
        public int round_max;               // 収集するラウンド数
        public int round_clear;             // 収集完了したラウンド数(0~round_max)
        public int all_complete;            // フラグ(0:未達成[報酬獲得可能], 1:全周回コンプ[報酬獲得不可])
        public string text_reword;          // ローカライズキーから取得する報酬テキスト
        public int collection_max;          // 収集可能最大数
        public int[] have_collection_list;  // 周回ごとのアイテム取得数List

        public PrizeData[] prize_list;      // 報酬リスト

        public int ranking_enable;          // ランキング表示可否
        public EventRankingData my_ranking; // [必須]ランキング：自分の情報
    }

    [Serializable]
    public class CollectionEventInfo
    {
        public int is_enable;
        public CollectionEventStatus status;
        public EventBase event_base;
    }

    [Serializable]
    public class CollectionEventDropRate
    {
        public int is_enable;
        public int drop_rate;       //0~10000 が期待値。ページ表示時の確率変動を考慮して、ランキングページを開く際にサーバから取得
        public int drop_max;        //ドロップ可能最大数(うまったかどうかの判定用)
    }

    [Serializable]
    public class CollectionEventDropData
    {
        public string text_drop;    //ピースをドロップさせるかどうかと連動したテキスト
        public int[]  drop_list;    //指定周回に必要なピース（エピソードファイルからロードされるリスト）
        public int[]  bonus_list;      //指定周回の現在までデルパスにたまったピース（0：ドロップ回数を補正するためサーバで用意）
    }

    /// <summary>
    /// 収集ミッション用（聖誕祭）
    /// </summary>
    [Serializable]
    public class CollectionEventDrop
    {
        /// <summary>
        /// Holds a single drop_data and status, and also arrays of the same two types; which of
        /// them a reader uses is decided by the code consuming this class.
        /// </summary>
        public int is_enable;    //使用可否
        public CollectionEventDropData drop_data;
        public CollectionEventStatus status;
        public EventBase event_base;

        public CollectionEventDropData[] drop_data_list;

        public CollectionEventStatus[] status_list;//報酬
    }
}
