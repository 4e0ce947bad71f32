/*
 * Parses JSON text into nested Dictionary<string,object> and List<object> values with a
 * recursive-descent reader over one shared cursor. parse normalizes line breaks and calls jObject.
 * jValue then picks jString, jNumber, jObject, jArray or a literal reader from the current
 * character. Each reader moves iIndex past what it consumed, so its caller resumes at the next
 * character. Numbers come back as long or float, or as raw strings when boolAllString is set. A
 * syntax problem aborts the whole parse with a JSONFormatException that carries a code and the
 * cursor position.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Globalization;

namespace Framework
{
	/// <summary>
	/// サーバレスポンス解析
	/// </summary>
	public class ServerSimpleJSON{

		/// <summary>
		/// Text being parsed, rewritten once by parse; every reader indexes into it through iIndex.
		/// </summary>
		private string stBuffer;
		/// <summary>
		/// Cursor shared by all readers; each one leaves it just past what it consumed.
		/// </summary>
		private int iIndex;
		/// <summary>
		/// Starts at 1 and counts the newline characters that skipSpace passes over.
		/// </summary>
		private int iLine;
		
		// ---------------
		private bool boolAllString;
		
		/// <summary>
		/// ServerSimpleJSON のコンストラクタ
		/// </summary>
		public ServerSimpleJSON( string stJSONString, bool boolAllString)
		{
			// 解析用関数内で利用するメンバのみ値を保持
			stBuffer		= stJSONString;
			
			iIndex		= 0;
			iLine		= 1;
			
			this.boolAllString = boolAllString;
			
			// An empty text is rejected up front with code 1, before any reader indexes into it.
			if( stBuffer.Length <= 0 )
			{
				throw new JSONFormatException(1, 0, "*** NO RESPONSE ***");
			}
		}
		
		
		/// <summary>
		/// JSON形式をDictionary型へ変換
		/// </summary>
		public Dictionary<string,System.Object> parse()
		{
			// Line breaks are unified first, and "\r\n" must be replaced before a lone '\r'; in
			// the other order each Windows break would become two '\n' and skipSpace would count
			// two lines.
			try
			{
				// \r\n を \n に統一する
				stBuffer = stBuffer.Replace("\r\n","\n").Replace("\r","\n");
				
				// 一文字ずつ存在チェックしてオブジェクト化
				return jObject();
			}
			catch( System.Exception )
			{
				// Exceptions are rethrown unchanged, so callers receive the original
				// JSONFormatException with its code and index.
				throw;
			}
		}
		
		
		/// <summary>
		///  インデックスの更新
		/// </summary>
		public void updateIndex()
		{
			iIndex++;	
		}
		
		/// <summary>
		///  インデックスを1減らす.
		/// </summary>
		public void backwardIndex()
		{
			iIndex--;		
		}
		
		/// <summary>
		/// スペースをスキップする. '\n' は iLine に反映.
		/// </summary>
		public void skipSpace()
		{
			// Stops on the first character that is not a space, tab or line break, and leaves
			// iIndex on it.
			while( stBuffer[ iIndex ] == ' ' || stBuffer[ iIndex ] == '\t' || stBuffer[ iIndex ] == '\r' || stBuffer[ iIndex ] == '\n' )
			{
				if( stBuffer[ iIndex ] == '\n' ) iLine++;
				iIndex++;
			}
		}
		
		
		/// <summary>
		///  chKeywordの存在チェック.
		/// </summary>
		public bool checkChar( char chKeyword )
		{
			// Consumes the character only on a match, so a failed check leaves iIndex on the
			// offending character, which the callers quote in their error messages.
			if( stBuffer[ iIndex ] == chKeyword ){ iIndex++; return true; }
			return false;
		}
		
		/// <summary>
		/// jObject オブジェクトの取得.
		///  "{}オブジェクトのチェック
		///  かっこで範囲を指定、要素の概念.
		/// </summary>
		public Dictionary<string,object> jObject()
		{
			Dictionary<string,object> value = new Dictionary<string,object>();
			
			if( !checkChar( '{' ) ) throw new JSONFormatException( 16,  iIndex, iIndex.ToString()+": オブジェクトは '{' ではじまるべきです、'{' がありません (" + stBuffer[ iIndex ] + ")" );
			
			skipSpace();
			// Members are read until a '}' is found, and a comma after each value is consumed if
			// present. A repeated key overwrites the earlier value, and "{}" yields an empty
			// dictionary.
			while( stBuffer[ iIndex ] != '}' )
			{
				skipSpace();
				
				// 最初の文字「"」の存在チェック.
				if( !checkChar( '"' ) ) throw new JSONFormatException( 17, iIndex, iIndex.ToString()+": オブジェクトの最初の要素はダブルクォートで囲まれたオブジェクト名であるべきです、ダブルクォートがありません (" + stBuffer[ iIndex ] + ")" );
				
				// 「"」を含まないオブジェクト名の取得.
				string key = jString();
				
				skipSpace();
				
				// 最初の文字「:」の存在チェック.
				if( !checkChar( ':' ) ) throw new JSONFormatException( 18, iIndex, iIndex.ToString()+": オブジェクト名の次はコロンであるべきです、コロンがありません (" + stBuffer[ iIndex ] + ")" );
				
				skipSpace();
				
				// オブジェクトの値の存在チェックと取得.
				value[ key ] = jValue();
				
				skipSpace();
				
				// 要素が次に存在する場合は読み飛ばし.
				if( stBuffer[ iIndex ] == ',' ) updateIndex();
			}
			
			skipSpace();
			
			// 「}」終了チェック.
			if( !checkChar( '}' ) ) throw new JSONFormatException( 19, iIndex, iIndex.ToString()+": オブジェクトの最後は '}' であるべきです、'}'がありません (" + stBuffer[ iIndex ] + ")" );
			
			// 成功でオブジェクト化したものを応答
			return value;
		} /* End of jObject() */
		
		
		
		/// <summary>
		/// jStringオブジェクド名の取得.
		///  ""の中の文字列を返す
		/// </summary>
		public string jString()
		{
			// Entered just after the opening quote. A backslash skips the next character, so an
			// escaped quote does not end the scan. Example: for ab\"c" the mark is on 'a' and the
			// scan stops on the final quote at mark+5. iIndex then moves to mark+6, Substring
			// takes 5 characters, and Regex.Unescape turns them into ab"c.
			int mark = iIndex;
			
			while( stBuffer[ iIndex ] != '"' )
			{
				if( stBuffer[ iIndex ] == '\\' ) updateIndex();
				updateIndex();
			}
			
			updateIndex();
			
			// エスケープを解除した文字列を返す.
			return Regex.Unescape( stBuffer.Substring( mark, iIndex - mark-1 ) );
		}/* End of jString() */
		
		
		
		/// <summary>
		/// jValue以下の型のどれかの取得
		/// </summary>
		public object jValue()
		{
			// Only the first character chooses the reader. For a quote and for the letters t, f
			// and n in either case, that character is consumed here, so jString and the literal
			// readers start just after it.
			switch( stBuffer[ iIndex ] )
			{
			case '"': updateIndex(); return jString();
			case '-': case '0': case '1': case '2': case '3': case '4':
			case '5': case '6': case '7': case '8': case '9': return jNumber();
			case '{': return jObject();
			case '[': return jArray();
			case 'T': case 't': updateIndex(); return jTrue();
			case 'F': case 'f': updateIndex(); return jFalse();
			case 'N': case 'n': updateIndex(); return jNull();
			default:
				throw new JSONFormatException( 32, iIndex, iIndex.ToString()+": 値の最初の文字は、'\"', '-', '0～9', '{', '[', 't', 'f', 'n' であるべきです、構文解析を中止します (" + stBuffer[ iIndex ] + ")" );
			}
		}/* End of jValue() */
		
		
		/// <summary>
		/// jNumber
		///  引数には要素名の次の値を渡している.
		///  0～9,.,'-'がすべて対象.\n ('.'がつけば少数)
		/// </summary>
		public object jNumber()
		{
			// 整数か浮動小数の取得.

			int mark = iIndex;
			
			while( stBuffer[ iIndex ] != '}' && stBuffer[ iIndex ] != ']' && stBuffer[ iIndex ] != ',' ) updateIndex();
			
			// The number text runs up to the next '}', ']' or ','. With boolAllString set it is
			// returned as is. Otherwise a '.' selects float, parsed with the invariant culture, so
			// "12.5" gives 12.5f under any device locale; anything else is parsed as long, so "-3"
			// gives -3L.
			string  val = stBuffer.Substring( mark, iIndex - mark );

			// 全部文字列として受け取る
			if( boolAllString )
			{
				return val;
			}

			long n = 0;
			float f = 0f;
			
			if( val.IndexOf( '.' ) >= 0 ){
				if( !float.TryParse( val, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out f ) ){
					throw new JSONFormatException( 33, iIndex, iIndex.ToString()+": 値（浮動小数点）の取得に失敗しました、構文解析を中止します" );
				}else
					return f;
			}else{
				if( !long.TryParse( val, out n ) ){
					throw new JSONFormatException( 34, iIndex, iIndex.ToString()+": 値（整数）の取得に失敗しました、構文解析を中止します" );
				}else
					return n;
			}
		}/* End of jNumber() */
		
		
		
		/// <summary>
		/// jArray配列をリターン.
		/// キーに紐づく値を取得. [ {}, ]
		/// 中括弧はオブジェクトの取得を呼ぶ.
		/// </summary>
		public List<object> jArray()
		{
			// 配列を格納する配列Listオブジェクト.
			List<object> value = new List<object>();
			
			// 最初の文字「[」の存在チェック.
			if( !checkChar( '[' ) ) throw new JSONFormatException( 40, iIndex, iIndex.ToString()+": 配列は '[' ではじまるべきです、'[' がありません (" + stBuffer[ iIndex ] + ")" );
			
			skipSpace();
			// Elements are read until ']', and a comma after each value is consumed if present;
			// "[]" yields an empty list.
			while( stBuffer[ iIndex ] != ']' )
			{
				skipSpace();
				
				// オブジェクトの値の存在チェックと取得.
				value.Add( jValue() );
				
				skipSpace();
				
				// 要素が次に存在する場合は読み飛ばし.
				if( stBuffer[ iIndex ] == ',' ) updateIndex();
			}
			
			skipSpace();
			
			// 「]」終了チェック.
			if( !checkChar( ']' ) ) throw new JSONFormatException( 41, iIndex, iIndex.ToString()+": 配列の最後は ']' であるべきです、']'がありません (" + stBuffer[ iIndex ] + ")" );
			
			// 成功でオブジェクト化したものを応答
			return value;
		}/* End of jArray() */
		
		
		
		/// <summary>
		///  jTrue. true が与えられたか読む.
		/// </summary>
		public bool jTrue()
		{
			// jValue has already consumed the 't', so the next three characters are compared
			// upper-cased; "true", "True" and "TRUE" all match.
			if( stBuffer.Substring( iIndex, 3 ).ToUpper() == "RUE" ){ iIndex += 3; return true; }
			
			throw new JSONFormatException( 35, iIndex, iIndex.ToString()+": true を検知できませんでした" );
		}
		
		/// <summary>
		///  jFalse.与えられたキーワードが存在したかどうかのみ読む.
		/// </summary>
		public bool jFalse()
		{
			// Same scheme as jTrue, with the four characters that follow the consumed 'f'.
			if( stBuffer.Substring( iIndex, 4 ).ToUpper() == "ALSE" ){ iIndex += 4; return false; }
			
			throw new JSONFormatException( 36, iIndex, iIndex.ToString()+": false を検知できませんでした" );
		}
		
		/// <summary>
		///  jNull. 与えられたキーワードが存在したかどうかのみ読む.
		/// </summary>
		public object jNull()
		{
			// Returns null as the value, so a key holding JSON null is still present in the parent
			// dictionary with a null entry.
			if( stBuffer.Substring( iIndex, 3 ).ToUpper() == "ULL" ){ iIndex += 3; return null; }
			
			throw new JSONFormatException( 37, iIndex, iIndex.ToString()+": null を検知できませんでした" );
		}
	}
}
