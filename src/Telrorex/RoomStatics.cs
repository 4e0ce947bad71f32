/*
 * A singleton holding room data shared across screens: the room definition asset, loaded on first
 * use from the file named in the inspector, and the last chosen warehouse category.
 */
using UnityEngine;
using Telrorex;
using Telrorex.Network;
using Framework;

namespace Telrorex
{
	public class RoomStatics : SingletonBase<RoomStatics>
	{
		////////////////////////////////////////////////////////////////
		// Properties
		////////////////////////////////////////////////////////////////
		public static RoomDefinition roomDefinition
		{
			get
			{
				// Returns null rather than creating anything when no RoomStatics exists.
				return SingletonBase<RoomStatics>.Exists == false ? null : SingletonBase<RoomStatics>.Instance.room_definition;
			}
		}

		// カテゴリーバックアップ 0:すべて 1:床 2:壁 3:特別 4:アワード
		public static int categoryBackup
		{
			// Unlike roomDefinition this does not check Exists, so it relies on a RoomStatics
			// instance being present.
			get { return SingletonBase<RoomStatics>.Instance.m_category; }
			set { SingletonBase<RoomStatics>.Instance.m_category = value; }
		}

		private RoomDefinition room_definition
		{
			get
			{
				// The asset is loaded and initialized only on the first get and then cached in
				// m_roomDefinition for later reads.
				if(m_roomDefinition == null)
				{
					m_roomDefinition = ResourceLoader.Load<RoomDefinition>(m_roomDefinitionFile);
					m_roomDefinition.Initialize();
				}

				return m_roomDefinition;
			}
		}

		////////////////////////////////////////////////////////////////
		// SerializeField
		////////////////////////////////////////////////////////////////
		[SerializeField]
		private string m_roomDefinitionFile;

		////////////////////////////////////////////////////////////////
		// Private variables
		////////////////////////////////////////////////////////////////
		private RoomDefinition m_roomDefinition;
		
		// カテゴリーをバックアップしておく
		private int			   m_category = 0;

		////////////////////////////////////////////////////////////////
		// SingletonBase override
		////////////////////////////////////////////////////////////////
		protected override void OnSingletonAwake()
		{
			// nop
		}

		////////////////////////////////////////////////////////////////
		// MonoBehaviour functions
		////////////////////////////////////////////////////////////////
		private void Start()
		{
			// nop
		}

		private void Update()
		{
			// nop
		}

		protected override void OnSingletonDestroy()
		{
			// nop
		}
	}
}
