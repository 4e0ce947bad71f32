/*
 * Banner and description at the top of the lineup window, filled by SetUp from the gacha data.
 */
using UnityEngine;

namespace Telrorex {
    public class HomeGachaListInformationHeader : MonoBehaviour {
        [SerializeField]
        private UITexture _base;                        // バナー
        [SerializeField]
        private UILabel _description;                   // 説明文

        /// <summary>
        /// 説明文 
        /// </summary>
        public string Description
        {
            set { this._description.text = value; }
        }

        void Awake() {

        }

        void Start() {

        }

        void Update() {

        }

        void OnDestroy() {


        }

        public void SetUp(Network.GachaData data)
        {
            // A step-up gacha with a step already in progress shows no description.
            if(data.now_step > 0) {
                Description = string.Empty;
            }
            else {
                Network.GameDef.eGACHA_TYPE gachaType = (Network.GameDef.eGACHA_TYPE)data.gacha_type;
                switch(gachaType) {
                    case Network.GameDef.eGACHA_TYPE.NORMAL:
                        Description = Framework.LocalizationManager.Get("GACHA_SELECT_NORMAL_DESCRIPTION");
                        break;
                    case Network.GameDef.eGACHA_TYPE.PREMIUM:
                        Description = Framework.LocalizationManager.Get("GACHA_SELECT_PREMIUM_DESCRIPTION");
                        break;
                    case Network.GameDef.eGACHA_TYPE.EVENT:
                        Description = Framework.LocalizationManager.Get("GACHA_SELECT_EVENT_DESCRIPTION");
                        break;
                    case Network.GameDef.eGACHA_TYPE.ROOM_ITEM:
                        Description = Framework.LocalizationManager.Get("GACHA_SELECT_ROOM_ITEM_DESCRIPTION");
                        break;
                    // An unknown gacha type leaves the previous description text unchanged.
                    default:
                        break;
                }
            }
            // The banner texture is set in every case, whether or not a step is in progress.
            _base.mainTexture = CommonContainer.Banner.GetTexture(data.banner_file);
        }
    }
}
