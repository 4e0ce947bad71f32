/*
 * Downloads an image with the WWW class and yields the texture as its last value, or null when the
 * download reports an error.
 */
using UnityEngine;
using System.Collections;
using Framework;

namespace Telrorex
{
	public class PartyWebTextureLoader : SingletonBase<PartyWebTextureLoader>
	{
		private const string LOG_LABEL = "PartyWebTextureLoader";

		/// <summary>
		/// WWWで画像の取得.
		/// </summary>
		public static IEnumerator DownloadTexture(string url)
		{
			WWW www = new WWW(url);
			Texture2D newtextre = null;

			while (!www.isDone)
			{
				yield return null;
			}

			if (string.IsNullOrEmpty(www.error))
			{
				// LoadImageIntoTexture resizes this 1×1 texture to the image's size; RGB24 means
				// no alpha channel, and false means no mipmaps.
				newtextre = new Texture2D(1, 1, TextureFormat.RGB24, false);
				www.LoadImageIntoTexture(newtextre);
			}

			www.Dispose();

			// The texture arrives as the final yielded value, so a caller reads Current after the
			// last step.
			yield return newtextre;
		}
	}
}
