/*
 * Plays configured sound effects from the required UISlider's events, one when a drag finishes and
 * one on each value change. Both handlers are attached in Awake, and each plays nothing when its
 * effect name is empty.
 */
using UnityEngine;
using Framework;
using Framework.sound;

namespace Framework
{
    [RequireComponent(typeof(UISlider))]
    public class PlaySE_Slider : MonoBehaviour
    {
        [SerializeField]
        string _SE_ID_on_drag_finished = null;
        [SerializeField]
        string _SE_ID_on_value_changed = null;

        UISlider _slider;

        public string SE_ID_ON_DRAG_FINISHED { get { return _SE_ID_on_drag_finished; } set { _SE_ID_on_drag_finished = value; } }
        public string SE_ID_ON_VALUE_CHANGED { get { return _SE_ID_on_value_changed; } set { _SE_ID_on_value_changed = value; } }

        void Awake()
        {
            _slider = GetComponent<UISlider>();
            _slider.onDragFinished += callbackOnDragFinishd;
            // Each change notification plays the effect again, so continuous dragging can trigger
            // it many times before the drag-finished effect.
            _slider.onChange.Add(new EventDelegate(callbackOnValueChanged));
        }

        void Start()
        {
        }

        void Update()
        {
        }

        void OnDestroy()
        {
        }

        protected void callbackOnDragFinishd()
        {
            if(!string.IsNullOrEmpty(SE_ID_ON_DRAG_FINISHED))
            {
                SeManagerBase.Play(SE_ID_ON_DRAG_FINISHED);
            }
        }

        protected void callbackOnValueChanged()
        {
            if (!string.IsNullOrEmpty(SE_ID_ON_VALUE_CHANGED))
            {
                SeManagerBase.Play(SE_ID_ON_VALUE_CHANGED);
            }
        }
    }
}
