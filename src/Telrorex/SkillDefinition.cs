/*
 * Bit-flag helpers for SkillData.eAbility, plus an asset that holds one SkillData and is loaded by
 * resource path.
 */
using Telrorex;
using Telrorex.Network;
using Telrorex;
using UnityEngine;

namespace Telrorex
{
    public static class SkillDataExtensions
    {
        /// <summary>
        /// Returns true when any bit of flag is set. For self A|B and flag B|C it returns true
        /// while ChkbitsAll returns false. A zero flag gives false here and true in ChkbitsAll.
        /// </summary>
        public static bool Chkbits(this SkillData.eAbility self, SkillData.eAbility flag)
        {
            return (self & flag) != 0;
        }
        public static bool ChkbitsAll(this SkillData.eAbility self, SkillData.eAbility flag)
        {
            return (self & flag) == flag;
        }

    }


    public class SkillDefinition : ScriptableObject
    {
        public SkillData m_skillData;



        /// <summary>
        /// Returns the result of Framework.ResourceLoader for the given path as is.
        /// </summary>
        public static SkillDefinition Load(string in_path)
        {
            SkillDefinition sdef = Framework.ResourceLoader.Load<SkillDefinition>(in_path);
            return sdef;
        }
    }
}
