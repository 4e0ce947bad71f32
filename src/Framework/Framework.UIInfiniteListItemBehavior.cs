/*
 * Component for one pooled row of an infinite list. The populator calls Initialize with itself,
 * the clipping panel and a fixed pool slot number. ItemDataIndex is then reassigned whenever the
 * row is recycled to show other data. While the scroll view has vertical momentum, Update tests
 * visibility against the panel and reports rows that have just become hidden, which lets the
 * populator recycle them. Subclasses add behaviour through the onAwake, onStart, onUpdate and
 * onDestory virtuals instead of the Unity messages.
 */
using UnityEngine;


namespace Framework
{
    [RequireComponent(typeof(UIWidget))]
    public class UIInfiniteListItemBehavior : MonoBehaviour 
    {
        public static readonly int INVALID_ITEM_NUMBER = -1;
        public static readonly int INVALID_ITEM_DATA_INDEX = -1;
    
        private UIInfiniteListPopulator _listPopulator;
        private UIPanel _panel;
        private UIWidget _widget;

        /// <summary>
        /// ItemNumber is the pool slot and equals the item's position in the populator's pool list.
        /// ItemDataIndex is the data row shown, or -1 while deactivated.
        /// </summary>
        private int _itemNumber = INVALID_ITEM_NUMBER;
        private int _itemDataIndex = INVALID_ITEM_DATA_INDEX;

        /// <summary>
        /// Starts true, so the first check that finds the row hidden reports it.
        /// </summary>
        private bool _isVisible = true;


        public int ItemNumber
        {
            get
            {
                return _itemNumber;
            }
        }

        public int ItemDataIndex
        {
            get
            {
                return _itemDataIndex;
            }

            set
            {
                _itemDataIndex = value;
            }
        }

        public bool Visible
        {
            get
            {
                // Needs Initialize to have supplied the panel.
                return _panel.IsVisible( _widget );
            }
        }

        public int Width
        {
            get
            {
                return _widget.width;
            }

            set
            {
                _widget.width = value;
            }
        }

        public int Height
        {
            get
            {
                return _widget.height;
            }

            set
            {
                _widget.height = value;
            }
        }


        void Awake()
        {
            _widget = GetComponent<UIWidget>();
          
            onAwake();
        }

        void Start()
        {
            onStart();
        }

        void Update()
        {
            // 移動中だけ表示判別処理を流す
            if( _listPopulator != null )
            {
                // Only y momentum is checked, so horizontal scrolling never triggers recycling
                // here. Before Initialize the populator is null and the check is skipped.
                if ( Mathf.Abs( _listPopulator.DraggablePanel.currentMomentum.y ) > 0f )
                {
                    CheckVisibilty();
                }
            }
            
            onUpdate();
        }

        void OnDestroy()
        {
            onDestory();
        }


        protected virtual void onAwake()
        {

        }

        protected virtual void onStart()
        {

        }

        protected virtual void onUpdate()
        {

        }

        protected virtual void onDestory()
        {

        }


        public void Initialize( 
            UIInfiniteListPopulator listPopulator,
            UIPanel panel,
            int itemNumber )
        {
            _listPopulator = listPopulator;
            _panel = panel;
            _itemNumber = itemNumber;
        }

        public void OnClicked()
        {
            // Requires Initialize. It forwards to the populator, which raises
            // onInfiniteItemClicked.
            _listPopulator.ItemClicked( this );
        }

        private void CheckVisibilty()
        {
            bool visible = Visible;

            if ( visible != _isVisible )
            {
                _isVisible = visible;
                // Only the change to hidden is reported. Becoming visible just updates the flag.
                if ( !_isVisible )
                {
                     _listPopulator.ItemIsInvisible( ItemNumber );
                }
            }
        }
    }
}
