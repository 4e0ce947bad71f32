/*
 * Shows a non-negative integer with one UISprite per digit plus optional comma sprites. Initialize
 * must run before Value is set, because it collects the sprites and their starting local
 * positions. Setting Value clamps it, counts its digits and derives an alignment offset from the
 * recorded positions. It then names, places and shows or hides each digit and comma sprite. The
 * first entry in digitObjects shows the units digit, the next shows the tens digit, and so on.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using Framework.Extension;

namespace Framework.NGUI {
[Serializable]
public class SpriteDigits
{
	public string spriteNamePrefix;
	public int Value{
		get{ return value_; }
		set{ set_value( value ); }
	}
	[SerializeField] private bool _zero_fill = false;
	public bool ZeroFill{
		get {return _zero_fill; }
		set{ _zero_fill = value; }
	}
	[SerializeField] private bool _zero_as_space = false;
	public enum eAlign{None, Left, Center, Right};
	[SerializeField] private eAlign _align = eAlign.Left;
	public eAlign Align{
		get {return _align; }
		set{ _align = value; }
	}
	public List<GameObject> digitObjects = new List<GameObject>();
	public List<GameObject> commaObjects = new List<GameObject>();
	public int DigitCount{
		get {return digit_count_; }
		set{ digit_count_ = value; }
	}
	#region private
	/// <summary>
	/// Parallel lists: digit_offsets[i] is the position of digit_sprites[i] captured at Initialize,
	/// and it serves as the base for all later placement.
	/// </summary>
	private List<UISprite> digit_sprites = new List<UISprite>();
	private List<UnityEngine.Vector2> digit_offsets = new List<UnityEngine.Vector2>();
	private List<UISprite> comma_sprites = new List<UISprite>();
	private List<UnityEngine.Vector2> comma_offsets = new List<UnityEngine.Vector2>();

	private int value_ = 0;
	private int digit_count_ = 0;
	private UnityEngine.Vector2 align_offset_;
	#endregion
	#region public
	public void Initialize(int initial_value = 0){
		{
			digit_sprites.Clear();
			digit_offsets.Clear();
			foreach(var obj in digitObjects){
				var sprite = obj.GetComponent<UISprite>();
				digit_sprites.Add( sprite );
				digit_offsets.Add( obj.transform.localPosition.ToVector2FromXY() );
			}
		}
		{
			comma_sprites.Clear();
			comma_offsets.Clear();
			foreach(var obj in commaObjects){
				var sprite = obj.GetComponent<UISprite>();
				comma_sprites.Add( sprite );
				comma_offsets.Add( obj.transform.localPosition.ToVector2FromXY() );
			}			
		}
		Value = initial_value;
	}
	#endregion
	#region private
	private void set_value( int value ){
		// Clamps to zero and an upper bound derived from the number of digit sprites, so negative
		// values show as 0.
		value_ = Mathf.Clamp(value, 0, Math.PowerOfInt(10, (uint)digit_sprites.Count) - 1);
		float log10 = Mathf.Log10( value_ + 0.5f );
		// Counts digits as the ceiling of log10(value + 0.5). For example, 100 gives log10(100.5)
		// ≈ 2.002 → 3, 99 gives ≈ 1.998 → 2, and 1 gives ≈ 0.176 → 1. Zero is handled separately
		// because log10(0.5) is negative.
		DigitCount = value_ == 0 ? 1 : Mathf.CeilToInt( log10 );
		// The offset is the last recorded position minus the position of the highest used digit.
		// With x positions 0, -20, -40 and value 7, x is -40, so Left shifts the units digit by
		// -40 and Center shifts it by -20. Right zeroes only x.
		align_offset_ = digit_offsets[digit_offsets.Count - 1] - digit_offsets[DigitCount - 1];
		switch(Align){
		case eAlign.Left:
			break;
		case eAlign.Center:
			align_offset_.x *= 0.5f;
			break;
		case eAlign.Right:
			align_offset_.x = 0;
			break;
		}
		set_digits(value_);
		set_commas(value_);
	}

	private void set_digits(int value){
		{
			int index = DigitCount;
			foreach(var sprite in digit_sprites){
				// index counts down from DigitCount, so sprites beyond the value's digits are
				// hidden unless zero-fill shows them as leading zeros.
				if(index > 0 ||  _zero_fill) {
					int rest = value / 10;
					int digit_value = value - rest * 10;
					// Hides any digit whose value is zero, wherever it sits in the number.
					if(_zero_as_space && digit_value == 0){
						sprite.gameObject.SetActive(false);
					}else{
						sprite.spriteName = string.Format(spriteNamePrefix, digit_value);
						if(Align != eAlign.None){
							sprite.transform.localPosition = (digit_offsets[DigitCount - index] + align_offset_).ToVector3XY();
						}
						sprite.gameObject.SetActive(true);
					}
					value = rest;
				}else{
					sprite.gameObject.SetActive(false);
				}
				--index;
			}
		}
	}
	private void set_commas(int value){
		int index = 0;
		foreach(var sprite in comma_sprites){
			// Comma i shows while the value, divided by 1000 i times, is still at least 1000. For
			// example, 1234567 shows commas 0 and 1, then drops to 1 and hides the rest.
			if(value < 1000){
				sprite.gameObject.SetActive(false);
			}else{
				if(Align != eAlign.None){
					sprite.transform.localPosition = (comma_offsets[index] + align_offset_).ToVector3XY();
				}
				sprite.gameObject.SetActive(true);
			}
			value /= 1000;
			++index;
		}
	}
	#endregion
}

}
