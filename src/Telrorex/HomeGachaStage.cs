using UnityEngine;
using System.Collections;
using Telrorex.Network;

namespace Telrorex
{
public class HomeGachaStage : MonoBehaviour {
	private enum eBookType{
		Normal = 0,
		Premium,
		Event,
	}

	[SerializeField]	private Animator _stage_animator;
	[SerializeField]	private Animator _book_animator;
	[SerializeField]	private SkinnedMeshRenderer _bookRenderer;
	[SerializeField]	private Animator _box_animator;
	[SerializeField]	private Color	_ambientLight = Color.white;
	[SerializeField]	private int		_pixelLightCount = 11;
	[SerializeField,ArrayEnumLabel(typeof(eBookType))]
	private Material[] _bookMaterials = new Material[System.Enum.GetNames(typeof(eBookType)).Length];


	bool	_next;
	bool	_skip;
	Animator _object_animator;
	private Color _ambientLight_before_change = Color.white;
	private int	_pixelLightCount_before_change = -1;
	private string _setPropBoolTurnOverRare;

	static readonly string ANIM_PROP_TAG_IDLE = "idle";
	static readonly string ANIM_PROP_TAG_STAY = "stay";
	static readonly string ANIM_PROP_TAG_END = "end";
	static readonly string ANIM_PROP_BOOL_START = "start";
	static readonly string ANIM_PROP_BOOL_TURN_OVER = "Turn over";
	static readonly string ANIM_PROP_BOOL_DISCHARGE = "discharge";
	//! スキップ
	static readonly string ANIM_PROP_BOOL_SKIP = "skip";
	static readonly string ANIM_PROP_BOOL_TURN_OVER_RARE3 = "Turn over rare3";
	static readonly string ANIM_PROP_BOOL_TURN_OVER_RARE4 = "Turn over rare4";
	static readonly string ANIM_PROP_BOOL_TURN_OVER_RARE5 = "Turn over rare5";

	public Color  AmbientLight
	{
		set
		{
			_ambientLight = value;
		}
	}

	public bool IsEffectEnd
	{
		get
		{
			AnimatorStateInfo	stage_state = this._stage_animator.GetCurrentAnimatorStateInfo(0);
			AnimatorStateInfo	object_state = this._object_animator.GetCurrentAnimatorStateInfo(0);
			if (stage_state.IsTag(ANIM_PROP_TAG_END) && object_state.IsTag(ANIM_PROP_TAG_END))
        	{
				return true;
			}
			return	false;
		}
	}


	public bool IsWaitingForInput
	{
		get
		{
			AnimatorStateInfo	stage_state = this._stage_animator.GetCurrentAnimatorStateInfo(0);
			AnimatorStateInfo	object_state = this._object_animator.GetCurrentAnimatorStateInfo(0);
			if (stage_state.IsTag(ANIM_PROP_TAG_STAY) && object_state.IsTag(ANIM_PROP_TAG_STAY) && next == false)
			{
				return true;
			}
			return	false;
		}
	}

	//! ガチャタイプ
	Network.GameDef.eGACHA_TYPE	_eEventType = Network.GameDef.eGACHA_TYPE.NORMAL;
	public Network.GameDef.eGACHA_TYPE EventType
	{
		set
		{	// ガチャタイプセット
			_eEventType = value;
			Material bookMaterial = null;
			switch( _eEventType )
			{
			case Network.GameDef.eGACHA_TYPE.NORMAL:	// ノーマル
				_object_animator = this._book_animator;
				bookMaterial = this._bookMaterials[(int)eBookType.Normal];
				break;
				
			case Network.GameDef.eGACHA_TYPE.PREMIUM:	// プレミアム
				_object_animator = this._book_animator;
				bookMaterial = this._bookMaterials[(int)eBookType.Premium];
				break;
				
			case Network.GameDef.eGACHA_TYPE.EVENT:		// イベント
				_object_animator = this._book_animator;
				bookMaterial = this._bookMaterials[(int)eBookType.Event];
				break;
				
			case Network.GameDef.eGACHA_TYPE.ROOM_ITEM: // ルームアイテム
				_object_animator = this._box_animator;
				break;
				
				
			default:
				break;
			}
			
			this._bookRenderer.sharedMaterial = bookMaterial;
		}
	}

	public int Rarity
	{
		set
		{
			if ( _eEventType == Network.GameDef.eGACHA_TYPE.ROOM_ITEM )
			{
				switch(value)
				{
				case 1:		// ★1
				case 2:		// ★2
				case 3:		// ★3
				default:
					_setPropBoolTurnOverRare = ANIM_PROP_BOOL_TURN_OVER_RARE3;
					break;
				case 4:		// ★4
					_setPropBoolTurnOverRare = ANIM_PROP_BOOL_TURN_OVER_RARE4;
					break;
				case 5:		// ★5
					_setPropBoolTurnOverRare = ANIM_PROP_BOOL_TURN_OVER_RARE5;
					break;
				}
			}
		}
	}

	bool next
	{
		get { return _next; }
		set { _next = value; }
	}
	bool skip
	{
		get { return _skip; }
		set { _skip = value; }
	}

	void Awake()
	{
		//	ここが無いと初回表示時にSkinnedMeshRendererのmaterialが変更前のmaterialになる
		this._object_animator = this._box_animator;
		this._stage_animator.Update(0f);

		//	間接光を変更
		this._ambientLight_before_change = RenderSettings.ambientLight;
		RenderSettings.ambientLight = this._ambientLight;

		//	ピクセルライトの数を変更
		this._pixelLightCount_before_change = QualitySettings.pixelLightCount;
		QualitySettings.pixelLightCount = this._pixelLightCount;
	}

	void Start()
	{
	}

	void Update()
	{
	}

	void OnDestroy()
	{
		//	間接光を戻しておく
		RenderSettings.ambientLight = this._ambientLight_before_change;
		//	ピクセルライトの数を戻しておく
		QualitySettings.pixelLightCount = this._pixelLightCount_before_change;
	}

	public void StartEffect()
	{	// 演出開始
		StartCoroutine(co_effect());
	}

	public void Skip()
	{
		this.skip = true;
		this._stage_animator.speed = 100.0f;
		this._book_animator.speed = 100.0f;
		this._book_animator.SetBool(ANIM_PROP_BOOL_SKIP, true);
		this._box_animator.speed = 100.0f;
		this._box_animator.SetBool(ANIM_PROP_BOOL_SKIP, true);
	}

	public void AdvanceEffectSeq()
	{
		next = true;
	}

	public void Reset()
	{	// 初期化
		this.skip = false;
		this.next = false;
		this._stage_animator.Rebind();
		this._book_animator.Rebind();
		this._box_animator.Rebind();
	}

	IEnumerator co_effect()
	{
		_stage_animator.SetBool(ANIM_PROP_BOOL_START, true);

		// 本が出現
		bool appeared = false;
		while(_object_animator.GetCurrentAnimatorStateInfo(0).IsTag(ANIM_PROP_TAG_IDLE))
		{
			if( _stage_animator.GetCurrentAnimatorStateInfo(0).IsTag(ANIM_PROP_TAG_STAY) )
				{
					_object_animator.SetBool(ANIM_PROP_BOOL_START, true);
					if( skip == false && appeared == false )
					{
						appeared = true;
						if( _eEventType == Network.GameDef.eGACHA_TYPE.ROOM_ITEM )
						{	// ルームアイテム
							Framework.CriSeManager<sound.eSE_ID>.Play(sound.eSE_ID.gacha_audition_box_appear);
						}
						else
						{	// ルームアイテム以外
							Framework.CriSeManager<sound.eSE_ID>.Play(sound.eSE_ID.gacha_audition_book_appear);
						}
					}
				}
			yield return	0;
		}

		#if true
		while(next == false && skip == false){ yield return 0; }

		_object_animator.SetBool(ANIM_PROP_BOOL_TURN_OVER, true);
		if ( _setPropBoolTurnOverRare != null && !string.IsNullOrEmpty(_setPropBoolTurnOverRare) )
		{
			_object_animator.SetBool(_setPropBoolTurnOverRare, true );
		}

		// めくられた本の爆発を開始
		_stage_animator.SetBool(ANIM_PROP_BOOL_DISCHARGE, true);
		if( skip == false )
		{
			if( _eEventType == Network.GameDef.eGACHA_TYPE.ROOM_ITEM )
			{	// ルームアイテム
				Framework.CriSeManager<sound.eSE_ID>.Play(sound.eSE_ID.gacha_audition_box_open);
			}
			else
			{	// ルームアイテム以外
				Framework.CriSeManager<sound.eSE_ID>.Play(sound.eSE_ID.gacha_audition_book_open);
			}
		}
		#endif
		// 爆発終了まで待機
		while(_stage_animator.GetCurrentAnimatorStateInfo(0).IsTag(ANIM_PROP_TAG_END) == false)
		{
			yield return 0;
		}

		// 本の爆発を開始
		_object_animator.SetBool(ANIM_PROP_BOOL_DISCHARGE, true);

	}

}
}
