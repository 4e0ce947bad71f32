using UnityEngine;

namespace Framework
{
	/// <summary>
	/// ネイティブ縦横サイズ固定の画面サイズ情報提供クラス.
	/// 現段階では縦で企画しているアプリケーションを横で動かした時の情報を提供できない為、
	/// 縦を基準にしています.
	/// 故に縦持ち前提のアプリケーションなら問題ありませんが、
	/// 横持ち用画面内にある画面サイズ情報を取る場合、縦→横変換した数値が取れます.
	/// </summary>
	public static class NativeScreen
	{
		/// <summary>
		/// Screen.widthの代替数値を返します.
		/// </summary>
		public static float width
		{
			get
			{
				//	縦持ち時に起動の場合
				if ( is_portrait() )
				{
					// Recorded values are portrait shaped, e.g. 540x960. Landscape swaps them,
					// giving width 960 and height 540.
					return safeWidth;
				}

				//	横持ち時に起動されていたので転置しています.
				return safeHeight;
			}
		}

		/// <summary>
		/// Screen.heightの代替数値を返します.
		/// </summary>
		public static float height
		{
			get
			{
				//	縦持ち時に起動の場合
				if ( is_portrait() )
				{
					return safeHeight;
				}

				//	横持ち時に起動されていたので転置しています.
				return safeWidth;
			}
		}

		/// <summary>
		/// Screen.widthの代替値が取れませんでした対応してます。
		/// </summary>
		private static float safeWidth
		{
			get
			{
				// Zero means BeforeSetResolution has not recorded a size yet, so the live Screen
				// value is used.
				return ( portrait_width_ == 0.0f ) ? Screen.width : portrait_width_;
			}
		}

		/// <summary>
		/// Screen.heightの代替値が取れませんでした対応してます。
		/// </summary>
		private static float safeHeight
		{
			get
			{
				return ( portrait_height_ == 0.0f ) ? Screen.height : portrait_height_;
			}
		}

		/// <summary>
		/// ネイティブ表示数値をするためにScreen.heightへ上記の数値を乗算すると
		/// ネイティブ表示数値で考えていた数値に変換できます。
		/// 例 : 960x540で処理しておいて、bgの為に1280x720解像度に換算する時などで使います。
		/// </summary>
		public static float scaleToNative
		{
			get
			{
				//	NOTICE:	4/3から一瞬16/9に変化したとき0除算であらぬ数値が入る時がある
				//	PG側で保障してくれると思う・・・・・
				return ( scaleToNative_ == 0.0f ) ? 1.0f : scaleToNative_;
			}
		}

		/// <summary>
		/// 現在の値をネイティブ対応する化する場合、上記の数値を乗算すると
		/// 数値が更新できます。
		/// 例 : 解像度に応じたスクロールなどでスクロール値を現在の解像度に
		/// 変更したい場合などに使います。
		/// </summary>
		public static float scaleToCurrent
		{
			get
			{
				//	NOTICE:	4/3から一瞬16/9に変化したとき0除算であらぬ数値が入る時がある
				//	PG側で保障してくれると思う・・・・・
				return ( scaleToCurrent_ == 0.0f ) ? 1.0f : scaleToCurrent_;
			}
		}

		/// <summary>
		/// Application.LoadLevel前に必ずこのメソッドを実行してください。
		/// ※ 内部で縦横の縦の数値を記録している為。
		/// </summary>
		public static void BeforeSetResolution()
		{
			//	NOTICE:	16/9等シーン移行後の数値を取る場合、古いデータを取りそうなので
			//	PG側で保障してくれると思う・・・・・

			//	NOTICE:	ポートレートによるアプリケーションでランドスケープにする場合何故か戻らない事があるので自分で制御する
			//	ランドスケープによるアプリケーションでポートレートにする場合何故か戻らない事があるので自分で制御する

			//	縦持ちでAppが起動していた場合
			if ( Screen.width <= Screen.height )
			{
				// Both branches store the short side as width and the long side as height,
				// whichever way the device is held.
				portrait_width_ = Screen.width;
				portrait_height_ = Screen.height;

				//	現在のデバイスの向きを保持しておく.
				is_last_portrait_ = true;

				//	横持ち起動の場合
			}
			else {
				//	スクリーンの縦横を転置しておく.
				portrait_width_ = Screen.height;
				portrait_height_ = Screen.width;

				//	現在のデバイスの向きを保持しておく.
				is_last_portrait_ = false;
			}
		}

		/// <summary>
		/// Application.LoadLevelが終わった後に必ずこのメソッドを実行してください。
		/// ※ 内部で解像度の変更倍率を縦と横の利便性を加味して出しています。
		/// </summary>
		public static void AfterSetResolution()
		{
			//	NOTICE:	ポートレートによるアプリケーションでランドスケープにする場合何故か戻らない事があるので自分で制御する
			//	ランドスケープによるアプリケーションでポートレートにする場合何故か戻らない事があるので自分で制御する

			//	デバイスが縦で起動の場合
			if ( Screen.width <= Screen.height )
			{
				//	求めた数値を出力しておく.
				scaleToNative_ = portrait_height_ / Screen.height;
				// Example: recorded height 960, current portrait height 1280. scaleToNative = 0.75
				// and scaleToCurrent ≈ 1.333. Both depend on BeforeSetResolution having run first.
				scaleToCurrent_ = Screen.height / portrait_height_;

				//	デバイスが横で起動の場合
			}
			else {
				//	求めた数値を出力しておく.
				//	現在はスクリーンを横置きして縦持ち前提を横に置き換えている.
				scaleToNative_ = portrait_height_ / Screen.width;
				// In landscape Screen.width is the long side, so it is compared with the recorded
				// long side.
				scaleToCurrent_ = Screen.width / portrait_height_;
			}
		}

		/// <summary>
		/// デバイスの向きを数値化します. 
		/// TRUEで縦持ち、FALSEで横持ち。
		/// </summary>
		public static bool is_portrait()
		{
			//	値が入った場合判定して現状保持.
			switch ( Screen.orientation )
			{
				// Face up, face down and unknown orientations keep the previous result.
				// BeforeSetResolution also sets the value.
				case ScreenOrientation.Portrait:
				case ScreenOrientation.PortraitUpsideDown:
					is_last_portrait_ = true;
					break;
				case ScreenOrientation.LandscapeLeft:
				case ScreenOrientation.LandscapeRight:
					is_last_portrait_ = false;
					break;
				default:
					break;
			}

			//	前回入った値で計算する.
			return is_last_portrait_;
		}

		/// <summary>
		/// スクリーンの横サイズ記録しておく為の変数.
		/// </summary>
		private static float portrait_width_;

		/// <summary>
		/// スクリーンの縦サイズを記録しておく為の変数.
		/// </summary>
		private static float portrait_height_;

		/// <summary>
		/// ネイティブなサイズにスケーリングするサイズ.
		/// </summary>
		private static float scaleToNative_;

		/// <summary>
		/// 現在のサイズにスケーリングするサイズ.
		/// </summary>
		private static float scaleToCurrent_;

		/// <summary>
		/// 前回のデバイス向きを記録しておく場合.
		/// </summary>
		private static bool is_last_portrait_ = true;
	}
}
