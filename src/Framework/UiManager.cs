/*
 * Keeps one render-depth range per NGUI panel, instantiates UI prefabs under those panels, and
 * tags every instance so that groups can be released together. Windows go on a per-panel stack.
 * Dialogs go into a flat list and take fixed depth slots counted down from the panel's maximum.
 * Push, Pop and Clear run at once inside commandReq. Open, Close, Change and AllClose are queued
 * and drained one at a time by the step machine _seqMode, which Update advances each frame
 * starting from seq_main. Stacked windows and dialogs attach an untouchable wall that blocks input
 * to whatever lies beneath them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Framework.Extension;
using Framework.Generic;
using UnityEngine;

namespace Framework
{
	public class UiManager : SingletonBase<UiManager>
	{
		/// <summary>
		/// commandReq runs Push, Pop and Clear immediately; every other kind is enqueued, and
		/// seq_main acts on the queue head when it is Close, Open, Change or AllClose.
		/// </summary>
		public enum eCommand
		{
			Invalid,
			Push,
			Pop,
			Open,
			Close,
			Change,
			Clear,
			AllClose,
		}

		/// <summary>
		/// Declaration order is the index into panels, _uiStacks and m_panelParams, not the visual
		/// order; accuratePanelOrders gives the back-to-front order.
		/// </summary>
		public enum ePanel
		{
			Back,
			Middle,
			Front,
			MiddleLow,
			MiddleHigh,
		}

		/// <summary>
		/// A queued request. target and targets share one list, so setting either one replaces
		/// every previous target.
		/// </summary>
		public class Command
		{
			private eCommand _eKind;
			private MonoBehaviour _Requester;
			private GameObject _Object;
			private List<ui_data_t> _Targets = new List<ui_data_t>();
			private CommandOption _Option;
			private ePanel _ePanel = ePanel.Middle;

			public eCommand kind
			{
				get { return _eKind; }
				set { _eKind = value; }
			}

			public MonoBehaviour requester
			{
				get { return _Requester; }
				set { _Requester = value; }
			}

			public GameObject obj
			{
				get { return _Object; }
				set { _Object = value; }
			}

			public ui_data_t target
			{
				// Returns the first entry, or null when the list is empty.
				get { return 0 < _Targets.Count ? _Targets[0] : null; }
				set
				{
					_Targets.Clear();
					_Targets.Add(value);
				}
			}

			public ui_data_t[] targets
			{
				// Returns a copy, so changing the returned array leaves the command's list
				// untouched.
				get { return _Targets.ToArray(); }
				set
				{
					_Targets.Clear();
					_Targets.AddRange(value);
				}
			}

			public CommandOption option
			{
				get { return _Option; }
				set { _Option = value; }
			}

			public ePanel panel
			{
				get { return _ePanel; }
				set { _ePanel = value; }
			}

			/// <summary>
			/// True when at least one entry is non-null.
			/// </summary>
			public bool HasTarget()
			{
				return (_Targets.Find(a => a != null) != null ? true : false);
			}


			/// <summary>
			/// Compares by reference against the stored entries.
			/// </summary>
			public bool IsTarget(ui_data_t ui_data)
			{
				return _Targets.Find(a => a == ui_data) != null ? true : false;
			}

			public bool IsTarget(GameObject ui_obj)
			{
				// Matches only the root object of each entry, not its children.
				return _Targets.Find(a => a.uiObj == ui_obj) != null ? true : false;
			}
		}

		/// <summary>
		/// One entry in a panel stack. depth is the slot value that push_ui_core adds, plus one, to
		/// every child UIPanel, and that pop_ui_core subtracts again.
		/// </summary>
		public class ui_data_t
		{
			public enum eState
			{
				Normal,
			}

			public eState state;
			public GameObject uiObj;
			public UiBehaviour uiBehaviour;
			public UiOption uiOption;
			public int depth;
			public ePanel panel;
			/// <summary>
			/// Set by hide_data_t.add and cleared by remove_all.
			/// </summary>
			public bool disabled;
		}

		/// <summary>
		/// Records what hide() changed so show() can undo it: the entries marked disabled, each
		/// UIRect's alpha before it was zeroed, and each animator it switched off.
		/// </summary>
		private class hide_data_t
		{
			public class rect_data_t
			{
				public UIRect rect;
				public float org_alpha;
			}

			public class animator_data_t
			{
				public Animator animator;
			}

			public List<ui_data_t> uiDataList = new List<ui_data_t>();
			public List<rect_data_t> rectDataList = new List<rect_data_t>();
			public List<animator_data_t> animatorDataList = new List<animator_data_t>();

			public void add(ui_data_t in_ui_data)
			{
				// The Contains guard stops a second hide from recording the already-zeroed alpha
				// as the original and losing the real value.
				if (!uiDataList.Contains(in_ui_data))
				{
					in_ui_data.disabled = true;
					uiDataList.Add(in_ui_data);

					var rectList = in_ui_data.uiObj.GetComponentsInChildren<UIRect>();
					foreach (var rect in rectList)
					{
						rectDataList.Add(new rect_data_t { rect = rect, org_alpha = rect.alpha });
						rect.alpha = 0.0f;
					}

					var animatorList = in_ui_data.uiObj.GetComponentsInChildren<Animator>();
					foreach (var animator in animatorList)
					{
						// Only animators that were enabled are recorded, so remove_all never turns
						// on an animator that was already off.
						if (animator.enabled)
						{
							animatorDataList.Add(new animator_data_t { animator = animator });
							animator.enabled = false;
						}
					}
				}
			}

			public void remove_all()
			{
				foreach (var data in uiDataList)
				{
					data.disabled = false;
				}
				foreach (var data in rectDataList)
				{
					// Children may have been destroyed between hide and show, so the rect and
					// animator references are null-checked before they are restored.
					if (data.rect != null)
					{
						data.rect.alpha = data.org_alpha;
					}
				}
				foreach (var data in animatorDataList)
				{
					if (data.animator != null)
					{
						data.animator.enabled = true;
					}
				}

				uiDataList.Clear();
				rectDataList.Clear();
				animatorDataList.Clear();
			}
		}

		/// <summary>
		/// Bookkeeping for a non-stacked dialog. depth is the slot computed in createDialog and
		/// added, plus one, to the dialog's UIPanels.
		/// </summary>
		public class dialog_data_t
		{
			public ePanel panel;
			public GameObject dialogObj;
			public UiDialog uiDialog;
			public UiOption uiOption;
			public int depth;
		}

		/// <summary>
		/// Depth window for one panel, filled in by OnSingletonAwake.
		/// </summary>
		private class panel_param_t
		{
			public int min_depth;
			public int max_depth;
		}

		/// <summary>
		/// panel defaults to Middle. A null or empty tag makes push_ui fall back to TAG_DEFAULT.
		/// </summary>
		public class CommandOption
		{
			private string _tag;
			private ePanel _panel = ePanel.Middle;
			public UiRuntimeOption uiRuntimeOption { get; set; }

			public ePanel panel
			{
				get { return _panel; }
				set { _panel = value; }
			}

			public string tag
			{
				get { return _tag; }
				set { _tag = value; }
			}
		}

		/// <summary>
		/// Indexed by ePanel. An empty slot gets no stack, and getPanel falls back to the UIRoot's
		/// own UIPanel for it.
		/// </summary>
		[SerializeField, ArrayEnumLabel(typeof(ePanel))]
		private UIPanel[] panels = new UIPanel[Enum.GetNames(typeof(ePanel)).Length];
		[SerializeField]
		private UIRoot _uiRoot;
		[SerializeField]
		private GameObject _prefab_fade;
		[SerializeField]
		private GameObject _prefab_untouchableWall;
		[SerializeField]
		private GameObject _prefab_loadingIndicator;
		/// <summary>
		/// Maps each instantiated object to its tag so release(tag) can find every object in a
		/// group.
		/// </summary>
		protected Dictionary<GameObject, string> m_gameObjDict = new Dictionary<GameObject, string>();
		/// <summary>
		/// Step machine that sequences queued commands. Each seq_ method either waits in place or
		/// hands over to the next step.
		/// </summary>
		private TinyMode _seqMode = new TinyMode();
		/// <summary>
		/// Only panels assigned in panels get a stack; the other slots stay null, and every reader
		/// skips them.
		/// </summary>
		private RemovableStack<ui_data_t>[] _uiStacks = new RemovableStack<ui_data_t>[Enum.GetNames(typeof(ePanel)).Length];
		private hide_data_t _hideData = new hide_data_t();
		private panel_param_t[] m_panelParams;
		private UiUntouchableWall _untouchableWall;
		private Queue<Command> _commandQueue = new Queue<Command>();
		/// <summary>
		/// The queue head currently being run; commandEnd clears it and dequeues that head.
		/// </summary>
		private Command _activeCommand;
		private bool _commandReqLocked;
		private List<dialog_data_t> _dialog_instances = new List<dialog_data_t>();
		private readonly float CHANGE_FADE_SEC_TIME = 0.5f;
		/// <summary>
		/// Together with DEPTH_INTERVAL, this reserves the top slots of each panel's range for
		/// dialogs (see createDialog).
		/// </summary>
		private readonly int MAX_DIALOG_NUM_PER_PANEL = 3;
		private readonly int DEPTH_INTERVAL = 100;

		/// <summary>
		/// Back-to-front order. Callers reverse a copy of it to scan the front-most panel first.
		/// </summary>
		public static readonly System.Collections.ObjectModel.ReadOnlyCollection<ePanel> accuratePanelOrders = Array.AsReadOnly(
			new[]
			{
				ePanel.Back,
				ePanel.MiddleLow,
				ePanel.Middle,
				ePanel.MiddleHigh,
				ePanel.Front,
			});
		public static string TAG_RESIDENT { get { return "RESIDENT"; } }
		/// <summary>
		/// The current scene name, so release with that name removes everything instantiated
		/// without an explicit tag during the scene.
		/// </summary>
		public static string TAG_DEFAULT { get { return SceneManager.CurrentScene.name; } }

		/// <summary>
		/// True while any command is queued, including the one being run, because commandEnd
		/// dequeues only when that command finishes.
		/// </summary>
		public static bool IsExecutingCommand { get { var self = UiManager.Instance; return self != null ? self.isExecutingCommand : false; } }

		public static UiUntouchableWall UntouchableWall { get { var self = UiManager.Instance; return self != null ? self.untouchableWall : null; } }

		public static void Release(string in_tag)
		{
			var instance = UiManager.Instance;
			if (instance != null)
			{
				instance.release(in_tag);
			}
		}

		/// <summary>
		/// Refuses any object managed by a stack or by the dialog list. The stack lookup also
		/// checks children, so a child of a stacked window is refused as well; such objects must
		/// leave through commands or Release.
		/// </summary>
		public static void Destroy(GameObject in_gameObject)
		{
			var instance = UiManager.Instance;
			if (instance != null)
			{
				if (instance.find_data(in_gameObject, true) != null ||
					instance.find_dialog_data(in_gameObject) != null)
				{
					return;
				}
				instance.destroy(in_gameObject);
			}
		}

		/// <summary>
		/// Returns a handle only for Push. Every other command, a dropped duplicate, or a missing
		/// manager gives null.
		/// </summary>
		public static UiHandle CommandReq(MonoBehaviour in_requester, eCommand in_command, GameObject in_uiObject = null, CommandOption in_option = null)
		{
			var instance = UiManager.Instance;
			if (instance != null)
			{
				return instance.commandReq(in_requester, in_command, in_uiObject, in_option);
			}

			return null;
		}

		public static UiHandle CommandReq(eCommand in_command, GameObject in_uiObject = null, CommandOption in_option = null)
		{
			return CommandReq(null, in_command, in_uiObject, in_option);
		}

		public static void Show()
		{
			var instance = UiManager.Instance;
			if (instance != null)
			{
				instance.show();
			}
		}

		public static void Hide()
		{
			var instance = UiManager.Instance;
			if (instance != null)
			{
				instance.hide();
			}
		}

		/// <summary>
		/// As a popup window, the dialog is pushed onto the panel stack through a Push command, and
		/// in_tag is not used. Otherwise it joins the dialog list at a reserved depth slot under
		/// the given tag.
		/// </summary>
		public static UiDialogHandle CreateDialog(GameObject in_dialogPrefab, ePanel in_panel = ePanel.Middle, bool in_bAsPopupWindow = false, string in_tag = null, UiRuntimeOption in_runtime_option = null)
		{
			var instance = UiManager.Instance;
			UiDialogHandle handle = null;
			if (instance != null)
			{
				if (in_bAsPopupWindow)
				{
					var option = new CommandOption { uiRuntimeOption = in_runtime_option, panel = in_panel };
					handle = instance.commandReq(eCommand.Push, in_dialogPrefab, option) as UiDialogHandle;
				}
				else
				{
					handle = instance.createDialog(in_dialogPrefab, in_panel, in_tag, in_runtime_option);
				}
			}

			return handle;
		}

		public static UiWindowHandle GetWindowHandle<window_type>() where window_type : UiWindow
		{
			var instance = UiManager.Instance;
			if (instance != null)
			{
				return instance.getWindowHandle<window_type>();
			}
			return null;
		}

		public static UiDialogHandle GetDialogHandle<dialog_type>() where dialog_type : UiDialog
		{
			var instance = UiManager.Instance;
			if (instance != null)
			{
				return instance.getDialogHandle<dialog_type>();
			}
			return null;
		}

		public static UiHandle GetForefrontUI()
		{
			var instance = UiManager.Instance;
			if (instance != null)
			{
				return instance.getForefrontUI();
			}
			return null;
		}

		public static UiWindowHandle GetForefrontWindw(ePanel e_panel)
		{
			var instance = UiManager.Instance;
			if (instance != null)
			{
				return instance.getForefrontWindw(e_panel);
			}
			return null;
		}

		public static UiWindowHandle GetForefrontWindw()
		{
			var instance = UiManager.Instance;
			if (instance != null)
			{
				return instance.getForefrontWindw();
			}
			return null;
		}

		public static UiDialogHandle GetForefrontDialog(ePanel e_panel)
		{
			var instance = UiManager.Instance;
			if (instance != null)
			{
				return instance.getForefrontDialog(e_panel);
			}
			return null;
		}

		public static UiDialogHandle GetForefrontDialog()
		{
			var instance = UiManager.Instance;
			if (instance != null)
			{
				return instance.getForefrontDialog();
			}
			return null;
		}

		public static int CountDialog(ePanel e_id)
		{
			var instance = UiManager.Instance;
			if (instance != null)
			{
				return instance.countDialog(e_id);
			}
			return 0;
		}

		public static int CountInstancesManagerdByStack(ePanel e_id)
		{
			var instance = UiManager.Instance;
			if (instance != null)
			{
				return instance.countInstancesManagerdByStack(e_id);
			}
			return 0;
		}

		/// <summary>
		/// Stacked windows plus dialogs on that one panel.
		/// </summary>
		public static int CountInstances(ePanel e_id)
		{
			var instance = UiManager.Instance;
			if (instance != null)
			{
				return instance.countInstancesManagerdByStack(e_id) + CountDialog(e_id);
			}
			return 0;
		}

		/// <summary>
		/// Returns -1 when the object is neither on a stack (children included) nor a dialog root.
		/// </summary>
		public static int GetManagedDepth(GameObject uiManagedObject)
		{
			var instance = UiManager.Instance;
			if (instance != null)
			{
				return instance.getManagedDepth(uiManagedObject);
			}
			return -1;
		}

		/// <summary>
		/// Shifts the UIPanels under to by the managed depth plus one, the same offset the managed
		/// object received. Nothing happens when the object is unmanaged.
		/// </summary>
		public static void ApplyManagedDepth(GameObject uiManagedObject, GameObject to)
		{
			var instance = UiManager.Instance;
			if (instance != null)
			{
				instance.applyManagedDepth(uiManagedObject, to);
			}
		}

		public static bool IsUILayer(int layer)
		{
			var instance = UiManager.Instance;
			if (instance != null)
			{
				return instance.isUILayer(layer);
			}
			return false;
		}

		public static int GetUILayerMask()
		{
			var instance = UiManager.Instance;
			if (instance != null)
			{
				return instance.getUILayerMask();
			}
			return 0;
		}

		public UIRoot uiRoot
		{
			get { return _uiRoot; }
		}

		private UiUntouchableWall untouchableWall
		{
			get { return _untouchableWall; }
		}

		private bool isExecutingCommand
		{
			get { return _commandQueue.Count == 0 ? false : true; }
		}

		private Command activeCommand
		{
			get
			{
				return _activeCommand;
			}
			set
			{
				_activeCommand = value;
			}
		}

		/// <summary>
		/// The most recently enqueued command. It copies the whole queue to reach the tail.
		/// </summary>
		private Command lastCommand
		{
			get
			{
				return _commandQueue.Count > 0 ? _commandQueue.ToArray()[_commandQueue.Count - 1] : null;
			}
		}

		/// <summary>
		/// Builds the depth windows. Assigned panels are sorted by their depth; each panel's max is
		/// one below the next panel's min. The last panel copies the span of the one before it, or
		/// gets 10000 when it is alone. For example, depths Back 0, Middle 1000 and Front 2000 give
		/// Back 0–999, Middle 1000–1999 and Front 2000–2999. At least one panel must be assigned,
		/// because the last entry of tmp is read.
		/// </summary>
		protected override void OnSingletonAwake()
		{
			var tmp = new List<KeyValuePair<int, panel_param_t>>();

			for (var i = 0; i < panels.Length; i++)
			{
				if (panels[i] != null)
				{
					tmp.Add(new KeyValuePair<int, panel_param_t>(i, new panel_param_t { min_depth = panels[i].depth }));
				}
			}

			tmp.Sort((lhs, rhs) =>
			{
				return lhs.Value.min_depth.CompareTo(rhs.Value.min_depth);
			});

			for (var i = 0; i < tmp.Count - 1; i++)
			{
				tmp[i].Value.max_depth = tmp[i + 1].Value.min_depth - 1;
			}

			var lastPanel = tmp[tmp.Count - 1].Value;

			if (2 <= tmp.Count)
			{
				var secondLastPanel = tmp[tmp.Count - 2].Value;
				lastPanel.max_depth = lastPanel.min_depth + (secondLastPanel.max_depth - secondLastPanel.min_depth);
			}
			else
			{
				lastPanel.max_depth = lastPanel.min_depth + 10000;
			}

			// Sorting back by key lets each entry land at its ePanel index; unassigned panels keep
			// a null entry in m_panelParams.
			tmp.Sort((lhs, rhs) =>
			{
				return lhs.Key.CompareTo(rhs.Key);
			});

			var list = new List<panel_param_t>(new panel_param_t[panels.Length]);
			foreach (var item in tmp)
			{
				list[item.Key] = item.Value;
			}
			m_panelParams = list.ToArray();

			foreach (ePanel panel in Enum.GetValues(typeof(ePanel)))
			{
				var i = (int)panel;
				if (panels[i] != null)
				{
					_uiStacks[i] = new RemovableStack<ui_data_t>();
				}
			}

			// The fade sits 1000 above Front's min depth, and the loading indicator sits one
			// interval above the fade. With Front starting at 2000 they get 3000 and 3100. Without
			// a fade prefab, minDepth stays 0 and the indicator gets just 100.
			var front = ePanel.Front;
			var minDepth = 0;
			if (_prefab_fade != null)
			{
				var fade = Instantiate(_prefab_fade, TAG_RESIDENT, front);
				var depth = minDepth = UiManager.Instance.MinDepth(front) + 1000;
				foreach (var child in fade.GetComponentsInChildren<UIPanel>(true))
				{
					child.depth += depth; ;
				}
			}

			if (_prefab_loadingIndicator != null)
			{
				var loadingIndicator = Instantiate(_prefab_loadingIndicator, TAG_RESIDENT, front);
				var depth = minDepth + DEPTH_INTERVAL;
				foreach (var child in loadingIndicator.GetComponentsInChildren<UIPanel>(true))
				{
					child.depth += depth;
				}
			}

			// Runs unconditionally, so _prefab_untouchableWall must be assigned and must carry
			// UiUntouchableWall.
			GameObject nestedUntouchableWall = Instantiate(_prefab_untouchableWall, TAG_RESIDENT);
			_untouchableWall = nestedUntouchableWall.GetComponent<UiUntouchableWall>();

			onAwake();
		}

		protected override void OnSingletonDestroy()
		{
			onDestory();
		}

		/// <summary>
		/// Starts the machine in its idle step, seq_main.
		/// </summary>
		void Start()
		{
			_seqMode.ReqExec(seq_main);
		}

		/// <summary>
		/// Dialogs flagged KillMe are collected first and deleted afterwards, because deleteDialog
		/// removes entries from _dialog_instances and would break the enumeration. After that the
		/// machine advances one step, then the subclass hook runs.
		/// </summary>
		void Update()
		{
			// ダイアログ削除リクエストにより、キャンセルが入ることに注意
			if (_dialog_instances.Count > 0)
			{
				List<dialog_data_t> removeTargets = new List<dialog_data_t>();
				foreach (var data in _dialog_instances)
				{
					if (data.uiDialog.KillMe)
					{
						removeTargets.Add(data);
					}
				}

				foreach (var data in removeTargets)
				{
					deleteDialog(data);
				}
			}

			_seqMode.Exec(Time.deltaTime);

			onUpdate();
		}

		#region root virtual methods
		protected virtual void onAwake()
		{
		}

		protected virtual void onUpdate()
		{
		}

		protected virtual void onDestory()
		{
		}

		protected virtual void OnRelease(GameObject in_obj)
		{
		}

		protected virtual void layerCheck(GameObject parent, GameObject target)
		{
		}

		/// <summary>
		/// A layer counts as UI only if it is the layer named "NGUI".
		/// </summary>
		protected virtual bool isUILayer(int layer)
		{
			return LayerMask.NameToLayer("NGUI") == layer ? true : false;
		}

		protected virtual int getUILayerMask()
		{
			return LayerMask.GetMask("NGUI");
		}
		#endregion

		#region public functions
		public GameObject Instantiate(string in_filename)
		{
			return Instantiate(in_filename, TAG_DEFAULT);
		}

		public GameObject Instantiate(string in_filename, string in_tag)
		{
			return Instantiate(in_filename, in_tag, ePanel.Middle);
		}

		public GameObject Instantiate(string in_filename, string in_tag, ePanel in_ePanel)
		{
			return Instantiate(in_filename, in_tag, getPanel(in_ePanel).transform);
		}

		/// <summary>
		/// Every instance is registered under its tag with Dictionary.Add; parent, position and
		/// scale are reset so the prefab sits at the panel's origin.
		/// </summary>
		public GameObject Instantiate(string in_filename, string in_tag, Transform in_parent)
		{
			GameObject obj = ResourceLoader.Instantiate(in_filename) as GameObject;
			m_gameObjDict.Add(obj, in_tag);
			obj.transform.parent = in_parent;
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localScale = Vector3.one;
			layerCheck(in_parent.gameObject, obj);
			return obj;
		}

		public GameObject Instantiate(GameObject in_gameObject)
		{
			return this.Instantiate(in_gameObject, TAG_DEFAULT);
		}

		public GameObject Instantiate(GameObject in_gameObject, string in_tag)
		{
			return this.Instantiate(in_gameObject, in_tag, ePanel.Middle);
		}

		public GameObject Instantiate(GameObject in_gameObject, string in_tag, ePanel in_ePanel)
		{
			return this.Instantiate(in_gameObject, in_tag, getPanel(in_ePanel).transform);
		}

		/// <summary>
		/// A null parent falls back to the Middle panel.
		/// </summary>
		public GameObject Instantiate(GameObject in_gameObject, string in_tag, Transform in_parent)
		{
			GameObject obj = GameObject.Instantiate(in_gameObject) as GameObject;
			m_gameObjDict.Add(obj, in_tag);
			Transform parent = (in_parent != null) ? in_parent : getPanel(ePanel.Middle).transform;
			obj.transform.parent = parent;
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localScale = Vector3.one;
			layerCheck(parent.gameObject, obj);
			return obj;
		}

		public GameObject InstantiateByPool(GameObject in_gameObject)
		{
			return this.InstantiateByPool(in_gameObject, TAG_DEFAULT);
		}

		public GameObject InstantiateByPool(GameObject in_gameObject, string in_tag)
		{
			return this.InstantiateByPool(in_gameObject, in_tag, ePanel.Middle);
		}

		public GameObject InstantiateByPool(GameObject in_gameObject, string in_tag, ePanel in_ePanel)
		{
			return this.InstantiateByPool(in_gameObject, in_tag, getPanel(in_ePanel).transform, true);
		}

		/// <summary>
		/// Local position is forced to zero whatever placement the pool applied.
		/// </summary>
		public GameObject InstantiateByPool(GameObject in_gameObject, string in_tag, Transform in_parent, bool in_bChangeLayer = false)
		{
			var go = this.InstantiateByPool(in_gameObject, in_tag, in_parent, Vector3.zero, Quaternion.identity, in_bChangeLayer);

			go.transform.localPosition = Vector3.zero;

			return go;
		}

		/// <summary>
		/// A pooled object may come back already registered. It then keeps the tag it was first
		/// registered with, because only unknown objects are added.
		/// </summary>
		public GameObject InstantiateByPool(GameObject in_gameObject, string in_tag, Transform in_parent, Vector3 in_position, Quaternion in_rotation, bool in_bChangeLayer = false)
		{
			Transform parent = ((in_parent != null) ? in_parent : getPanel(ePanel.Middle).transform);
			GameObject obj = PoolManager.PopInstance(in_gameObject, in_position, in_rotation, parent, PoolManager.ePOOL_TYPE.NGUI);
			if (!(m_gameObjDict.ContainsKey(obj)))
			{
				m_gameObjDict.Add(obj, in_tag);
			}
			obj.transform.localScale = Vector3.one;

			layerCheck(parent.gameObject, obj);
			return obj;
		}

		/// <summary>
		/// Points all four anchors of every active UILabel under the object at the panel's
		/// transform.
		/// </summary>
		public void SetAnchorTarget(GameObject in_obj, ePanel in_panel = ePanel.Middle)
		{
			foreach (UILabel label in in_obj.GetComponentsInChildren<UILabel>())
			{
				label.leftAnchor.target = label.rightAnchor.target = label.bottomAnchor.target = label.topAnchor.target = getPanel(in_panel).transform;
			}
		}

		/// <summary>
		/// Returns the first panel, in declaration order, whose layer equals the object's layer.
		/// Unassigned panels compare against the UIRoot's layer through getPanel. When nothing
		/// matches, the result is Middle with false.
		/// </summary>
		public bool TryGetAutoPanel(GameObject in_go, out ePanel out_panel)
		{
			foreach (ePanel ePanel in Enum.GetValues(typeof(ePanel)))
			{
				if (getPanel(ePanel).gameObject.layer == in_go.layer)
				{
					out_panel = ePanel;
					return true;
				}
			}
			out_panel = ePanel.Middle;
			return false;
		}

		public Transform TryGetAutoPanelTransform(GameObject in_go, Transform in_default)
		{
			ePanel ePanel;
			if (TryGetAutoPanel(in_go, out ePanel))
			{
				return getPanel(ePanel).transform;
			}
			return in_default;
		}

		public UIPanel GetPanel(ePanel in_panel)
		{
			return getPanel(in_panel);
		}

		/// <summary>
		/// Valid only for panels assigned in panels; the other entries of m_panelParams are null.
		/// </summary>
		public int MinDepth(ePanel in_panel)
		{
			return m_panelParams[(int)in_panel].min_depth;
		}

		public int MaxDepth(ePanel in_panel)
		{
			return m_panelParams[(int)in_panel].max_depth;
		}

		/// <summary>
		/// Yields once per frame until the command queue is empty.
		/// </summary>
		public IEnumerator WaitCommandExecuting()
		{
			while (IsExecutingCommand)
				yield return new WaitForEndOfFrame();
		}
		#endregion

		#region private/protected methods
		/// <summary>
		/// Unregisters the object before CallDestroy, so a later release by tag no longer sees it.
		/// </summary>
		private void destroy(GameObject in_gameObject)
		{
			if (m_gameObjDict.ContainsKey(in_gameObject))
				m_gameObjDict.Remove(in_gameObject);
			in_gameObject.CallDestroy();
		}

		/// <summary>
		/// Keys that Unity reports as destroyed (== null) are dropped by rebuilding the dictionary.
		/// Matching objects are gathered first and released afterwards, because releasing one
		/// removes it from m_gameObjDict during the loop.
		/// </summary>
		private void release(string in_tag)
		{
			List<GameObject> removeObjList = new List<GameObject>();

			// タグに一致するオブジェクトを見つける
			List<KeyValuePair<GameObject, string>> validGameObjDic = new List<KeyValuePair<GameObject, string>>();
			foreach (var item in m_gameObjDict)
			{
				if (item.Key == null)
				{
					// 破棄済みのオブジェクトが辞書に残っている場合があるので飛ばす
					continue;
				}
				validGameObjDic.Add(item);

				if (item.Value == in_tag)
					removeObjList.Add(item.Key);
			}

			// 辞書の掃除
			if (m_gameObjDict.Count != validGameObjDic.Count)
			{
				m_gameObjDict.Clear();
				foreach (var item in validGameObjDic)
				{
					m_gameObjDict.Add(item.Key, item.Value);
				}
			}

			// タグに一致するオブジェクト削除
			foreach (var removeObj in removeObjList)
			{
				release(removeObj);
			}
		}

		/// <summary>
		/// If the object is the active command's target, the command is ended and the machine
		/// restarts at seq_main, so it does not keep waiting on an object about to vanish. The
		/// object is then removed as a stack root, as a dialog, or as a plain instance, in that
		/// order.
		/// </summary>
		private void release(GameObject uiObj)
		{
			OnRelease(uiObj);

			// コマンド実行中なら状態を解除してコマンド進行待ちに戻す
			if (activeCommand != null && activeCommand.IsTarget(uiObj))
			{
				commandEnd();
				_seqMode.Req(seq_main);
			}

			if (pop_ui(uiObj))
				return;

			if (deleteDialog(uiObj))
				return;

			destroy(uiObj);
		}

		/// <summary>
		/// Restores every alpha and animator recorded by hide and reveals the wall.
		/// </summary>
		private void show()
		{
			_hideData.remove_all();
			_untouchableWall.Unhide();
		}

		/// <summary>
		/// Affects only stack entries; dialogs stay visible, and entries whose UiOption has
		/// DontHide are skipped.
		/// </summary>
		private void hide()
		{
			_untouchableWall.Hide();
			// スタックに積んでいるもの
			foreach (ePanel panel in Enum.GetValues(typeof(ePanel)))
			{
				var stack = getStack(panel);
				if (stack == null)
					continue;
				foreach (var data in stack)
				{
					if (data.uiOption != null && data.uiOption.DontHide)
						continue;
					_hideData.add(data);
				}
			}
		}

		/// <summary>
		/// The stack lookup includes children; the dialog lookup matches only the dialog root.
		/// </summary>
		private int getManagedDepth(GameObject uiManagedObject)
		{
			var data = find_data(uiManagedObject, true);
			var depth = -1;
			if (data != null)
			{
				depth = data.depth;
			}
			else
			{
				var dialog = find_dialog_data(uiManagedObject);
				if (dialog != null)
				{
					depth = dialog.depth;
				}
			}
			return depth;
		}

		private void applyManagedDepth(GameObject uiManagedObject, GameObject to)
		{
			var d = getManagedDepth(uiManagedObject);
			if (0 <= d)
			{
				foreach (var panel in to.GetComponentsInChildren<UIPanel>(true))
				{
					panel.depth += (d + 1);
				}
			}
		}

		/// <summary>
		/// A request from the same requester that already owns the last queued command is dropped
		/// and null is returned. A double click that queues Close twice therefore runs it only
		/// once. Immediate kinds never enter the queue, so they are never deduplicated against.
		/// </summary>
		protected UiHandle commandReq(MonoBehaviour in_requester, eCommand in_command, GameObject in_uiObject, CommandOption in_option = null)
		{
			_commandReqLocked = true;

			ePanel ePanel = in_option != null ? in_option.panel : ePanel.Middle;

			// リクエスト元（Sender）がいるコマンドなら、連続で同じSenderからコマンド登録されたら無視する
			if (in_requester != null)
			{
				var latestCommand = lastCommand;
				if (latestCommand != null && latestCommand.requester == in_requester)
				{
					return null;
				}
			}

			//ログ
			addExecutedCommand(in_requester, in_command, in_uiObject, in_option);

			// コマンドによって処理を変える
			UiHandle handle = null;
			switch (in_command)
			{
				// 即実行する命令はここで実行
				case eCommand.Push:
					{
						var runtimeOption = in_option != null ? in_option.uiRuntimeOption : null;
						var tag = in_option != null ? in_option.tag : null;
						handle = this.push_ui(in_uiObject, ePanel, runtimeOption, true, tag);
					}
					break;
				// Given an object, that exact root is popped. Otherwise the top of the panel is
				// popped, and the active command ends if that entry was its target.
				case eCommand.Pop:
					if (in_uiObject != null)
					{
						this.pop_ui(in_uiObject);
					}
					else
					{
						this.pop_ui(ePanel);
					}
					break;
				case eCommand.Clear:
					this.clear(ePanel);
					break;
				// それ以外はコマンドキューに
				default:
					_commandQueue.Enqueue(new Command { requester = in_requester, kind = in_command, obj = in_uiObject, option = in_option, panel = ePanel });
					break;
			}

			_commandReqLocked = false;

			return handle;
		}

		protected UiHandle commandReq(eCommand in_command, GameObject in_uiPrefab, CommandOption in_option = null)
		{
			return commandReq(null, in_command, in_uiPrefab, in_option);
		}

		/// <summary>
		/// Scans from e_panel toward the back and messages only the top window of the first
		/// non-empty stack. Receivers must use the method name exactly as spelled here.
		/// </summary>
		private void sendMessageUiDialogOpened(ePanel e_panel)
		{
			var panelSort = new List<ePanel>(accuratePanelOrders);
			panelSort.Reverse();

			var startPanelIndex = panelSort.FindIndex(a => a == e_panel);

			for (int i = startPanelIndex; i < panelSort.Count; i++)
			{
				var ePanel = panelSort[i];
				var uiStack = getStack(ePanel);
				if (uiStack == null)
				{
					continue;
				}

				var data = uiStack.Peek();
				if (data != null)
				{
					data.uiObj.SendMessage("OnUiDialogOpend", SendMessageOptions.DontRequireReceiver);
					break;
				}
			}
		}

		/// <summary>
		/// Same scan as the opened notification, sending OnUiDialogClosed instead.
		/// </summary>
		private void sendMessageUiDialogClosed(ePanel e_panel)
		{
			var panelSort = new List<ePanel>(accuratePanelOrders);
			panelSort.Reverse();

			var startPanelIndex = panelSort.FindIndex(a => a == e_panel);

			for (int i = startPanelIndex; i < panelSort.Count; i++)
			{
				var ePanel = panelSort[i];
				var uiStack = getStack(ePanel);
				if (uiStack == null)
				{
					continue;
				}

				var data = uiStack.Peek();
				if (data != null)
				{
					data.uiObj.SendMessage("OnUiDialogClosed", SendMessageOptions.DontRequireReceiver);
					break;
				}
			}
		}

		private void checkInstance(GameObject obj)
		{
			if (obj.GetComponentsInChildren<UiWindow>().Length > 1)
			{
			}
			if (obj.GetComponentsInChildren<UiDialog>().Length > 1)
			{
			}
		}

		/// <summary>
		/// Counts dialog-list entries on the panel; stacked popups are not included.
		/// </summary>
		private int countDialog(ePanel e_id)
		{
			var required = _dialog_instances.FindAll(a => a.panel == e_id);
			return required.Count;
		}

		private int countInstancesManagerdByStack(ePanel e_id)
		{
			var stack = getStack(e_id);
			return stack != null ? stack.Count : 0;
		}

		/// <summary>
		/// 指定した階層に対し、指定された階層以下に存在するデータの数を返す（指定された階層も含む）
		/// </summary>
		private int countLEqualDataManagerdByStack(ePanel e_id)
		{
			var panelSort = new List<ePanel>(accuratePanelOrders);
			panelSort.Reverse();

			int count = 0;
			var startPanelIndex = panelSort.FindIndex(a => a == e_id);
			for (int i = startPanelIndex; i < panelSort.Count; i++)
			{
				var ePanel = panelSort[i];
				var uiStack = getStack(ePanel);
				if (uiStack == null)
				{
					continue;
				}

				count += uiStack.Count;
			}
			return count;
		}

		/// <summary>
		/// Returns the first stacked window of the requested type, searching the front panel first.
		/// </summary>
		protected UiWindowHandle getWindowHandle<window_type>() where window_type : UiWindow
		{
			var panelSort = new List<ePanel>(accuratePanelOrders);
			panelSort.Reverse();

			for (int i = 0; i < panelSort.Count; i++)
			{
				var ePanel = panelSort[i];
				var uiStack = getStack(ePanel);
				if (uiStack == null)
				{
					continue;
				}

				foreach (var data in uiStack)
				{
					if (data.uiBehaviour == null)
					{
						continue;
					}

					if (data.uiBehaviour is window_type)
					{
						if (data.uiBehaviour.Handle == null)
						{
							create_handle(data.uiBehaviour);
						}

						return data.uiBehaviour.Handle as UiWindowHandle;
					}
				}
			}

			return null;
		}

		protected UiDialogHandle getDialogHandle<dialog_type>() where dialog_type : UiDialog
		{
			var panelSort = new List<ePanel>(accuratePanelOrders);
			panelSort.Reverse();

			for (int i = 0; i < panelSort.Count; i++)
			{
				var panel = panelSort[i];
				// Within a panel, dialogs are checked in the order they were added.
				var required = _dialog_instances.FindAll(a => a.panel == panel);
				foreach (var data in required)
				{
					if (data.uiDialog is dialog_type)
					{
						return data.uiDialog.Handle as UiDialogHandle;
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Looks only at the top entry. A top without a UiBehaviour gives null even when windows
		/// with one lie beneath it.
		/// </summary>
		protected UiWindowHandle getForefrontWindw(ePanel e_panel)
		{
			var stack = getStack(e_panel);
			if (stack != null && 0 < stack.Count)
			{
				var data = stack.Peek();
				if (data.uiBehaviour != null)
				{
					if (data.uiBehaviour.Handle == null)
					{
						create_handle(data.uiBehaviour);
					}
					return data.uiBehaviour.Handle as UiWindowHandle;
				}
			}

			return null;
		}

		protected UiWindowHandle getForefrontWindw()
		{
			var panelSort = new List<ePanel>(accuratePanelOrders);
			panelSort.Reverse();

			foreach (var panel in panelSort)
			{
				var handle = getForefrontWindw(panel);
				if (handle != null)
					return handle;
			}

			return null;
		}

		/// <summary>
		/// The dialog with the highest depth slot is the front-most on that panel.
		/// </summary>
		protected UiDialogHandle getForefrontDialog(ePanel e_panel)
		{
			var required = _dialog_instances.FindAll(a => a.panel == e_panel);
			if (0 < required.Count)
			{
				required.Sort((a, b) =>
				{
					return a.depth - b.depth;
				});

				var data = required[required.Count - 1];

				return data.uiDialog.Handle as UiDialogHandle;
			}

			return null;
		}

		protected UiDialogHandle getForefrontDialog()
		{
			var panelSort = new List<ePanel>(accuratePanelOrders);
			panelSort.Reverse();

			for (int i = 0; i < panelSort.Count; i++)
			{
				var panel = panelSort[i];
				var handle = getForefrontDialog(panel);
				if (handle != null)
					return handle;
			}

			return null;
		}

		/// <summary>
		/// A window wins only when its summed depth is strictly greater; on a tie the dialog is
		/// returned.
		/// </summary>
		protected UiHandle getForefrontUI()
		{
			var winHandle = getForefrontWindw();
			var dialogHandle = getForefrontDialog();

			if (winHandle != null && dialogHandle != null)
			{
				var win = find_data(winHandle.Instance.gameObject);
				var dialog = find_dialog_data(dialogHandle.Instance.gameObject);

				var a = MinDepth(win.panel) + win.depth;
				var b = MinDepth(dialog.panel) + dialog.depth;

				if (a > b)
					return winHandle;

				return dialogHandle;
			}
			else if (winHandle != null)
			{
				return winHandle;
			}
			else if (dialogHandle != null)
			{
				return dialogHandle;
			}

			return null;
		}

		protected RemovableStack<ui_data_t> getStack(ePanel e_id)
		{
			var stack = _uiStacks[(int)e_id];
			return stack;
		}

		protected RemovableStack<ui_data_t> getStackWithCheck(ePanel e_id)
		{
			var stack = getStack(e_id);
			return stack;
		}

		/// <summary>
		/// The bool cast uses Unity's object test, so an unassigned or destroyed panel falls back
		/// to the UIRoot's UIPanel.
		/// </summary>
		protected UIPanel getPanel(ePanel e_id)
		{
			var i = (int)e_id;
			return panels.Length > i && (bool)panels[i] ? panels[i] : uiRoot.GetComponent<UIPanel>();
		}

		/// <summary>
		/// With bCheckChildren, an entry matches when obj is its root or any active descendant,
		/// because GetComponentsInChildren skips inactive objects by default.
		/// </summary>
		protected ui_data_t find_data(GameObject obj, bool bCheckChildren = true)
		{
			foreach (ePanel ePanel in Enum.GetValues(typeof(ePanel)))
			{
				var uiStack = getStack(ePanel);
				if (uiStack == null)
					continue;

				foreach (var data in uiStack)
				{
					var uiObj = data.uiObj;
					if (!bCheckChildren)
					{
						if (uiObj == obj)
						{
							return data;
						}
					}
					else
					{
						foreach (Transform child in uiObj.GetComponentsInChildren<Transform>())
						{
							if (child.gameObject == obj)
							{
								return data;
							}
						}
					}
				}
			}
			return null;
		}
		#endregion

		private void commandBegin(Command cmd)
		{
			activeCommand = cmd;
		}

		/// <summary>
		/// Dequeue removes the queue head, which is the active command because commandBegin is
		/// always called with Peek's result.
		/// </summary>
		private void commandEnd()
		{
			activeCommand = null;
			_commandQueue.Dequeue();
		}

		/// <summary>
		/// The most specific handle type is tried first; anything else gets a plain UiHandle.
		/// </summary>
		private UiHandle create_handle(UiBehaviour behaviour)
		{
			var dialog = behaviour as UiDialog;
			if (dialog != null)
				return new UiDialogHandle(dialog);

			var window = behaviour as UiWindow;
			if (window != null)
				return new UiWindowHandle(window);

			return new UiHandle(behaviour);
		}

		/// <summary>
		/// Each pop_ui_core removes the top entry, so the loop ends once the stack is empty.
		/// Resident entries are cleared too, and the active command is not touched.
		/// </summary>
		private void clear(ePanel panel)
		{
			var stack = getStackWithCheck(panel);
			while (0 < stack.Count)
			{
				pop_ui_core(stack.Peek());
			}
		}

		/// <summary>
		/// Unpacks the command's option and forwards to the prefab overload with the command's
		/// panel.
		/// </summary>
		private UiHandle push_ui(Command in_cmd, bool bCreateHandle = false)
		{
			var runtimeOption = in_cmd.option != null ? in_cmd.option.uiRuntimeOption : null;
			var tag = in_cmd.option != null ? in_cmd.option.tag : null;
			return push_ui(in_cmd.obj, in_cmd.panel, runtimeOption, bCreateHandle, tag);
		}

		private UiHandle push_ui(GameObject in_uiPrefab, ePanel in_panel, UiRuntimeOption in_runtime_option, bool bCreateHandle = false, string in_tag = null)
		{
			// A null or empty tag falls back to TAG_DEFAULT.
			string tag = !string.IsNullOrEmpty(in_tag) ? in_tag : TAG_DEFAULT;
			GameObject obj = Instantiate(in_uiPrefab, tag, in_panel);
			return push_ui_core(obj, in_panel, in_runtime_option, tag, bCreateHandle);
		}

		/// <summary>
		/// Each new window takes a depth one interval above the current top, or the panel's min
		/// depth when the stack is empty. With Middle starting at 1000, the first window's UIPanels
		/// gain 1001 and the second's gain 1101. The window being covered receives OnUiWindowSleep.
		/// </summary>
		private UiHandle push_ui_core(GameObject in_uiObj, ePanel in_panel, UiRuntimeOption in_runtime_option,
			string tag, bool bCreateHandle = false)
		{
			var stack = getStackWithCheck(in_panel);
			var top = stack.Count == 0 ? null : stack.Peek();

			// render depth counter
			int depth = 0;
			if (top != null)
			{
				depth = top.depth + DEPTH_INTERVAL;
				top.uiObj.SendMessage("OnUiWindowSleep", SendMessageOptions.DontRequireReceiver);
			}
			else
			{
				depth = MinDepth(in_panel);
			}

			//Core
			foreach (var panel in in_uiObj.GetComponentsInChildren<UIPanel>(true))
			{
				panel.depth += (depth + 1);
			}

			var behaviour = in_uiObj.GetComponent<UiBehaviour>();
			if (behaviour != null)
			{
				behaviour.TAG_ON_INSTANTIATED = tag;
				behaviour.PANEL_ON_INSTANTIATED = in_panel;
			}

			var option = in_uiObj.GetComponent<UiOption>();
			if (option != null && in_runtime_option != null)
			{
				option.Overwrite(in_runtime_option);
			}

			stack.Push
			(
				new ui_data_t
				{
					state = ui_data_t.eState.Normal,
					uiObj = in_uiObj,
					uiBehaviour = behaviour,
					uiOption = option,
					depth = depth,
					panel = in_panel,
					disabled = false,
				}
			);

			// Counts entries on this panel and every panel behind it. The wall is skipped only for
			// the first window when nothing is stacked there or behind it.
			var nestedCount = countLEqualDataManagerdByStack(in_panel);
			// Panel上のUiの数が1より大きいとき
			if (1 < nestedCount)
			{
				// UntouchableWall : 任意の Ui の操作無効区間の追加
				var effortOption = option ? option.UntouchableWall : (in_runtime_option != null ? in_runtime_option.UntouchableWall : null);
				var activate = effortOption != null ? !effortOption.Deactivated : true;
				if (activate)
				{
					_untouchableWall.Attach(in_panel, depth, in_uiObj, effortOption);
				}
			}

			// A handle is created only on request, and only when the object has a UiBehaviour.
			return bCreateHandle
				? (behaviour != null
					? create_handle(behaviour)
					: null)
				: null;
		}

		private void pop_ui(ePanel in_panel)
		{
			var stack = getStackWithCheck(in_panel);
			if (0 < stack.Count)
			{
				var removeData = stack.Peek();
				pop_ui_core(removeData);

				if (activeCommand != null && activeCommand.IsTarget(removeData))
				{
					commandEnd();
					_seqMode.Req(seq_main);
				}
			}
		}

		private bool pop_ui(GameObject in_uiObj)
		{
			// Matches roots only, so passing a child of a window pops nothing.
			var findData = find_data(in_uiObj, false);
			if (findData != null)
			{
				pop_ui_core(findData);

				return true;
			}

			return false;
		}

		/// <summary>
		/// Restores the UIPanels' original depths before destruction, detaches the wall and removes
		/// the entry. The window that becomes the new top then receives OnUiWindowWake.
		/// </summary>
		private void pop_ui_core(ui_data_t in_remove_data)
		{
			var stack = getStackWithCheck(in_remove_data.panel);
			// slide to original depth
			foreach (var panel in in_remove_data.uiObj.GetComponentsInChildren<UIPanel>(true))
			{
				panel.depth -= (in_remove_data.depth + 1);
			}
			_untouchableWall.Detach(in_remove_data.panel, in_remove_data.uiObj);

			stack.Remove(in_remove_data);

			var behindData = stack.Peek();
			if (behindData != null)
			{
				behindData.uiObj.SendMessage("OnUiWindowWake", SendMessageOptions.DontRequireReceiver);
			}

			destroy(in_remove_data.uiObj);
		}

		private dialog_data_t find_dialog_data(GameObject obj)
		{
			foreach (var data in _dialog_instances)
			{
				if (data.dialogObj == obj)
				{
					return data;
				}
			}
			return null;
		}

		/// <summary>
		/// The dictionary tag falls back to TAG_DEFAULT, but TAG_ON_INSTANTIATED keeps the raw
		/// in_tag, which may be null.
		/// </summary>
		private UiDialogHandle createDialog(GameObject in_dialogPrefab, ePanel in_panel, string in_tag = null, UiRuntimeOption in_runtime_option = null)
		{
			var obj = UiManager.Instance.Instantiate(in_dialogPrefab, string.IsNullOrEmpty(in_tag) ? TAG_DEFAULT : in_tag, in_panel);
			var dialog = obj.GetComponent<UiDialog>();
			dialog.TAG_ON_INSTANTIATED = in_tag;
			dialog.PANEL_ON_INSTANTIATED = in_panel;

			var requiredDepth = _dialog_instances.FindAll(a => a.panel == in_panel).Count;
			// Slots count down from the panel's max. With a max of 1999 the first dialog gets 1999
			// − 4×100 = 1599, then 1699, 1799 and 1899.
			var depth = UiManager.Instance.MaxDepth(in_panel) - ((MAX_DIALOG_NUM_PER_PANEL - requiredDepth + 1) * DEPTH_INTERVAL);
			foreach (var panel in obj.GetComponentsInChildren<UIPanel>(true))
			{
				panel.depth += (depth + 1);
			}

			var option = obj.GetComponent<UiOption>();
			if (option != null && in_runtime_option != null)
			{
				option.Overwrite(in_runtime_option);
			}

			var data = new dialog_data_t
			{
				panel = in_panel,
				dialogObj = obj,
				uiDialog = dialog,
				depth = depth,
				uiOption = option,
			};
			add_dialog(data);

			// UntouchableWall : 任意の Ui の操作無効区間の追加
			var effortOption = option ? option.UntouchableWall : (in_runtime_option != null ? in_runtime_option.UntouchableWall : null);
			var activate = effortOption != null ? !effortOption.Deactivated : true;
			if (activate)
			{
				UntouchableWall.Attach(data.panel, data.depth, data.dialogObj, effortOption);
			}

			// Title and message start empty so the caller fills them through the returned handle.
			dialog.title = string.Empty;
			dialog.message = string.Empty;

			return new UiDialogHandle(dialog);
		}

		private bool deleteDialog(GameObject in_dialogObj)
		{
			var data = find_dialog_data(in_dialogObj);
			if (data != null)
			{
				return deleteDialog(data);
			}
			return false;
		}

		private bool deleteDialog(dialog_data_t data)
		{
			if (data != null && remove_dialog(data))
			{
				destroy(data.dialogObj);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Opened is sent only when the list goes from empty to one dialog.
		/// </summary>
		private void add_dialog(dialog_data_t data)
		{
			if (_dialog_instances.Count == 0)
			{
				sendMessageUiDialogOpened(data.panel);
			}

			_dialog_instances.Add(data);
		}

		/// <summary>
		/// Closed is sent only when removing this dialog empties the list.
		/// </summary>
		private bool remove_dialog(dialog_data_t data)
		{
			// UntouchableWall : 任意の Ui の操作無効区間の解除
			UntouchableWall.Detach(data.panel, data.dialogObj);

			if (_dialog_instances.Remove(data) && _dialog_instances.Count == 0)
			{
				sendMessageUiDialogClosed(data.panel);
			}
			return true;
		}

		/// <summary>
		/// First pops each panel's top window if it flagged KillMe; only tops are checked. Then, if
		/// a command is queued, the queue head becomes active.
		/// </summary>
		private void seq_main()
		{
			// KillRequestによるもの
			foreach (ePanel ePanel in Enum.GetValues(typeof(ePanel)))
			{
				var stack = getStack(ePanel);
				if (stack == null)
					continue;

				var topData = stack.Peek();
				if (topData != null && topData.uiBehaviour != null)
				{
					if (topData.uiBehaviour.KillMe)
					{
						pop_ui_core(topData);
					}
				}
			}

			var cmd = 0 < _commandQueue.Count ? _commandQueue.Peek() : null;
			// 依頼されたコマンドがあったら
			if (cmd != null)
			{
				commandBegin(cmd);

				var stackPanel = getStackWithCheck(cmd.panel);
				// 実行コマンド
				switch (cmd.kind)
				{
					case eCommand.Close:
						{
							// With an object, the lookup includes children. Without one, the top
							// is taken unless it is Resident, in which case nothing closes and the
							// command ends.
							ui_data_t data = null;
							if (cmd.obj != null)
							{
								data = find_data(cmd.obj);
							}
							else if (0 < stackPanel.Count)
							{
								data = stackPanel.Peek();
								// Closeコマンド発行時データが指定されていない（pop的）場合はCloseさせたくないオブジェクトを飛ばす
								if (data.uiOption != null && data.uiOption.Resident)
								{
									data = null;
								}
							}

							if (data != null)
							{
								activeCommand.target = data;
								_seqMode.Req(seq_close);
							}
							else
							{
								commandEnd();
							}
							break;
						}
					// Open finishes within this step: the window is pushed and the command ends
					// right away.
					case eCommand.Open:
						push_ui(cmd);
						commandEnd();
						break;
					// The current top, which may be null on an empty panel, is recorded before the
					// change sequence starts.
					case eCommand.Change:
						activeCommand.target = stackPanel.Peek();
						_seqMode.Req(seq_change);
						break;
					case eCommand.AllClose:
						{
							var list = new List<ui_data_t>();

							// 飛ばすオブジェクト
							if (0 < stackPanel.Count)
							{
								// Reverse before enumerating and reverse again after, so the list
								// is built in the opposite order and the stack is restored.
								// Resident entries are skipped.
								stackPanel.Reverse();
								foreach (var topData in stackPanel)
								{
									if (topData.uiOption != null && topData.uiOption.Resident)
									{
										continue;
									}
									list.Add(topData);
								}
								stackPanel.Reverse();
							}

							if (0 < list.Count)
							{
								activeCommand.targets = list.ToArray();
								_seqMode.Req(seq_close);
							}
							else
							{
								commandEnd();
							}
							break;
						}
				}
			}
		}

		/// <summary>
		/// If any target is not yet Prepared, closing waits for it first.
		/// </summary>
		private void seq_close()
		{
			bool needPrepareWait = false;
			foreach (var data in activeCommand.targets)
			{
				if (data != null)
				{
					var behaviour = data.uiBehaviour;
					if (behaviour != null && !behaviour.Prepared)
					{
						needPrepareWait = true;
					}
				}
			}

			if (needPrepareWait)
			{
				_seqMode.ReqExec(seq_close_prepare_wait);
			}
			else
			{
				_seqMode.ReqExec(seq_close_request);
			}
		}

		private void seq_close_prepare_wait()
		{
			var gameSleepDone = true;
			foreach (var data in activeCommand.targets)
			{
				if (data != null)
				{
					var behaviour = data.uiBehaviour;
					if (behaviour != null && !behaviour.Prepared)
					{
						gameSleepDone = false;
					}
				}
			}

			// wait prepare done
			if (gameSleepDone)
			{
				_seqMode.ReqExec(seq_close_request);
			}
		}

		/// <summary>
		/// Close is called on every target that has a behaviour. Targets without one need no close
		/// animation, so the machine goes straight to destruction.
		/// </summary>
		private void seq_close_request()
		{
			var anyTargetExist = false;
			foreach (var data in activeCommand.targets)
			{
				if (data != null)
				{
					var behaviour = data.uiBehaviour;
					if (behaviour != null)
					{
						anyTargetExist = true;
						behaviour.Close();
					}
				}
			}

			if (anyTargetExist)
			{
				_seqMode.ReqExec(seq_close_wait);
			}
			else
			{
				_seqMode.ReqExec(seq_destroy_ui);
			}
		}

		/// <summary>
		/// Waits until every target with a behaviour reports Closed.
		/// </summary>
		private void seq_close_wait()
		{
			var gameCloseDone = true;
			foreach (var data in activeCommand.targets)
			{
				if (data != null)
				{
					var behaviour = data.uiBehaviour;
					if (behaviour != null && !behaviour.Closed)
					{
						gameCloseDone = false;
					}
				}
			}

			// wait close done
			if (gameCloseDone)
			{
				_seqMode.ReqExec(seq_destroy_ui);
			}
		}

		/// <summary>
		/// Pops every target, ends the command and returns to the idle step.
		/// </summary>
		private void seq_destroy_ui()
		{
			foreach (var data in activeCommand.targets)
			{
				if (data != null)
				{
					pop_ui_core(data);
				}
			}

			commandEnd();

			_seqMode.ReqExec(seq_main);
		}

		/// <summary>
		/// The fade-out is needed only when the panel has something to replace; otherwise the new
		/// window is pushed directly.
		/// </summary>
		private void seq_change()
		{
			var stackPanel = getStackWithCheck(activeCommand.panel);
			if (0 < stackPanel.Count)
			{
				_seqMode.ReqExec(seq_change_fade_out);
			}
			else
			{
				_seqMode.ReqExec(seq_change_push_ui);
			}
		}

		/// <summary>
		/// Starts the fade-out and asks every window on the panel to close, with the same reverse,
		/// enumerate and reverse as AllClose.
		/// </summary>
		private void seq_change_fade_out()
		{
			var stackPanel = getStackWithCheck(activeCommand.panel);

			Fade.StartOut(CHANGE_FADE_SEC_TIME);

			// close all
			stackPanel.Reverse();
			foreach (var data in stackPanel)
			{
				if (data.uiBehaviour != null)
				{
					data.uiBehaviour.Close();
				}
			}
			stackPanel.Reverse();

			_seqMode.ReqExec(seq_change_fade_out_wait);
		}

		/// <summary>
		/// Once the fade-out is done, the panel is cleared without waiting for the windows to
		/// report Closed.
		/// </summary>
		private void seq_change_fade_out_wait()
		{
			if (Fade.IsDone)
			{
				clear(activeCommand.panel);

				// push ui
				_seqMode.Req(seq_change_push_ui);
			}
		}

		/// <summary>
		/// The pushed window, the new top, becomes the target so the next step can wait on it.
		/// </summary>
		private void seq_change_push_ui()
		{
			var cmd = activeCommand;
			var stackPanel = getStackWithCheck(cmd.panel);
			push_ui(cmd);
			activeCommand.target = stackPanel.Peek();

			// wait prepare done
			_seqMode.ReqExec(seq_change_prepare_wait);
		}

		/// <summary>
		/// Waits for the new window to be Prepared; a window without a behaviour passes
		/// immediately.
		/// </summary>
		private void seq_change_prepare_wait()
		{
			var pushedData = activeCommand.target;

			var gameSleepDone = true;
			if (pushedData.uiBehaviour != null && !pushedData.uiBehaviour.Prepared)
			{
				gameSleepDone = false;
			}

			// wait prepare done
			if (gameSleepDone)
			{
				_seqMode.ReqExec(seq_change_fade_in);
			}
		}

		private void seq_change_fade_in()
		{
			Fade.StartIn(CHANGE_FADE_SEC_TIME);

			_seqMode.ReqExec(seq_change_fade_in_wait);
		}

		/// <summary>
		/// Ends the command only after the fade-in completes, so IsExecutingCommand stays true for
		/// the whole transition.
		/// </summary>
		private void seq_change_fade_in_wait()
		{
			if (Fade.IsDone)
			{
				commandEnd();
				_seqMode.ReqExec(seq_main);
			}
		}

		#region debug

		/// <summary>
		/// Calls to these methods are omitted unless the PRJ_DEBUG symbol is defined.
		/// </summary>
		[Conditional("PRJ_DEBUG")]
		private void addExecutedCommand(MonoBehaviour in_requester, eCommand in_command, GameObject in_uiObject, CommandOption in_option)
		{
		}

		[Conditional("PRJ_DEBUG")]
		private void addExecutedCommand(Command cmd)
		{
		}

		#endregion
	}
}
