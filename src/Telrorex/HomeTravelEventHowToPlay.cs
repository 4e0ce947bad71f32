/*
 * Shows a paged how-to-play view: each page prefab is instantiated under m_pageRoot once during
 * preparation, and set_page keeps only the current page active while the prev and next handlers
 * move the index by one.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Telrorex {
/**
 * トラベルイベント  遊び方画面
 */
public class HomeTravelEventHowToPlay : UiWindow {
	[Header("- HomeTravelEventHowToPlay")]
	public Transform m_pageRoot;
	public GameObject m_buttonPrevObj;
	public GameObject m_buttonNextObj;
	public GameObject[] m_pagePrefabArray;
	private List<GameObject> m_pageObjList = new List<GameObject>();
	private int m_currentPageIdx;

    protected override void onStartPreparing()
    {
        foreach(GameObject pagePrefab in m_pagePrefabArray)
        {
            GameObject pageObj = Framework.UiManager.Instance.Instantiate(pagePrefab, Framework.UiManager.TAG_DEFAULT, m_pageRoot);
            m_pageObjList.Add(pageObj);
        }

        if( 0 < m_pageObjList.Count) {
            set_page(0);
        }

        selfPrepared = true;
    }

	public void OnClickPrev() {
		set_page(m_currentPageIdx - 1);
	}

	public void OnClickNext() {
		set_page(m_currentPageIdx + 1);
	}

	private void set_page(int in_idx) {
		// Clamping keeps repeated taps in range: with three pages, Next on index 2 asks for 3 and
		// stays at 2.
		m_currentPageIdx = Mathf.Clamp(in_idx, 0, m_pageObjList.Count - 1);
		for(int i = 0; i < m_pageObjList.Count; ++i) {
			m_pageObjList[i].SetActive(i == m_currentPageIdx);
		}
		// The prev and next buttons are hidden at the first and last page.
		m_buttonPrevObj.SetActive(m_currentPageIdx > 0);
		m_buttonNextObj.SetActive(m_currentPageIdx < m_pageObjList.Count - 1);
	}

}
}
