/*
 * Keeps chosen child nodes from being moved by the Animator while its base layer blends between
 * states. Start resolves the relative paths in _nodePaths to Transforms and makes one saved pose
 * per node it finds. In each LateUpdate, after animation has been applied, the first frame of a
 * transition saves the nodes' local pose. Every later frame of that transition writes the saved
 * pose back, so those nodes hold still until the transition ends.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Framework
{
    /// <summary>
    /// ブレンド中にアニメーションに操作されるのが通常でしょのノードを人為的に介入して、操作させるようにするクラス
    /// </summary>
    [RequireComponent(typeof(Animator))]
    public class IgnoreAnimationBlending : MonoBehaviour
    {
        [SerializeField] private Animator _animator;
        [SerializeField] private List<string> _nodePaths = new List<string>();

        private List<Transform> _transforms = new List<Transform>();
        private bool _inTransition;
        private OverrideData[] _overrideData;

        #region struct OverrideData

        private struct OverrideData
        {
            public Vector3 position;
            public Quaternion rotation;
            public Vector3 scale;

            public void Store(Transform target)
            {
                this.position = target.localPosition;
                this.rotation = target.localRotation;
                this.scale    = target.localScale;
            }

            public void Restore(Transform target)
            {
                target.localPosition = this.position;
                target.localRotation = this.rotation;
                target.localScale    = this.scale;
            }
        }

        #endregion

        #region mono

        void Awake()
        {
        }

        void Start()
        {
            // _nodePathのパスにあるTransformをキャッシュする
            _transforms.Clear();
            foreach (string path in _nodePaths)
            {
                Transform node = transform.FindChild(path);
                if (node != null)
                {
                    _transforms.Add(transform.FindChild(path));
                }
            }

            // Indexed in step with _transforms. Paths that find no child are dropped, so these
            // indices can differ from those of _nodePaths.
            _overrideData = new OverrideData[_transforms.Count];
        }

        void Update()
        {
        }

        void LateUpdate()
        {
            if (_animator == null)
            {
                return;
            }

            // Comparing with the previous frame's flag detects the first frame of a transition.
            // Only layer 0 is checked.
            bool prevTransition = _inTransition;
            _inTransition = _animator.IsInTransition(0);

            if ( _inTransition )
            {
                for ( int i = 0 ; i < _transforms.Count ; ++i )
                {
                    Transform t = _transforms[i];
                    if ( ! prevTransition )
                    {
                        _overrideData[i].Store(t);
                    }
                    else
                    {
                        // Overwrites what this frame's blend produced with the pose saved when the
                        // transition started. Outside a transition nothing is touched.
                        _overrideData[i].Restore(t);
                    }
                }
            }
        }

        void OnDestroy()
        {
        }

        #endregion
    }
}
