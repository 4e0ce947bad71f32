/*
 * Project UI manager that treats Unity layers 8 to 12 as UI layers in the framework's layer hooks.
 * layerCheck moves an attached object into its parent's layer, isUILayer tests a layer against the
 * same set, and getUILayerMask returns the matching bitmask.
 */
using UnityEngine;

namespace Telrorex
{
	public class UiManager : Framework.UiManager
	{
		#region Control

		public UiManager(){}

		#endregion	//Control
        //==========================================================================
        #region Properties

        public static string TAG_HOME { get { return "home"; } }

        #endregion	//Properties
		//==========================================================================
        #region virtual method

        /// <summary>
        /// UIレイヤー設定.
        /// </summary>
        protected override void layerCheck(GameObject parent, GameObject target)
        {
            int layer = parent.layer;

            bool is_uilayer = false;

            switch (layer)
            {
                // UIとして定義されているレイヤー.
                case 8:
                case 9:
                case 10:
                case 11:
                case 12:
                    is_uilayer = true;
                    break;
            }

            // Re-layers only when the parent is on a UI layer and the target differs. For example,
            // a parent on 10 with a target on 0 moves the whole target hierarchy to 10, while a
            // parent on 0 changes nothing.
            if (is_uilayer && target.layer != layer)
            {
                Framework.Utility.ChangeLayerRecursively(target.transform, layer);
            }
        }

        protected override bool isUILayer(int layer)
        {
            bool is_uilayer = false;

            switch (layer)
            {
                // UIとして定義されているレイヤー.
                case 8:
                case 9:
                case 10:
                case 11:
                case 12:
                    is_uilayer = true;
                    break;
            }

            return is_uilayer;
        }

        protected override int getUILayerMask()
        {
            // Sets bits 8 to 12: 256+512+1024+2048+4096 = 7936. It must stay in step with the case
            // lists above.
            return (1 << 8) | (1 << 9) | (1 << 10) | (1 << 11) | (1 << 12);
        }

        #endregion
	}
}
