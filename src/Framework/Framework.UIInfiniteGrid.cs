/*
 * UIGrid subclass whose Update passes layout to the attached UIInfiniteListPopulator instead of
 * arranging children itself. It then disables itself, so each enable produces one reposition.
 */
using UnityEngine;


namespace Framework
{
	public class UIInfiniteGrid : UIGrid
    {   
        private UIInfiniteListPopulator _populator;

        
        public UIInfiniteListPopulator Poplulator
        {
            get
            {
                return _populator;
            }

            set
            {
                _populator = value;
            }
        }
        
        
        protected override void Update()
        {
            if( Poplulator != null )
            {
                Poplulator.Reposition();
            }
            
            enabled = false; 
        }
    } 
}
