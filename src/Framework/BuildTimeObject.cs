/*
 * ScriptableObject asset that holds build metadata along with built-in default values. The static
 * setting property loads the asset from Resources once and caches its settings object. If the
 * asset is missing, it caches a new settings instance holding the field defaults, so the load is
 * never retried for the rest of the session.
 */
using UnityEngine;

namespace Framework
{
	public class BuildTimeObject : ScriptableObject
	{
		public static readonly string PATH = "Assets/Resources/ScriptableObjects/BuildTime.asset";
		
		[System.Serializable]
		public class BuildTimeSetting
		{
			public string	_time		=	"24/7/2014 0:0:0";
			public string	_version	=	"1.0.0";
			public string	_revision	=	"0";
			public string	_branch	=	"trunk";
			public string	_assetVer	=	"1.0.0";
		}

		public BuildTimeSetting _setting = new BuildTimeSetting();

		private static BuildTimeSetting _instanceSetting = null;
		public static BuildTimeSetting setting {
			get {
				if( _instanceSetting == null ) {
					BuildTimeObject _tmp = Resources.Load<BuildTimeObject>("ScriptableObjects/BuildTime");
					if (_tmp) {
						_instanceSetting = _tmp._setting;
					}else {
						_instanceSetting = new BuildTimeSetting();
					}
				}
				
				return _instanceSetting;
			}
		}
	}
}
