/*
 * Scales and pans immediate-mode GUI drawn between Begin and End, with a two-finger drag moving
 * it. Begin saves GUI.matrix and multiplies in a translation by the drag offset and a uniform
 * DPI-based scale. End restores the saved matrix, so each Begin needs a matching End in the same
 * pass. Update on a scene instance tracks the drag: a second touch beginning sets the pivot at the
 * two touches' midpoint, the offset follows that midpoint while two touches stay down, and lifting
 * every touch folds the drag into the accumulated offset. All of this state is static and shared.
 */
using UnityEngine;
using System;
using Framework;
using Framework.Extension;

namespace Framework
{
	public class GuiScaleKeeper : MonoBehaviour
	{
		[NonSerialized]
		public static bool isDragging = false;

		[NonSerialized]
		public static float DEFAULT_DPI_SCALE = 0.008f;

		// オフセットを更新する為の基準点
		private static Vector3 last_mouse_offset	= Vector3.zero;
		private static Vector3 mouse_pivot			= Vector3.zero;
		private static Vector3 gui_offset			= Vector3.zero;
		private static Vector3 last_drag_position	= Vector3.zero;

		// 現在のスケールと姿勢
		private static Matrix4x4 keep_gui_matrix_;

		public static void Begin(Event current_event)
		{
			transform_matrix ();

			// ドラッグ中はイベントを奪う
			if (isDragging)
			{
				// While dragging, every event other than layout and repaint is consumed, so GUI
				// controls ignore the fingers moving the view.
				if (current_event.type != EventType.Layout &&
				    current_event.type != EventType.Repaint) {

					Event.current.Use ();
				}
			}
		}

		public static void End()
		{
			restore_matrix ();
		}

		void Update()
		{
			// ドラッグ開始を検知
			if (is_dragging_screen_start ()) {

				mouse_pivot = drag_position ();

				isDragging = true;

			}
			// ドラッグの終了を検知し、オフセットを更新
			else if (is_dragging_screen_finish ()) {

				// With no touches left, drag_position returns the last midpoint seen. For example,
				// pivot (100,100), last midpoint (160,130) and a previous offset of zero
				// accumulate to (60,30).
				last_mouse_offset = (drag_position () - mouse_pivot) + last_mouse_offset;

				isDragging = false;
			}

			// ドラッグ中にスケーリングの変更を更新する必要がある場合はここを通る(意図的！)
			if (is_dragging_screen ()) {

				last_drag_position = drag_position ();

				gui_offset = (last_drag_position - mouse_pivot) + last_mouse_offset;
				// Y is negated because touch positions count up from the bottom while GUI
				// coordinates count down from the top.
				gui_offset = gui_offset.SetY (-gui_offset.y);

			}
			else {

			}
		}

		private static void transform_matrix()
		{
			keep_gui_matrix_ = GUI.matrix;
			
			// For example, 320 dpi times 0.008 gives a scale of 2.56 when scaleToCurrent is 1.
			float d = Screen.dpi * DEFAULT_DPI_SCALE * NativeScreen.scaleToCurrent;

			GUI.matrix *= Matrix4x4.TRS( gui_offset, Quaternion.identity, new Vector3( d, d, d) );
		}

		private static void restore_matrix()
		{
			GUI.matrix = keep_gui_matrix_;
		}

		private bool is_dragging_screen_start()
		{
			if (Input.touchCount == 2) {

				var touch = Input.touches;

				return touch[1].phase == TouchPhase.Began;

			}

			return false;
		}

		private bool is_dragging_screen_finish()
		{
			if(isDragging && Input.touchCount == 0)
			{
				return true;
			}

			return false;
		}

		private bool is_dragging_screen()
		{
			if (isDragging && Input.touchCount == 2) {

				return true;

			}

			return false;
		}

		private Vector3 drag_position()
		{
			if (Input.touchCount == 2) {
				
				var touch = Input.touches;

				return 0.5f * (touch[0].position + touch[1].position);
			}
			
			// With other than two touches, the last recorded midpoint is reused.
			return last_drag_position;
		}

		public static void reset_offset()
		{
			gui_offset = Vector3.zero;
			last_mouse_offset = Vector3.zero;
		}
	}
}
