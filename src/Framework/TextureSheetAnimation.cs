/*
 * Animates a material by moving its main texture offset across a grid of _tilesX by _tilesY tiles.
 * SetupScale sizes one tile in UV space. Update turns elapsed time into a 0–1 ratio over _cycle,
 * optionally reshapes it with _frameOverTime, maps it to a tile index and moves the offset only
 * when the index changes. WholeSheet walks the grid from the top row down; SingleRow walks one row
 * and can pick a new random row after each pass; WholeRandom sets a random offset on each index
 * change.
 */
using UnityEngine;

namespace Framework {
/// <summary>テクスチャアニメーション処理用コンポーネント</summary>
public class TextureSheetAnimation : MonoBehaviour {
	/// <summary>アニメーションの種類</summary>
	public enum eANIMATION{
		/// <summary>1枚みたいなやつです</summary>
		WholeSheet = 0,
		/// <summary>横に並んでるやつです</summary>
		SingleRow,
		/// <summary>ランダムに表示するやつです</summary>
		WholeRandom,
	}

	/// <summary>1回アニメーションをする時間</summary>
	public float _cycle = 1;
 
	/// <summary>アニメーションのフレーム数</summary>
	public int _tilesX = 1;
	/// <summary>アニメーションの行数</summary>
	public int _tilesY = 1;

	/// <summary>アニメーションの種類</summary>
	public eANIMATION _animation;

	/// <summary>最初の行をランダムにしちゃうかどうか(SingleRow時のみ有効)</summary>
	public bool _randomRow;

	/// <summary>1つのアニメーションを行う間に何フレーム使うか</summary>
	public AnimationCurve _frameOverTime;
 
	// ------------------------------------------- private

	Material _material;
 
	float _time;
 
	/// <summary>
	/// -1 forces an offset update on the first frame, because computed indices normally start at 0.
	/// </summary>
	int _current = -1;
 
	int _randomRowIndex;
 

	void Start(){
		_material = GetComponent<Renderer>().material;
		SetupScale();
	}
 

	void Update(){
		_time += Time.deltaTime;
		
		// For example, _cycle 2 and _time 2.5 give 0.5 / 2 = 0.25.
		float sumRatio = (_time%_cycle/_cycle);
 
		if(_frameOverTime != null){
			sumRatio = _frameOverTime.Evaluate(sumRatio);
		}

		// With _tilesX 4, _tilesY 2 and a ratio of 0.25, SingleRow gives floor(1) = 1 and the
		// other modes give floor(2) = 2.
		int index = (_animation == eANIMATION.SingleRow?
						Mathf.FloorToInt(sumRatio*_tilesX):
						Mathf.FloorToInt(sumRatio*_tilesX*_tilesY));
 
		if(_current != index){
			float scaleX = 1f/_tilesX;
			float scaleY = 1f/_tilesY;
			_current = index;
			switch(_animation){
				// UV offsets are measured from the bottom, so sheet row r sits at v =
				// (_tilesY-1-r)·scaleY; index 5 on a 4×2 grid gives row 2-1-1 = 0 and column 1.
				case eANIMATION.WholeSheet:{
					//uv値を算出
					int nowRow = _tilesY-1 - index/_tilesX;
					int column = index%_tilesX;
					_material.SetTextureOffset("_MainTex",new Vector2(scaleX*column,scaleY*nowRow));
				}break;
				case eANIMATION.SingleRow:{
					//uv値を算出
					int nowRow = _tilesY-1 - (_randomRow?_randomRowIndex:0);
					int column = index%_tilesX;
					_material.SetTextureOffset("_MainTex",new Vector2(scaleX*column,scaleY*nowRow));
					// A new row is picked on the last tile so that the next pass, which starts
					// again at column 0, uses it.
					if(_randomRow && index == _tilesX-1){
						_randomRowIndex = Random.Range(0,_tilesY);
					}
				}break;
				case eANIMATION.WholeRandom:{
					//uv値を算出
					int nowRow = Random.Range(0,_tilesX);
					int column = Random.Range(0,_tilesY);
					_material.SetTextureOffset("_MainTex",new Vector2(scaleX*nowRow,scaleY*column));
				}break;
			}
		}
	}

	// EditorでのPlay中の変更に対応
	void OnValidate(){
		if(Application.isPlaying){
			SetupScale();
		}
	}

	// テクスチャのスケールをとりあえずあわせとく処理
	void SetupScale(){
		float scaleX = 1f/_tilesX;
		float scaleY = 1f/_tilesY;
		// OnValidate can fire before Start has run, so the material may still be null here.
		if(_material){
			_material.SetTextureScale("_MainTex", new Vector2(scaleX,scaleY));
		}
	}
}

}
