/*
 * Shows one entry of a ten-pull gacha result. Setting Data first hides every icon, the star row
 * and the button, then takes one of two branches. A room item shows its icon, a star row for its
 * rarity and the get text, and the button stays off. Anything else is treated as a character: it
 * shows the character's middle icon, a skill-up or get text, and an enabled button whose click
 * opens character info for CharaID.
 */
using UnityEngine;


using Telrorex;
using Telrorex.Network;
//using Telrorex.Graph;

namespace Telrorex {
public class Home10Gacha_cell : MonoBehaviour {

	[SerializeField]
	UISprite _charaIcon;
	[SerializeField]
	UISprite _roomItemIcon;
	[SerializeField]
	UISprite _newIcon;
	
	[SerializeField]
	GameObject _starRoot;
	
	[SerializeField]
	UISprite[] _starSprites;
	
	[SerializeField]
	UILabel _getLabel;
	
	[SerializeField]
	UIButton _button;
	
	GachaResultData _data;
	
	public GachaResultData Data
	{
		 get{return _data;}
		 set
		 {
			 _data = value;

			// Only a new_flg of exactly 1 shows the new badge; every other value hides it.
			_newIcon.gameObject.SetActive( _data.new_flg == 1 );
			 
			// Everything is reset first so that a cell given new data never keeps the previous
			// result's icon, stars or button state.
			_charaIcon.gameObject.SetActive(false);
			_roomItemIcon.gameObject.SetActive( false );
			_starRoot.SetActive(false);
			
			_button.isEnabled = false;
			
		
			// Only room items get the star row, and their button stays disabled; every other prize
			// type takes the character branch.
			if( _data.prize.prize_type == (int)GameDef.ePRIZE_TYPE.ROOM_ITEM ) //アイテム
			{
				_starRoot.SetActive(true);
				Rarity = _data.rarity;
				
				_roomItemIcon.gameObject.SetActive( true );
				
				CommonContainer.SetRoomItemIconSprite(_roomItemIcon,_data.prize.prize_id);
				
				_getLabel.text = Localization.Get( "GACHA_SELECT_GACHA10_GET" );
			}
			else
			{
				_button.isEnabled = true;
				
				// A skill level that differs before and after the pull means the pull raised a
				// skill, so the label reads skill up instead of get.
				if( _data.skill_old.lv != _data.skill.lv )
				{
					_getLabel.text = Localization.Get("GACHA_SELECT_GACHA10_SKILL_UP");
				}
				else
				{
					_getLabel.text = Localization.Get( "GACHA_SELECT_GACHA10_GET" );
				}
					   
				_charaIcon.gameObject.SetActive( true );
				Framework.Generic.Pair<UIAtlas,string> spr = CommonContainer.FindMiddleIconSpriteData( _data.character_id );
				_charaIcon.atlas = spr.first;
				_charaIcon.spriteName = spr.second;
				
			}
		 }
	}
	
	public int CharaID
	{
		get{return _data.character_id;}
	}
	
	public int Rarity
	{
		set
		{
			// Stars with an index below the rarity get the 01 sprite and the rest get 00. For
			// example, rarity 3 with five stars gives indexes 0 to 2 the 01 sprite and indexes 3
			// and 4 the 00 sprite.
			for ( int i = 0;  i < _starSprites.Length;  ++i )
				{
					UISprite icon = _starSprites[i];
				
					string str_change;
				
					if(value > i)
					{
						str_change = "01";
					}
					else
					{
						str_change = "00";
					}

					icon.spriteName = string.Format( "star_{0}", str_change );
				}
		}
	}
	
	void Awake () {
	
	}
	
	void Start () {
	
	}

	void Update () {
	
	}

	void OnDestroy () {

	}

	
	public void OnClickIcon()
	{
		// Reads CharaID from _data, so Data must have been set before this click can work.
		UiWindowFactory.OpenCharaInfo(CharaInfoWindow.charaInfoType.gacha, null, CharaID);
	}
}
}
