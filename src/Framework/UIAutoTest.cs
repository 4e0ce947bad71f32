/*
 * Declares an empty subclass of DebugScreenBase that adds nothing of its own.
 */
using UnityEngine;

namespace Framework {
public class UIAutoTest : DebugScreenBase {

}

}
