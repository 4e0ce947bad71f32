/*
 * Extension methods that classify SceneManager.Type values: three count as additive, two as
 * bundle-based, and AssetBundleAdditiveObject counts as both.
 */
namespace Framework
{
	// 拡張メソッド
	public static class SceneManagerExtension
	{
		public static bool IsAdditive( this SceneManager.Type type )
		{
			return type == SceneManager.Type.AdditiveLevel ||
				   type == SceneManager.Type.AdditiveObject ||
				   type == SceneManager.Type.AssetBundleAdditiveObject;
		}
		public static bool IsAssetBundle( this SceneManager.Type type )
		{
			return type == SceneManager.Type.AssetBundleAdditiveObject ||
				   type == SceneManager.Type.AssetBundleObject;
		}
	}
}
