/*
 * Shows gacha results as a grid, with one cell instantiated under the grid per result. The OK
 * button tells HomeGacha to finish.
 */
using UnityEngine;
using Telrorex.Network;

namespace Telrorex {
    // 10連ガチャの結果一覧.
    public class Home10Gacha_result : MonoBehaviour {
        [SerializeField]    private UIGrid _grid;               // セルの並び
        [SerializeField]    private GameObject _cellPrefab;     // Home10Gacha_cell

        public void Show(GachaResultData[] in_results) {
            gameObject.SetActive(true);
            foreach(GachaResultData result in in_results) {
                GameObject obj = UiManager.Instance.Instantiate(_cellPrefab, UiManager.TAG_DEFAULT, _grid.transform);
                obj.GetComponent<Home10Gacha_cell>().Data = result;
            }
            // Runs after all cells exist, so the grid lays them out together.
            _grid.Reposition();
        }

        // OKボタンクリック時
        public void OnClick_OK() {
            HomeGacha.EffectController.Finish();
        }
    }
}
