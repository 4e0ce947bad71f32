/*
 * Singleton that shows a scrolling info text on the home screen and keeps a stack of earlier
 * texts, so nested screens can restore what was shown before them. Set pushes the current label
 * text and shows a new localized one. Pop restores the last pushed text, or INFO_DEFAULT when the
 * stack is empty. Overwrite replaces the text without pushing. Each change stops the running
 * scroll coroutine, puts the label at its start position and starts a new pass, which drops the
 * label in, waits, scrolls it out to the left and repeats.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Framework;

namespace Telrorex
{
public class UiHomeInfoManager : SingletonBase<UiHomeInfoManager>
{
	private const string INFO_DEFAULT = "INFO_MAIN";

	[SerializeField]
	private float					m_infoScrollSpeed = 0.2f;
	
	[SerializeField]
	private float					m_infoDownSpeed = 0.1f;
	
	[SerializeField]
	private float					m_infoWaitTime = 2.0f;

	[SerializeField]
	[Header("-Information")]
	private UIScrollView			m_infoScrollView;

	[SerializeField]
	private UILabel					m_infoLabel;
	
	Stack<string>					m_text_stack = new Stack<string>();
	Vector2							m_scroll_size;
	Coroutine						m_info_execute = null;
	Vector3							m_begin_pos;
	Vector3							m_start_pos;
	float							m_text_width = 0.0f;

	/// <summary>
	/// Set by EarlyPop so that the next Pop is absorbed instead of popping a second time.
	/// </summary>
	bool m_eary_pop = false;

	public int StackDepth
	{
		get { return m_text_stack.Count; }
	}
	
	protected override void OnSingletonAwake()
	{
		this.info_initialize();
	}
	
	void Start()
	{
		Reset();
	}
	
	public static void Set(string in_str)
	{
		if(UiHomeInfoManager.Instance!=null){
			// What gets pushed is the label's current, already localized text, so Pop restores it
			// exactly as it was shown.
			UiHomeInfoManager.Instance.info_set( Localization.Get( in_str ), false );
		}
	}
	public static void Pop()
	{
		if( UiHomeInfoManager.Instance!=null ){
			if ( UiHomeInfoManager.Instance.m_eary_pop == false )
			{
				UiHomeInfoManager.Instance.info_set( null, false );
			}
			else
			{
				UiHomeInfoManager.Instance.m_eary_pop = false;
			}
		}
	}

	/// <summary>
	/// Pops immediately and arms m_eary_pop, so the screen's later regular Pop clears the flag
	/// instead of removing a second stack entry.
	/// </summary>
	public static void EarlyPop()
	{
		if( UiHomeInfoManager.Instance!=null ){
			UiHomeInfoManager.Pop();
			UiHomeInfoManager.Instance.m_eary_pop = true;
		}
	}
	
	/// <summary>
	/// After Clear, Set pushes the label's current text, so the stack holds one entry once Reset
	/// returns.
	/// </summary>
	public static void Reset()
	{
		UiHomeInfoManager.Instance.m_text_stack.Clear();
		UiHomeInfoManager.Set(INFO_DEFAULT);
	}

	public static void Overwrite(string in_str)
	{
		if ( SingletonBase<UiHomeInfoManager>.Exists == true )
		{
			SingletonBase<UiHomeInfoManager>.Instance.info_set( Localization.Get( in_str ), true );
		}
	}
	
	private void info_initialize()
	{
		UIPanel panel = m_infoScrollView.GetComponent<UIPanel>();
		m_scroll_size = panel.GetViewSize();
		m_start_pos = m_infoLabel.transform.localPosition;
		// The start position is one view height above the label's placed position. For example, a
		// label at y 0 in a 40-high view starts at y 40 and drops back to 0.
		m_start_pos.y += m_scroll_size.y;
	}
	
	private void info_set( string in_text, bool in_overwrite=false )
	{
		if ( in_text == null )
		{
			// A null text means pop: the text shown next comes from the stack, and nothing is
			// pushed.
			in_text = this.info_pop();
		}
		else
		{
			if ( in_overwrite == false )
			{
				m_text_stack.Push( m_infoLabel.text );
			}
		}

		if ( m_info_execute != null )
		{
			// Stopping the old coroutine before repositioning keeps two scroll passes from moving
			// the same label.
			StopCoroutine( m_info_execute );
		}
		
		m_infoLabel.text = in_text;
		m_infoLabel.transform.localPosition = m_start_pos;
		// The width is read after the new text is assigned, so the left scroll below runs far
		// enough for this text.
		m_text_width = m_infoLabel.GetComponent<UIWidget>().width;

		m_info_execute = StartCoroutine( this.info_execute() );
	}
	
	private string info_pop()
	{
		string tmp_str;
		
		if ( m_text_stack.Count == 0 )
		{
			tmp_str = INFO_DEFAULT;
		}
		else
		{
			tmp_str = m_text_stack.Pop();
		}
		return tmp_str;
	}
	
	private IEnumerator info_execute()
	{
		while ( true )
		{
			// Moves down by m_infoDownSpeed per second until the label reaches its placed height,
			// then snaps exactly to that height, since the last frame can overshoot.
			while ( m_infoLabel.transform.localPosition.y > (m_start_pos.y - m_scroll_size.y) )
			{
				m_infoLabel.transform.Translate( 0.0f, -m_infoDownSpeed * Time.deltaTime, 0.0f );
				yield return new WaitForEndOfFrame();
			}

			Vector3 tmp_pos = m_infoLabel.transform.localPosition;
			tmp_pos.y = m_start_pos.y - m_scroll_size.y;
			m_infoLabel.transform.localPosition = tmp_pos;
			
			float wait = m_infoWaitTime;

			// Holds the text still for m_infoWaitTime seconds, counted down with frame times.
			while ( wait > 0.0f )
			{
				wait -= Time.deltaTime;
				yield return new WaitForEndOfFrame();
			}
			
			// Scrolls left until the label is past the text width plus half the view width. For
			// example, a 300-wide text in a 200-wide view stops at x -400 or less.
			while ( m_infoLabel.transform.localPosition.x > ( -( m_text_width + m_scroll_size.x * 0.5f ) ) )
			{
				m_infoLabel.transform.Translate( -m_infoScrollSpeed * Time.deltaTime, 0.0f, 0.0f );
				yield return new WaitForEndOfFrame();
			}
			
			// Jumping back to the start position restarts the drop on the next loop pass.
			m_infoLabel.transform.localPosition = m_start_pos;
		}
	}
	
}

}
