/*
 * Displays one row of the weekly ranking history. SetParameters copies a RankingHistory's month,
 * week, rank and score into its labels. The lifecycle methods are empty.
 */
using Telrorex.Network;
using UnityEngine;

namespace Telrorex
{
    public class HomePersonalDataRankItem : MonoBehaviour
    {
        [SerializeField]
        private UILabel m_month = null;
        [SerializeField]
        private UILabel m_week = null;
        [SerializeField]
        private UILabel m_rank = null;
        [SerializeField]
        private UILabel m_score = null;
        [SerializeField]
        private UISprite m_base = null;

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

        public void SetParameters(RankingHistory in_history)
        {
            this.m_month.text = in_history.name_month;
            this.m_week.text = in_history.name_week;
            // The rank goes through a localized format string. The score uses grouped thousands,
            // so 98765 becomes "98,765".
            this.m_rank.text = string.Format(Localization.Get("PERSONAL_DATA_RANKING_RANK"), in_history.rank);
            this.m_score.text = in_history.score.ToString("#,0");
            // The base sprite is set to the same fixed name for every entry.
            this.m_base.spriteName = "cast_exp_text_base_00";
        }
    }
}
