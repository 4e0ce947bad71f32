/*
 * Provides handles that let callers control a sound after starting it. A BGM handle keeps only the
 * integer id and calls BgmManagerBase's static methods each time, after checking that a player for
 * that id still exists. An SE handle wraps the CRI playback and controls it directly. The BGM play
 * parameters are serializable so they can be edited in the inspector.
 */
using System;
using UnityEngine;

namespace Framework.sound
{
    [Serializable]
    public class PlayParametersOfBGM
    {
        /// <summary>
        /// Inspector sliders limit pitch to -1200..1200 and volume to 0..1; the defaults match the
        /// defaults of the BGM play call.
        /// </summary>
        [Range(-1200, 1200)]
        public float pitch = 0.0f;
        [Range(0.0f, 1.0f)]
        public float volume = 1.0f;
    }

    public class HandleOfBGM
    {
        int id_;

        public HandleOfBGM(int id)
        {
            id_ = id;
        }

        public bool IsValid()
        {
            return BgmManagerBase.IsPlayerExisting(id_);
        }

        /// <summary>
        /// When the player is gone, status reads NotExist and volume and pitch read 0, while the
        /// setters and Stop, Pause and Resume do nothing.
        /// </summary>
        public ePlayerStatus status { get { return IsValid() ? BgmManagerBase.GetStatus(id_) : ePlayerStatus.NotExist; } }

        public bool IsPausing { get { return (status == ePlayerStatus.Pausing) ? true : false; } }

        public float volume { set { if (IsValid()) BgmManagerBase.SetVolume(id_, value); } get { return IsValid() ? BgmManagerBase.GetVolume(id_) : 0.0f; } }

        public float pitch { set { if (IsValid()) BgmManagerBase.SetPitch(id_, value); } get { return IsValid() ? BgmManagerBase.GetPitch(id_) : 0.0f; } }

        public void Stop()
        {
            if (IsValid()) BgmManagerBase.Stop(id_);
        }

        public void Pause()
        {
            if (IsValid()) BgmManagerBase.Pause(id_);
        }

        public void Resume()
        {
            if (IsValid()) BgmManagerBase.Resume(id_);
        }

        public void SetVolumeRate(float rate, float transition_time = 0.0f)
        {
            BgmManagerBase.SetVolumeRate(id_, rate, transition_time);
        }
    }

    public class HandleOfSE
    {
        uint                    player_id_;
        CriAtomExPlayback       handle_;

        public HandleOfSE(uint player_id, CriAtomExPlayback handle)
        {
            player_id_ = player_id;
            handle_ = handle;
        }

        /// <summary>
        /// Every playback status except Removed counts as valid.
        /// </summary>
        public bool IsValid()
        {
            if (handle_.status != CriAtomExPlayback.Status.Removed)
            {
                return true;
            }
            return false;
        }

        public void Stop(bool immediately = false)
        {
            handle_.Stop(immediately);
        }

        public void Pause()
        {
            handle_.Pause();
        }

        public void Resume()
        {
            handle_.Resume(CriAtomEx.ResumeMode.PausedPlayback);
        }

        public bool IsPaused()
        {
            return handle_.IsPaused();
        }

        /// <summary>
        /// Prep counts as playing, so a playback that is still preparing reports true.
        /// </summary>
        public bool IsPlaying()
        {
            bool is_playing = false;
            switch (handle_.status)
            {
                case CriAtomExPlayback.Status.Prep:
                case CriAtomExPlayback.Status.Playing:
                    is_playing = true;
                    break;
            }
            return is_playing;
        }
    }
}
