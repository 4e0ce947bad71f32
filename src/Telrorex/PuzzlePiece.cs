/*
 * Holds one pooled puzzle piece through its whole life: it drifts along the board, can be grabbed
 * by a finger, and leaves play by a match, a miss, the end of the game or an explosion. Per-frame
 * callers drive it through Flow or Move and the alpha updates. Static helpers such as
 * EraseOnSuccess, EraseOnMiss, MagnetMove and Explode work on lists of pieces, applying score and
 * gauge gains before each piece is animated away or returned to the pool. Kind ids of 10000 and
 * above mark special pieces, which are queued with PuzzleRiver for an explode instead of being
 * erased by flow or matching. The pool pop and push callbacks reset the touch and vanish flags,
 * the outline and the three coroutines that rotate, shake or delay-explode the piece.
 */
namespace Telrorex
{
	public class PuzzlePiece : UnityEngine.MonoBehaviour
	{
		/// <summary>
		/// Individual shows a score popup for each erased piece; Integrate sums the scores into one
		/// popup, placed at the pieces' mean position or just above a lone piece.
		/// </summary>
		public enum eScoreDispType
		{
			Individual,
			Integrate,
		}

		/// <summary>
		/// Fallback pinball launch angles in degrees, one per diagonal, picked with
		/// SimpleRandomItem when explode_pinball is given a direction too short to use.
		/// </summary>
		public static readonly float[]			c_pinball_default_angle_array	= new float[]{45.0f, 135.0f, 225.0f, 315.0f};

		// UnityInspectorSetting
		public UnityEngine.Animator		m_animator;
		public UIWidget					m_baseWidget;
		public UISprite					m_spriteAdd;
		public UISprite					m_spriteMul;
		[UnityEngine.Space(8.0f)]
		public UnityEngine.Transform	m_display;
		public UnityEngine.Transform	m_touch;
		public UnityEngine.Transform	m_radiusOffset;
		[UnityEngine.Space(8.0f)]
		public UnityEngine.Transform	m_efcRoot;
		[UnityEngine.Space(8.0f)]
		public UnityEngine.GameObject	m_outlineObj;

		/// <summary>
		/// Parent for the pooled ErasePeriphery outline effect, which SetOutlineActive creates on
		/// first use.
		/// </summary>
		public UnityEngine.Transform	m_additionalOutlineObjRoot;

		[UnityEngine.Space(8.0f)]
		public UnityEngine.Transform	m_shakeRoot;

		// Property
		public int kindId
		{
			get { return m_kindId; }
			set { m_kindId = value; }
		}
		public int charaId
		{
			get { return m_charaId; }
			set { m_charaId = value; }
		}
		public float score
		{
			get { return m_score; }
			set { m_score = value; }
		}
		public PieceParam.eSize size
		{
			get { return m_size; }
			set { m_size = value; }
		}
		public int level
		{
			get { return m_level; }
			set { m_level = value; }
		}
		public int fingerId
		{
			get { return m_fingerId; }
		}
		public bool isVanish
		{
			get { return m_isVanish; }
		}
		public bool isSpecialPiece
		{
			// The same 10000 threshold appears as a literal in Flow, UpdateAlphaByCapture,
			// OnCaptured and EraseOnSuccess, so changing it here alone would split the behaviour.
			get { return m_kindId >= 10000; }
		}
		public bool isNotFlow
		{
			get { return m_isNotFlow; }
			set { m_isNotFlow = value; }
		}
		public bool isIgnoreTouch
		{
			get { return m_isIgnoreTouch; }
			set { m_isIgnoreTouch = value; }
		}
		public UnityEngine.Vector3 oldPosition
		{
			get { return m_oldPosition; }
		}
		public float radius
		{
			// Measured in world space, so it follows the scale of the whole hierarchy, whereas
			// localRadius is taken in the offset's parent space without that parent's scale.
			get { return UnityEngine.Vector3.Distance(transform.position, m_radiusOffset.position); }
		}
		public float localRadius
		{
			get { return m_radiusOffset.localPosition.magnitude; }
		}
		public bool isTouchable
		{
			get
			{
				// A piece is grabbable only when it is not vanishing, not set to ignore touch, not
				// awaiting an explode, and holds the invalid finger id; any other id, such as one
				// set by OnCaptured, OnSticking, SetCannnotTouch or SetMagnetBombTarget, blocks
				// it.
				return !m_isVanish && !m_isIgnoreTouch && !m_isExplodeReq && (m_fingerId == mouse_touch_t.c_invalidFingerId);
			}
		}
		public bool isExplodeReq
		{
			get { return m_isExplodeReq; }
			set { m_isExplodeReq = value; }
		}
		public bool isMagnetBombTarget
		{
			get { return m_isMagnetBombTarget; }
		}
		public UnityEngine.Vector3 blackHolePosition
		{
			set { m_blackHolePosition = value; }
		}
		public float blackHoleSpeed
		{
			set { m_blackHoleSpeed = value; }
		}
		public bool isOnSkillImpactLayer
		{
			get
			{
				// 1 << 17 selects physics layer 17 alone; the test circle uses the world radius
				// centred on the piece.
				return UnityEngine.Physics2D.OverlapCircle(transform.position, radius, 1 << 17) != null;
			}
		}

		private int		m_defaultSpriteDepthAdd;
		private int		m_defaultSpriteDepthMul;
		private int		m_spriteDepthRatio;

		public float alpha
		{
			get { return m_baseWidget.alpha; }
			set { m_baseWidget.alpha = value; }
		}

		private int				m_kindId;
		private int				m_charaId;
		private PieceParam.eSize m_size;
		private float			m_score;
		private int				m_level;

		private int				m_fingerId = mouse_touch_t.c_invalidFingerId;
		private UnityEngine.Vector3	m_oldPosition;
		private bool			m_isVanish;
		private bool			m_isNotFlow;
		private bool			m_isIgnoreTouch;
		private bool			m_isExplodeReq;
		private bool			m_isMagnetBombTarget;
		private UnityEngine.Vector3	m_blackHolePosition;
		private float			m_blackHoleSpeed;

		private UnityEngine.GameObject	m_additionalOutlineObj;

		private SkillErasePeripheryPiece m_skillErasePeripheryPiece;

		public SkillErasePeripheryPiece skillErasePeripheryPiece
		{
			get { return m_skillErasePeripheryPiece; }
		}

		private UnityEngine.Coroutine	m_coroutineRotateByFever;
		private UnityEngine.Coroutine	m_coroutineShakeByMiss;
		private UnityEngine.Coroutine	m_coroutineExplodeDelay;

		private void Awake()
		{
			// 表示優先順位取得
			m_defaultSpriteDepthAdd = m_spriteAdd.depth;
			m_defaultSpriteDepthMul = m_spriteMul.depth;
			// The ratio is one more than the gap between the two sprites' depths, so shifting both
			// by a multiple of it keeps each piece's pair in its own band. Example: depths 3 and 5
			// give ratio 3; SetSpriteDepth(1) yields 6 and 8, SetSpriteDepth(2) yields 9 and 11,
			// so pairs never interleave.
			m_spriteDepthRatio = UnityEngine.Mathf.Abs(m_defaultSpriteDepthAdd - m_defaultSpriteDepthMul) + 1;
			
			// 破棄通知を受け取る
			Framework.SelfDestructionBase listener = GetComponent<Framework.SelfDestructionBase>();
			// GetComponent is not null-checked, so Awake throws if the object lacks a
			// SelfDestructionBase; the callback lets release_efc_root detach or pool the attached
			// effects when destruction fires.
			listener.onDestruction = this.on_destruction;
		}
		// Use this for initialization
		private void Start()
		{
		}
		
		// Update is called once per frame
		private void Update()
		{
		}
		
		private void OnDestroy()
		{
			// nop
		}

		/// プールからインスタンスをポップした時のコールバック
		private void OnPopFromPool()
		{
			// Resets the per-use flags, score, finger id and coroutines; kindId, charaId, size,
			// level, alpha and position carry over from the previous use unless set again after
			// the pop.
			m_isVanish = false;
			m_isExplodeReq = false;
			m_isNotFlow = false;
			m_isIgnoreTouch = false;
			m_fingerId = mouse_touch_t.c_invalidFingerId;
			// A destroy trigger left pending from the previous use would otherwise fire on the
			// reused animator.
			m_animator.ResetTrigger("destroyReq");
			m_score = 0;
			m_isMagnetBombTarget = false;
			m_blackHoleSpeed = 0.0f;
			this.SetOutlineActive(false);
			this.rotate_by_fever_reset();
			this.shake_by_miss_reset();
			this.explode_delay_reset();
		}
		/// プールにインスタンスをプッシュした時のコールバック
		private void OnPushToPool()
		{
			this.SetOutlineActive(false);
			this.rotate_by_fever_reset();
			this.shake_by_miss_reset();
			this.explode_delay_reset();
		}

		/// ドロップさせます。
		public void InitializeDrop()
		{
			// Re-enables the colliders that the erase paths turn off and clears any finger or lock
			// id.
			this.collider_set_enable(true);
			m_fingerId = mouse_touch_t.c_invalidFingerId;
			this.SetOutlineActive(false);
		}
		/// 位置を初期化します。
		public void InitialzePosition(UnityEngine.Vector3 in_position)
		{
			// Writing oldPosition together with the position keeps a stale oldPosition from an
			// earlier use out of any later comparison between the two.
			m_oldPosition = transform.position = in_position;
		}
		/// 位置を更新します。
		public void UpdateOldPosition()
		{
			m_oldPosition = transform.position;
		}

		public void SetSpriteDepth(int in_depth)
		{
			int sum = m_spriteDepthRatio * in_depth;
			m_spriteAdd.depth = m_defaultSpriteDepthAdd + sum;
			m_spriteMul.depth = m_defaultSpriteDepthMul + sum;
		}

		/// 流します。
		public bool Flow(float in_flowSpeed)
		{
			// Vanishing, pinned and held pieces stay where they are and report false, and their
			// oldPosition is left untouched.
			if(m_isVanish) {
				return false;
			}

			if(m_isNotFlow) {
				return false;
			}

			if(m_fingerId != mouse_touch_t.c_invalidFingerId) {
				return false;
			}

			// Recorded before moving, so oldPosition and position span this call's whole movement,
			// including the black-hole pull.
			m_oldPosition = transform.position;

			// 通常の流し
			transform.position += new UnityEngine.Vector3(0.0f, in_flowSpeed, 0.0f);

			// ブラックホール時の移動
			if(m_blackHoleSpeed > 0.0f) {
				// Moves toward m_blackHolePosition by speed times deltaTime, capped at the
				// remaining distance so it never overshoots; the speed then decays by deltaTime,
				// and the pull ends once it reaches zero. Example: speed 2 with deltaTime 0.5
				// moves 1 unit and leaves speed 1.5.
				UnityEngine.Vector3 direction	= m_blackHolePosition - transform.position;
				UnityEngine.Vector3 move		= direction.normalized * UnityEngine.Mathf.Min(direction.magnitude, m_blackHoleSpeed * Util.deltaTime);
				transform.position	+= move;
				m_blackHoleSpeed	-= Util.deltaTime;
			}

			if(m_kindId >= 10000) {
				// 特殊パネルは消滅しない
				float pieceBottomPosY = UiPosition.MoveLimit.rightBottom.position.y + radius;	// ピースの下端の座標
				// The limit is raised by the radius so the piece's edge, not its centre, meets the
				// bottom; past it the piece stops flowing, is queued for an explode and is clamped
				// onto that line.
				if(transform.position.y < pieceBottomPosY) {
					// With isNotFlow set, later Flow calls return early, so the explode request is
					// queued only once until the flag is cleared.
					this.isNotFlow = true;
					PuzzleRiver.AddExplodeRequest(this);

					// めり込みを防ぐために座標補正
					UnityEngine.Vector3 cacheScale = transform.position;
					cacheScale.y = pieceBottomPosY;
					transform.position = cacheScale;
				}
				// Special pieces never report that they have disappeared.
				return false;
			}
			else {
				// 通常ピースは下端に到達すると消滅
				return(transform.position.y < UiPosition.disapperPosY);
			}
		}

		/// カーソルがキャプチャしているかどうかで透明度を更新します。
		public void UpdateAlphaByCapture(float in_addSpeed, float in_subSpeed, float in_minAlpha)
		{
			// Only touchable normal pieces whose kind differs from the cursor's captured kind fade
			// out; held, locked, vanishing and special pieces, and those of the captured kind,
			// fade back in. Both rates are per second through deltaTime, clamped at in_minAlpha
			// and at 1.
			if(isTouchable && (m_kindId < 10000) && !PuzzleCursor.IsCapturedKind(m_kindId)) {
				this.UpdateAlphaSub(in_subSpeed, in_minAlpha);
			}
			else {
				this.UpdateAlphaAdd(in_addSpeed);
			}
		}
		/// 透明度を加算更新します。
		public void UpdateAlphaAdd(float in_addSpeed)
		{
			this.alpha = UnityEngine.Mathf.Min(this.alpha + in_addSpeed * Util.deltaTime, 1.0f);
		}
		/// 透明度を減算更新します。
		public void UpdateAlphaSub(float in_subSpeed, float in_minAlpha)
		{
			this.alpha = UnityEngine.Mathf.Max(this.alpha - in_subSpeed * Util.deltaTime, in_minAlpha);
		}

		/// 移動させます。
		public void Move(UnityEngine.Vector3 in_moveSpeed)
		{
			// Move also records oldPosition, which MagnetMove uses both for swept collision and
			// for its finish test.
			m_oldPosition = transform.position;
			transform.position += in_moveSpeed;
		}

		/// マグネットボムの移動とくっつく処理をします。
		public static bool MagnetMove(System.Collections.Generic.List<PuzzlePiece> in_pieceList, UnityEngine.Vector3 in_centerPosition, float in_moveSpeed, System.Collections.Generic.HashSet<MagnetReactData> in_reactDataHash)
		{
			// Performs one magnet step. Each piece first moves up to distance toward the centre
			// without passing it, then every colliding pair is pushed apart, and the step reports
			// finished when no piece moved more than half of distance.
			float distance = in_moveSpeed * Util.deltaTime;

			for(int i=0; i<in_pieceList.Count; ++i) {
				PuzzlePiece piece = in_pieceList[i];
				UnityEngine.Vector3 direction	= in_centerPosition - piece.transform.position;
				UnityEngine.Vector3 move		= direction.normalized * UnityEngine.Mathf.Min(distance, direction.magnitude);
				piece.Move(move);
			}

			for(int i=0; i<in_pieceList.Count; ++i) {
				PuzzlePiece piece0 = in_pieceList[i];
				float radius0 = piece0.radius;
				for(int j=(i + 1); j<in_pieceList.Count; ++j) {
					PuzzlePiece piece1 = in_pieceList[j];
					float radius1 = piece1.radius;
					// Pairs whose movement from oldPosition to position doesn't collide are
					// skipped.
					if(false == Util.JudgeCollision(piece0.oldPosition, piece0.transform.position, radius0, piece1.oldPosition, piece1.transform.position, radius1)) {
						continue;
					}
					UnityEngine.Vector3 deltaPosition0	= piece0.transform.position - piece1.transform.position;
					float distance0						= deltaPosition0.magnitude;
					// Coincident centres normalize to a zero vector, so such a pair is not
					// separated in this step.
					deltaPosition0						= deltaPosition0.normalized;
					float distanceSum					= radius0 + radius1;
					float distanceDiff					= distanceSum - distance0;
					if(0.0f < distanceDiff) {
						// The overlap is split by radius share, so the larger piece moves further.
						// Example: radii 1 and 3 with centres 3 apart give overlap 1; piece0 moves
						// 0.25 away from piece1 and piece1 moves 0.75 away from piece0.
						UnityEngine.Vector3 reactPosition = distanceDiff * deltaPosition0;
						piece0.transform.position += (radius0 / distanceSum) * reactPosition;
						piece1.transform.position -= (radius1 / distanceSum) * reactPosition;
						{
							// Keyed on the index pair, so the sticking animation fires once per
							// pair across repeated calls, provided the caller passes the same hash
							// and keeps the list order.
							MagnetReactData reactData = new MagnetReactData();
							reactData.m_idx0 = i;
							reactData.m_idx1 = j;
							if(false == in_reactDataHash.Contains(reactData)) {
								piece0.m_animator.SetTrigger("reactStickingReq");
								piece1.m_animator.SetTrigger("reactStickingReq");
								in_reactDataHash.Add(reactData);
							}
						}
					}
				}
			}

			bool bFinish = true;
			// Half the step distance, compared in squared form. Example: speed 4 with deltaTime
			// 0.5 gives distance 2 and threshold 1, so any piece displaced more than 1 unit,
			// push-apart included, keeps the magnet running; an empty list finishes at once.
			float fThreshold = distance * 0.5f;
			fThreshold *= fThreshold;
			foreach(PuzzlePiece piece in in_pieceList) {
				float fSqrMagnitude = UnityEngine.Vector3.SqrMagnitude(piece.transform.position - piece.oldPosition);
				if(fSqrMagnitude > fThreshold) {
					bFinish = false;
					break;
				}
			}

			return bFinish;
		}

		public void RotateByFeverReq(float in_timer)
		{
			// Stops the previous rotation first so two coroutines never write the same rotation.
			if(m_coroutineRotateByFever != null) {
				StopCoroutine(m_coroutineRotateByFever);
			}
			m_coroutineRotateByFever = StartCoroutine(this.routine_rotate_by_fever(in_timer));
		}

		/// キーピースならスキルゲージ充填エフェクトを追加します。
		public void AddSKillChargeEffect()
		{
			if(this.isVanish) {
				return;
			}
			// Only a non-vanishing piece of kind 1 gets the charge effect; it sits under
			// m_efcRoot, where release_efc_root deals with it later.
			if(m_kindId != 1) {
				return;
			}

			PuzzleContainer.CreateByPool(PuzzleContainer.ePrefab.EfcSKillChargePiece, Framework.PoolManager.ePOOL_TYPE.OBJECT, m_efcRoot);
		}

		/// 消えるやつエフェクトを追加します。
		public void AddEraseByTouchEffect()
		{
			if(this.isVanish) {
				return;
			}

			PuzzleContainer.CreateByPool(PuzzleSkill.efcPrefab.m_piece, Framework.PoolManager.ePOOL_TYPE.OBJECT, m_efcRoot);
		}

		/// 捕獲されたら呼ばれます。
		public void OnCaptured(int in_fingerId)
		{
			// The finger id blocks touching and flow until InitializeDrop, SetCannnotTouch(false)
			// or a pool pop resets it.
			m_fingerId	= in_fingerId;
			this.SetOutlineActive(true);

			// SE再生
			Framework.CriSeManager<sound.eSE_ID>.Play(m_kindId < 10000 ? sound.eSE_ID.puzzle_piece_tap : sound.eSE_ID.puzzle_sp_piece_tap);
		}
		/// くっついたら呼ばれます。
		public void OnSticking(int in_fingerId)
		{
			// Applies the same lock as a capture, but plays the sticking animation instead of a
			// sound.
			m_fingerId = in_fingerId;
			this.SetOutlineActive(true);
			m_animator.SetTrigger("reactStickingReq");
		}
		/// アウトライン表示を切り替えます。
		public void SetOutlineActive(bool in_onoff)
		{
			// While ErasePeriphery is in effect the normal outline stays hidden and a pooled
			// effect, scaled by the current level's m_scale, is shown instead; it is created once
			// and reused until release_efc_root returns it. Otherwise the extra outline is hidden
			// and m_outlineObj follows in_onoff.
			if(PuzzleSkill.IsImpact(SkillData.eAbility.ErasePeriphery)) {
				if(in_onoff) {
					if(m_additionalOutlineObj == null) {
						m_additionalOutlineObj			= PuzzleContainer.CreateByPool(PuzzleSkill.efcPrefab.m_piece, Framework.PoolManager.ePOOL_TYPE.OBJECT, m_additionalOutlineObjRoot);
						m_skillErasePeripheryPiece	= m_additionalOutlineObj.GetComponent<SkillErasePeripheryPiece>();
					}
					// Resetting the local transform before scaling makes each enable start from
					// the root's origin at unit scale.
					m_additionalOutlineObj.transform.localPosition = UnityEngine.Vector3.zero;
					m_additionalOutlineObj.transform.localScale = UnityEngine.Vector3.one;
					float scale = PuzzleSkill.currentLevelParam.m_erasePeripheryParam.m_scale;
					m_skillErasePeripheryPiece.transform.localScale = new UnityEngine.Vector3(scale, scale, 1.0f);
					m_additionalOutlineObj.SetActive(true);
				}
				else {
					if(m_additionalOutlineObj != null) {
						m_additionalOutlineObj.SetActive(false);
					}
				}
				m_outlineObj.SetActive(false);
			}
			else {
				if(m_additionalOutlineObj != null) {
					m_additionalOutlineObj.SetActive(false);
				}
				m_outlineObj.SetActive(in_onoff);
			}
		}
		/// 触れないように設定する
		public void SetCannnotTouch(bool in_onoff)
		{
			// False writes the invalid id, which also drops a finger that held the piece.
			m_fingerId = in_onoff ? mouse_touch_t.c_cannotTouchFingerId : mouse_touch_t.c_invalidFingerId;
		}
		/// 倉庫に行ったら呼ばれます。
		public void GiveBackToStage()
		{
			this.InitializeDrop();
			// Makes the piece droppable again, then plays the holding reaction.
			m_animator.SetTrigger("reactHoldingReq");
		}
		/// マグネットパネルに吸着された
		public void SetMagnetBombTarget()
		{
			m_isMagnetBombTarget	= true;
			// The magnet id keeps the piece out of touch and flow while the magnet moves it; only
			// a pool pop clears m_isMagnetBombTarget.
			m_fingerId				= mouse_touch_t.c_magnetBombFingerId;
		}
		/// ピンボールパネル弾けさせる
		public void ExplodePinball(UnityEngine.Vector2 in_moveDirection)
		{
			// Set first so isTouchable is already false by the time the piece is erased.
			m_isExplodeReq	= true;
			this.explode_pinball(in_moveDirection);
		}
		/// リバーに弾けるリクエストを出します。
		public void ExplodeDelayReq(float in_delay)
		{
			// Cancels any pending delayed explode so each call queues at most one request.
			this.explode_delay_reset();
			m_coroutineExplodeDelay = StartCoroutine(this.routine_explode_delay_req(in_delay));
		}
		private System.Collections.IEnumerator routine_explode_delay_req(float in_delay)
		{
			// スキルを実行したときに残り時間を0確定にするが、最後のリバー表示をするため、リバー弾けを遅延させる
			if(0.0f < in_delay) {
				yield return new UnityEngine.WaitForSeconds(in_delay);
			}

			while((UiGameTimer.Timer <= 0.0f && !UiGameTimer.isTutorialMode) || !PuzzleCursor.isControllable) {
				yield return null;
			}

			PuzzleRiver.AddExplodeRequest(this);
			// Cleared so that explode_delay_reset does not try to stop a finished coroutine.
			m_coroutineExplodeDelay = null;
		}
		private void explode_delay_reset()
		{
			if(m_coroutineExplodeDelay != null) {
				StopCoroutine(m_coroutineExplodeDelay);
				m_coroutineExplodeDelay = null;
			}
		}

		/// 特殊パネルを弾けさせます。
		public static void Explode(System.Collections.Generic.List<PuzzlePiece> in_pieceList)
		{
			foreach(PuzzlePiece piece in in_pieceList) {
				piece.explode();
			}
		}
		/// 成功したら消滅します。
		public static void EraseOnSuccess(System.Collections.Generic.List<PuzzlePiece> in_pieceList, float in_scoreRatio, UnityEngine.GameObject in_eraseEfcPreafab, PuzzlePiece.eScoreDispType in_scoreDispType = eScoreDispType.Individual, int in_matchCount = 0)
		{
			// Special pieces in the list are only queued for an explode; the rest are scored, feed
			// a gauge and are erased.
			System.Collections.Generic.List<PuzzlePiece> eraseTargetList = new System.Collections.Generic.List<PuzzlePiece>();
			foreach(PuzzlePiece piece in in_pieceList) {
				if(piece.m_kindId >= 10000) {
					PuzzleRiver.AddExplodeRequest(piece);
				}
				else {
					eraseTargetList.Add(piece);
				}
			}

			// 記録用の情報設定。１連鎖ごとに記録する
			if(PuzzleStatics.PlayData.isRecord) {
				// ピース消去数加算
				PuzzleStatics.playData.m_erase += eraseTargetList.Count;

				// 種類IDごとの消去数加算
				foreach(PuzzleStatics.PlayData.PieceInfo pieceInfo in PuzzleStatics.playData.m_pieceInfoArray) {
					PuzzleStatics.PlayData.PieceInfo cacheInfo = pieceInfo;
					cacheInfo.m_eraseNum += eraseTargetList.FindAll(p => { return p.kindId == cacheInfo.m_pieceKind; }).Count;
				}
			}

			float addSkillGauge			= PuzzleSkill.addSkillGaugeAmountPerPiece;
			if(PuzzleSkill.IsImpact(SkillData.eAbility.ScoreRatioUp)) {
				// Ratios multiply: ScoreRatioUp first, then fever or the current act. Example:
				// base 1.0, skill 1.5 and act ratio 2 turn a score of 100 into 300.
				in_scoreRatio *= PuzzleSkill.currentLevelParam.m_scoreRatio;
			}
			int		totalScore	= 0;
			UnityEngine.Vector3	totalPosition	= UnityEngine.Vector3.zero;
			int		totalCount	= 0;
			PuzzlePiece	lastPiece	= null;
			in_scoreRatio				*= PuzzleFever.isFever ? RuleDefinition.fever.m_scoreRatio : RuleDefinition.act.GetScoreRatio(PuzzleCutScene.currentAct);
			float		addFeverGaugeAmount;
			// During fever, non-key pieces add nothing to the fever gauge; otherwise the per-piece
			// amount may be scaled by ModifyFeverChargeRatio.
			if(PuzzleFever.isFever) {
				addFeverGaugeAmount			= 0.0f;
			}
			else {
				addFeverGaugeAmount			= RuleManager.addFeverGaugeAmountPerPiece;
				if(PuzzleSkill.IsImpactCheckObj(SkillData.eAbility.ModifyFeverChargeRatio)) {
					addFeverGaugeAmount *= PuzzleSkill.currentAllLevelParam.m_modifyFeverChargeRatioAllLevelParam.m_ratio;
				}
			}
			// Gauge trails appear only when an erase effect prefab is given; a null prefab also
			// makes erase_on_success play the mismatch animation.
			bool isCreateTrail			= in_eraseEfcPreafab != null;

			RuleDefinition.piece_t.size_param_t[] sizeParamArray = RuleDefinition.Instance.m_piece.m_sizeParamArray;

			foreach(PuzzlePiece piece in eraseTargetList) {
				bool isEraseImm = false;

				// 加算分計算
				float addScore = piece.score * in_scoreRatio;

				// スコア加算
				if(addScore > 0.0f) {
					// Casting to ulong and int drops the fractional part of each piece's score.
					UiScore.Add((ulong)addScore);
					if(in_scoreDispType == eScoreDispType.Individual) {
						if(PuzzleFever.isFever) {
							PieceScore.CreateFever(piece, (int)addScore);
						}
						else {
							PieceScore.CreateNormal(piece, (int)addScore);
						}
					}
					else {
						totalScore += (int)addScore;
						totalPosition += piece.transform.position;
						++totalCount;
						lastPiece = piece;
					}

					if(piece.kindId == 1) {
						// キー
						RuleDefinition.piece_t.size_param_t sizeParam = sizeParamArray[(int)piece.size];
						float value = addSkillGauge * sizeParam.m_skillChargeRatio;
						isEraseImm = piece.add_skill_gauge(value, isCreateTrail);
					}
					else {
						// キー以外
						isEraseImm = piece.add_fever_gauge(addFeverGaugeAmount, isCreateTrail);
					}
				}
				// 消滅しない場合は消滅アニメに移行。
				if(isEraseImm) {
					piece.erase_on_success_immediate(in_eraseEfcPreafab);
				}
				else {
					piece.erase_on_success(in_eraseEfcPreafab);
				}
			}

			if(in_scoreDispType == eScoreDispType.Integrate) {
				// Two or more pieces use their mean position, so pieces at (0,0) and (2,0) put the
				// popup at (1,0); a single piece is lifted by its radius. A positive in_matchCount
				// also shows the match count.
				if((totalScore > 0) && (totalCount > 0)) {
					if(totalCount >= 2) {
						totalPosition *= (1.0f / (float)totalCount);
					}
					else {
						totalPosition += new UnityEngine.Vector3(0.0f, lastPiece.radius, 0.0f);
					}
					if(PuzzleFever.isFever) {
						PieceScore.CreateFever(totalPosition, totalScore);
					}
					else {
						PieceScore.CreateNormal(totalPosition, totalScore);
					}
					if(in_matchCount > 0) {
						UiFixedMatchDisplay.Show(in_matchCount);
					}
				}
			}
		}
		/// 成功したら消滅します。
		public static void EraseOnSuccess(PuzzlePiece in_piece, float in_scoreRatio, UnityEngine.GameObject in_eraseEfcPrefab)
		{
			System.Collections.Generic.List<PuzzlePiece> pieceList = new System.Collections.Generic.List<PuzzlePiece>();
			pieceList.Add(in_piece);
			
			// Uses the default Individual display and no match count.
			PuzzlePiece.EraseOnSuccess(pieceList, in_scoreRatio, in_eraseEfcPrefab);
		}
		/// スキル演出有りで消滅させる
		public static void EraseOnSuccessBySkill(System.Collections.Generic.List<PuzzlePiece> in_pieceList, float in_scoreRatio, PuzzlePiece.eScoreDispType in_scoreDispType = eScoreDispType.Individual, int in_matchCount = 0, bool in_playSE = true)
		{
			// The skill sound plays after the erase, once per call.
			PuzzlePiece.EraseOnSuccess(in_pieceList, in_scoreRatio, get_efc_prefab(PuzzleContainer.ePrefab.EfcEraseBySkill), in_scoreDispType, in_matchCount);
			if(in_playSE) {
				Framework.CriSeManager<sound.eSE_ID>.Play(sound.eSE_ID.puzzle_skill_clear);
			}
		}
		/// スキル演出有りで消滅させる
		public static void EraseOnSuccessBySkill(PuzzlePiece in_piece, float in_scoreRatio, bool in_playSE = true)
		{
			PuzzlePiece.EraseOnSuccess(in_piece, in_scoreRatio, get_efc_prefab(PuzzleContainer.ePrefab.EfcEraseBySkill));
			if(in_playSE) {
				Framework.CriSeManager<sound.eSE_ID>.Play(sound.eSE_ID.puzzle_skill_clear);
			}
		}

		/// ミスしたら消滅します。
		public static void EraseOnMiss(System.Collections.Generic.List<PuzzlePiece> in_pieceList)
		{
			foreach(PuzzlePiece piece in in_pieceList) {
				// A miss still adds each piece's score, truncated to ulong; the miss sound plays
				// once per call, even for an empty list.
				UiScore.Add((ulong)piece.score);
				piece.erase_on_miss();
			}
			Framework.CriSeManager<sound.eSE_ID>.Play(sound.eSE_ID.puzzle_piece_miss);
		}

		/// 終了時に消滅します。
		public void EraseOnFinish()
		{
			// Shares the miss path: colliders off, mismatch animation, release from the river, but
			// no score and no sound.
			this.erase_on_miss();
		}
		public void EraseImmediate()
		{
			// Returns the piece to the pool at once with no animation.
			this.pool_release();
		}
		public static void EraseImmediate(System.Collections.Generic.List<PuzzlePiece> in_pieceList)
		{
			in_pieceList.ForEach(p =>
			{
				p.EraseImmediate();
			});
		}

		public void ShakeByMissReq()
		{
			// Stops any running shake and recentres the piece before starting a new one.
			this.shake_by_miss_reset();
			m_coroutineShakeByMiss = StartCoroutine(this.routine_shake_by_miss());
		}

		/// エフェクトを破棄
		public void ReleaseEfcRoot()
		{
			release_efc_root();
		}

		/// スキルのための空ピース化
		public void SetSkillBackflow()
		{
			this.SetCannnotTouch(true);
			// Locks the piece against touch and attaches the skill effect under m_efcRoot.
			PuzzleContainer.CreateByPool(PuzzleSkill.efcPrefab.m_piece, Framework.PoolManager.ePOOL_TYPE.OBJECT, m_efcRoot);
		}

		private void pool_release()
		{
			// Effects are released before the push, so they are detached or returned separately
			// rather than left as children of the pooled piece.
			this.SetOutlineActive(false);
			this.release_efc_root();

			// パネル管理から解放
			PuzzleRiver.ReleasePiece(this);

			// インスタンスを破棄
			Framework.PoolManager.PushInstance(this.gameObject);
		}
		private void on_destruction()
		{
			this.release_efc_root();
		}

		/// エフェクト放流
		private void release_efc_root()
		{
			// The children are listed first because reparenting or pushing them changes child
			// indices during the loop.
			if(0 < m_efcRoot.childCount) {
				// 子の削除によりインデックスが変わるので、削除するGameObjectをリストにしておく
				System.Collections.Generic.List<UnityEngine.GameObject> removeObjList = new System.Collections.Generic.List<UnityEngine.GameObject>();
				for(int i=0; i<m_efcRoot.childCount; ++i) {
					removeObjList.Add(m_efcRoot.GetChild(i).gameObject);
				}

				// 削除
				foreach(UnityEngine.GameObject efcObj in removeObjList) {
					// セルフディストラクションを使ったエフェクトは寿命により破棄してもらう
					Framework.SelfDestruction selfDestruction = efcObj.GetComponent<Framework.SelfDestruction>();
					if(selfDestruction != null) {
						// 一度ルートを外して自身がにパーティクルの停止を通知する
						efcObj.transform.parent = this.transform.parent;
						selfDestruction.DestroyReq();
					}
					else {
						// 即時破棄
						Framework.PoolManager.PushInstance(efcObj);
					}
				}
			}

			if(m_additionalOutlineObj != null) {
				// プールに戻す
				Framework.PoolManager.PushInstance(m_additionalOutlineObj);
				// Both references are cleared, so the next SetOutlineActive(true) creates a fresh
				// effect.
				m_additionalOutlineObj = null;
				m_skillErasePeripheryPiece = null;
			}
		}
		private bool release_efc_root_req()
		{
			// Only asks self-destructing children to stop, leaving them parented; it returns true
			// if any was asked, and callers then skip spawning a separate erase effect.
			bool isDestroyReq = false;
			if(0 < m_efcRoot.childCount) {
				for(int i=0; i<m_efcRoot.childCount; ++i) {
					 UnityEngine.GameObject efcObj = m_efcRoot.GetChild(i).gameObject;
					// セルフディストラクションを使ったエフェクトは寿命により破棄してもらう
					Framework.SelfDestruction selfDestruction = efcObj.GetComponent<Framework.SelfDestruction>();
					if(selfDestruction != null) {
						// パーティクルの停止を通知する
						selfDestruction.DestroyReq();
						isDestroyReq = true;
					}
				}
			}
			return isDestroyReq;
		}

		/// 当たり判定の有効フラグを切り替えます。
		private void collider_set_enable(bool in_onoff)
		{
			// Both transforms must carry a Collider2D; GetComponent is repeated on every call.
			m_display.GetComponent<UnityEngine.Collider2D>().enabled	= in_onoff;
			m_touch.GetComponent<UnityEngine.Collider2D>().enabled		= in_onoff;
		}

		/// 成功して消滅します。
		private void erase_on_success(UnityEngine.GameObject in_eraseEfcPrefab)
		{
			// パネル管理から解放
			PuzzleRiver.ReleasePiece(this);

			// 当たり判定の無効化
			collider_set_enable(false);

			// Setting vanish here makes Flow return false and isTouchable false while the
			// animation plays; this path does not push the piece to the pool.
			m_isVanish = true;
			SetOutlineActive(false);
			// With a prefab, the destroy animation plays and an erase effect is spawned at the
			// piece's position under its parent, unless attached self-destructing effects were
			// signalled instead.
			if(in_eraseEfcPrefab != null) {
				m_animator.SetTrigger("destroyReq");
				if(this.release_efc_root_req() == false) {
					// 消滅エフェクト生成
					UnityEngine.GameObject efc = PuzzleContainer.CreateByPool(in_eraseEfcPrefab, Framework.PoolManager.ePOOL_TYPE.OBJECT, this.transform.parent);
					efc.transform.position = this.transform.position;
				}
			}
			else {
				m_animator.SetTrigger("missmatchReq");
			}
		}
		/// 成功して即時消滅します。
		private void erase_on_success_immediate(UnityEngine.GameObject in_eraseEfcPrefab)
		{
			// 消滅エフェクト生成
			if(this.release_efc_root_req() == false) {
				if(in_eraseEfcPrefab != null) {
					UnityEngine.GameObject efc = PuzzleContainer.CreateByPool(in_eraseEfcPrefab, Framework.PoolManager.ePOOL_TYPE.OBJECT, this.transform.parent);
					efc.transform.position = this.transform.position;
				}
			}
			EraseImmediate();
		}
		/// ミスして消滅します。
		private void erase_on_miss()
		{
			// 当たり判定の無効化
			collider_set_enable(false);
			// The piece stays in the scene for its mismatch animation; only the river releases it.
			m_isVanish = true;
			m_animator.SetTrigger("missmatchReq");
			this.SetOutlineActive(false);

			PuzzleRiver.ReleasePiece(this);
		}

		/// スペシャルパネルを弾けさせます。
		private void explode()
		{
			// kindId is cast to eSpecialKindID, and kinds missing from the switch do nothing.
			switch((PieceParam.eSpecialKindID)kindId) {
				case PieceParam.eSpecialKindID.MagnetBomb:	this.explode_magnet_bomb();		break;
				case PieceParam.eSpecialKindID.TimePlus:	this.explode_time_plus();		break;
				case PieceParam.eSpecialKindID.Pinball:		this.explode_pinball(UnityEngine.Vector2.zero);	break;
			}
		}
		/// マグネットボム
		private void explode_magnet_bomb()
		{
			// Starts the magnet impact at this position with a level-based score ratio, then pools
			// the piece at once.
			float scoreRatio = RuleDefinition.Instance.m_piece.m_magnetParam.CalcScoreRatioByLevel(m_level);
			SpImpactMagnet.Begin(transform.position, scoreRatio);
			EraseImmediate();
		}
		// タイムプラス
		private void explode_time_plus()
		{
			// ゲームオーバー済みなら何もしない
			if(0.0f < UiGameTimer.Timer) {
				RuleDefinition.piece_t.time_plus_param_t timePlusParam = RuleDefinition.Instance.m_piece.m_timePlusParam;
				UiGameTimer.AddAndShowEffect(timePlusParam.m_addSpan + m_level * timePlusParam.m_addSpanByLevel);
				UiCombo.Increment();

				Framework.CriSeManager<sound.eSE_ID>.Play(sound.eSE_ID.puzzle_sp_piece_time);

				PuzzleTutorialManager.isSpecialPieceExplode = true;
				this.erase_on_success(get_efc_prefab(PuzzleContainer.ePrefab.EfcErase));
			}
		}
		/// ピンボール
		private void explode_pinball(UnityEngine.Vector2 in_moveDirection)
		{
			UnityEngine.Vector2 normalizedMoveDirection = in_moveDirection.normalized;
			// 0.9025 is 0.95 squared, and a zero vector normalizes to zero, so zero or short
			// directions fall back to a random diagonal.
			if(normalizedMoveDirection.sqrMagnitude < 0.9025f) {
				// 長さが0.95未満ならランダムで初期値をセット
				normalizedMoveDirection = UnityEngine.Quaternion.Euler(0.0f, 0.0f, c_pinball_default_angle_array.SimpleRandomItem()) * UnityEngine.Vector2.right;
			}
			float scoreRatio = RuleDefinition.piece.m_pinballParam.CalcScoreRatioByLevel(m_level);
			SpImpactPinball.Begin(transform.position, normalizedMoveDirection, scoreRatio);
			this.EraseImmediate();
		}

		/// スキルゲージを増やします。
		private bool add_skill_gauge(float in_addGaugeAmount, bool in_isCreateTrail)
		{
			// A full gauge or a non-positive amount changes nothing and returns false, so the
			// piece takes the animated erase.
			if(UiSkillGauge.fillAmount >= 1.0f) {
				return false;
			}
			
			if(in_addGaugeAmount <= 0.0f) {
				return false;
			}

			bool isEraseImm = false;
			if(in_isCreateTrail) {
				// Offsets the goal randomly within 0.1 so trails do not all meet at one point; the
				// trail carries the amount in m_addGauge, and if CreateTrail returns null the
				// amount goes to targetFillAmount directly.
				UnityEngine.Vector3 effectOffset	= UnityEngine.Random.insideUnitCircle * 0.1f;
				UnityEngine.Vector3 effectGoal		= UiSkillGauge.Instance.m_efcGoalTransform.position + effectOffset;
				UnityEngine.GameObject trailChild	= PuzzleContainer.CreateTrail(PuzzleContainer.ePrefab.EfcSkillTrail, this.transform.position, effectGoal);
				if(trailChild != null) {
					trailChild.GetComponent<ChargingPiece>().Initialize(this);
					trailChild.GetComponent<EfcMoveSkillTrail>().m_addGauge = in_addGaugeAmount;
					isEraseImm = true;
				}
			}
			
			if(isEraseImm == false) {
				// エフェクトを生成しない場合は演出無し
				UiSkillGauge.targetFillAmount += in_addGaugeAmount;
			}
			
			return isEraseImm;
		}
		/// フィーバーゲージを増やします。
		private bool add_fever_gauge(float in_addGaugeAmount, bool in_isCreateTrail)
		{
			// Mirrors add_skill_gauge for the fever gauge, with no gain during fever and a 0.01
			// goal offset.
			if(PuzzleFever.isFever) {
				return false;
			}
			
			if(in_addGaugeAmount <= 0.0f) {
				return false;
			}

			bool isEraseImm = false;
			if(in_isCreateTrail) {
				UnityEngine.Vector3 trailOffset		= UnityEngine.Random.insideUnitCircle * 0.01f;
				UnityEngine.Vector3 trailGoal		= UiFeverGauge.trailTarget.position + trailOffset;
				UnityEngine.GameObject trailChild	= PuzzleContainer.CreateTrail(PuzzleContainer.ePrefab.EfcFeverTrail, this.transform.position, trailGoal);
				if(trailChild != null) {
					trailChild.GetComponent<ChargingPiece>().Initialize(this);
					trailChild.GetComponent<EfcMoveFeverTrail>().m_addGauge = in_addGaugeAmount;
					isEraseImm = true;
				}
			}
			if(isEraseImm == false) {
				// エフェクトを生成しない場合は演出無し
				UiFeverGauge.targetFillAmount += in_addGaugeAmount;
			}
			
			return isEraseImm;
		}

		/// ウィジェットを回転させる
		private System.Collections.IEnumerator routine_rotate_by_fever(float in_restTime)
		{
			float span					= RuleDefinition.fever.m_pieceRotateSpan;
			float timer					= in_restTime;

			// rotateOffset counts quarter turns, converted here to radians.
			float rotate_start_offset = 90.0f * UnityEngine.Mathf.Deg2Rad * PuzzleFever.rotateOffset;
			while(timer > 0.0f) {
				timer				= UnityEngine.Mathf.Max(timer - Util.deltaTime, 0.0f);
				// The ratio rises toward 1 as the timer runs out, and the rotation is 360 ×
				// sin(ratio·π/2 + offset). Example: offset 0 and in_restTime equal to span give
				// about 255 degrees halfway and 360 at the end; a shorter in_restTime starts
				// partway through.
				float ratio			= 1.0f - timer / span;
				float rot_ratio		= UnityEngine.Mathf.Sin(ratio * 0.5f * UnityEngine.Mathf.PI + rotate_start_offset);
				m_shakeRoot.localRotation	= UnityEngine.Quaternion.Euler(0.0f, 0.0f, 360.0f * rot_ratio);
				yield return null;
			};
		}

		/// 左右にシェイクさせる
		private System.Collections.IEnumerator routine_shake_by_miss()
		{
			RuleDefinition.piece_t.shake_by_miss_param_t miss_shake_param = RuleDefinition.Instance.m_piece.m_shakeByMissParam;
			float span							= miss_shake_param.m_span;
			float cycle_magnification			= miss_shake_param.m_cycleMagnification;
			float max_offset					= miss_shake_param.m_maxOffset;
			float timer							= span;
			while(timer > 0.0f) {
				timer							= UnityEngine.Mathf.Max(timer - Util.deltaTime, 0.0f);
				float ratio						= timer / span;
				float inv_ratio					= 1.0f - ratio;
				// The sine swing is scaled by a falling ratio, so the amplitude decays linearly to
				// zero and the piece ends centred; cycle_magnification 3 gives three full swings.
				float offset					= UnityEngine.Mathf.Sin(2 * UnityEngine.Mathf.PI * inv_ratio * cycle_magnification) * ratio * max_offset;
				m_shakeRoot.localPosition		= new UnityEngine.Vector3(offset, 0.0f, 0.0f);
				yield return null;
			};
		}

		private void rotate_by_fever_reset()
		{
			// Clears only the rotation; the shake position is handled by shake_by_miss_reset.
			if(m_coroutineRotateByFever != null) {
				StopCoroutine(m_coroutineRotateByFever);
				m_coroutineRotateByFever = null;
			}
			m_shakeRoot.localRotation = UnityEngine.Quaternion.identity;
		}
		private void shake_by_miss_reset()
		{
			if(m_coroutineShakeByMiss != null) {
				StopCoroutine(m_coroutineShakeByMiss);
				m_coroutineShakeByMiss = null;
			}
			m_shakeRoot.localPosition = UnityEngine.Vector3.zero;
		}

		private static UnityEngine.GameObject get_efc_prefab(PuzzleContainer.ePrefab in_eEfcErasePrefab)
		{
			// Negative enum values map to a null prefab, which sends EraseOnSuccess down the
			// no-effect, mismatch-animation path.
			return ((int)in_eEfcErasePrefab >= 0) ? PuzzleContainer.GetPrefab(in_eEfcErasePrefab) : null;
		}
	}
}
