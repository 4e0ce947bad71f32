/*
 * Receives animation events that switch the sweep-erase component on and off. Switching it on also
 * moves m_objRoot under the MiddleLow UI panel, and passing true keeps its world position, so it
 * stays where it is on screen.
 */
using Framework;
using UnityEngine;

namespace Telrorex
{
    public class Skill027_Kaki_AnimEvent : MonoBehaviour
    {
        public Transform m_objRoot;
        public SkillEraseSweepByEffect m_skillEraseSweepByEffect;


        public void EraseSweepSetActive()
        {
            m_skillEraseSweepByEffect.enabled = true;

            m_objRoot.transform.SetParent(SingletonBase<Framework.UiManager>.Instance.GetPanel(UiManager.ePanel.MiddleLow).transform, true);
        }


        public void EraseSweepSetDeactive()
        {
            m_skillEraseSweepByEffect.enabled = false;
        }



    }
}
