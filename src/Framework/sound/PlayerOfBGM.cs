/*
 * A sound player whose volume is scaled by the BGM kind volume.
 */
namespace Framework.sound {
  public class PlayerOfBGM : SoundPlayer {
    private PlayerOfBGM() {
    }
    protected override float getKindVolume() {
      return SoundManagerBase.GetKindVolume(eKind.BGM);
    }
  }
}
