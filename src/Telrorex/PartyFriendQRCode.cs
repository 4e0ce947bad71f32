/*
 * Shows the player's QR code: waits for the party manager's app image step, downloads the texture
 * from qrCodeURL, and marks the window prepared even if no texture arrived.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Telrorex
{
	public class PartyFriendQRCode : UiWindow
	{
		public UITexture m_QRCodeTexture;

		override protected void onStartPreparing()
		{
			StartCoroutine(QRCodeDownload());
		}

		private IEnumerator QRCodeDownload()
		{
			yield return NoahPartyManager.Instance.StartCoroutine(NoahPartyManager.Instance.Coroutine_AppImage());

			IEnumerator ie = PartyWebTextureLoader.DownloadTexture(NoahPartyManager.Instance.qrCodeURL);

			yield return StartCoroutine(ie);

			// Once the nested coroutine has finished, Current holds the loader's last yielded
			// value, read here as the texture.
			Texture2D texture = (Texture2D)ie.Current;

			if (texture)
			{
				m_QRCodeTexture.mainTexture = texture;
			}

			selfPrepared = true;

			yield return null;
		}

		
	}
}
