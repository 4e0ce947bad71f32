/*
 * Parses a JSON text whose root is an object into nested Dictionary<string, object> and
 * List<object> values, as a Unity-style coroutine. All parse methods share one read position and
 * line counter. Each is an iterator that moves the position past what it reads and passes its
 * value to a callback, since an iterator cannot return one. parseAsync steps jObject and stores
 * any exception in the Exception property instead of letting it escape the coroutine. Numbers
 * become long or float, or stay as their text when boolAllString is true; true, false and null
 * match in any letter case.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

namespace Framework
{
	public class ServerSimpleJSONAsync
	{
		// コンテキスト情報
		private string stBuffer	;
		/// <summary>
		/// Read position, left just past whatever the last method consumed.
		/// </summary>
		private int iIndex		;
		/// <summary>
		/// Starts at 1 and is advanced only by skipSpace.
		/// </summary>
		private int iLine		;
		private bool boolAllString;
		private Dictionary<string, object> oResultDictionary;
		private Exception oException;

		/// <summary>
		/// JSONパーサの初期化
		/// </summary>
		/// <param name="stJSONString">レスポンス文字列</param>
		/// <param name="boolAllString">数値データをすべて文字列として受け取るか、True=文字列、False=数値で受け取る</param>
		public ServerSimpleJSONAsync( string stJSONString, bool boolAllString ){
			this.stBuffer		= stJSONString;
			this.iIndex			= 0;
			this.iLine			= 1;
			this.boolAllString	= boolAllString;
			if( this.stBuffer.Length <= 0 ) {
				// An empty text is rejected at construction, before parseAsync runs.
				throw new JSONFormatException( 1, 0, "*** NO RESPONSE ***" );
			}
		}

		// 生成された連想配列
		public Dictionary<string, object> ResultDictionary		{ get { return this.oResultDictionary; } }
		public Exception Exception 								{ get { return this.oException; } }

		/// <summary>
		/// JSON文字列を INTEGER, STRING, BOOLEAN, TIMESTAMP などの型変換をして、パース結果を出力する処理
		/// </summary>
		/// <returns>パース結果</returns>
		public IEnumerator parseAsync(){
			this.oResultDictionary = null;
			
			// 改行コードを統一する
			try{
				// After this a CRLF pair counts as one line in skipSpace.
				this.stBuffer = this.stBuffer.Replace( "\r\n", "\n" ).Replace( "\r", "\n" );
			}
			catch( Exception e ){
				this.oException = e;
				yield break;
			}

			// The root must be an object; a top-level array fails at jObject's '{' check.
			IEnumerator en = this.jObject( ( System.Object o ) =>{ this.oResultDictionary = o as Dictionary<string, object>; } );
			// 途中の例外も Exception に格納する(外へ投げるとコルーチンごと止まる)
			while ( true ) {
				// C# does not allow yield return inside a try that has a catch, so only MoveNext
				// sits in the try and the yield comes after it.
				try{ if( !en.MoveNext() ) break; }
				catch( Exception e ){ this.oException = e; yield break; }
				yield return null;
			}
		}
		
		// --------------------------------------------------
		// パース処理
		// --------------------------------------------------

		/// <summary>
		/// 文字列を1文字スキップします
		/// </summary>
		public void updateIndex(){
			this.iIndex++;
		}

		/// <summary>
		/// 文字列を1文字戻ります
		/// </summary>
		public void backwardIndex(){
			this.iIndex--;
		}

		/// <summary>
		/// スペースをスキップするメソッドです
		/// </summary>
		public void skipSpace(){
			// Running past the end of the text throws IndexOutOfRangeException, which parseAsync
			// records.
			while( this.stBuffer[this.iIndex] == ' ' || this.stBuffer[this.iIndex] == '\t' || this.stBuffer[this.iIndex] == '\r' || this.stBuffer[this.iIndex] == '\n' ){
				if( this.stBuffer[this.iIndex] == '\n' ){
					this.iLine++;
				}
				this.iIndex++;
			}
		}
		
		/// <summary>
		/// 文字列が期待しているものかどうか検査する
		/// 期待している文字列であれば、IndexをUpdateする
		/// </summary>
		/// <param name="chKeyword">検査したい文字列</param>
		/// <returns>確かめたい文字列とBufferの文字列が同じかどうか</returns>
		public bool checkChar( char chKeyword ){
			// The position moves only on a match, so a failed check leaves it on the offending
			// character.
			if( this.stBuffer[this.iIndex] == chKeyword ){
				this.iIndex++;
				return true;
			}
			return false;
		}

		/// <summary>
		/// オブジェクト
		/// </summary>
		/// <param name="callback">パース結果を受け取るコールバック</param>
		public IEnumerator jObject( Action<System.Object> callback ){
			Dictionary<string, object> oObject = new Dictionary<string, object>();
			
			// Same split as in parseAsync: the checks sit in try blocks and every yield stays
			// outside them.
			try{
				// 最初の文字は'{'であるべき
				if( !checkChar( '{' ) ) throw new JSONFormatException( 16, this.iIndex, this.iIndex.ToString() + ": オブジェクトは '{' ではじまるべきです、'{' がありません (" + stBuffer[this.iIndex] + ")" );
				skipSpace();
			}
			catch( Exception e ){
				this.oException = e;
				yield break;
			}
			yield return null;
			
			// } で閉じられるまで続ける
			while( this.stBuffer[this.iIndex] != '}' ) {

				// ""で囲まれたオブジェクト名
				try{
					skipSpace();
					if( !checkChar( '"' ) ) throw new JSONFormatException( 17, this.iIndex, this.iIndex.ToString() + ": オブジェクトの最初の要素はダブルクォートで囲まれたオブジェクト名であるべきです、ダブルクォートがありません (" + stBuffer[this.iIndex] + ")" );
				}
				catch( Exception e ){
					this.oException = e;
					yield break;
				}
				
				string stName = null;
				// The opening quote was consumed above, so jString starts at the name's first
				// character; it is drained here, and any exception goes straight up to parseAsync.
				IEnumerator en = this.jString( ( System.Object o ) =>{ stName = o as string; } );
				while ( en.MoveNext() ) { ; }

				// ":"が必要
				try{
					skipSpace();
					if( !checkChar( ':' ) ) throw new JSONFormatException( 18, this.iIndex, this.iIndex.ToString() + ": オブジェクト名の次はコロンであるべきです、コロンがありません (" + stBuffer[this.iIndex] + ")" );
					skipSpace();
				}
				catch( Exception e ){
					this.oException = e;
					yield break;
				}

				// ":"の次は値
				en = this.jValue( ( System.Object o ) =>{ oObject[ stName ] = o; } );
				while ( en.MoveNext() ) { ; }
				
				// あれば","を除去する
				try{
					skipSpace();
					// The comma is optional, so members separated only by whitespace also parse.
					if( this.stBuffer[this.iIndex] == ',' ){
						updateIndex();
					}
				}
				catch( Exception e ){
					this.oException = e;
					yield break;
				}
			}
			
			// 最後の文字は'}'であるべき
			try{
				skipSpace();
				if( !checkChar( '}' ) ) throw new JSONFormatException( 19, this.iIndex, this.iIndex.ToString() + ": オブジェクトの最後は '}' であるべきです、'}'がありません (" + stBuffer[this.iIndex] + ")" );
			}
			catch( Exception e ){
				this.oException = e;
				yield break;
			}

			// Reached only when the closing brace matched; earlier failures leave the callback
			// uncalled.
			callback( oObject );
			yield return null;
		}
		
		/// <summary>
		/// 文字
		/// </summary>
		/// <param name="callback">パース結果を受け取るコールバック</param>
		public IEnumerator jString( Action<System.Object> callback ){

			var iStart = this.iIndex;

			// A backslash skips the character after it, so an escaped quote does not end the
			// string.
			while( this.stBuffer[this.iIndex] != '"' ) {
				if( this.stBuffer[this.iIndex] == '\\' ){
					updateIndex();
				}
				updateIndex();
			}

			// " は Updateされている
			updateIndex();

			// Example: for "ab" with iStart 1, the loop stops at 3, the index moves to 4 and
			// Substring(1, 2) gives ab; Regex.Unescape then turns escapes such as \n or \" into
			// characters.
			var stString = System.Text.RegularExpressions.Regex.Unescape( this.stBuffer.Substring( iStart, this.iIndex - iStart - 1 ) );

			callback( stString );
			yield return null;
		}
		
		public IEnumerator jValue( Action<System.Object> callback ){
			IEnumerator en = null;
			
			// For strings and the three literals the first character is consumed here; jNumber,
			// jObject and jArray read it themselves.
			switch( this.stBuffer[this.iIndex] ){
			case '"':
				updateIndex();
				en = jString( callback );
				break;

			case '-': case '0': case '1': case '2': case '3':
			case '4': case '5': case '6': case '7': case '8': case '9':
				en = jNumber( callback );
				break;
				
			case '{':
				en = jObject( callback );
				break;
				
			case '[':
				en = jArray( callback );
				break;
				
			case 'T': case 't':
				updateIndex();
				en = jTrue( callback );
				break;
				
			case 'F': case 'f':
				updateIndex();
				en = jFalse( callback );
				break;
				
			case 'N': case 'n':
				updateIndex();
				en = jNull( callback );
				break;
			
			default:
				// Inside an iterator this throws on the first MoveNext, not when jValue is called.
				throw new JSONFormatException( 32, this.iIndex, this.iIndex.ToString() + ": 値の最初の文字は、'\"', '-', '0～9', '{', '[', 't', 'f', 'n' であるべきです、構文解析を中止します (" + stBuffer[this.iIndex] + ")" );
			}
				
			if( en == null ) yield break;
			// jObject drains this synchronously, so nested steps never reach parseAsync as
			// separate yields.
			while (en.MoveNext()) { yield return en; }
		}
		
		public IEnumerator jNumber( Action<System.Object> callback ){

			var iStart = this.iIndex;
			// A number runs up to the next '}', ']' or ','.
			while( this.stBuffer[this.iIndex] != '}' && this.stBuffer[this.iIndex] != ']' && this.stBuffer[this.iIndex] != ',' ) {
				updateIndex();
			}

			var stNumber = this.stBuffer.Substring( iStart, this.iIndex - iStart );

			// すべて文字で検査するオプションがONの場合
			if( this.boolAllString == true ){
				callback( stNumber );
				yield break;
			}

			// 浮動小数点 long もしくは double か？
			var iNumber = (long)0;
			var fNumber = 0.0f;

			// Example: 12.5 becomes the float 12.5 and 42 the long 42; with boolAllString both
			// stay strings.
			if( stNumber.IndexOf( '.' ) >= 0 ){
				if( !Single.TryParse( stNumber, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out fNumber ) ){
					throw new JSONFormatException( 33, this.iIndex, this.iIndex.ToString() + ": 値（浮動小数点）の取得に失敗しました、構文解析を中止します" );
				}
				callback( fNumber );
			}
			// 整数
			else{
				if( !Int64.TryParse( stNumber, out iNumber ) ){
					throw new JSONFormatException( 34, this.iIndex, this.iIndex.ToString() + ": 値（整数）の取得に失敗しました、構文解析を中止します" );
				}
				callback( iNumber );
			}
			
			yield return null;
		}
		
		public IEnumerator jArray( Action<System.Object> callback ){
			var lsObject = new List<object>();
			
			if( !checkChar( '[' ) ) {
				throw new JSONFormatException( 40, this.iIndex, this.iIndex.ToString() + ": 配列は '[' ではじまるべきです、'[' がありません (" + stBuffer[this.iIndex] + ")"  );
			}
			
			skipSpace();
			yield return null;
			
			while( this.stBuffer[this.iIndex] != ']' ) {
				skipSpace();
				
				// Elements are appended in order, and a null literal becomes a null entry.
				IEnumerator en = this.jValue( ( System.Object o ) =>{ lsObject.Add( o ); } );
				while (en.MoveNext()) { yield return en; }
				
				skipSpace();
				if( this.stBuffer[this.iIndex] == ',' ){
					updateIndex();
				}
			}
			
			skipSpace();
			if( !checkChar( ']' ) ) {
				throw new JSONFormatException( 41, this.iIndex, this.iIndex.ToString() + ": 配列の最後は ']' であるべきです、']'がありません (" + stBuffer[this.iIndex] + ")"  );
			}
			
			callback( lsObject );
			yield return null;
		}
		
		public IEnumerator jTrue( Action<System.Object> callback ){
			// 大文字にして true かどうか検査する
			var stExpectString = this.stBuffer.Substring( iIndex, 3 ).ToUpper();
			if( stExpectString == "RUE" ){
				iIndex += 3;
				callback( true );
			}
			// 検知できなかった場合
			else{
				throw new JSONFormatException( 35, this.iIndex, this.iIndex.ToString() + ": true を検知できませんでした" );
			}
			
			yield return null;
		}
		
		public IEnumerator jFalse( Action<System.Object> callback ){
			// 大文字にして false かどうか検査する
			var stExpectString = this.stBuffer.Substring( iIndex, 4 ).ToUpper();
			if( stExpectString == "ALSE" ){
				iIndex += 4;
				callback( false );
			}
			// 検知できなかった場合
			else{
				throw new JSONFormatException( 36, this.iIndex, this.iIndex.ToString() + ": false を検知できませんでした" );
			}
			yield return null;
		}
		
		public IEnumerator jNull( Action<System.Object> callback ){
			// 大文字にして null かどうか検査する
			var stExpectString = this.stBuffer.Substring( iIndex, 3 ).ToUpper();
			// With fewer than three characters left, Substring throws, and parseAsync records it.
			if( stExpectString == "ULL" ){
				iIndex += 3;
				callback( null );
			}
			// 検知できなかった場合
			else{
				throw new JSONFormatException( 37, this.iIndex, this.iIndex.ToString() + ": null を検知できませんでした" );
			}
			yield return null;
		}
	}
}
