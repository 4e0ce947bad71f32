/*
 * On a destroy request, fires the trigger string on every animator in m_animatorArray, then
 * requests particle destruction. The trigger must be set before the request.
 */
using Framework;
using System;
using UnityEngine;


namespace Telrorex
{
    public class Skill068_SelfDestruction : SelfDestruction
    {
        public string trigger { get; set; }


        protected override void on_destroy_req()
        {
            Array.ForEach(m_animatorArray, a => { a.SetTrigger(trigger); });

            destroy_req_particle();
        }
    }
}
