using UnityEngine;
using Xunit;
namespace Telrorex.Tests {
public class ZzTmpBoot2 {
  [Fact] public void Probe() {
    Game.Start();
    System.Console.WriteLine("athome=" + Game.AtHome() + " busy=" + HomeManager.Instance.isCommandExecuting + " ui=" + Framework.UiManager.IsExecutingCommand + " init=" + HomeManager.isInitialized);
    HomeManager.PushUiReq(Resources.Load<GameObject>("Prefabs/Home/MenuTop"));
    for (int k = 0; k < 120; k++) Engine.Step();
    var m = GameObject.Find("MenuTop(Clone)");
    System.Console.WriteLine("menu=" + (m != null) + " prepared=" + (m != null && m.GetComponent<HomeMenuTopList>().Prepared) + " frame=" + Time.frameCount);
  }
}}
