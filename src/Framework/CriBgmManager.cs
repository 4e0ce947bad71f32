/*
 * Plays background music through CRI Atom players and keeps one PlayerOfBGM component per integer
 * BGM id on this game object. Static wrappers take an enum id, convert it with
 * IConvertible.ToInt32 and forward the call to the singleton instance. When no instance exists,
 * they return a neutral value instead. Subclasses map ids and names to cue ids, cue names and cue
 * sheet names. play creates a player and loads its cue sheet the first time an id is used. stop
 * queues the id, and Update later destroys the player and unloads the sheet once its status
 * allows, unless a new play removes the id from the queue first.
 */
using System.Collections.Generic;
using Framework.sound;
using UnityEngine;
using Framework.Extension;

namespace Framework
{
    /// <summary>
    /// EnumIDType only needs IConvertible, so any enum converts to the int ids used by the
    /// protected overloads.
    /// </summary>
    public abstract class CriBgmManager<EnumIDType> : BgmManagerBase
        where EnumIDType : System.IConvertible
    {
        /// <summary>
        /// Set in OnSingletonAwake and cleared in OnSingletonDestroy; every static wrapper reads it
        /// and falls back to a default when it is null.
        /// </summary>
        private static CriBgmManager<EnumIDType> s_Instance = null;
        /// <summary>
        /// Ids whose players were stopped and now wait for teardown in Update; stop adds an id only
        /// if it is not already present.
        /// </summary>
        private List<int> unload_list_ = new List<int>();
        /// <summary>
        /// One player component per BGM id; an entry exists from the first play of that id until
        /// Update removes it.
        /// </summary>
        private Dictionary<int, PlayerOfBGM> player_dic_ = new Dictionary<int, PlayerOfBGM>();

        public static CriBgmManager<EnumIDType> Instance { get { return s_Instance; } }

        /// <summary>
        /// Reports false instead of failing when no manager instance is alive.
        /// </summary>
        public static bool IsPlayerExisting(EnumIDType id)
        {
            CriBgmManager<EnumIDType> inst = CriBgmManager<EnumIDType>.Instance;
            if (inst != null)
            {
                return inst.isPlayerExisting(id.ToInt32(null));
            }
            return false;
        }
        /// <summary>
        /// Returns null when no instance exists, and also when the id converts to 0, because play
        /// treats 0 as no BGM.
        /// </summary>
        public static HandleOfBGM Play(EnumIDType id, float volume = 1.0f, float pitch = 0.0f)
        {
            CriBgmManager<EnumIDType> inst = CriBgmManager<EnumIDType>.Instance;
            if (inst != null)
            {
                return inst.play(id.ToInt32(null), volume, pitch);
            }
            return null;
        }
        public static void Stop(EnumIDType id)
        {
            CriBgmManager<EnumIDType> inst = CriBgmManager<EnumIDType>.Instance;
            if (inst != null)
            {
                inst.stop(id.ToInt32(null));
            }
        }
        public static void Pause(EnumIDType id)
        {
            CriBgmManager<EnumIDType> inst = CriBgmManager<EnumIDType>.Instance;
            if (inst != null)
            {
                inst.pause(id.ToInt32(null));
            }
        }
        public static void Resume(EnumIDType id)
        {
            CriBgmManager<EnumIDType> inst = CriBgmManager<EnumIDType>.Instance;
            if (inst != null)
            {
                inst.resume(id.ToInt32(null));
            }
        }
        public static void SetPitch(EnumIDType id, float value)
        {
            CriBgmManager<EnumIDType> inst = CriBgmManager<EnumIDType>.Instance;
            if (inst != null)
            {
                inst.setPitch(id.ToInt32(null), value);
            }
        }
        /// <summary>
        /// Returns 0 when there is no instance, which is the same value getPitch gives for an id
        /// with no player.
        /// </summary>
        public static float GetPitch(EnumIDType id)
        {
            CriBgmManager<EnumIDType> inst = CriBgmManager<EnumIDType>.Instance;
            if (inst != null)
            {
                return inst.getPitch(id.ToInt32(null));
            }
            return 0.0f;
        }
        public static void SetVolume(EnumIDType id, float value)
        {
            CriBgmManager<EnumIDType> inst = CriBgmManager<EnumIDType>.Instance;
            if (inst != null)
            {
                inst.setVolume(id.ToInt32(null), value);
            }
        }
        public static float GetVolume(EnumIDType id)
        {
            CriBgmManager<EnumIDType> inst = CriBgmManager<EnumIDType>.Instance;
            if (inst != null)
            {
                return inst.getVolume(id.ToInt32(null));
            }
            return 0.0f;
        }
        public static void SetVolumeRate(EnumIDType id, float rate, float transition_time = 0.0f)
        {
            CriBgmManager<EnumIDType> inst = CriBgmManager<EnumIDType>.Instance;
            if (inst != null)
            {
                inst.setVolumeRate(id.ToInt32(null), rate, transition_time);
            }
        }
        /// <summary>
        /// NotExist means either that there is no manager or that there is no player for the id.
        /// </summary>
        public static ePlayerStatus GetStatus(EnumIDType id)
        {
            CriBgmManager<EnumIDType> inst = CriBgmManager<EnumIDType>.Instance;
            if (inst != null)
            {
                return inst.getStatus(id.ToInt32(null));
            }
            return ePlayerStatus.NotExist;
        }
        public static HandleOfBGM GetHandle(EnumIDType id)
        {
            CriBgmManager<EnumIDType> inst = CriBgmManager<EnumIDType>.Instance;
            if (inst != null)
            {
                return inst.getHandle(id.ToInt32(null));
            }
            return null;
        }
        /// <summary>
        /// Maps a BGM name to its id; play(string) and every string overload below resolve names
        /// through it.
        /// </summary>
        public abstract int GetBGMID(string id_name);
        public abstract int GetCueID(int id);
        public abstract string GetCueName(int id);
        /// <summary>
        /// Used by play to configure the player and by Update to unload the right sheet when the
        /// player is torn down.
        /// </summary>
        public abstract string GetCueSheetName(int id);

        /// <summary>
        /// The instance is set before the base hook runs and, in OnSingletonDestroy, cleared only
        /// after the base teardown, so the static wrappers reach this object during both hooks.
        /// </summary>
        protected override void OnSingletonAwake()
        {
            s_Instance = this;

            base.OnSingletonAwake();
        }

        protected override void OnSingletonDestroy()
        {
            base.OnSingletonDestroy();

            s_Instance = null;
        }

        /// <summary>
        /// Runs every frame and finishes queued stops. For each queued id whose player is in Stop,
        /// PlayEnd or Pausing status, the component is destroyed, its dictionary entry is removed
        /// and its cue sheet is unloaded. Players that are still playing stay queued and are
        /// checked again on the next frame.
        /// </summary>
        void Update()
        {
            // Finished ids are collected here and removed after the loop, because unload_list_
            // cannot be changed while it is being enumerated.
            List<int> delete_list_ = new List<int>();
            foreach (int id in unload_list_)
            {
                if (player_dic_.ContainsKey(id))
                {
                    PlayerOfBGM player = player_dic_[id];
                    bool delete = false;
                    switch (player.status)
                    {
                        case ePlayerStatus.Stop:
                        case ePlayerStatus.PlayEnd:
                        case ePlayerStatus.Pausing:
                            delete = true;
                            break;
                    }
                    if (delete)
                    {
                        delete_list_.Add(id);
                        player.CallDestroyComponent();
                        player_dic_.Remove(id);
                        // Balances the SoundManagerBase.Load that play made when this player was
                        // created.
                        SoundManagerBase.Unload(GetCueSheetName(id));
                    }
                }
            }
            foreach(int id in delete_list_)
            {
                unload_list_.Remove(id);
            }
        }

        /// <summary>
        /// Id 0 means no BGM; play(string) also passes 0 when the name is null or empty.
        /// </summary>
        protected override HandleOfBGM play(int id, float volume = 1.0f, float pitch = 0.0f)
        {
            if (id == 0) return null;

            // Playing an id whose stop is still pending removes it from the queue, so Update keeps
            // the existing player and its loaded cue sheet instead of destroying them.
            if (unload_list_.Contains(id))
            {
                unload_list_.Remove(id);
            }

            // The cue sheet is loaded only when a new player is created, so repeated plays of the
            // same id load it once; the matching unload happens in Update.
            if (!player_dic_.ContainsKey(id))
            {
                PlayerOfBGM player = gameObject.AddComponent<PlayerOfBGM>();
                if (player != null)
                {
                    string cueSheet = GetCueSheetName(id);
                    SoundManagerBase.Load(eKind.BGM, cueSheet);
                    player_dic_.Add(id, player);
                }
            }

            PlayerOfBGM player_of_bgm = null;
            // Every play resets the player and applies cue, volume and pitch again, so playing an
            // id that is already playing replays its cue with the new settings.
            if (player_dic_.TryGetValue(id, out player_of_bgm) == true)
            {
                player_of_bgm.Reset();
                player_of_bgm.cueSheet = GetCueSheetName(id);
                player_of_bgm.cueName = GetCueName(id);
                player_of_bgm.volume = volume;
                player_of_bgm.pitch = pitch;
                player_of_bgm.Play(GetCueID(id));
                // The handle holds only the id and looks the player up again on every call, so it
                // becomes invalid once Update removes the player.
                return new HandleOfBGM(id);
            }

            return null;
        }
        protected override HandleOfBGM play(string id_name, float volume = 1.0f, float pitch = 0.0f)
        {
            int id = 0;
            if (!string.IsNullOrEmpty(id_name))
            {
                id = GetBGMID(id_name);
            }
            else { }
            return play(id, volume, pitch);
        }
        /// <summary>
        /// Stops the player but keeps the component; the id is queued so that Update can destroy
        /// the player and unload its sheet later. Unknown ids are ignored.
        /// </summary>
        protected override void stop(int id)
        {
            if (player_dic_.ContainsKey(id))
            {
                PlayerOfBGM player = player_dic_[id];
                player.Stop();
                if(!unload_list_.Contains(id))
                {
                    unload_list_.Add(id);
                }
            }
        }
        protected override void stop(string id)
        {
            stop(GetBGMID(id));
        }
        protected override void stop()
        {
            // stop(int) changes only unload_list_, so enumerating the dictionary keys here is not
            // disturbed.
            foreach(int id in player_dic_.Keys)
            {
                stop(id);
            }
        }
        /// <summary>
        /// Only a player that is not already paused gets paused; resume mirrors this and only
        /// unpauses a paused player.
        /// </summary>
        protected override void pause(int id)
        {
            PlayerOfBGM player = findPlayer(id);
            if (player != null)
            {
                if (player.IsPaused() == false)
                {
                    player.Pause(true);
                }
            }
        }
        protected override void pause(string id)
        {
            pause(GetBGMID(id));
        }
        protected override void resume(int id)
        {
            PlayerOfBGM player = findPlayer(id);
            if (player != null)
            {
                if (player.IsPaused() == true)
                {
                    player.Pause(false);
                }
            }
        }
        protected override void resume(string id)
        {
            resume(GetBGMID(id));
        }
        protected override void setPitch(int id, float value)
        {
            PlayerOfBGM player = findPlayer(id);
            if (player != null)
            {
                player.pitch = value;
            }
        }
        protected override void setPitch(string id, float value)
        {
            setPitch(GetBGMID(id), value);
        }
        protected override float getPitch(int id)
        {
            PlayerOfBGM player = findPlayer(id);
            if (player != null)
            {
                return player.pitch;
            }
            return 0.0f;
        }
        protected override float getPitch(string id)
        {
            return getPitch(GetBGMID(id));
        }
        protected override void setVolume(int id, float value)
        {
            PlayerOfBGM player = findPlayer(id);
            if (player != null)
            {
                player.volume = value;
            }
        }
        protected override void setVolume(string id, float value)
        {
            setVolume(GetBGMID(id), value);
        }
        protected override float getVolume(int id)
        {
            PlayerOfBGM player = findPlayer(id);
            if (player != null)
            {
                return player.volume;
            }
            return 0.0f;
        }
        protected override float getVolume(string id)
        {
            return getVolume(GetBGMID(id));
        }
        protected override void setVolumeRate(int id, float rate, float transition_time = 0.0f)
        {
            PlayerOfBGM player = findPlayer(id);
            if (player != null)
            {
                player.SetVolumeRate(rate, transition_time);
            }
        }
        protected override void setVolumeRate(string id, float rate, float transition_time = 0.0f)
        {
            setVolumeRate(GetBGMID(id), rate, transition_time);
        }
        protected override ePlayerStatus getStatus(int id)
        {
            PlayerOfBGM player = findPlayer(id);
            if (player != null)
            {
                return player.status;
            }
            return ePlayerStatus.NotExist;
        }
        protected override ePlayerStatus getStatus(string id)
        {
            return getStatus(GetBGMID(id));
        }
        /// <summary>
        /// True from the first play of an id until Update removes its player, including the time it
        /// sits stopped in the queue.
        /// </summary>
        protected override bool isPlayerExisting(int id)
        {
            PlayerOfBGM player = findPlayer(id);
            return (player != null) ? true : false;
        }
        protected override bool isPlayerExisting(string id)
        {
            PlayerOfBGM player = findPlayer(GetBGMID(id));
            return (player != null) ? true : false;
        }
        protected override HandleOfBGM getHandle(int id)
        {
            PlayerOfBGM player = findPlayer(id);
            return (player != null) ? new HandleOfBGM(id) : null;
        }
        protected override HandleOfBGM getHandle(string id)
        {
            return getHandle(GetBGMID(id));
        }

        /// <summary>
        /// Returns null for ids with no player; every per-id accessor uses that null to return its
        /// default.
        /// </summary>
        protected PlayerOfBGM findPlayer(int id)
        {
            if (player_dic_.ContainsKey(id))
                return player_dic_[id];
            else
                return null;
        }
    }
}
