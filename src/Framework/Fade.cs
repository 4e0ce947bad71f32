/*
 * Screen-wide fade whose color and timing live in static fields, so callers use the static methods
 * while the one live instance only copies the color onto its widget. Update interpolates from the
 * recorded start color using unscaled time, so a timeScale of 0 does not stop it.
 */
using UnityEngine;

namespace Framework
{
	// 画面全体のフェード. UiManagerが常駐で生成する.
	public class Fade : MonoBehaviour
	{
		const float DEFAULT_TIME = 0.3f;

		[SerializeField]
		UIWidget	_widget;

		static Fade		s_instance;
		static Color	s_color = Color.clear;
		static Color	s_from = Color.clear;
		static Color	s_to = Color.clear;
		static float	s_time = 0f;
		static float	s_elapsed = 0f;

		public static bool	IsDone
		{
			get{ return s_elapsed >= s_time; }
		}

		public static float	GetAlpha()
		{
			return s_color.a;
		}

		// 即座に色を設定する.
		public static void	SetColor(Color in_color)
		{
			s_from = s_to = s_color = in_color;
			s_time = s_elapsed = 0f;
			apply();
		}

		// 現在の色から指定色へフェードする.
		public static void	Start(Color in_color, float in_time = DEFAULT_TIME)
		{
			s_from = s_color;
			s_to = in_color;
			// With no instance nothing would advance the fade, so the time becomes 0 and the
			// target color applies at once.
			s_time = s_instance != null ? in_time : 0f;
			s_elapsed = 0f;
			if( s_time <= 0f ){
				s_color = s_to;
			}
			apply();
		}

		// 透明へ.
		public static void	StartIn(float in_time)
		{
			Start(new Color(s_color.r, s_color.g, s_color.b, 0f), in_time);
		}
		// 不透明へ.
		public static void	StartOut(float in_time)
		{
			Start(new Color(s_color.r, s_color.g, s_color.b, 1f), in_time);
		}

		void Awake()
		{
			s_instance = this;
			apply();
		}
		void Update()
		{
			// SetColor leaves both times at 0, which counts as done, so the division below never
			// sees a zero time.
			if( IsDone ){ return; }

			s_elapsed = Mathf.Min(s_elapsed + Time.unscaledDeltaTime, s_time);
			// Example: a 0.3s fade with 0.15s elapsed lerps at 0.5, halfway between the two
			// colors.
			s_color = Color.Lerp(s_from, s_to, s_elapsed / s_time);
			apply();
		}
		void OnDestroy()
		{
			if( s_instance == this ){
				s_instance = null;
				// Marks the fade finished so that IsDone does not stay false with no instance left
				// to advance it.
				s_elapsed = s_time;
			}
		}

		static void	apply()
		{
			if( s_instance != null && s_instance._widget != null ){
				s_instance._widget.color = s_color;
			}
		}
	}
}
