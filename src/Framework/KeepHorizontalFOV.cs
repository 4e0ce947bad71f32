using UnityEngine;

namespace Framework {
	/// <summary>
	/// 縦軸FOVから横軸FOVを求める計算方法
	/// </summary>
	/// F	= 垂直視野角
	/// H_F	= 水平視野角
	/// D	= 解像度の縦
	/// H_D	= 解像度の横
	/// R_F	= 垂直FOVをラジアンに直したもの
	/// R_H	= 水平FOVをラジアンに直したもの
	/// 
	/// D/H_D = tan(R_H/2)/tan(R_F/2)
	/// R_H = 2*atan( tan(R_F/2) * H_D/D )
	/// 
	/// が基本ですので
	/// 
	/// R_H = 2*atan( tan(R_F/2) * H_D/D )
	/// H_F = R_H*(180/PI)
	/// 
	/// D = Screen.height
	/// H_D = Screen.width
	/// F = 60 (固定値)
	/// 
	/// として計算は出来そう
	/// 
	/// D/H_D = 16/10 = 1.6 として
	/// 
	/// F	= 60
	/// R_F	= 60*0.0174532924 = 1.0471975455
	/// R_H	= 2*arctan( tan( 1.0471975455 / 2.0 ) * 1.6 ) = 1.64356172917
	/// H_F	= 1.64356172917 * (180/PI) = 94.1761817602
	/// 
	/// になりました
	/// 
	/// 例 : 16:10 、D/H_D = 1.6
	/// F	= 60
	/// R_F	= 60*0.0174532924 = 1.0471975455
	/// R_H	= 2*atan( tan( 1.0471975455 / 2.0 ) * 1.6 ) = 1.64356172917
	/// H_F	= 1.64356172917 * (180/PI) = 94.1761817602
	/// 
	/// 例 : 4:3 、D/H_D = 0.75
	/// F	= 60
	/// R_F	= F*0.0174532924 = 1.0471975455
	/// R_H	= 2*atan( tan( 1.0471975455 / 2.0 ) * 0.75 ) = 1.21601550162
	/// H_F	= 1.21601550162 * (180/PI) = 69.6690373923
	/// 
	/// 例 : 5:3 、D/H_D = 0.6
	/// F	= 60
	/// R_F	= F*0.0174532924 = 1.0471975455
	/// R_H	= 2*arctan( tan( 1.0471975455 / 2.0 ) * 0.6 ) = 1.11967355547
	/// H_F	= 1.11967355547 * (180/PI) = 64.1484668541
	/// 
	[ExecuteInEditMode]
	public class KeepHorizontalFOV : MonoBehaviour
	{
		private float rad_vertical_fov;
		private float rad_horizontal_fov;

		public float baseWidth = 16.0f;
		public float baseHeight = 10.0f;
		public float baseVerticalFov = 30.0f;

		private void Awake()
		{
		}

		private void Start()
		{
		}

		private void Update()
		{

			rad_vertical_fov = baseVerticalFov * Mathf.Deg2Rad;
			// Horizontal FOV of the base aspect. With the defaults: 2*atan(tan(15°)*1.6) =
			// 2*atan(0.4287) ≈ 0.811 rad ≈ 46.5°.
			rad_horizontal_fov = 2.0f * Mathf.Atan( Mathf.Tan( 0.5f * rad_vertical_fov ) * baseWidth / baseHeight );

			// The cast makes this a float division. Otherwise 1080/1920 would be 0.
			float current_D_H_D_rate = ( Screen.height ) / (float)Screen.width;
			// Converts back to a vertical FOV for the current height/width, so the horizontal FOV
			// stays fixed. With the defaults on a 4:3 screen: 2*atan(0.4287*0.75) ≈ 0.622 rad ≈
			// 35.6°. On a 16:10 screen it returns 30°.
			float horizontal_fov_rad = 2f * Mathf.Atan( Mathf.Tan( 0.5f * rad_horizontal_fov ) * current_D_H_D_rate );

			float horizontal_fov_angle = horizontal_fov_rad * Mathf.Rad2Deg;

			// Unity's fieldOfView is vertical. It is set every frame, in edit mode as well.
			Camera.main.fieldOfView = horizontal_fov_angle;
		}

		private void OnDestroy()
		{
		}
	}
}
