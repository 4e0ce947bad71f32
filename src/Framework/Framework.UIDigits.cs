/*
 * Drives a main SpriteDigits and a shadow SpriteDigits with the same value, alignment and
 * zero-fill settings. Awake initializes both with 0. The shadow is initialized and given new
 * values only while _dispShadow is on.
 */
using UnityEngine;
using Framework.NGUI;


namespace Framework
{
	public class UIDigits : MonoBehaviour
	{
		[SerializeField] SpriteDigits digits = null;
		[SerializeField] SpriteDigits digits_shadow = null;

		[SerializeField] [Header( "- shadow" )] bool _dispShadow = true;

		private int _value = 0;




		public SpriteDigits.eAlign Align
		{
			get
			{
				return digits.Align;
			}

			set
			{
				// Align and ZeroFill write to the shadow even when it is not displayed, so
				// digits_shadow must be assigned.
				digits.Align = digits_shadow.Align = value;
			}
		}


		public bool ZeroFill
		{
			get
			{
				return digits.ZeroFill;
			}

			set
			{
				digits.ZeroFill = digits_shadow.ZeroFill = value;
			}
		}


		public int Value
		{
			get
			{
				return _value;
			}

			set
			{
				_value = value;

				// The cached _value is what the getter returns, not a value read back from the
				// sprites.
				this.digits.Value = value;

				if( this._dispShadow )
				{
					this.digits_shadow.Value = value;
				}
			}
		}





		void Awake()
		{
			digits.Initialize( 0 );

			if( this._dispShadow )
			{
				digits_shadow.Initialize( 0 );
			}
		}


		void Start()
		{
		
		}
		
		
		void Update()
		{

		}
		
		
		void OnDestroy()
		{
		
		}
	}
}
