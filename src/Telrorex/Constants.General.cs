/*
 * Holds shared game constants, and for prerelease events maps each round value to a localization
 * key and its localized text.
 */
namespace Telrorex
{
    public class Constants
    {
        // 不正キャラID.
        public const int c_invalidCharaId = 0;
        // チュートリアル待ち時間.
        public const float c_tutorialWait = 0.5f;
        // ガイド（指の矢印）表示待ち時間.
        public const float c_arrowWait = 2.0f;
        // チュートリアルクリア用フラグ.
        public const long TutorialChallengeAllFlags = 254L;
        public static readonly string c_defaultUserName = "見習い舞台監督";

        // スワイプについて.
        // #現時点では端末性能を問わずフレーム数は60固定で動く. 多分.
        public const float c_swipeStandardFps = 60.0f;
        
        public enum eFirstMission {
            Beginner,          // ビギナーズ.
            Daily,             // デイリー.
            Poster,            // ポスター.
        }





        //=========================================================================================.
        // イベント.
        //========================================================================================='
        public class Event
        {
            public class Prerelase
            {
                /// <summary>
                /// Indexed by the round enum's integer value. Slot 0 is null for NONE and each
                /// later slot holds one round's key, so the enum order must match this array.
                /// </summary>
                private static readonly string[] c_progressLocalizeKeyArray =
                {
                    null,                                               // NONE.
                    "EVENT_PRERELEASE_COMPLETION_PROGRESS_SCRIPT",      // 脚本.
                    "EVENT_PRERELEASE_COMPLETION_PROGRESS_STAGE_PROP",  // 大道具小道具.
                    "EVENT_PRERELEASE_COMPLETION_PROGRESS_HAND_PROP",   // 手道具小道具.
                    "EVENT_PRERELEASE_COMPLETION_PROGRESS_COSTUME",     // 衣装小道具.
                };

                public static string GetLocalizationKey(Network.GameDef.ePRE_RELEASE_EVENT_ROUND in_round)
                {
                    // A round value past index 4 makes the array access throw
                    // IndexOutOfRangeException.
                    return c_progressLocalizeKeyArray[(int)in_round];
                }

                public static string GetLocalizedMessage(Network.GameDef.ePRE_RELEASE_EVENT_ROUND in_round)
                {
                    // For NONE the key is null, and that null goes to LocalizationManager.Get
                    // unchanged.
                    return Framework.LocalizationManager.Get(GetLocalizationKey(in_round));
                }
            }
        }
    }
}
