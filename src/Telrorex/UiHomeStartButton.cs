/*
 * Runs the base start-button press, then requests Home button ID Start.
 */
using UnityEngine;

namespace Telrorex
{
public class UiHomeStartButton : UiStartButtonBase
{

    public override void PressStart()
    {
	    base.PressStart();
		HomeManager.PushButtonIDReq( Home.eButtonID.Start );
    }

}
}
