/*
 * Shows an integer on a UILabel with thousands grouping and rewrites the text only when the value
 * changes.
 */
using UnityEngine;


namespace Framework
{
    [RequireComponent(typeof(UILabel))]
    public class UIIntegerLabel : MonoBehaviour
    {
        [SerializeField] UILabel _label = null;
        /// <summary>
        /// Starts at -1, so setting -1 as the first value leaves the label text untouched.
        /// </summary>
        private int _value = -1;


        public UILabel Label
        {
            get
            {
                return _label;
            }
        }

        public string Text
        {
            get
            {
                return _label.text;
            }

            private set
            {
                _label.text = value;
            }
        }

        public int Value
        {
            get
            {
                return _value;
            }

            set
            {
                int oldValue = _value;
                
                _value = value;

                if ( _value != oldValue )
                {
                    // Example: 12345 becomes "12,345". Negative values keep their sign.
                    string text = string.Format( "{0:#,0}", _value );
                    
                    Text = text;
                }
            }
        }


        void Awake()
        {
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
    }
}
