// The start of the game outside Unity: does what Unity's scene 0 and its player loop do, and no more.
// It starts the game server stand-in on loopback, builds the root object that scene 0 holds, with the persistent
// managers, and runs frames until the boot reaches the home (or a frame limit).
using System;
using System.IO;
using UnityEngine;

public static class Program
{
	// The components that scene 0's root object carries, in the order Unity would wake them.
	public static readonly string[] RootComponents = {
		"Framework.SceneManager", "Framework.StaticManager", "Telrorex.UiManager", "Framework.NetworkContext",
		"Telrorex.SoundManager", "Telrorex.BgmManager", "Telrorex.SeManager",
		"Framework.PoolManager", "Framework.LocalizationManager", "Telrorex.PorthosComm", "Telrorex.LoginManager",
		"Telrorex.AssetBundleManagerPorthos", "Framework.AssetBundleData", "Framework.AssetBundleDownload", "Framework.AssetBundleLoad",
		"Framework.AssetBundleBackgroundDL", "Telrorex.CommonContainer", "Framework.PauseManager",
		"Framework.ConnectManager", "Telrorex.MasterDataManagerLilith", "Telrorex.NoahPartyManager", "Telrorex.HomeStatics",
		"Telrorex.PuzzleStatics", "Telrorex.RoomStatics", "Telrorex.RuleManager", "Telrorex.ShopManager", "AtomManagerPorthos",
		"Telrorex.Network.InAppPurchaseControlPorthos", "Framework.WebTextureLoader",
	};

	static int Main(string[] args)
	{
		// Frame limit per phase, 3600 with no argument; a non-numeric argument throws before the
		// server starts.
		int frames = args.Length > 0 ? int.Parse(args[0]) : 3600;
		// Started before the try, so the finally stops it even when Boot throws; the port comes
		// from the game's own baseURL setting.
		var server = StartServer(Path.Combine(Engine.ProjectRoot, "stubs/GameServer/data"), SettingsPort());
		// Set before Boot so any manager reading it while waking sees this temporary folder.
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "telrorex-host");
		try
		{
			Boot();
			// The player taps the title's start button once the title is up, then the boot runs on to the home.
			bool home = Engine.Run(TapTitle, frames) && Engine.Run(ReachedHome, frames);
			Debug.Log(home ? "host: the boot reached the home" : "host: the boot stopped before the home after " + frames + " frames");
			return home ? 0 : 1;
		}
		finally { server.Stop(); }
	}

	// The port of the game's settings file (Assets/Resources/ScriptableObjects/NetworkContextObject, baseURL).
	public static int SettingsPort()
	{
		var settings = File.ReadAllText(Path.Combine(Engine.ProjectRoot, "Assets/Resources/ScriptableObjects/NetworkContextObject.json"));
		return new Uri(System.Text.RegularExpressions.Regex.Match(settings, "\"baseURL\"\\s*:\\s*\"([^\"]+)\"").Groups[1].Value).Port;
	}

	public static GameServer.GameServerStandIn StartServer(string data, int port)
	{
		var server = new GameServer.GameServerStandIn(data, port);
		server.Start();
		return server;
	}

	// The home: HomeManager's home window (PorthosHome) is open.
	public static bool ReachedHome() { return Telrorex.PorthosHome.Instance != null && Telrorex.PorthosHome.Instance.Opened; }

	// Taps the title's start button (UICamera's click) once it is up and enabled; false until then.
	public static bool TapTitle()
	{
		var start = UnityEngine.Object.FindObjectOfType<Telrorex.UiHomeStartButton>();
		var button = start != null ? start.GetComponentInChildren<UIButton>() : null;
		if (button == null || !button.isEnabled) return false;
		// Returns true once the click is sent, which ends the first Run phase.
		UICamera.Notify(button.gameObject, "OnClick", null);
		return true;
	}

	// Scene 0: one root object with the persistent managers, serialized fields as the scene sets them.
	public static GameObject Boot()
	{
		var go = new GameObject("Root");
		// Root stays inactive while components are added and fields set, so no Awake runs on a
		// half-filled manager; the SetActive(true) at the end wakes them all in RootComponents
		// order.
		go.SetActive(false);
		var ui = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefabs/System/UIRoot"), go.transform);
		ui.name = "UI Root";
		foreach (var name in RootComponents)
		{
			// Only types in Framework.SceneManager's assembly are found; a missing one is logged
			// and skipped, and later components are still added.
			var type = typeof(Framework.SceneManager).Assembly.GetType(name);
			if (type == null) { Debug.LogWarning("host: " + name + " is not in the build"); continue; }
			// PoolManager gets its own top-level object, which is active, so it wakes as soon as
			// it is added, ahead of every Root component, and its pooled children stay off Root.
			var c = (name == "Framework.PoolManager" ? new GameObject("PoolManager") : go).AddComponent(type); // its children are the pooled objects
			if (c is Framework.SceneManager)
			{
				Set(c, "m_BootScene", new Framework.SceneManager.Scene("logo", Framework.SceneManager.Type.Object, false));
				var additive = new GameObject("AdditiveScene");
				additive.transform.parent = go.transform;
				Set(c, "m_AdditiveSceneObject", additive);
			}
			if (c is Framework.UiManager)
			{
				Set(c, "_uiRoot", ui.GetComponent<UIRoot>());
				// One panel per ePanel name, in enum order; each name must be a direct child of
				// the UI Root, since Find returns null otherwise and GetComponent then throws.
				Set(c, "panels", Array.ConvertAll(Enum.GetNames(typeof(Framework.UiManager.ePanel)), p => ui.transform.Find(p).GetComponent<UIPanel>()));
				Set(c, "_prefab_fade", Resources.Load<GameObject>("Prefabs/System/Fade"));
				Set(c, "_prefab_untouchableWall", Resources.Load<GameObject>("Prefabs/System/UntouchableWall"));
				Set(c, "_prefab_loadingIndicator", Resources.Load<GameObject>("Prefabs/System/LoadingIndicator"));
			}
			if (c is Telrorex.CommonContainer cc)
			{
				// These arrays follow their enum's name order, one entry per name.
				cc.m_titlePrefabFileArray = Array.ConvertAll(Enum.GetNames(typeof(Telrorex.CommonContainer.eTitlePrefab)), n => "Assets/Resources/Prefabs/Title/" + n + ".prefab");
				cc.m_prefabArray = new[] { Resources.Load<GameObject>("Prefabs/System/ProgressBar"), Resources.Load<GameObject>("Prefabs/System/LoginStatus"), Resources.Load<GameObject>("Prefabs/UI/Event/TravelEventStageCell") };
				cc.m_atlasFileArray = Array.ConvertAll(Enum.GetNames(typeof(Telrorex.CommonContainer.eAtlasFile)), n => new Telrorex.CommonContainer.AtlasFile { m_prefab = Resources.Load<GameObject>("Prefabs/Atlas/" + n) });
				// The "None" slot stays null; every other slot gets the same WindowBase prefab.
				cc.m_windowBasePrefabArray = Array.ConvertAll(Enum.GetNames(typeof(Telrorex.Home.eWindowBasePrefab)), n => n == "None" ? null : Resources.Load<GameObject>("Prefabs/System/WindowBase"));
				cc.m_awardIconTextureRoot = "Assets/Resources/Textures/Award";
				// {0:d3} pads to three digits: 7 gives Chara007.prefab.
				cc.m_characterPrefabFormat = "Assets/Resources/Prefabs/Character/Chara{0:d3}.prefab";
				cc.m_skillDefinitionFormat = "Assets/Resources/ScriptableObjects/Puzzle/Skill/SkillDef_{0:d3}.asset";
				cc.m_stageDefinitionRoot = "Assets/Resources/ScriptableObjects/Puzzle/Stage";
				// Event, poster and room files come from asset bundles: {0} root, {1} event identifier, {2} index.
				cc.m_event = new Telrorex.CommonContainer.event_t();
				var travel = cc.m_event.m_travel;
				travel.m_resourceRoot = "Assets/AssetBundleRes/Event/Travel";
				travel.m_btnDecoFormat = "{0}/{1}/BtnDeco.prefab";
				travel.m_mapFileFormat = "{0}/{1}/Map{2:d2}.prefab";
				travel.m_areaClearCellFile = "{0}/{1}/AreaClearCell.prefab";
				travel.m_allClearCellFile = "{0}/{1}/AllClearCell.prefab";
				travel.m_stageCastIconFile = "{0}/{1}/StageCastIcon.prefab";
				var coll = cc.m_event.m_collection;
				coll.m_resourceRoot = "Assets/AssetBundleRes/Event/Collection";
				coll.m_subDirectoryArray = new[] { "{0}/{1}/" };
				coll.m_collectionBtnDecoFormat = "{0}/{1}/BtnDeco.prefab";
				coll.m_boxFormat = "{0}/{1}/Box{2:d2}.prefab";
				coll.m_boxPrizeFormat = "{0}/{1}/BoxPrize.prefab";
				coll.m_boxObjFrameFormat = "{0}/{1}/BoxObjFrame.prefab";
				coll.m_objFormat = "{0}/{1}/Obj{2:d2}.prefab";
				coll.m_completeBannerFormat = "{0}/{1}/CompleteBanner.prefab";
				cc.m_mission = new Telrorex.CommonContainer.mission_t();
				cc.m_mission.m_poster.m_coverRoot = "Assets/AssetBundleRes/Poster/Cover";
				cc.m_mission.m_poster.m_pictureRoot = "Assets/AssetBundleRes/Poster/Picture";
				cc.m_mission.m_poster.m_coverNameFormat = "Cover{0:d2}.prefab";
				cc.m_mission.m_poster.m_pictureNameFormat = "Picture{0:d2}.png";
				cc.m_room = new Telrorex.CommonContainer.room_t { m_itemFileFormat = "Assets/AssetBundleRes/Room/Item/{0:d5}.prefab" };
			}
			if (c is Telrorex.RoomStatics) Set(c, "m_roomDefinitionFile", "Assets/Resources/ScriptableObjects/Room/RoomDefinition.asset");
			if (c is Telrorex.ShopManager) Set(c, "m_ShopMoneyPrefab", Resources.Load<GameObject>("Prefabs/UI/Shop/HomeShopMoney"));
			if (c is Telrorex.NoahPartyManager party) party.m_introductionPrefab = Resources.Load<GameObject>("Prefabs/UI/Dialog/DialogPartyIntroduction");
			if (c is Telrorex.RuleManager rule)
			{
				rule.m_ruleDefinitionFile = "Assets/Resources/ScriptableObjects/Puzzle/RuleDefinition.asset";
				rule.m_gameTime = 60f;
				rule.m_useItemArray = new Telrorex.Network.GameDef.ePUZZLE_ITEM[0];
			}
		}
		// NoahInitializer sits on its own object: it adds the Noah components to "Noah" and destroys itself.
		var noahGo = new GameObject("NoahInitializer");
		noahGo.transform.parent = go.transform;
		var noah = noahGo.AddComponent<NoahInitializer>();
		noah.classNameHandler = "SysNoahHandler";
		noah.classNameFacade = "SysNoahFacadePorthos";
		noah.classNameInitSequence = "NoahInitSequence";
		go.SetActive(true);
		return go;
	}

	static void Set(object target, string field, object value)
	{
		// Walks from the runtime type up through its bases with DeclaredOnly, because GetField on
		// a derived type does not return a base class's private fields; the most-derived match
		// wins. A renamed field throws MissingFieldException here instead of staying at its
		// default.
		for (var t = target.GetType(); t != null; t = t.BaseType)
		{
			var f = t.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.DeclaredOnly);
			if (f != null) { f.SetValue(target, value); return; }
		}
		throw new MissingFieldException(target.GetType().Name, field);
	}
}
