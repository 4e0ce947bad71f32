using UnityEngine;
using Framework;
using Telrorex.Network;

namespace Telrorex
{
	// パーティ初回起動時のインフォメーション画面.
	public class PartyInformation : UiDialog {
	}
}
