/*
 * Holds two static version strings, clDataVer and svDataVer, both starting null.
 */
namespace Framework
{
	public class DataContext : SingletonBase<DataContext>
	{
		public static string clDataVer = null;
		public static string svDataVer = null;
	}
} 
