/*
 * A sound player scaled by the SE kind volume, with an ID that can be set only while it still
 * holds the 0xffffffff sentinel.
 */
namespace Framework.sound {
  public class PlayerOfSE : SoundPlayer {
    const uint  INVALID_PLAYER_ID = 0xffffffff;
    uint  id_ = INVALID_PLAYER_ID;
    public PlayerOfSE() {
    }
    public uint ID {
      get { return id_; }
      set { if (id_ == INVALID_PLAYER_ID) { id_ = value; } }
    }
    protected override float getKindVolume() {
      return SoundManagerBase.GetKindVolume(eKind.SE);
    }
  }
}
