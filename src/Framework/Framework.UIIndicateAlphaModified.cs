/*
 * Watches the alpha of the UIRect on this object. When the alpha differs from the previous frame,
 * it calls Invalidate(true) on that rect so it is recomputed along with its children.
 */
using UnityEngine;


namespace Framework
{
    public class UIIndicateAlphaModified : MonoBehaviour
    {
        private UIRect _ui_rect;

        private bool _bInvalidate;

        private float _prevAlpha = -1f;
        
      
        
        void Awake()
        {
            _ui_rect = GetComponent<UIRect>();
            // Unity's GetComponentsInChildren also counts this object, so the flag is true
            // whenever a UIRect exists here or on an active child.
            _bInvalidate = ( GetComponentsInChildren<UIRect>().Length > 0 ) ? 
                            true : 
                            false;
        }
        
        void Start()
        {
     
        }
        
        void Update()
        {   
            if ( _ui_rect && _bInvalidate )
            {
                float alpha = _ui_rect.alpha;

                // The negative starting value skips the first frame, so only a real change between
                // frames triggers invalidation.
                if ( _prevAlpha >= 0f )
                {
                    if ( _prevAlpha != alpha )
                    {
                        _ui_rect.Invalidate( true );
                    }
                }

                _prevAlpha = alpha;
            }
        }
        
        void OnDestroy()
        {
  
        }
    }
}
