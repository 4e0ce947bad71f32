/*
 * Collects small Unity helpers: a component that letterboxes a camera to a fixed aspect ratio by
 * shrinking its viewport height, a component holding four Bezier control points in local space,
 * static immediate-mode GUI line drawing, and a component that turns its transform toward a target
 * every frame. The aspect component keeps a static registry of live instances so they can be
 * toggled together. It caches the last screen size so the viewport rect is recomputed only when
 * the resolution changes or after a reset. The other classes work independently of each other.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace Framework
{
	/// <summary>
	/// ビューポートのアスペクトをもとに、カメラのビューポート矩形を設定するコンポーネント.
	/// </summary>
	[ExecuteInEditMode]
	public class ViewportAspect : MonoBehaviour {
		/// <summary>
		/// ビューポートの横の解像度.
		/// </summary>
		public float _width = 16.0f;

		/// <summary>
		/// ビューポートの縦の解像度.
		/// </summary>
		public float _height = 9.0f;
		
		/// <summary>
		/// Screen size used for the current rect; zero means no rect has been computed, so the next
		/// SetupRect call recalculates.
		/// </summary>
		private float _prevScreenWidth;
		private float _prevScreenHeight;
		private Camera _camera;
		private UICamera _uiCamera;

		/// <summary>
		/// Every instance that has run Awake is kept here until OnDestroy; destroyed objects
		/// compare equal to null, so they are pruned before each bulk toggle.
		/// </summary>
		private static List<ViewportAspect> _instances = new List<ViewportAspect>();
		/// <summary>
		/// Disabling each instance runs its OnDisable, which puts its camera back to the
		/// full-screen rect.
		/// </summary>
		public static void DisableAll()	{
			_instances.RemoveAll (e=>e == null);
			_instances.ForEach (e => e.enabled = false);
		}
		/// <summary>
		/// Enabling runs OnEnable on each instance, which reapplies the letterbox unless a UICamera
		/// is present.
		/// </summary>
		public static void EnableAll()	{
			_instances.RemoveAll (e=>e == null);
			_instances.ForEach (e => e.enabled = true);
		}

		private void Awake() {
			_instances.Add(this);
			this._camera = GetComponent<Camera>();
			this._uiCamera = GetComponent<UICamera>();
		}

		private void OnEnable() {
			// With a UICamera on the same object the rect is not set here; OnPreRender still calls
			// SetupRect whenever the camera renders.
			if(!_uiCamera) { 
				SetupRect();
			}
		}

		private void OnDisable() {
			ResetRect();
		}
		
		/// <summary>
		/// Zeroing the cached size makes the next SetupRect recompute even when the screen size has
		/// not changed.
		/// </summary>
		private void ResetRect() {
			_camera.rect = new Rect(0, 0, 1, 1);
			_prevScreenWidth = 0;
			_prevScreenHeight = 0;
		}
		
		/// <summary>
		/// Example with 16:9 and a 1920x1200 screen: h = 1920*9/16 = 1080, bar = 1080/1200 = 0.9,
		/// so the rect is y 0.05, height 0.9, giving equal bars above and below.
		/// </summary>
		private void SetupRect() {
			if (this._prevScreenWidth != Screen.width || this._prevScreenHeight != Screen.height) {
				this._prevScreenWidth = Screen.width;
				this._prevScreenHeight = Screen.height;
				float h = Screen.width * this._height / this._width;
				// A screen wider than the aspect, such as 2560x1080, gives h = 1440 and a ratio
				// above 1; clamping to 1 keeps the full height, so no side bars are added.
				float bar = Mathf.Clamp01(h / Screen.height);
				this._camera.rect = new Rect(0, (1.0f-bar)*0.5f, 1, bar);
			}
		}

		private void OnDestroy() {
			_instances.Remove(this);
		}

		private void OnPreRender() {
			SetupRect();
		}
	}


	/// <summary>
	/// Control points are stored in local space; the float overload of GetPoint maps the curve
	/// point to world space through this transform.
	/// </summary>
	public class BezierCurve : MonoBehaviour {
		public Math.Bezier points = new Math.Bezier( 
			new Vector3(1f, 0f, 0f),
			new Vector3(2f, 0f, 0f),
			new Vector3(3f, 0f, 0f),
			new Vector3(4f, 0f, 0f)
			);
		
		/// <summary>
		/// Indexes 0 to 3 select p0 to p3; any other index returns the zero vector, and SetPoint
		/// ignores it.
		/// </summary>
		public Vector3 GetPoint (int index) {
			switch(index) {
			case 0:
				return points.p0;
			case 1:
				return points.p1;
			case 2:
				return points.p2;
			case 3:
				return points.p3;
			default:
				return Vector3.zero;
			}
		}

		public void SetPoint(int index, Vector3 vec) {
			switch(index) {
			case 0:
				points.p0 = vec;
				break;
			case 1:
				points.p1 = vec;
				break;
			case 2:
				points.p2 = vec;
				break;
			case 3:
				points.p3 = vec;
				break;
			}
		}

		public Vector3 GetPoint (float t) {
			return transform.TransformPoint(points.GetPointAtTime(t));
		}

		/// <summary>
		/// Restores the same points as the field initializer; Unity calls Reset when the component
		/// is added or reset in the editor.
		/// </summary>
		public void Reset () {
			points.p0 = new Vector3(1f, 0f, 0f);
			points.p1 = new Vector3(2f, 0f, 0f);
			points.p2 = new Vector3(3f, 0f, 0f);
			points.p3 = new Vector3(4f, 0f, 0f);
		}
	}


	public class Drawing  {
		public static Texture2D lineTex;

		public static void DrawLine(Rect rect) { DrawLine(rect, GUI.contentColor, 1.0f); }
		public static void DrawLine(Rect rect, Color color) { DrawLine(rect, color, 1.0f); }
		public static void DrawLine(Rect rect, float width = 1.0f) { DrawLine(rect, GUI.contentColor, width); }
		public static void DrawLine(Rect rect, Color color, float width = 1.0f) {
			// The rect is treated as a line from its top-left corner to the corner offset by its
			// width and height.
			DrawLine(new Vector2(rect.x, rect.y), new Vector2(rect.x + rect.width, rect.y + rect.height), color, width);
		}
		
		public static void DrawLine(Vector2 pointA, Vector2 pointB) { DrawLine(pointA, pointB, GUI.contentColor, 1.0f); }
		public static void DrawLine(Vector2 pointA, Vector2 pointB, Color color) { DrawLine(pointA, pointB, color, 1.0f); }
		public static void DrawLine(Vector2 pointA, Vector2 pointB, float width = 1.0f) { DrawLine(pointA, pointB, GUI.contentColor, width); }
		/// <summary>
		/// Draws by stretching a single 1x1 texture. The GUI matrix is scaled to the line's length
		/// and width around pointA, then rotated, before the 1x1 rect is drawn. GUI.matrix and
		/// GUI.color are restored afterwards, so the caller's GUI state is unchanged.
		/// </summary>
		public  static void DrawLine(Vector2 pointA, Vector2 pointB, Color color, float width = 1.0f) {
			Matrix4x4 matrix = GUI.matrix;
			
			// The texture is created on first use and shared by all later calls.
			if (!lineTex) { lineTex = new Texture2D(1, 1); }
			
			pointA.x = Mathf.Round(pointA.x);
			pointA.y = Mathf.Round(pointA.y);
			
			Color savedColor = GUI.color;
			GUI.color = color;
			
			// Vector3.Angle is unsigned (0 to 180), so the sign is set by direction. For A(0,10)
			// and B(10,0) the angle is 45, and because A.y > B.y it becomes -45, which tilts the
			// line upward in GUI space where y grows downward.
			float angle = Vector3.Angle(pointB - pointA, Vector2.right);
			if (pointA.y > pointB.y) { angle = -angle; }
			
			// The pivot is offset by half a pixel so the width spreads around the line's centre
			// rather than below it.
			GUIUtility.ScaleAroundPivot(new Vector2((pointB - pointA).magnitude, width), new Vector2(pointA.x, pointA.y + 0.5f));
			GUIUtility.RotateAroundPivot(angle, pointA);
			GUI.DrawTexture(new Rect(pointA.x, pointA.y, 1, 1), lineTex);
			
			GUI.matrix = matrix;
			GUI.color = savedColor;
		}
	}
	
	[ExecuteInEditMode]
	public class LookAtPoint : MonoBehaviour {
		public Transform _lookTarget;
		
		public bool _x = true;
		public bool _y = true;
		public bool _z = true;
		
		/// <summary>
		/// The roll angle is captured once at Start and reapplied after every LookAt, which would
		/// otherwise discard it.
		/// </summary>
		private float _bank;
		
		void Start () {
			_bank = transform.rotation.eulerAngles.z;
		}
		
		void LateUpdate () {
			if ( _lookTarget ) {
				transform.LookAt( _lookTarget );
				// Multiplying on the right rotates about the object's own forward axis, so the
				// roll stays around the viewing direction.
				transform.rotation = transform.rotation * Quaternion.AngleAxis( _bank, Vector3.forward );
				if( !_x || !_y || !_z ) {
					// The axis masks work on local Euler angles, so zeroed axes are relative to
					// the parent, not world space.
					Quaternion q = transform.localRotation;
					Vector3 eulerAngle = q.eulerAngles;
					if(!_x){
						eulerAngle.x = 0.0f;
					}
					if(!_y){
						eulerAngle.y = 0.0f;
					}
					if(!_z){
						eulerAngle.z = 0.0f;
					}
					transform.localRotation = Quaternion.Euler(eulerAngle);
				}
			}
		}
	}
}
