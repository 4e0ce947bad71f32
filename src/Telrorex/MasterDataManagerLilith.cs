/*
 * Loads the game's master data tables from the server and gives typed access to them. At awake it
 * registers eight tables, each with a key, a name and the response type name used to read it.
 * LoadMasterData starts a coroutine that returns at once if the data is already valid. Otherwise
 * it starts the base loading, waits until the data reports valid, then builds the sprite-name and
 * award lists. MasterDataDownLoad fetches the tables for a version and stores each entry's data by
 * name, and Clear deletes the cached .data files.
 */
using System.Collections;

namespace Telrorex
{
	public class MasterDataManagerLilith : Framework.MasterDataManager
	{
		public static new MasterDataManagerLilith Instance { get{ return (MasterDataManagerLilith)Framework.MasterDataManager.Instance; } }

		/// <summary>
		/// load_master_data sets this and MasterDataDownLoad reads it, so the caller's indicator
		/// choice reaches the request through this field.
		/// </summary>
		private bool m_isShowIndicator = false;

		protected override void OnSingletonAwake()
		{
			InsertMasterData("character", 		"DataCharacterBase", 		"Telrorex.Network.DataCharacterBaseResponse");
			InsertMasterData("puzzle_item", 	"DataPuzzleItemBase", 		"Telrorex.Network.DataPuzzleItemBaseResponse");
    		InsertMasterData("skill_exp", 		"DataSkillExpBase", 		"Telrorex.Network.DataSkillExpBaseResponse");
			InsertMasterData("fairytale", 		"DataFairytaleBase", 		"Telrorex.Network.DataFairytaleBaseResponse");
    		InsertMasterData("user_rank", 		"DataUserRankBase", 		"Telrorex.Network.DataUserRankBaseResponse");
			InsertMasterData("character_exp", 	"DataCharacterExpBase", 	"Telrorex.Network.DataCharacterExpBaseResponse");
			InsertMasterData("award", 			"DataAwardBase", 			"Telrorex.Network.DataAwardBaseResponse");
			InsertMasterData("room_item", 		"DataRoomItemBase", 		"Telrorex.Network.DataRoomItemBaseResponse");
		}

		void Start()
		{
		}

		void Update()
		{
		}

		protected override void OnSingletonDestroy()
		{
		}

		public static UnityEngine.Coroutine LoadMasterData( bool in_isShowIndicator )
		{
			return Instance.StartCoroutine( Instance.load_master_data( in_isShowIndicator ) );
		}

		public static void Clear()
		{
			if( Instance != null )
			{
				Instance.clear();
			}
		}

		public static new T GetWebResponse<T>( string in_name ) where T : Framework.ServerWebResponse
		{
			var response = Instance.GetWebResponse( in_name );

			// The as-cast gives null both when nothing is stored under the name and when the
			// stored response is of another type.
			return response!=null ? response as T : null;
		}

		public static Telrorex.Network.RoomItemBase FindRoomItemBase( int in_roomItemIndex )
		{
			var response = GetWebResponse<Telrorex.Network.DataRoomItemBaseResponse>( "room_item" );

			// This is a linear search by id. Example: with ids 3, 7 and 9, an argument of 7 finds
			// index 1 and returns that item, while 5 gives -1 and returns null.
			var index = System.Array.FindIndex( response.room_item_base_list, delegate(Telrorex.Network.RoomItemBase item)
				{
					return item.id == in_roomItemIndex;
				}
			);

			return (index >= 0) ? response.room_item_base_list[index] : null;
		}

		IEnumerator load_master_data( bool in_isShowIndicator )
		{
			// If the data is already valid, the coroutine returns without a download, and the
			// sprite and award setup below is not repeated.
			if( IsValid() )
			{
				yield break;
			}

			m_isShowIndicator = in_isShowIndicator;
			LoadMasterData();

			while( IsValid() == false )
			{
				yield return null;
			}
			CommonContainer.InitializeSpriteNameDict();
			PorthosComm.networkData.InitializeAwardBaseList();
		}

		protected override IEnumerator MasterDataDownLoad( string mVer )
		{
			var comm = gameObject.AddComponent<Framework.SimServerComm>();
			var request = Network.GameGetMasterDataRequest.Create(mVer);

			// This runs before the request is sent, so only entries from a successful, correctly
			// typed response are set afterwards.
			clearMasterDataEncryption();

			comm.showIndicator = m_isShowIndicator;
			comm.RequestComm
				(
					request,
					delegate(bool success, Framework.ServerWebResponse response)
					{
						if( success )
						{
							var result = response as Network.GameGetMasterDataResponse;
							if( result != null )
							{
								foreach( var mdBase in result.md_base )
								{
									setMasterDataEnctyption( mdBase.name, mdBase.data );
								}
							}
							else
							{
							}
						}
						else
						{
						}
					}
				);

			while( comm.isCommunicating == true )
			{
				yield return null;
			}

			UnityEngine.Object.Destroy( comm );
		}

		void clear()
		{
			var doc = GetDocumentsPath();

			if( System.IO.Directory.Exists(doc) )
			{
				// Only .data files at the top level of the documents path are deleted; subfolders
				// and other files stay.
				string[] paths = System.IO.Directory.GetFiles(doc, "*.data", System.IO.SearchOption.TopDirectoryOnly);

				foreach(string path in paths)
				{
					System.IO.File.Delete(path);
				}
			}
		}
	}
}
