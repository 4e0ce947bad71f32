/*
 * Lets the player ask friends for stamina. Preparing fetches the friend list, keeps friends whose
 * time_till_onedari is zero or less, sorts them by last_access and creates one cell per friend in
 * the grid. Cell toggles come back through onCellChecked and are collected as user ids, which
 * decides whether the request button is enabled. Pressing request asks for confirmation, sends one
 * presents request for all selected ids and shows a result dialog. It then destroys every cell,
 * clears both lists and reruns preparation to reload the list.
 */
using UnityEngine;
using System.Collections;
using Telrorex.Network;
using System.Collections.Generic;
using Framework;

namespace Telrorex
{
    public class HomeRequestStamina : UiWindow
    {
        [SerializeField]
        [Header("- GameObject")]
        private GameObject _friendCellPrefab;
        [SerializeField]
        [Header("- Component")]
        private UIButton _requestBtn;
        [SerializeField]
        private UILabel _requestLabel;
        [SerializeField]
        private UIGrid _grid;
        [SerializeField]
        private UIScrollView _scrollView;
        [SerializeField]
        private GameObject _noFriendObj;

        /// <summary>
        /// User ids of checked cells, in the order they were checked. This list is sent as the
        /// request array.
        /// </summary>
        private List<int> _friendRequestList = new List<int>();
        /// <summary>
        /// Every cell created so far. It is used to tear the cells down before a reload.
        /// </summary>
        private List<HomeRequestStaminaCell> _staminaCellList = new List<HomeRequestStaminaCell>();

        protected override void UiAwake()
        {
            base.UiAwake();
        }

        protected override void onStartPreparing()
        {
            StartCoroutine( co_Prepare() );
        }


        public void OnClickRequest()
        {
            StartCoroutine( on_push_request() );
        }

        public void OnClickInviteFriend()
        {
            StartCoroutine( SingletonBase<NoahPartyManager>.Instance.Coroutine_OpenInvite() );
        }

        public void OnClickShop()
        {
            ShopManager.OpenShop( HomeShopMoney.eShopType.STAMINA, UiManager.ePanel.Middle, true );
        }

        private void process_friend_response( GameFriendListResponse in_friendResponse )
        {
            bool friendsExist = false;

            if( in_friendResponse.friend_list != null )
            {

                List<FriendData> menFriendData = new List<FriendData>();
                foreach( FriendData item in in_friendResponse.friend_list )
                {
                    // Friends with a positive time_till_onedari get no cell, so they cannot be
                    // selected.
                    if( item.time_till_onedari <= 0 )
                    {
                        menFriendData.Add( item );
                    }
                }

                //sort friends based on its last access
                menFriendData.Sort( delegate( FriendData a, FriendData b )
                {
                    // Sorts ascending by last_access. The cell treats that value as elapsed
                    // milliseconds, so 60000 (1 minute ago) comes before 3600000 (1 hour ago).
                    return a.last_access - b.last_access;
                } );

                if( menFriendData.Count > 0 )
                {
                    _noFriendObj.SetActive( false );

                    friendsExist = true;
                    foreach( FriendData item in menFriendData )
                    {
                        //friend cell
                        var friendCell = SingletonBase<Framework.UiManager>.Instance.Instantiate( _friendCellPrefab, UiManager.TAG_DEFAULT, _grid.transform );
                        HomeRequestStaminaCell cellCompo = friendCell.GetComponent<HomeRequestStaminaCell>();
                        // The callback and RefData are set right after instantiation. The cell
                        // reads RefData in its Start, so the order holds before the first frame.
                        cellCompo.onCellChecked += callbackOnStaminaCellChecked;
                        cellCompo.RefData = item;
                        _staminaCellList.Add( cellCompo );
                    }

                    // The grid is laid out immediately and the scroll view is reset, so the new
                    // cells are positioned before display.
                    _grid.repositionNow = true;
                    _grid.Reposition();
                    _scrollView.ResetPosition();
                }

            }

            // Shown when the list is null, empty or entirely filtered out.
            if( !friendsExist )
            {
                _noFriendObj.SetActive( true );
            }

            // Runs even with no cells, so the button reflects the current selection, which is
            // empty after a reload.
            check_if_friend_selected();


        }

        private void callbackOnStaminaCellChecked( HomeRequestStaminaCell requestStaminaCell, bool cellToggle )
        {
            if( cellToggle )
            {
                _friendRequestList.Add( requestStaminaCell.UserID );
            }
            else
            {
                // Unchecking while nothing is recorded is ignored.
                if( _friendRequestList.Count > 0 )
                {
                    //remove the userid
                    int arrayIndex = _friendRequestList.FindIndex( cellID => cellID == requestStaminaCell.UserID );
                    _friendRequestList.RemoveAt( arrayIndex );
                }
            }

            check_if_friend_selected();

        }

        private void check_if_friend_selected()
        {
            if( _friendRequestList.Count > 0 )
            {
                //at least one userid is checked
                _requestBtn.isEnabled = true;
                _requestLabel.color = Color.white;
            }
            else
            {
                _requestBtn.isEnabled = false;
                _requestLabel.color = Color.gray;
            }
        }

        //--- processes
        private IEnumerator co_Prepare()
        {
            // A fresh SimServerComm is added for each load and destroyed at the end, so a reload
            // through co_Prepare adds a new one.
            SimServerComm comm = gameObject.AddComponent<SimServerComm>();

            comm.RequestComm( GameFriendListRequest.Create(0),
                    ( success, response ) =>
                    {
                        if( success == true )
                        {
                            GameFriendListResponse friendResponse = response as GameFriendListResponse;
                            if( friendResponse != null )
                            {
                                process_friend_response( friendResponse );
                            }
                        }
                    }
                );

            while( comm.isCommunicating == true )
            {
                yield return null;
            }

            // Preparation completes whether or not the request succeeded. On failure,
            // process_friend_response never runs and the cells and button keep their current
            // state.
            selfPrepared = true;

            Destroy( comm );
        }

        private IEnumerator on_push_request()
        {
            var handle = UiDialogFactory.OpenYesNo( "STAMINA_REQUEST_STAMINA", "STAMINA_REQUEST_CONFIRM", "DIALOG_NO", "DIALOG_YES", UiManager.ePanel.Middle, false );

            yield return StartCoroutine( handle.WaitForResponse() );

            if( handle.Result == UiDialogHandle.eResult.Yes )
            {
                // The callback sets exactly one of these flags. A successful call with a null
                // response counts as an error.
                bool success_bool = false, error_bool = false;
                SimServerComm comm = gameObject.AddComponent<SimServerComm>();
                //request stamina to the selected
                //requestType 1 stands for requesting
                comm.RequestComm( GameFriendPresentsRequest.Create( _friendRequestList.ToArray(), 1 ),
                            ( success, response ) =>
                            {
                                if( success == true )
                                {
                                    if( response != null )
                                    {
                                        success_bool = true;
                                    }
                                    else
                                    {
                                        error_bool = true;
                                    }
                                }
                                else
                                {
                                    error_bool = true;
                                }
                            }
                );

                // Polls once per frame, at the end of the frame, until the callback has set a
                // flag.
                while( success_bool == false && error_bool == false )
                {
                    yield return new WaitForEndOfFrame();
                }


                if( success_bool )
                {
                    handle = UiDialogFactory.OpenConfirmation( "STAMINA_REQUEST_STAMINA", "STAMINA_REQUEST_COMPLETE", UiManager.ePanel.Middle, false, false );
                    yield return StartCoroutine( handle.WaitForResponse() );
                }
                else if( error_bool )
                {
                    handle = UiDialogFactory.OpenConfirmation( "STAMINA_REQUEST_STAMINA", "STAMINA_REQUEST_FAIL", UiManager.ePanel.Middle, false, false );
                    yield return StartCoroutine( handle.WaitForResponse() );
                }

                Destroy( comm );

                // clear friend list
                foreach( HomeRequestStaminaCell cell in _staminaCellList )
                {
                    Transform cellTransform = cell.transform;
                    // Destroy takes effect only at the end of the frame, so each cell is
                    // unparented first to drop it from the grid at once.
                    cellTransform.parent = null;
                    Destroy( cellTransform.gameObject );
                }
                _staminaCellList.Clear();
                // The selection is cleared to match the destroyed cells before the list is
                // rebuilt.
                _friendRequestList.Clear();

                // reload friend list
                StartCoroutine( co_Prepare() );
            }
            // else cancel

        }
    }
}
