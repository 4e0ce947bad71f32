/*
 * Plays "character_mot_stay" on the object's Animator every time the component is enabled. The
 * Animator is looked up once in Awake, and nothing plays when there is none;
 * RoomContainer.InstantiateCharacter adds this component to each room character.
 */
using UnityEngine;
using Framework;
using Telrorex.Network;

namespace Telrorex
{
	/// <summary>
	/// キャラクターを保持するクラス
	/// </summary>
	public class RoomCast : MonoBehaviour
	{
		// ---------------------------------------------- //
		// private variable
		// ---------------------------------------------- //
		private Animator m_animator = null;

		// ---------------------------------------------- //
		// MonoBehaviour methods
		// ---------------------------------------------- //
		void Awake()
		{
			m_animator = GetComponent<Animator>();
		}

		private void OnEnable()
		{
			if(m_animator != null)
			{
				m_animator.Play("character_mot_stay");
			}
		}

		void Start()
		{

		}

		void Update()
		{

		}

		void OnDestroy()
		{
		}
	}
}
