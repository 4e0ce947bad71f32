/*
 * Plays the tutorial movie for this page's flag type through a CriManaPlayer on the same object,
 * shown in a UITexture. MoviePlay looks up the file name and starts a coroutine. The coroutine
 * prepares the player, waits for Ready, plays at the BGM volume, shows the texture after the first
 * frame and fades it in. MovieStop cancels that coroutine, hides the texture and stops the player.
 * Both do nothing unless the texture and the player both exist.
 */
using System.Collections;
using UnityEngine;
using Telrorex.Network;
using Framework;

namespace Telrorex
{
	public class UiTutorialPage : MonoBehaviour
	{
		public bool m_isChallenge = false;
		public bool m_isChallengeFirstOnly = false;
		public GameDef.eTUTORIAL_FLAG_TYPE m_tutorialFlagType = GameDef.eTUTORIAL_FLAG_TYPE.NONE;
		[Space(8)]
		public UITexture m_movieTexture = null;
		private CriManaPlayer m_criManaPlayer = null;

		private bool is_valid
		{
			get
			{
				if (m_movieTexture == null) { return false; }
				if (m_criManaPlayer == null) { return false; }

				return true;
			}
		}

		private void Awake()
		{
			if (m_movieTexture != null)
			{
				m_movieTexture.gameObject.SetActive(false);
			}

			m_criManaPlayer = GetComponent<CriManaPlayer>();
			if (m_criManaPlayer != null)
			{
				// The alpha and additive flags are ignored; the same transparent YUV-to-RGB shader
				// is always returned.
				m_criManaPlayer.shaderDispatchFunction = (bool alpha, bool additive) =>
				{
					Shader shader = Shader.Find("CriMana/Yuv2RgbTransparent");
					return shader;
				};
			}
		}

		public void MoviePlay()
		{
			if (is_valid)
			{
				var filename = MovieTutorialDefinition.Instance.GetFileName(m_tutorialFlagType);
				if (!string.IsNullOrEmpty(filename))
				{
					StartCoroutine(routine_movie_play(filename));
				}
			}
		}

		public void MovieStop()
		{
			if (is_valid)
			{
				// Stopping the coroutines first keeps a wait or fade in progress from showing the
				// texture again after it is hidden.
				StopAllCoroutines();
				m_movieTexture.gameObject.SetActive(false);
				m_criManaPlayer.Stop();
			}
		}

		private IEnumerator routine_movie_play(string in_filename)
		{
			// Hiding the texture and zeroing alpha makes a replay restart the fade from fully
			// transparent.
			m_movieTexture.gameObject.SetActive(false);
			m_movieTexture.alpha = 0;
			yield return null;

			string filePath = ResourceLoader.GetRawFilePath(in_filename);
			m_criManaPlayer.SetFile(null, filePath, CriManaPlayer.SetMode.New);
			m_criManaPlayer.Prepare();
			while (m_criManaPlayer.GetStatus() != CriManaPlayer.Status.Ready) { yield return null; }
			m_criManaPlayer.volume = SoundManagerBase.GetKindVolume(Framework.sound.eKind.BGM);
			m_criManaPlayer.Play();
			// The texture stays hidden until the player reports an updated frame.
			while (m_criManaPlayer.frameUpdated == false) { yield return null; }
			m_movieTexture.gameObject.SetActive(true);

			//フェードイン
			while (m_movieTexture.alpha < 1.0f)
			{
				float alpha = m_movieTexture.alpha;
				// Each frame adds speed × deltaTime, clamped at 1.0, which ends the loop. For
				// example, a speed of 2 at a deltaTime of 0.016 adds 0.032 per frame and reaches 1
				// in about 32 frames.
				alpha = Mathf.Min(alpha + MovieTutorialDefinition.Instance.m_alphaAddSpeed * Util.deltaTime, 1.0f);
				m_movieTexture.alpha = alpha;
				yield return null;
			}
		}
	}
}
