/*
 * Receives shop products and banners as arrays. Both start null and stay null unless the parse
 * helper assigns them, so readers must check them. ParseResponse advances the helper and routes
 * exceptions to SetException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Framework;

namespace Telrorex.Network
{
	public class GameShopListResponse : ServerWebResponse
	{
		public ShopProductData[] shop_product_list;
		public BannerData[]	banner_list;
		
		public GameShopListResponse() : base()
		{
			this.shop_product_list = null;
			this.banner_list = null;
			this.__type = "GameShopList";
		} 
		
		public override IEnumerator ParseResponse (Dictionary<string, object> dictionary) 
		{
			IEnumerator IE = ServerResponseParseHelperExtension.ParseClass_GameShopListResponse (dictionary, this);
			// Only MoveNext is inside the try, because C# forbids a yield inside a try with a
			// catch. A failure stops the loop after it is recorded.
			while (true) {
				try {
					if (!IE.MoveNext ())
						break;
				} catch (Exception e) {
					SetException (e);
					break;
				}
				yield return IE;
			}
		}
	}	
}
