/*
 * Plays sound effects from a fixed pool of eight PlayerOfSE components, which are created on this
 * game object when the singleton wakes. A request reuses the pool player that is already playing
 * the same cue sheet and cue, as long as that player is not paused. Otherwise it takes the first
 * player that is not in use. When every player is busy, the request returns null. Static wrappers
 * convert an enum id with IConvertible.ToInt32 and forward the call to the singleton instance.
 */
using System.Collections.Generic;
using Framework.sound;
using UnityEngine;
using Framework.Extension;

namespace Framework
{
    public abstract class CriSeManager<EnumIDType> : SeManagerBase
        where EnumIDType : System.IConvertible
    {
        /// <summary>
        /// Pool size: at most this many players exist, and each player's ID is its index, 0 through
        /// 7.
        /// </summary>
        static readonly int MAX_PLAYER_NUM = 8;

        static CriSeManager<EnumIDType> s_Instance;
        List<PlayerOfSE> players_;

        public static CriSeManager<EnumIDType> Instance { get { return s_Instance; } }

        public static HandleOfSE Play(EnumIDType id)
        {
            CriSeManager<EnumIDType> inst = CriSeManager<EnumIDType>.Instance;
            if (inst != null)
            {
                return inst.play(id.ToInt32(null));
            }
            return null;
        }
        public static void Stop(EnumIDType id)
        {
            CriSeManager<EnumIDType> inst = CriSeManager<EnumIDType>.Instance;
            if (inst != null)
            {
                inst.stop(id.ToInt32(null));
            }
        }

        public abstract int GetSEID(string id_name);
        public abstract int GetCueID(int id);
        public abstract string GetCueName(int id);
        public abstract string GetCueSheetName(int id);

        /// <summary>
        /// The instance is set before the base hook runs; the pool is built after it.
        /// </summary>
        protected override void OnSingletonAwake()
        {
            s_Instance = this;

            base.OnSingletonAwake();

            players_ = new List<PlayerOfSE>();
            for (int i = 0; i < MAX_PLAYER_NUM; ++i)
            {
                PlayerOfSE player = gameObject.AddComponent<PlayerOfSE>();
                player.ID = (uint)i;
                players_.Add(player);
            }
        }

        /// <summary>
        /// Destroys every pool component and drops the list before the base teardown; the static
        /// instance is cleared last.
        /// </summary>
        protected override void OnSingletonDestroy()
        {
            foreach (PlayerOfSE player in players_)
            {
                player.CallDestroyComponent();
            }
            players_.Clear();
            players_ = null;

            base.OnSingletonDestroy();

            s_Instance = null;
        }

        /// <summary>
        /// Id 0 yields null. If the cue is already sounding on an unpaused player, that same player
        /// is reset and plays it again instead of another player being taken. Example: players 0
        /// and 1 are busy with other cues and player 2 is idle, so a new cue goes to player 2.
        /// </summary>
        public override HandleOfSE play(int id)
        {
            if (id == 0) return null;

            string cueSheet = GetCueSheetName(id);
            string cueName = GetCueName(id);
            PlayerOfSE player = findPlayer(id);
                       player = (player == null) ? findFreePlayer() : player;
            if (player != null)
            {
                player.Reset();
                player.cueSheet = cueSheet;
                player.cueName = cueName;
                player.volume = 1.0f;
                player.pitch = 0.0f;
                CriAtomExPlayback handle = player.Play(GetCueID(id));
                // The handle pairs the pool index with this particular CRI playback, so it keeps
                // tracking that playback and does not follow the id.
                return new HandleOfSE(player.ID, handle);
            }
            return null;
        }
        public override HandleOfSE play(string id_name)
        {
            int id = 0;
            if (!string.IsNullOrEmpty(id_name))
            {
                id = GetSEID(id_name);
            }
            else { }
            return play(id);
        }
        /// <summary>
        /// Stops only the first unpaused player found playing this id's cue; paused players keep
        /// their state.
        /// </summary>
        public override void stop(int id)
        {
            PlayerOfSE player = findPlayer(id);
            if (player != null)
            {
                player.Stop();
            }
        }
        public override void stop()
        {
            foreach (PlayerOfSE player in players_)
            {
                player.Stop();
            }
        }
        /// <summary>
        /// Each paused player is unpaused first and then stopped.
        /// </summary>
        public override void stopPausedSE()
        {
            foreach (PlayerOfSE player in players_)
            {
                if (player.IsPaused())
                {
                    player.Pause(false);
                    player.Stop();
                }
            }
        }
        /// <summary>
        /// Only players that are playing get paused, so players that are already paused or idle are
        /// left as they are.
        /// </summary>
        public override void pause()
        {
            foreach (PlayerOfSE player in players_)
            {
                if (player.IsPlaying())
                {
                    player.Pause(true);
                }
            }
        }
        public override void pause(float fade_out_time)
        {
            foreach (PlayerOfSE player in players_)
            {
                if (player.IsPlaying())
                {
                    player.Pause(fade_out_time);
                }
            }
        }
        public override void unpause()
        {
            foreach (PlayerOfSE player in players_)
            {
                if (player.IsPaused())
                {
                    player.Pause(false);
                }
            }
        }
        public override void unpause(float fade_in_time)
        {
            foreach (PlayerOfSE player in players_)
            {
                if (player.IsPaused())
                {
                    player.Unpause(fade_in_time);
                }
            }
        }

        /// <summary>
        /// Returns the first player in pool order whose IsUsing is false, or null when all eight
        /// are in use.
        /// </summary>
        PlayerOfSE findFreePlayer()
        {
            foreach (PlayerOfSE player in players_)
            {
                if (player.IsUsing() == false)
                {
                    return player;
                }
            }

            return null;
        }
        /// <summary>
        /// Matches players by cue sheet and cue name rather than by id, and skips paused players.
        /// </summary>
        PlayerOfSE findPlayer(int id)
        {
            string cueSheet = GetCueSheetName(id);
            string cueName = GetCueName(id);
            foreach (PlayerOfSE player in players_)
            {
                if (player.IsPaused() == false &&
                    player.IsPlaying(cueSheet, cueName))
                {
                    return player;
                }
            }

            return null;
        }
    }
}
