/*
 * Sizes a widget to cover the whole virtual content of an infinite list, which is cell size times
 * data count. This gives the scroll view full extents even though only a small pool of items
 * exists. The widget stays disabled from Awake until the populator calls Update with the movement
 * and sizes.
 */
using UnityEngine;


namespace Framework
{
	public class UIInfiniteListBounds : MonoBehaviour
	{	
        [SerializeField]
        private UIWidget _widget = null;

        
        void Awake()
        {      
            _widget.enabled = false;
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


        public void Update( UIScrollView.Movement movement, int dataCount, float cellWidth, float cellHeight )
        {
            _widget.enabled = true;
            // Any movement other than Horizontal or Vertical leaves the widget enabled at the
            // origin with its old size.
            _widget.transform.localPosition = Vector3.zero;

            if( movement == UIScrollView.Movement.Horizontal )
            {
                float width = cellWidth * ( float ) dataCount;
                float height = cellHeight;
                
                // Example: cellWidth 100, cellHeight 80 and 5 items give width 500 and a rect at
                // x=450, y=-40.
                Vector3 coords = new Vector3( width - ( cellWidth * 0.5f ), -( height * 0.5f ) );
                
                
                _widget.SetRect( coords.x, coords.y, width, height );
            }
            else if( movement == UIScrollView.Movement.Vertical )
            {
                float width = cellWidth;
                float height = cellHeight * ( float ) dataCount;
                
                // Example: cellWidth 100, cellHeight 80 and 10 items give height 800 and y = 40 -
                // 800 = -760. This matches items laid downward at -(index*cellHeight).
                Vector3 coords = new Vector3( width * 0.5f, ( cellHeight * 0.5f ) - height );
                
                _widget.SetRect( coords.x, coords.y, width, height );
            }
        }
	}
}
