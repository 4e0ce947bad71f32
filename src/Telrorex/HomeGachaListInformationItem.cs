/*
 * One lineup row that shows either a character or a room item, plus rarity stars, a name and a
 * probability. Awake hides both sections and the probability label. Each setter reveals its own
 * part, so a row shows only what was set. Both sections can be revealed if both setters are
 * called.
 */
using UnityEngine;
using Framework.Generic;

namespace Telrorex {
    public class HomeGachaListInformationItem : MonoBehaviour {
        [SerializeField]
        private GameObject _characterRoot;              // キャラのルート
        [SerializeField]
        private UISprite _character_sprite;             // キャラ画像
        [SerializeField]
        private UILabel _stroy_name;                    // 童話の名前

        [SerializeField]
        private GameObject _roomItemRoot;
        [SerializeField]
        private UISprite _roomItem_sprite;              // 部屋アイテム画像
        [SerializeField]
        private UILabel _roomItem_desc;                 // 部屋アイテム説明

        [SerializeField]
        private UISprite[] _starSprites;                // レアリティ
        [SerializeField]
        private UILabel _name;                          // 名前
        [SerializeField]
        private UILabel _probability;                   // 排出確率

        void Awake() {
            _characterRoot.SetActive(false);
            _roomItemRoot.SetActive(false);
            _probability.gameObject.SetActive(false);
        }

        void Start() {

        }

        void Update() {

        }

        void OnDestroy() {

        }

        public int CharacterID {
            set {
                _characterRoot.SetActive(true);
                // Gets the atlas and sprite name together, so the sprite is switched to the right
                // atlas before its name is set.
                Pair<UIAtlas, string> iconData = CommonContainer.FindMiddleIconSpriteData(value);
                _character_sprite.atlas = iconData.first;
                _character_sprite.spriteName = iconData.second;
                Network.CharacterBase characterBase = PorthosComm.GetCharacterBase(value);
                _name.text = characterBase.name;
                // Stars are not set on the character path.
                _stroy_name.text = PorthosComm.GetFairytaleNameByCharaID(value);

            }
        }

        public Network.RoomItemBase RoomItemData {
            set {
                _roomItemRoot.SetActive(true);
                // The icon is set only when a sprite reference is assigned; name, description and
                // rarity are set in every case.
                if(_roomItem_sprite) {
                    CommonContainer.SetRoomItemIconSprite(_roomItem_sprite, value.id);
                }
                _name.text = value.name;
                _roomItem_desc.text = value.desc;
                Rarity = value.rarity;
            }
        }

        public string Probability
        {
            set {
                _probability.gameObject.SetActive(true);
                // The given string fills the localized template as it is, and the label is made
                // visible.
                _probability.text = string.Format(Framework.LocalizationManager.Get("GACHA_SELECT_PROBABILITY"), value);
                }
        }

        public int Rarity
        {
            set {
                string spriteNameState;
                for(int i = 0; i < _starSprites.Length; ++i) {
                    UISprite sprite = _starSprites[i];
                    // The first value stars use the "01" sprite. For example, with five sprites a
                    // rarity of 2 gives 01, 01, 00, 00, 00.
                    spriteNameState = (value > i) ? "01" : "00";
                    sprite.spriteName = string.Format("star_{0}", spriteNameState);
                }
            }
        }
    }
}
