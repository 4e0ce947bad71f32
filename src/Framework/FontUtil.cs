/*
 * Replaces the characters a font cannot draw.
 */
using UnityEngine;
using System.Text;

namespace Framework
{
	public static class FontUtil
	{
		// フォントで描画できない文字を置き換える.
		public static string ReplaceUndrawable<T>(T in_font, string in_text, char in_replace = '?') where T : Font
		{
			if( in_font == null || string.IsNullOrEmpty(in_text) ){
				return in_text;
			}

			StringBuilder sb = new StringBuilder(in_text.Length);
			for( int i = 0; i < in_text.Length; i++ )
			{
				char c = in_text[i];
				// A valid surrogate pair becomes one replacement and its low half is skipped; a
				// lone surrogate goes on to the HasCharacter test.
				if( char.IsHighSurrogate(c) && i + 1 < in_text.Length && char.IsLowSurrogate(in_text[i + 1]) ){
					// サロゲートペアは描画できない.
					sb.Append(in_replace);
					i++;
				} else if( char.IsControl(c) || in_font.HasCharacter(c) ){
					sb.Append(c);
				} else {
					sb.Append(in_replace);
				}
			}
			return sb.ToString();
		}
	}
}
