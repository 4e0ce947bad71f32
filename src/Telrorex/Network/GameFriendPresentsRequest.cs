/*
 * Builds the game/FriendPresents.do call from a list of friend user ids and an onedari_flg
 * integer. Create stores both and wires the two factory delegates. RequestFactory passes
 * NetworkContext.baseURL to RequestFactory_Common, which writes the form and returns a
 * ServerWebRequest flagged with sessionExist and the SIM server type. GameFriendPresentsResponse
 * receives the reply.
 */
namespace Telrorex.Network
{
	
		
	public class GameFriendPresentsRequest: Framework.ServerWebRequestFunctions
	{
		public int[] friend_user_id_list;
		public int onedari_flg;

		private GameFriendPresentsRequest(int[] friend_user_id_list, int onedari_flg)
			{
				this.ReqFactoryDelegate = RequestFactory;
				this.RespFactoryDelegate = ResponseFactory;
				// The array reference is stored as given, so edits made to it before
				// RequestFactory runs reach the form.
				this.friend_user_id_list=friend_user_id_list;
				this.onedari_flg=onedari_flg;
				
			}

		public static GameFriendPresentsRequest Create(int[] friend_user_id_list, int onedari_flg)
			{
				
				return new GameFriendPresentsRequest(friend_user_id_list, onedari_flg);
			}
			
		public Framework.ServerWebRequest RequestFactory_Common(
			Framework.ServerResponseDelegate rspDelegate,
			Framework.ServerResponseDelegate rspErrDelegate,
			Framework.ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
			Framework.ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
			Framework.ServerWebRequestFunctions funcs,
			string stBaseURL
		)
			{
				string url = stBaseURL+"game/FriendPresents.do";
				UnityEngine.WWWForm postParams = new UnityEngine.WWWForm();
								// The ids go first, one friend_user_id_list field each, then
								// onedari_flg; for example, {2, 9} with flag 1 posts
								// friend_user_id_list=2, friend_user_id_list=9, onedari_flg=1.
								if(friend_user_id_list!=null && friend_user_id_list.Length>0){
					foreach(var v in friend_user_id_list)
					{
						postParams.AddField("friend_user_id_list",v.ToString());
					}
				}
								// Unlike the list, the flag is posted even when the list is null
								// or empty.
								postParams.AddField("onedari_flg",onedari_flg.ToString());
				
				var req = new Framework.ServerWebRequest(	url, 
															postParams, 
															rspDelegate,
															rspErrDelegate,
															errmsgHandler,
															errmsgHandlerFatal,
															"GameFriendPresents",
															funcs);
				req.sessionExist = true;
				req.ServerType = Framework.SERVER_TYPE.SIM;
				return req;
				
			}

		public Framework.ServerWebRequest RequestFactory(
			Framework.ServerResponseDelegate rspDelegate,
			Framework.ServerResponseDelegate rspErrDelegate,
			Framework.ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
			Framework.ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
			Framework.ServerWebRequestFunctions funcs
		)
			{
				return RequestFactory_Common(
					rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal,
					funcs,Framework.NetworkContext.baseURL);
			}

		public static Framework.ServerWebResponse ResponseFactory()
			{
				return new GameFriendPresentsResponse();
			}
	}

}
