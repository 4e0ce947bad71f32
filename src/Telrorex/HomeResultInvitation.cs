/*
 * Shows an invitation play's outcome, filling names, scores and any prize from HomeResultManager
 * once in onStartPreparing, then marking itself prepared.
 */
using UnityEngine;
using UnityEngine.UI;
using Telrorex.Network;

namespace Telrorex
{
	/// <summary> リザルトに突入した形跡を表示するウインドウ </summary>
	public class HomeResultInvitation : UiWindow
	{
		[SerializeField]UISprite	m_add;
		[SerializeField]UISprite	m_mul;

		[SerializeField]UILabel	m_friendName;
		[SerializeField]UILabel	m_friendScore;
		[SerializeField]UILabel	m_myName;
		[SerializeField]UILabel	m_myScore;
		[SerializeField]UISprite	m_prizeSprite;
		[SerializeField]UILabel	m_prize;

		protected override void UiAwake()
		{
			base.UiAwake();
		}

		protected override void onStartPreparing()
		{
			var character_id = PorthosComm.currentCharacterBase.sprite_id;
			// Both sprites use the current character's sprite id.
			CommonContainer.SetSpriteName( m_add, character_id );
			CommonContainer.SetSpriteName( m_mul, character_id );

			var result = Framework.SingletonBase<HomeResultManager>.Instance.hirobaPlayResult;

			// Characters that the label's font cannot draw are replaced before display.
			m_friendName.text = Framework.FontUtil.ReplaceUndrawable( m_friendName.trueTypeFont, result.target_user_name );
			// The "#,0" format groups thousands, so 1234567 becomes 1,234,567.
			m_friendScore.text = result.target_score.ToString( "#,0" );
			m_myName.text = Framework.FontUtil.ReplaceUndrawable( m_myName.trueTypeFont, PorthosComm.userData.name );
			m_myScore.text = Framework.SingletonBase<HomeResultManager>.Instance.scoreData.score.ToString( "#,0" );

			// The prize sprite and count are set only when is_success is 1; otherwise they keep
			// their prefab contents.
			if( result.is_success == 1 )
			{
				var prize_data = result.prize_data;
				m_prizeSprite.spriteName = HomeStatics.PrizeNameToSpriteName( (GameDef.ePRIZE_TYPE)prize_data.prize_type, prize_data.prize_id );
				m_prize.text = prize_data.prize_num.ToString( "#,0" );
			}

			selfPrepared = true;
		}
	}
}
