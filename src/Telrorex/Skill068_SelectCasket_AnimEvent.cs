/*
 * Relays animation events to the parent casket: SendTouchLeft and SendTouchRight call OnSelectLeft
 * and OnSelectRight on m_parent, which must be assigned.
 */
using UnityEngine;


namespace Telrorex
{
    public class Skill068_SelectCasket_AnimEvent : MonoBehaviour
    {
        public Skill068_SelectCasket m_parent;


        private void Awake()
        {
        }


        private void Start()
        {
        }


        private void Update()
        {
        }


        private void OnDestroy()
        {
        }



        public void SendTouchLeft()
        {
            m_parent.OnSelectLeft();
        }


        public void SendTouchRight()
        {
            m_parent.OnSelectRight();
        }
    }
}
