/*
 * Stops game time by setting Time.timeScale to 0, and later restores the scale saved just before.
 * A pause can be held by a manual flag (Pause, Unpause, TogglePause) or by a reference count from
 * paired Increase/Decrease calls, and isPaused is true while either holds. Both share
 * savedTimeScale, so it is captured only on the change from running to paused and restored only
 * once both are released. Only the count methods fire OnPause and OnResume.
 */
using UnityEngine;
using System;

namespace Framework {
    public class PauseManager : SingletonBase<PauseManager> {
        static float applicationDefaultTimeScale;
        static float savedTimeScale;
        
        static bool is_pause_;
        public static Action<bool> OnPause = (v) => { };
        public static Action<bool> OnResume = (v) => { };

        // Pauseの状態にするためのリファレンスカウント(1以上でポーズ状態になる)
        public static int pause_reference_count_ = 0;

        public static bool isPaused {
            get { return is_pause_ || pause_reference_count_ > 0; }
            private set { is_pause_ = value; }
        }

        public static int PauseReferenceCount {
            get { return pause_reference_count_; }
        }

        void Start() {
        }

        void Update() {
			
        }
		
#pragma warning disable 0414
        private static bool pauseOnUnfocus = false;

        /// <summary>
        /// Acts only while pauseOnUnfocus is true: losing focus pauses and regaining it unpauses.
        /// </summary>
        void OnApplicationFocus(bool focusStatus) {
            if (!pauseOnUnfocus) return;

            if (focusStatus) {
                Unpause();
            } else {
                Pause();
            }
        }

        void OnApplicationQuit() {
            Time.timeScale = applicationDefaultTimeScale;
        }

        public static void Pause() {
            // The early return keeps a second call from overwriting savedTimeScale with 0.
            if (isPaused) return;

            isPaused = true;

            savedTimeScale = Time.timeScale;
            Time.timeScale = 0;
        }
 
        public static void Unpause() {
            if (!isPaused) return;
            isPaused = false;
            // While references are still held, the flag is cleared but time stays stopped until
            // the count reaches 0.
            if (pause_reference_count_ > 0) return;
            Time.timeScale = savedTimeScale;
        }
 
        public static void TogglePause() {
            if (isPaused) {
                Unpause();
            } else {
                Pause();
            }
        }

        public static void IncreasePauseReferenceCount() {
            if (!isPaused)  {
                // The argument is true only for the call that actually stops time; calls made
                // while already paused pass false.
                OnPause(true);

                savedTimeScale = Time.timeScale;
                Time.timeScale = 0;
            } else {
                OnPause(false);
            }

            pause_reference_count_++;
        }

        public static void DecreasePauseReferenceCount() {
            if (pause_reference_count_ > 0) {
                pause_reference_count_--;
                // Example: with the manual flag clear, a count going 1 to 0 restores the scale and
                // fires OnResume(true); with the flag set, time stays at 0 and OnResume(false)
                // fires.
                if (!isPaused) {
                    Time.timeScale = savedTimeScale;

                    OnResume(true);
                } else {
                    OnResume(false);
                }
            } else {
                OnResume(false);
            }
        }

        public static void ClearPauseReferenceCount() {
            if (pause_reference_count_ > 0) {
                // Collapsing to 1 and decrementing once yields a single restore and event, e.g. a
                // count of 3 ends at 0 with one OnResume(true) when the manual flag is clear.
                pause_reference_count_ = 1;
                DecreasePauseReferenceCount();
            }
        }

        protected override void OnSingletonAwake() {
            // The scale seen here is the one put back on application quit.
            applicationDefaultTimeScale = Time.timeScale;
            isPaused = false;
        }

        protected override void OnSingletonDestroy() {
            Unpause();
        }
    }
}
