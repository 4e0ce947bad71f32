/*
 * Shows one indicator point per page of a paged scroll view and highlights the current page. Awake
 * subscribes to the content grid's onReposition. Each reposition rebuilds the points when the
 * child count changes and then refreshes the highlight. Update recomputes the current page every
 * frame from the scroll view's local position and the cell size on the axis given by contentPivot.
 * SetPage then marks exactly one point as Located.
 */
using UnityEngine;
using Framework.Extension;


namespace Framework
{
	public class UIPageIndicator : MonoBehaviour 
	{
        public static readonly int INVALID_PAGE_INDEX = -1;

        [SerializeField] GameObject _point_prefab = null;
        [SerializeField] UIScrollView _scrollView = null;
        [SerializeField] UIGrid _ui_scrollViewGrid = null;
        [SerializeField] UIGrid _ui_indicatorGrid = null;
        [SerializeField] UISprite _ui_baseSprite = null;

        private UIPageIndicatorPoint[] _poinsts = null;
        private int point_num = 0;   //コンテンツの数

         

        /// <summary>
        /// インデックス参照.
        /// </summary>
        /// <value>参照</value>
        protected UIPageIndicatorPoint this[ int index ]
        {
            get
            {
                // There is no bounds check here, so the index must be below Length.
                return _poinsts[ index ];
            }
        }


        /// <summary>
        /// 長さ.
        /// </summary>
        /// <value>長さ</value>
        public int Length
        {
            get
            {
                return point_num;
            }
        }


        void Awake()
        {
            this._ui_scrollViewGrid.onReposition += this.CallbackOnReposition;
        }

        void Start()
        {

        }

        void Update()
        {
            this.updatePage();
        }

        void OnDestroy()
        {

        }

       
        private void SetPage( int in_index )
        {
            if ( this._poinsts == null )
            {
                // Before the first reposition creates points, page updates are ignored.
                return;
            }
            
            // Clamping turns -1 from an unsupported pivot into page 0 and caps a large page at the
            // last point.
            var index = Mathf.Clamp( in_index, 0, this._poinsts.Length - 1 );
            
            for ( int i = 0; i < this.Length; i++ )
            {
                this._poinsts[ i ].Located = false;
            }
            
            this._poinsts[ index ].Located = true;
        }
        
        protected void CallbackOnReposition()
        {
            // The page count is the number of children in the scroll content grid.
            this.createPoint( this._ui_scrollViewGrid.GetChildList().Count );            
            this.updatePage();
        }

        private void createPoint( int num )
        {
            // A zero or negative count keeps the existing points.
            if ( num <= 0 )
            {
                return;
            }
            
            // An unchanged count skips the rebuild, so existing points are reused.
            if ( this.point_num == num )
            {
                return;
            }
            
            this.point_num = num;
            
            
            var list = this._ui_indicatorGrid.GetChildList();
            
            for ( int i = 0; i < list.Count; i++ )
            {
                list[ i ].gameObject.CallDestroy();
            }
            
            list.Clear();
            
            
            this._poinsts = new UIPageIndicatorPoint[ num ];
            
            for ( int i = 0; i < num; i++ )
            {
                // Points are created through the UiManager singleton under the indicator grid.
                var point = SingletonBase<UiManager>.Instance.Instantiate( this._point_prefab,
                                                                          UiManager.TAG_DEFAULT,
                                                                          this._ui_indicatorGrid.transform );
                var script = point.GetComponent<UIPageIndicatorPoint>();
                this._poinsts[ i ] = script;
                
                list.Add( point.transform );
            }
            
            this._ui_indicatorGrid.Reposition();
            
            if ( this._ui_baseSprite != null )
            {
                // The backing sprite spans one extra cell on each side, for example cellWidth 20
                // and 5 pages give 140.
                this._ui_baseSprite.width = ( int )( this._ui_indicatorGrid.cellWidth * num + this._ui_indicatorGrid.cellWidth * 2 );
            }
        }

        private void updatePage()
        {
            //チェック
            var cell_width = this._ui_scrollViewGrid.cellWidth;
            var cell_height = this._ui_scrollViewGrid.cellHeight;
            
            var num = -1;
            // Reads _scrollView.panel directly, so the panel must already be set.
            var screen_size = new Vector2( this._scrollView.panel.baseClipRegion.z, this._scrollView.panel.baseClipRegion.w );
            
            switch ( this._scrollView.contentPivot )
            {
            case UIWidget.Pivot.Left:
                var x = this._scrollView.transform.localPosition.x;
                var dx = Mathf.Abs( x );
                
                // A local x of 0 or more means the view is at or before the first page.
                var is_left = ( x >= 0 );
                
                if ( is_left == false )
                {
                    // Adding half the clip width changes the page once a cell passes the centre.
                    // Example: x=-250, clip 400, cell 400 give (250+200)/400 = 1.125, which is
                    // page 1.
                    num = ( int )( ( dx + screen_size.x * 0.5f ) / cell_width );
                }
                else
                {
                    num = 0;
                }
                
                break;
                
            case UIWidget.Pivot.Top:
                var y = this._scrollView.transform.localPosition.y;
                var dy = Mathf.Abs( y );
                
                // On the vertical axis, content scrolls by moving up, so y at or below 0 means the
                // first page.
                var is_top = ( y <= 0 );
                
                if ( is_top == false )
                {
                    num = ( int )( ( dy + screen_size.y * 0.5f ) / cell_height );
                }
                else
                {
                    num = 0;
                }
                
                break;
                
            default:
                // Other pivots keep -1, which SetPage clamps to page 0.
                break;
            }
            
            this.SetPage( num );
        }
	}
}
