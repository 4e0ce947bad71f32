/*
 * Virtualizes a long vertical list by keeping a fixed pool of item instances under a
 * UIInfiniteGrid and giving them new data indices as the list scrolls. InitializeItemList rebuilds
 * the pool from the clip height plus ExtraBuffer, sizes the bounds widget to the full content and
 * fills from index 0. Resize and JumpTo refill from a clamped start index. _dataTracker maps each
 * data index on screen to the pool slot that holds it. When an item reports itself hidden,
 * ItemIsInvisible moves hidden items to the other end of the window. Each reassignment places the
 * item at -(dataIndex*CellSize) and fires onPrepareInfiniteItem so the caller can bind content.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Framework.Extension;


namespace Framework
{
    public class UIInfiniteListPopulator : MonoBehaviour
    {
        public delegate void InfiniteItemIsClicked(UIInfiniteListItemBehavior item);
        /// <summary>
        /// Raised from an item's OnClicked through ItemClicked.
        /// </summary>
        public InfiniteItemIsClicked onInfiniteItemClicked;
        public delegate void PrepareInfiniteItem(UIInfiniteListItemBehavior item);
        /// <summary>
        /// Called each time an item receives a data index. The handler reads ItemDataIndex to fill
        /// in the content.
        /// </summary>
        public PrepareInfiniteItem onPrepareInfiniteItem;

        [SerializeField]
        private GameObject _itemPrefab  = null;
        [SerializeField]
        private UIScrollView _draggablePanel = null;
        [SerializeField]
        private UIInfiniteGrid _grid = null;
        [SerializeField]
        private UIInfiniteListBounds bounds;

        private int _dataCount;
        /// <summary>
        /// Pool capacity above the visible rows. Half of it is the look-ahead used on each side by
        /// clampDataIndex and ItemIsInvisible.
        /// </summary>
        private int _extraBuffer = 10;

        private List<UIInfiniteListItemBehavior> _itemsPool = new List<UIInfiniteListItemBehavior>();
        /// <summary>
        /// Keys are data indices and values are pool slot indices, both boxed ints.
        /// </summary>
        private Hashtable _dataTracker = new Hashtable();


        public int DataCount
        {
            get
            {
                return _dataCount;
            }

            private set
            {
                _dataCount = value;
            }
        }

        public int PoolSize
        {
            get
            {
                return _itemsPool.Count;
            }
        }
        
        
        public UIInfiniteListItemBehavior[] ActiveItems
        {  
            get
            {
                // Builds a new array on every call.
                return _itemsPool.FindAll(a => a.gameObject.activeSelf).ToArray();
            }
        }


        public int ExtraBuffer
        {
            get
            {
                return _extraBuffer;
            }

            private set
            {
                _extraBuffer = value;
            }
        }

        /// <summary>
        /// Counts the whole cells that fit in the clip region along the axis chosen by
        /// contentPivot, for example clip width 600 and cellWidth 100 give 6. Any other pivot gives
        /// 0.
        /// </summary>
        public int DisplayableCount
        {
            get
            {
                UIScrollView panel = DraggablePanel;
                
                var cellWidth = _grid.cellWidth;
                var cellHeight = _grid.cellHeight;
                
                var clipping = panel.panel;
                
                if ( clipping == null )
                {
                    // Falls back to the UIPanel on the scroll view's own object when panel returns
                    // null.
                    clipping = panel.gameObject.GetComponent<UIPanel>();
                }
                
                var visibleArea = new Vector2( clipping.baseClipRegion.z, clipping.baseClipRegion.w );
                
                int count = 0;
                
                switch ( panel.contentPivot )
                {
                case UIWidget.Pivot.Left:
                    count = (int)( visibleArea.x / cellWidth );
                    break;
                    
                case UIWidget.Pivot.Top:
                    count = (int)( visibleArea.y / cellHeight );
                    break;
                    
                default:
                    break;
                }
                return count;
            }
        }

        public UIScrollView DraggablePanel
        {
            get
            {
                return _draggablePanel;
            }
        }

        public float CellSize
        {
            get
            {
                // Item placement uses cell height, so the list lays out vertically.
                return _grid.cellHeight;
            }
        }


        void Awake()
        {
            // Registering here makes the grid's Update call Reposition on this populator.
            _grid.Poplulator = this;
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


        public void InitializeItemList( int dataCount )
        {
            DataCount = dataCount;
        
            // The pool is rebuilt first because the bounds and refresh both depend on the new
            // PoolSize.
            refreshPool();
            
            _dataTracker.Clear();
            
            int startIndex = 0;
            bounds.Update( DraggablePanel.movement, DataCount, this._grid.cellWidth, this._grid.cellHeight );
     
            refresh( startIndex );
        }

        public void Resize( int dataCount )
        {
            if ( DataCount != dataCount )
            {
                // Keeps the scroll position by restarting from the smallest data index among
                // active, visible rows. If no such row exists, it restarts from 0.
                int startIndex = int.MaxValue;
                foreach ( UIInfiniteListItemBehavior item in _itemsPool )
                {
                    if ( item.gameObject.activeSelf && item.Visible && item.ItemDataIndex != UIInfiniteListItemBehavior.INVALID_ITEM_DATA_INDEX )
                    {
                        startIndex = Mathf.Min( startIndex, item.ItemDataIndex );
                    }
                }
                // A count equal to the current one does nothing, so this overload cannot force a
                // refill.
                Resize( dataCount, startIndex == int.MaxValue ? 0 : startIndex );
            }
        }

        public void Resize( int dataCount, int startIndex )
        {   
            DataCount = dataCount;

       
            // Bounds are resized to the new count before refilling so scroll extents match the new
            // data.
            startIndex = clampDataIndex( DataCount, DisplayableCount, ExtraBuffer, PoolSize, startIndex );
            bounds.Update( DraggablePanel.movement, DataCount, _grid.cellWidth, _grid.cellHeight );
        
            
            refresh( startIndex );
        }

        public void JumpTo( int dataIndex )
        {
            // Example: 100 rows, pool 15, buffer 10 and JumpTo(50) give clamp(45, 0, 85) = 45, so
            // five rows sit above the target.
            int startIndex = clampDataIndex( DataCount, DisplayableCount, ExtraBuffer, PoolSize, dataIndex );


            refresh( startIndex );
        }

        public void ItemClicked( UIInfiniteListItemBehavior item )
        {
            if ( onInfiniteItemClicked != null )
            {
                onInfiniteItemClicked( item );
            }
        }

        public void ItemIsInvisible( int itemNumber )
        {
            // If all data fits in the pool, every row is already assigned and there is nothing to
            // recycle.
            if ( DataCount > PoolSize )
            {
                UIInfiniteListItemBehavior listItem = _itemsPool[ itemNumber ];
                
                int dataIndex = listItem.ItemDataIndex;
                
                // A hidden row whose next row is still visible has left over the top edge. Rows
                // from dataIndex - ExtraBuffer/2 downward that are hidden move PoolSize rows
                // later. Example: pool 16, buffer 10, row 20 hidden: the walk starts at 15, and
                // row 15 becomes row 31.
                int lookupChecker = dataIndex + 1;
                
                if ( _dataTracker.ContainsKey( lookupChecker ) )
                {
                    UIInfiniteListItemBehavior item = _itemsPool[ (int)_dataTracker[ lookupChecker ] ];	
                    
                    if ( item.Visible )
                    {
                        int newIndex = dataIndex - ( ExtraBuffer / 2 );
                        
                        if ( _dataTracker.ContainsKey( newIndex ) )
                        {
                            for ( int changeIndex = newIndex; changeIndex >= 0; changeIndex-- )
                            {
                                if ( _dataTracker.ContainsKey( changeIndex ) )
                                {
                                    UIInfiniteListItemBehavior changeItem = _itemsPool[ (int)_dataTracker[ changeIndex ] ];
                                    
                                    // The move happens only when the target row exists in the
                                    // data.
                                    if ( !changeItem.Visible && DataCount > ( changeIndex + PoolSize ) && ( changeIndex > -1 ) )
                                    {
                                        prepareListItemWithIndex( changeItem, ( changeIndex + PoolSize ), changeIndex );
                                    }
                                }
                                
                                else
                                {
                                    // The walk stops at the first untracked index, which is the
                                    // start of the contiguous window.
                                    break;
                                }
                            }
                        }
                    }
                }
                
                /*********************
                 * Moving up the grid
                 **********************/
                
                int checker = dataIndex - 1;
                
                // A hidden row whose previous row is visible has left past the bottom. Rows from
                // dataIndex + ExtraBuffer/2 upward that are hidden move PoolSize rows earlier.
                if ( _dataTracker.ContainsKey( checker ) )
                {
                    UIInfiniteListItemBehavior item = _itemsPool[ (int)_dataTracker[ checker ] ];
                    
                    if ( item.Visible )
                    {
                        int newIndex = dataIndex + ( ExtraBuffer / 2 );
                        
                        if ( _dataTracker.ContainsKey( newIndex ) )
                        {
                            for ( int changeIndex = newIndex; changeIndex < DataCount; changeIndex++ )
                            {
                                if ( _dataTracker.ContainsKey( changeIndex ) )
                                {
                                    UIInfiniteListItemBehavior changeItem = _itemsPool[ (int)_dataTracker[ changeIndex ] ];
                                    
                                    // Keeps the target row at or above 0.
                                    if ( !changeItem.Visible && ( changeIndex - PoolSize ) > -1 && DataCount > changeIndex )
                                    {
                                        prepareListItemWithIndex( changeItem, ( changeIndex - PoolSize ), changeIndex );
                                    }
                                }
                                else
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }

        public void Reposition()
        {
            repositionList();
        }


        /// <summary>
        /// If all data fits in view or in the pool, the list starts at 0. Otherwise the index moves
        /// back by half the buffer and is clamped so the window [start, start+poolSize) stays
        /// inside the data. Example: 100 rows, pool 15, buffer 10, index 98 gives clamp(93, 0, 85)
        /// = 85.
        /// </summary>
        private int clampDataIndex( int dataCount, int displayableCount, int extraBuffer, int poolSize, int dataIndex )
        {
            return ( dataCount > displayableCount && dataCount > poolSize ) ?
                Mathf.Clamp( dataIndex - ( extraBuffer / 2 ), 0, dataCount - poolSize ) : 0;
        }

        private void refresh( int startIndex )
        {
            // Every item is cleared first, so only the rows in the new window stay active.
            deactivatePool();
            _dataTracker.Clear();

            int offsetCount = DataCount - startIndex;
            // If fewer rows remain than there are pool slots, the window moves back to fill the
            // pool. Example: 100 rows, pool 15, start 90 give offset 10, current 85 and end 100,
            // so rows 85..99 are used.
            int currentIndex = Mathf.Clamp( startIndex - 
                ( PoolSize > offsetCount ? PoolSize - offsetCount : 0 ), 0, int.MaxValue );

            int endingIndex = Mathf.Clamp( startIndex + PoolSize, 0, DataCount );

            for ( int index = currentIndex; index < endingIndex; index++ )
            {
                // index % PoolSize gives consecutive rows distinct slots. Recycling moves rows by
                // exactly PoolSize, so this mapping is preserved.
                _dataTracker.Add( index, ( index % PoolSize ) );
            }

            for ( int index = currentIndex; index < endingIndex; index++ )
            {
                UIInfiniteListItemBehavior item = getItemFromPool( (int)_dataTracker[ index ] );

                if ( item != null )
                {
                    initializeListItemWithIndex( item, index );
                }
                
                else
                {
                    // getItemFromPool returns null only for a slot outside the pool.
                    break;
                }
            }
            
            repositionList();
        }

        private void initializeListItemWithIndex( UIInfiniteListItemBehavior item, int dataIndex )
        {
            item.gameObject.name = string.Format( "item{0}", dataIndex );
            item.ItemDataIndex = dataIndex;
            
            Transform trans = item.transform;
            trans.localPosition = new Vector3( trans.localPosition.x, -( item.ItemDataIndex * CellSize ), trans.localPosition.z );
            
            
            if ( onPrepareInfiniteItem != null )
            {
                onPrepareInfiniteItem( item );
            }
            // Adds the mapping or overwrites it with the item's own slot, so the tracker points at
            // this item.
            if ( !_dataTracker.Contains( item.ItemDataIndex ) )
            {
                _dataTracker.Add( item.ItemDataIndex, item.ItemNumber );
            }
            
            else
            {
                _dataTracker[ item.ItemDataIndex ] = item.ItemNumber;
            }
        }
        
        /// <summary>
        /// Moves an item from oldIndex to newIndex. The new key keeps the slot of the old key, and
        /// the old key is then dropped so each slot appears under one data index.
        /// </summary>
        private void prepareListItemWithIndex( UIInfiniteListItemBehavior item, int newIndex, int oldIndex )
        {
            item.gameObject.name = string.Format( "item{0}", newIndex );
            item.ItemDataIndex = newIndex;
            
            Transform trans = item.transform;
            trans.localPosition = new Vector3( trans.localPosition.x, -(item.ItemDataIndex * CellSize), trans.localPosition.z );
            
            
            if ( onPrepareInfiniteItem != null )
            {
                onPrepareInfiniteItem( item );
            }
            
            if ( !_dataTracker.Contains( newIndex ) )
            {
                _dataTracker.Add( newIndex, (int)_dataTracker[ oldIndex ] );
            }
            
            else
            {
                _dataTracker[ newIndex ] = item.ItemNumber;
            }
            
            // Removing the old key after the move keeps that index untracked, which ends the
            // recycle walks in ItemIsInvisible there.
            _dataTracker.Remove( oldIndex );
        }

        private UIInfiniteListItemBehavior getItemFromPool( int i )
        {
            UIInfiniteListItemBehavior item = null;
            // Out-of-range slots return null without activating anything.
            if ( 0 <= i && PoolSize > i )
            {
                item = _itemsPool[ i ];
                item.gameObject.SetActive( true );
            }
            
            return item;
        }
        
        private void refreshPool()
        {
            var clippingPanel = _draggablePanel.panel == null ? 
                _draggablePanel.GetComponent<UIPanel>() : _draggablePanel.panel;
            
            // Pool size is the number of rows that fit the clip height plus ExtraBuffer, for
            // example clip 600 and CellSize 100 give 6 + 10 = 16 items.
            var numOfCells = (int)( clippingPanel.baseClipRegion.w / CellSize ) + ExtraBuffer;
           
            for ( int i = 0; i < _itemsPool.Count; i++ )
            {
                // Each old item is passed to CallDestroy before the list is cleared.
                this._itemsPool[ i ].gameObject.CallDestroy();
            }

            _itemsPool.Clear();
            
            for ( int i = 0; i < numOfCells; i++ )
            {
                var item = (GameObject)Instantiate( _itemPrefab );

                item.SetActive( false );
                item.name         = string.Format( "DeactivatedItem{0}", i );
                item.transform.parent = _grid.transform;
                item.transform.localPosition = Vector3.zero;
                item.transform.localScale = Vector3.one;

                
                var itemScript = item.GetComponent<UIInfiniteListItemBehavior>();
                // The slot number is the pool position, so ItemNumber can index _itemsPool
                // directly, as ItemIsInvisible does.
                itemScript.Initialize( this, clippingPanel, i );
                
                // Each item is sized to one grid cell.
                itemScript.Width  = (int)_grid.cellWidth;
                itemScript.Height = (int)_grid.cellHeight;
                
                _itemsPool.Add( itemScript );
            }
        }
        
        private void deactivatePool()
        {
            foreach ( UIInfiniteListItemBehavior child in _itemsPool )
            {
                var obj = child.gameObject;
                obj.SetActive( false );
                
                obj.name = string.Format( "DeactivatedItem{0}", child.ItemNumber );
                // Resetting to the invalid index marks the item as showing no data until refresh
                // assigns it again.
                child.ItemDataIndex = UIInfiniteListItemBehavior.INVALID_ITEM_DATA_INDEX;
            }
        }
        
        private void repositionList()
        {
            // Every pool item, active or not, is placed at its data row's y. This runs after
            // refresh and whenever the grid forwards its Update.
            for ( int i = 0; i < _itemsPool.Count; i++ )
            {
                var item = _itemsPool[ i ];
                var trans = item.transform;
                
                trans.localPosition = 
                    new Vector3( trans.localPosition.x, -( item.ItemDataIndex * CellSize ), trans.localPosition.z );
            }
        }
    }
}
