/*
 * Keeps the inspector-set info key on screen for this object's lifetime: Set on Start, Pop on
 * destroy.
 */
using UnityEngine;

namespace Telrorex
{

public class UiHomeInfoScroll : MonoBehaviour 
{
    [SerializeField]
    private string	m_info_text_label;

    
	void Start ()
    {
		UiHomeInfoManager.Set( m_info_text_label );
	}

    void OnDestroy()
    {
        UiHomeInfoManager.Pop();
    }

}

}
