using UnityEngine;
using Framework;

namespace Telrorex {
    /// <summary>
    /// Scene singleton that creates gacha list rows from one prefab per eListType entry.
    /// </summary>
    public class HomeGachaFactory : SingletonBase<HomeGachaFactory> {
        public enum eListType {
            Gacha = 0,
            StepUpGacha,
            Information,
            InformationText,
            InformationButton,
        }

        /// <summary>
        /// The array has one slot per enum name and is indexed by the enum value, so enum order and
        /// inspector order must match.
        /// </summary>
        [SerializeField,ArrayEnumLabel(typeof(eListType))]
        private GameObject[] _listItemPrefabs = new GameObject[System.Enum.GetNames(typeof(eListType)).Length];
        
        // UIファクトリ
        // リストアイテム作成
        public static GameObject CreateListItem(eListType e_type, Transform parent) {
            // Returns null when no factory instance exists, so callers get no row in that case.
            HomeGachaFactory factory = Instance;

            if(factory != null) {
                return factory.createListItem(e_type, parent);
            }
            return null;
        }

        void Start() {

        }

        void Update() {

        }

        private GameObject createListItem(eListType e_type, Transform parent) {
            GameObject obj = _listItemPrefabs[(int)e_type];
            // Instantiated through the UiManager in the "home" context under the given parent,
            // then activated.
            GameObject item = SingletonBase<Framework.UiManager>.Instance.Instantiate(obj, "home", parent);

            item.SetActive(true);

            return item;
        }
    }
}
