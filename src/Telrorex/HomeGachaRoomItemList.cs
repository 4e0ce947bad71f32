/*
 * Shows the room items a gacha can give as two text columns: item names on the left and their
 * rates on the right, grouped by rarity from 4 stars down to 1. A caution text sits below. The
 * Data setter walks the rarities and makeText appends each group. makeText writes the same number
 * of lines to both builders, so each name stays on the same row as its rate.
 */
using UnityEngine;
using System.Collections.Generic;

using Framework;
using Framework.Generic;
using Telrorex.Network;
using System.Text;

/*
  家具の情報をリスト表示
 */
namespace Telrorex {
		public class HomeGachaRoomItemList : UiWindow {			
				[SerializeField]
				UILabel _LText;

				[SerializeField]
				UILabel _RText;
				
				[SerializeField]
				UILabel _BText;
		
				// 家具の羅列
				public Dictionary<int, List<Pair<Telrorex.Network.RoomItemBase, GachaLineup>>> Data {
						set {
								StringBuilder sb_left = new StringBuilder();
								StringBuilder sb_right = new StringBuilder();

								// The order is fixed and descending. Rarity keys outside 1 to 4
								// are never shown. A blank line goes before every group except the
								// 4-star one, even when that rarity has no entries.
								int[] rarities = {4, 3, 2, 1};
								foreach( var rarity in rarities ) {
										if (rarity < 4)
										{
												sb_left.AppendLine();
												sb_right.AppendLine();
										}
										// A rarity absent from the dictionary adds only its blank
										// separator line.
										if( value.ContainsKey( rarity ) == true )
										{
										    makeText(rarity, value[rarity], ref sb_left, ref sb_right);
										}
								}
								
								_LText.text = sb_left.ToString();
                                _RText.text = sb_right.ToString();
						}
				}
				
				// 注意書き
				public string Caution {
						set {
								// Formatting through "{0}" turns a null value into an empty label.
								_BText.text = string.Format( "{0}", value );
						}
				}
				
				protected override void UiAwake () {
						base.UiAwake();
				}

				protected override void	UiStart () {}

                /// <summary>
                /// Writes one header row (stars on the left, blank on the right), then one row per
                /// item: the name on the left and the localized rate on the right.
                /// </summary>
                private void makeText(int rarity, List<Pair<Telrorex.Network.RoomItemBase, GachaLineup>> list, ref StringBuilder LText, ref StringBuilder RText)
				{
                    string name = null;
                    switch (rarity)
                    {
                            case 1:
                                name = "                             ----★----";
                            break;
                            case 2:
                                name = "                            ----★★----";
                            break;
                            case 3:
                                name = "                           ----★★★----";
                            break;
                            case 4:
                                name = "                          ----★★★★----";
                            break;
                            // Any other rarity leaves name null, and AppendLine(null) adds only a
                            // line break, so the rows still line up.
                            default:
                            break;
                            
                    }
                    LText.AppendLine( name );
                    RText.AppendLine();
										
                    foreach( var pair in list ) {
								    LText.AppendLine( pair.first.name );
								    // Spaces are removed from the rate before formatting, so "1.5
								    // %" becomes "1.5%".
								    RText.AppendLine( string.Format( Framework.LocalizationManager.Get( "GACHA_SELECT_PROBABILITY" ), pair.second.rate.Replace( " ", string.Empty ) ) );
						}
				}
		}
}
