/*
 * Extends CriAtomSource with a fading volume rate, so the effective volume is the set volume times
 * the rate times a per-kind volume supplied by subclasses. Each Update while the source is in use
 * advances a linear interpolation by unscaled time and copies it into the rate. It then pushes the
 * product to the base volume and, once a fade-out started by Pause ends, pauses the source. Pause,
 * Unpause and SetVolumeRate only start interpolations; Update applies them.
 */
using Framework.Interpolation;
using Framework.sound;
using UnityEngine;
namespace Framework.sound {
  public class SoundPlayer : CriAtomSource {
    bool                  _bTransitToPause;       // フェードアウト後にポーズさせる
    Liner                 _volume_rate_interpolation = new Liner();
    float                 _volume = 1.0f;
    float                 _volume_rate = 1.0f;

    public SoundPlayer() {
      _volume_rate_interpolation.Set(_volume_rate);
    }

    /// <summary>
    /// A pause takes priority over the base status; otherwise each base status maps to the matching
    /// value.
    /// </summary>
    public ePlayerStatus  status {
      get {
        ePlayerStatus status = ePlayerStatus.NotExist;
        if (IsPaused()) {
          status = ePlayerStatus.Pausing;
        } else {
          switch (base.status) {
          case CriAtomSource.Status.Stop: // 何も再生していない
            status = ePlayerStatus.Stop;
            break;

          case CriAtomSource.Status.Prep: // 再生準備中
            status = ePlayerStatus.Prep;
            break;

          case CriAtomSource.Status.Playing: // 再生中
            status = ePlayerStatus.Playing;
            break;

          case CriAtomSource.Status.PlayEnd: // 再生が終了し再生を停止した状態
            status = ePlayerStatus.PlayEnd;
            break;

          case CriAtomSource.Status.Error:  // エラー状態
            status = ePlayerStatus.Error;
            break;
          }
        }
        return status;
      }
    }
    /// <summary>
    /// Worked example: volume 0.8, rate 0.5 and kind volume 0.5 give 0.2 on the base source; the
    /// setter stores the raw value and pushes the product at once.
    /// </summary>
    public float          volume {
      get {
        return _volume * _volume_rate * getKindVolume();
      }
      set {
        _volume = value;
        base.volume = this.volume;
      }
    }
    public float volumeRate {
      get {
        return _volume_rate;
      }
      set {
        _volume_rate = value;
      }
    }

    void Update() {
      if (IsUsing()) {
        // Unscaled time keeps fades running while Time.timeScale is 0.
        _volume_rate_interpolation.Update(Time.unscaledDeltaTime);
        float tmp = _volume_rate_interpolation.Value;
        if (_volume_rate != tmp) {
          _volume_rate = tmp;
        }
        float v = volume;
        if (base.volume != v) {
          base.volume = v;
        }
        if (_volume_rate_interpolation.IsEnd()) {
          if (_bTransitToPause) {   // フェードアウトを抜けた時点でポーズ
            _bTransitToPause = false;
            base.Pause(true);
          }
        }
      }
    }

    /// <summary>
    /// The interpolation is restarted at 1 over zero time, because Update would otherwise copy an
    /// old fade value back into the rate; any pending pause is dropped.
    /// </summary>
    public void Reset() {
      _volume_rate = 1.0f;
      SetVolumeRate(volumeRate, 0.0f);
      _bTransitToPause = false;
    }

    /// <summary>
    /// Fades the rate from its current value to 0 and leaves the actual pause to Update when the
    /// fade ends; an already paused source is left alone.
    /// </summary>
    public void Pause(float fade_out_time) {
      if (IsPaused() == false) {
        _bTransitToPause = true;
        _volume_rate_interpolation.Begin(volumeRate, 0.0f, fade_out_time);
      }
    }
    /// <summary>
    /// Playback resumes before the fade starts so the fade back up to 1 is heard.
    /// </summary>
    public void Unpause(float fade_in_time) {
      if (IsPaused()) {
        _bTransitToPause = false;
        base.Pause(false);
        _volume_rate_interpolation.Begin(this.volumeRate, 1.0f, fade_in_time);
      }
    }

    public void SetVolumeRate(float rate, float transition_time = 0.0f) {
      _volume_rate_interpolation.Begin(this.volumeRate, rate, transition_time);
    }

    /// <summary>
    /// Stop and PlayEnd count as idle; Prep, Playing, Pausing, Error and NotExist count as in use.
    /// </summary>
    public bool IsUsing() {
      ePlayerStatus status = this.status;
      if (status == ePlayerStatus.Stop
        || status == ePlayerStatus.PlayEnd) {
        return false;
      }
      return true;
    }
    public bool IsPlaying() {
      bool playing = false;
      if (IsUsing()) {
        var status = this.status;
        switch (status) {
        case ePlayerStatus.Prep:
        case ePlayerStatus.Playing:
          playing = true;
          break;
        }
      }
      return playing;
    }
    public bool IsPlaying(string cueSheet, string cueName) {
      if (IsUsing()
        && this.cueSheet.Equals(cueSheet)
        && this.cueName.Equals(cueName)) {

        return true;
      }
      return false;
    }

    protected virtual float getKindVolume() {
      return 1.0f;
    }
  }
}
