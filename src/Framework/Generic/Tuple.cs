/*
 * Extends a four-item tuple chain to five and six items. Each level passes the earlier items to
 * its base constructor and adds one protected field that Unity serializes, exposed through a
 * get-only property. The two added items are set only in the constructor, so their public
 * properties cannot change them.
 */
using System;
using UnityEngine;

namespace Framework.Generic
{
#pragma warning disable 0169,0414
	// ----------------------------------------------------------
	//	5-tuple
    // ----------------------------------------------------------
    [Serializable]
    public class Tuple<T1, T2, T3, T4, T5> : Tuple<T1, T2, T3, T4>
    {
        /// <summary>
        /// SerializeField lets Unity store this protected field along with the base items.
        /// </summary>
        [SerializeField]
        protected T5 item5;

        public Tuple(T1 item1, T2 item2, T3 item3, T4 item4, T5 item5)
            : base(item1, item2, item3, item4)
        {
            this.item5 = item5;
        }

        public T5 Item5
        {
            get { return item5; }
        }
    }

	// ----------------------------------------------------------
	//	6-tuple
    // ----------------------------------------------------------
    [Serializable]
    public class Tuple<T1, T2, T3, T4, T5, T6> : Tuple<T1, T2, T3, T4, T5>
    {
        [SerializeField]
        protected T6 item6;

        public Tuple(T1 item1, T2 item2, T3 item3, T4 item4, T5 item5, T6 item6)
            : base(item1, item2, item3, item4, item5)
        {
            this.item6 = item6;
        }

        public T6 Item6
        {
            get { return item6; }
        }
    }
#pragma warning restore 0164,0414
}
