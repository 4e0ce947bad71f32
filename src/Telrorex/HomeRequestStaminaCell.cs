/*
 * Shows one friend row in the stamina request list. The owner sets RefData and subscribes
 * onCellChecked right after instantiation. Start then fills the name, last-access text, user id
 * and icon from RefData, so RefData must be set before this cell's first frame. OnCellToggled
 * forwards the toggle's new value, along with this cell, to the subscriber.
 */
using UnityEngine;
using Telrorex.Network;
using System;
using Framework;

namespace Telrorex
{
    public class HomeRequestStaminaCell : MonoBehaviour
    {

        public delegate void OnCheckCell( HomeRequestStaminaCell requestStaminaCell, bool cellChecked );
        /// <summary>
        /// A public delegate field that the owner adds to with +=. It is null when nobody has
        /// subscribed.
        /// </summary>
        public OnCheckCell onCellChecked;

        [SerializeField]
        private UILabel _name;
        [SerializeField]
        private UILabel _lastAccessTime;
        [SerializeField]
        private UISprite _icon;

        /// <summary>
        /// Display bounds: more than 3 days shows "more than 3 days", and anything under 2 minutes
        /// shows 1 minute.
        /// </summary>
        static int LARGEST_ACCESS_DAYS_DISPLAY = 3;
        static int SMALLEST_ACCESS_MINUTES_DISPLAY = 1;

        private FriendData _refData = null;
        /// <summary>
        /// Stays -1 until Start copies user_id from RefData.
        /// </summary>
        private int _userID = -1;

        /// <summary>
        /// Write-only setter. It takes elapsed milliseconds and writes text in the largest nonzero
        /// unit. For example, 90000000 ms is 1 day 1 hour and shows as 1 day, 7200000 ms shows as 2
        /// hours, and 30000 ms shows as 1 minute. A value of exactly 1 minute also falls to the
        /// final branch.
        /// </summary>
        public int LastAccessTime
        {
            set
            {
                TimeSpan remainTime = TimeSpan.FromMilliseconds( value );
                if( remainTime.Days > 0 )
                {
                    if( remainTime.Days <= LARGEST_ACCESS_DAYS_DISPLAY )
                    {
                        _lastAccessTime.text = String.Format( Localization.Get( "STAMINA_LOGIN_DAYS_BEFORE" ), remainTime.Days );
                    }
                    else
                    {
                        _lastAccessTime.text = String.Format( Localization.Get( "STAMINA_LOGIN_MORE_THAN_DAYS_BEFORE" ), LARGEST_ACCESS_DAYS_DISPLAY );
                    }
                }
                else if( remainTime.Hours > 0 )
                {
                    _lastAccessTime.text = String.Format( Localization.Get( "STAMINA_LOGIN_HOURS_BEFORE" ), remainTime.Hours );
                }
                else if( remainTime.Minutes > SMALLEST_ACCESS_MINUTES_DISPLAY )
                {
                    _lastAccessTime.text = String.Format( Localization.Get( "STAMINA_LOGIN_MINS_BEFORE" ), remainTime.Minutes );
                }
                else
                {
                    _lastAccessTime.text = String.Format( Localization.Get( "STAMINA_LOGIN_MINS_BEFORE" ), SMALLEST_ACCESS_MINUTES_DISPLAY );

                }
            }

        }

        public int UserID
        {
            get
            {
                return _userID;
            }
            set
            {
                _userID = value;
            }
        }

        public FriendData RefData
        {
            get
            {
                return _refData;
            }
            set
            {
                _refData = value;
            }
        }

        private void Awake()
        {
        }

        private void Start()
        {
            // set data
            {
                // Characters the label's font cannot draw are replaced with '?'.
                _name.text = FontUtil.ReplaceUndrawable<Font>(_name.trueTypeFont, RefData.name, '?');
            }

            {
                LastAccessTime = RefData.last_access;
            }


            UserID = RefData.user_id;


            {
                // Resolves the character in use to a sprite id, then to the small icon's atlas and
                // sprite name.
                int spriteId = CommonContainer.GetSpriteId( RefData.use_character_id );

                Framework.Generic.Pair<UIAtlas, string> sprData = CommonContainer.FindSmallIconSpriteData(spriteId);
                _icon.atlas = sprData.first;
                _icon.spriteName = sprData.second;
            }

        }

        private void Update()
        {
        }

        private void OnDestroy()
        {
        }

        public void OnCellToggled()
        {
            //trigger toggle
            if( onCellChecked != null )
            {
                // UIToggle.current is the toggle raising this event, and its value is the new
                // checked state.
                onCellChecked( this, UIToggle.current.value );
            }
        }
    }
}
