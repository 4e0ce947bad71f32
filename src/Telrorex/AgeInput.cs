/*
 * An age-entry dialog built from two NGUI drum rolls, one for years and one for months.
 * Preparation instantiates one AgeDrumContent per year in the inclusive range m_beginYear to
 * m_endYear, and one per month from 1 to 12. Items are named so that alphabetical sorting puts the
 * start year and January first, then UIWrapContent lays them out. Each UICenterOnChild reports the
 * item that settles in the centre, and the matching callback copies its value into m_year or
 * m_month. Callers read those values through year and month once the dialog closes.
 */
using Framework;
using UnityEngine;


namespace Telrorex
{
    public class AgeInput : UiDialog
    {
        [Header("- ItemPrefab")]

        [SerializeField] GameObject m_yearPrefab;

        [SerializeField] GameObject m_monthPrefab;

        [Header("- DrumRoll")]

        [SerializeField] UIScrollView m_yearScrollView;

        [SerializeField] GameObject m_yearWrapObject;

        [SerializeField] UIScrollView m_monthScrollView;

        [SerializeField] GameObject m_monthWrapObject;

        /// <summary>
        /// Holds the current year selection. It starts at m_startYear and then follows the centred
        /// year item.
        /// </summary>
        int m_year;

        int m_month;

        [Header("- DefaultValue")]

        [SerializeField] int m_beginYear = 1900;

        [SerializeField] int m_endYear = 2016;

        /// <summary>
        /// The year placed first in the drum, and the initial value of m_year.
        /// </summary>
        [SerializeField] int m_startYear = 1990;


        public int year
        {
            get { return m_year; }
        }

        public int month
        {
            get { return m_month; }
        }

        protected override void onStartPreparing()
        {
            initialize();
            selfPrepared = true;
        }

        private void initialize()
        {
            // These defaults match the first items after sorting (the start year and January), so
            // the values are valid even if no centre callback ever fires.
            m_year = m_startYear;

            m_month = 1;

            for (int year = m_beginYear ; year <= m_endYear ; ++year)
            {
                GameObject go = SingletonBase<Framework.UiManager>.Instance.Instantiate(m_yearPrefab, UiManager.TAG_DEFAULT, m_yearWrapObject.transform);

                // This rotates the list so the start year sorts first. With 1900–2016 and a start
                // of 1990, 1990 is named 000 and 2016 is 026. 1900 wraps to -90 + 117 = 027, so
                // 1989 ends last at 116.
                int number = year - m_startYear;
                if (number < 0)
                {
                    number += m_endYear - m_beginYear + 1;
                }

                // Padding to three digits keeps alphabetical order equal to numeric order for up
                // to 1000 years.
                go.name = number.ToString("D3");

                AgeDrumContent content = go.GetComponent<AgeDrumContent>();
                content.label = "西暦" + year.ToString() + "年";
                content.value = year;
            }

            UIWrapContent wrap = m_yearWrapObject.GetComponent<UIWrapContent>();

            UICenterOnChild center = m_yearWrapObject.GetComponent<UICenterOnChild>();

            // Items are sorted by name before UIWrapContent positions them, so the naming above
            // decides the drum order.
            wrap.SortAlphabetically();

            wrap.WrapContent();

            // Whenever the year drum settles, OnCenterYear copies the centred item's value into
            // m_year.
            center.onCenter = OnCenterYear;

            for (int month = 1 ; month <= 12 ; ++month)
            {
                GameObject go = SingletonBase<Framework.UiManager>.Instance.Instantiate(m_monthPrefab, UiManager.TAG_DEFAULT, m_monthWrapObject.transform);

                // Two digits make 10, 11 and 12 sort after 09 rather than right after 01.
                go.name = month.ToString("D2");

                AgeDrumContent content = go.GetComponent<AgeDrumContent>();
                content.label = month.ToString() + "月";
                content.value = month;
            }

            wrap = m_monthWrapObject.GetComponent<UIWrapContent>();

            center = m_monthWrapObject.GetComponent<UICenterOnChild>();

            wrap.SortAlphabetically();

            wrap.WrapContent();

            center.onCenter = OnCenterMonth;
        }

        /// <summary>
        /// This relies on every centred child carrying an AgeDrumContent, which holds for the items
        /// created in initialize.
        /// </summary>
        void OnCenterYear( GameObject go )
        {
            AgeDrumContent content = go.GetComponent<AgeDrumContent>();

            m_year = content.value;
        }

        void OnCenterMonth(GameObject go)
        {
            AgeDrumContent content = go.GetComponent<AgeDrumContent>();

            m_month = content.value;
        }
	}
}
