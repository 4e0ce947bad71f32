/*
 * Plays a sequence of cut scenes, one after another. Each cut applies its own render settings,
 * shows its root object and runs its begin callback. It then waits a fixed time and for its
 * animator to finish before moving to the next enabled cut. Start captures the current
 * RenderSettings values once, hides every cut root and launches WaitForNextCut, which chains
 * itself cut by cut and restores the captured values when the sequence ends. An optional skip
 * coroutine speeds time up while the mouse is held, then jumps to the final cut. Restart and
 * ReSelection stop all coroutines and rerun Start from a chosen cut.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Framework
{
    public class CutSceneDirector : MonoBehaviour
    {
        //loop if has been completed to end
        public bool _loop, _enableSkip;

        /// <summary>
        /// RenderSettings values captured in Start before any cut changes them; reset to null once
        /// they are restored at the end, so the next Start captures them afresh.
        /// </summary>
        CutRenderSettings _orignalSettings;

        /// <summary>
        /// One color RenderSettings property chosen by _target; Apply writes _color to it and
        /// Collect reads the current value back into _color.
        /// </summary>
        [Serializable]
        public struct ColorSetting
        {
            public enum eTarget
            {
                AmbientLight, //no shadow color
                fogColor,
            }
            public eTarget _target;
            public Color _color;
            public void Apply()
            {
                switch (_target)
                {
                    case eTarget.AmbientLight:
                        RenderSettings.ambientLight = _color;
                        break;
                    case eTarget.fogColor:
                        RenderSettings.fogColor = _color;
                        break;
                }
            }
            public void Collect()
            {
                switch (_target)
                {
                    case eTarget.AmbientLight:
                        _color = RenderSettings.ambientLight;
                        break;
                    case eTarget.fogColor:
                        _color = RenderSettings.fogColor;
                        break;
                }
            }
        }

        /// <summary>
        /// One float RenderSettings property chosen by _target. Applying a fog value also switches
        /// the fog mode: density selects exponential fog, and a start or end distance selects
        /// linear fog.
        /// </summary>
        [Serializable]
        public struct FloatSetting
        {
            public enum eTarget
            {
                flareFadeSpeed,
                flareStrength,
                fogDensity,       // Override the density (<i>exp</i> and <i>exp2</i> fog only).
                fogEndDistance,   // Override linear fog end distance.
                fogStartDistance, // Override linear fog start distance.

                haloStrength, //Glare Intensity
            }
            public eTarget _target;
            public float _value;
            public void Apply()
            {
                switch (_target)
                {
                    case eTarget.flareFadeSpeed:
                        RenderSettings.flareFadeSpeed = _value;
                        break;
                    case eTarget.flareStrength:
                        RenderSettings.flareStrength = _value;
                        break;
                    case eTarget.fogDensity:
                        RenderSettings.fogDensity = _value;
                        RenderSettings.fogMode = FogMode.Exponential;
                        break;
                    case eTarget.fogEndDistance:
                        RenderSettings.fogEndDistance = _value;
                        RenderSettings.fogMode = FogMode.Linear;
                        break;
                    case eTarget.fogStartDistance:
                        RenderSettings.fogStartDistance = _value;
                        RenderSettings.fogMode = FogMode.Linear;
                        break;
                    case eTarget.haloStrength:
                        RenderSettings.haloStrength = _value;
                        break;
                }
            }
            public void Collect()
            {
                switch (_target)
                {
                    case eTarget.flareFadeSpeed:
                        _value = RenderSettings.flareFadeSpeed;
                        break;
                    case eTarget.flareStrength:
                        _value = RenderSettings.flareStrength;
                        break;
                    case eTarget.fogDensity:
                        _value = RenderSettings.fogDensity;
                        break;
                    case eTarget.fogEndDistance:
                    case eTarget.fogStartDistance:
                        if (RenderSettings.fogMode == FogMode.Linear)
                        {
                            if (_target == eTarget.fogStartDistance)
                                _value = RenderSettings.fogStartDistance;
                            else
                                _value = RenderSettings.fogEndDistance;
                        }
                        else
                        {
                            // Under a non-linear fog mode the distances are not in use, so the
                            // entry is turned into a fogDensity entry holding the current density;
                            // applying it later restores that density with exponential mode
                            // instead of a distance.
                            _target = eTarget.fogDensity;
                            _value = RenderSettings.fogDensity;
                        }
                        break;
                    case eTarget.haloStrength:
                        _value = RenderSettings.haloStrength;
                        break;
                }
            }
        }

        /// <summary>
        /// Float and color settings applied or collected as one set; either array may be null and
        /// is then skipped.
        /// </summary>
        [Serializable]
        public class CutRenderSettings
        {
            public FloatSetting[] _floatSettings;
            public ColorSetting[] _colorSettings;

            public void Apply()
            {
                if(_floatSettings != null)
                    Array.ForEach(_floatSettings, e => e.Apply());
                if (_colorSettings != null)
                    Array.ForEach(_colorSettings, e => e.Apply());
            }
            public void Collect()
            {
                // Indexed loops are needed because the elements are structs: Collect must change
                // the array slots themselves, whereas Array.ForEach or foreach would only change
                // copies.
                if (_floatSettings != null)
                    for (int i = 0; i < _floatSettings.Length; i++)
                        _floatSettings[i].Collect();
                if (_colorSettings != null)
                    for (int i = 0; i < _colorSettings.Length; i++)
                        _colorSettings[i].Collect();
            }
            /// <summary>
            /// Gives target its own arrays holding copies of these struct entries, so later changes
            /// on either side do not reach the other; an empty source array leaves the target's
            /// array as it was.
            /// </summary>
            public void Copy(ref CutRenderSettings target)
            {
                if (_floatSettings.Length > 0)
                {
                    target._floatSettings = new FloatSetting[_floatSettings.Length];
                    Array.Copy(_floatSettings, target._floatSettings, _floatSettings.Length);
                }
                if (_colorSettings.Length > 0)
                {
                    target._colorSettings = new ColorSetting[_colorSettings.Length];
                    Array.Copy(_colorSettings, target._colorSettings, _colorSettings.Length);
                }
            }
        }

        /// <summary>
        /// One cut. Its root is shown while it plays, and _timeLengthSec seconds are waited first
        /// (no wait when zero or negative). The cut then lasts until layer 0 of _animator has
        /// finished its state and is not in a transition.
        /// </summary>
        [Serializable]
        public class CutScene
        {
            public GameObject _rootObject;
            public float _timeLengthSec;
            public Animator _animator;

            /// <summary>
            /// Invoked every time the cut starts, including each replay while looping;
            /// ChangeCutCallback adds handlers to it.
            /// </summary>
            public Action _beginCallback;

            /// <summary>
            /// Not serialized, so only runtime calls to SetEnableCutIndex change it; disabled cuts
            /// are passed over when advancing.
            /// </summary>
            [NonSerialized]
            public bool _enabled = true;

        }
        public CutScene[] _cutScenes;
        /// <summary>
        /// Matched to _cutScenes by index; a cut with no entry at its index applies nothing and
        /// keeps the settings already in effect.
        /// </summary>
        public CutRenderSettings[] _renderSettings;

        //current cut scene info

        public int _currentCutIndex;
        public int currentCutIndex { get { return _currentCutIndex; } }
        public Camera currentCutCamera { get { return cuurentCutRoot.GetComponentInChildren<Camera>(); } }
        /// <summary>
        /// Both compare with the cut count: with 3 cuts, index 2 is the final cut and index 3 means
        /// finished.
        /// </summary>
        public bool isFinished { get { return _currentCutIndex >= _cutScenes.Length; }}
        public bool isFinalCut { get { return _currentCutIndex >= _cutScenes.Length-1; }}

        //Change Callback 
        public void ChangeCutCallback(int index,Action act){
            _cutScenes[index]._beginCallback += act;
        }

        /// <summary>
        /// When true, WaitForNextCut keeps the index, so the current cut replays: its root is
        /// hidden and shown again and its callback runs again.
        /// </summary>
        public bool isOneCutLooping
        {
            get; set;
        }
        public GameObject cuurentCutRoot {get{ return _cutScenes[_currentCutIndex]._rootObject; }}

        public float _skipSpeed = 5;

        // Use this for initialization
        void Start()
        {
            // Captured only when nothing is waiting to be restored, so restarting mid-sequence
            // keeps the values from before the first cut instead of capturing a cut's own
            // settings.
            if (_orignalSettings == null)
            {
                _orignalSettings = new CutRenderSettings();
                // One entry per enum value, so every supported property is captured and later
                // restored.
                _orignalSettings._floatSettings = Array.ConvertAll((FloatSetting.eTarget[])Enum.GetValues(typeof(FloatSetting.eTarget)), t => new FloatSetting { _target = t });
                _orignalSettings._colorSettings = Array.ConvertAll((ColorSetting.eTarget[])Enum.GetValues(typeof(ColorSetting.eTarget)), t => new ColorSetting { _target = t });
                _orignalSettings.Collect();
            }

            foreach (var cut in _cutScenes)
            {
                if (cut._rootObject)
                    cut._rootObject.SetActive(false);
            }

            StartCoroutine(WaitForNextCut());
            if (_enableSkip)
                StartCoroutine(ProcessSkip());
        }


        public void Restart(int cutIndex = 0)
        {
            // The object is activated first because coroutines cannot start on an inactive
            // GameObject; StopAllCoroutines then ends the running cut and skip coroutines before
            // Start launches new ones.
            gameObject.SetActive(true);
            _currentCutIndex = cutIndex;
            StopAllCoroutines();
            Start();
        }

        public  void SetEnableCutIndex(int index,bool enable)
        {
            _cutScenes[index]._enabled = enable;
        }
        public GameObject GetRootObject(int cutindex)
        {
            return _cutScenes[cutindex]._rootObject;
        }

        /// <summary>
        /// Moves to the first cut whose root is rootObject; if none matches, the index stays. The
        /// sequence restarts only when reset is true or the index actually changed.
        /// </summary>
        public void ReSelection(GameObject rootObject,bool reset)
        {
            var idx = _currentCutIndex;

            for (int i = 0; i < _cutScenes.Length; i++)
            {
                if(_cutScenes[i]._rootObject == rootObject)
                {
                    _currentCutIndex = i;
                    break;
                }
            }
            if (reset || idx != _currentCutIndex)
            {
                StopAllCoroutines();
                Start();
            }
        }
        public void StartProcessSkip()
        {
            StartCoroutine(ProcessSkip());
        }

        /// <summary>
        /// Plays the cut at _currentCutIndex, then starts a fresh instance of itself for the next
        /// cut, so one instance runs per cut. Settings are applied and the root shown before the
        /// callback runs, so the callback sees the cut active.
        /// </summary>
        IEnumerator WaitForNextCut()
        {
            var cut = _cutScenes[_currentCutIndex];

            if (_renderSettings.Length > _currentCutIndex)
                _renderSettings[_currentCutIndex].Apply();
            
            if (cut._rootObject)
                cut._rootObject.SetActive(true);

            if (cut._beginCallback != null)
                cut._beginCallback();
            
            if (cut._timeLengthSec > 0)
                yield return new WaitForSeconds(cut._timeLengthSec);

            if (cut._animator)
            {
                // normalizedTime reaches 1 once the current state has played through; the
                // transition check keeps the cut from ending in the middle of a blend.
                while (cut._animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1
                    || cut._animator.IsInTransition(0))
                    yield return null;
            }
            if (!isOneCutLooping)
            {
                // Skips disabled cuts: with 4 cuts, at index 1 with cut 2 disabled, the index goes
                // to 2 and then to 3.
                do
                {
                    _currentCutIndex++;
                } while (_currentCutIndex < _cutScenes.Length && !_cutScenes[_currentCutIndex]._enabled);
            }

            // With looping, an index past the end wraps: with 4 cuts, 4 becomes 0, so the finished
            // branch is not reached.
            if (_loop)
                _currentCutIndex = _currentCutIndex % _cutScenes.Length;

            if (_currentCutIndex < _cutScenes.Length)
            {
                // Only the cut that just ended is hidden here; the last cut's root stays shown
                // when the sequence finishes.
                if (cut._rootObject)
                    cut._rootObject.SetActive(false);

                StartCoroutine(WaitForNextCut());
            }
            else
            {
                if (_orignalSettings != null)
                {
                    _orignalSettings.Apply();
                    _orignalSettings = null;
                }

                // Also stops the skip coroutine, and resets a time scale that a held skip may have
                // raised.
                StopAllCoroutines();
                Time.timeScale = 1;
            }
        }

        /// <summary>
        /// Waits one frame before checking, so a press in the frame the coroutine starts is not
        /// read. Holding longer than 0.5 unscaled seconds raises timeScale to _skipSpeed; unscaled
        /// time keeps that threshold unaffected by the speed-up. On release, time returns to normal
        /// and the director jumps to the final cut unless already there: with 5 cuts at index 1,
        /// Restart(4). A short click also jumps. Restart ends this coroutine, and Start launches a
        /// new one when _enableSkip is set.
        /// </summary>
        private IEnumerator ProcessSkip()
        {
            yield return null;
            while(Input.GetMouseButtonDown(0) == false)
            {
                yield return null;
            }
            var push_time = Time.unscaledTime;
            while (Input.GetMouseButtonUp(0) == false)
            {
                if (Time.unscaledTime > push_time + 0.5f)
                    Time.timeScale = _skipSpeed;

                yield return null;
            }
            Time.timeScale = 1;

            if (_currentCutIndex < _cutScenes.Length - 1)
                Restart(_cutScenes.Length - 1);

        }


    }
}
