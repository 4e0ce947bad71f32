/*
 * Tests drive the framework's UI manager through a started game and check the results through its
 * queries: window counts per panel, the forefront window, managed depths and the untouchable
 * wall's parent and depth. Each test builds on a world the constructor has settled at the home.
 * Windows come from command requests, from a button's command trigger or from the dialog factory,
 * and each test closes what it opened so the home's own stack is left as it was found. Stacked UI
 * on one panel steps up 100 in managed depth, and the wall sits at the depth of the topmost UI.
 */
using System.Linq;
using System.Reflection;
using Framework;
using UnityEngine;
using Xunit;
using Panel = Framework.UiManager.ePanel;
using Cmd = Framework.UiManager.eCommand;

namespace Telrorex.Tests
{
	// Window and dialog stacks per panel, the modal wall, the command queue, fades and the factory's dialogs.
	public class UiFrameworkTests
	{
		static Framework.UiManager Ui { get { return SingletonBase<Framework.UiManager>.Instance; } }
		static GameObject ConfigPrefab { get { return Resources.Load<GameObject>("Prefabs/Home/Config"); } }

		/// <summary>
		/// xUnit builds a new instance for each test, so this setup runs before every test.
		/// </summary>
		public UiFrameworkTests()
		{
			Game.Start();
			// HomeConfig sends the options to the server when it closes.
			Game.Answer("game/OptionSet", "{ \"res_code\": 0, \"client_wait\": 0, \"error_msg\": \"\" }");
			// A settled world: the boot has reached the home, no scene change, fade or command under way.
			Game.RunUntil(() => Program.ReachedHome() || Program.TapTitle(), 6000);
			// The first wait ends as soon as either call returns true; this second wait also needs
			// the scene change, the fade and any command to be finished, so a test never starts
			// mid-transition.
			Game.RunUntil(() => Program.ReachedHome() && SceneManager.IsDone && Fade.IsDone && !Framework.UiManager.IsExecutingCommand, 3600);
		}

		// A button carrying the framework's command trigger, as menu buttons do.
		static GameObject Button(string name, Cmd onClick, GameObject prefab)
		{
			// The trigger's prefab field is private, so reflection sets it; without it the Open
			// command would have no window to open.
			var go = new GameObject(name);
			var trigger = go.AddComponent<UiCommandEventTrigger>();
			trigger[UiCommandEventTrigger.eEventType.OnClick] = onClick;
			typeof(UiCommandEventTrigger).GetField("_prefab", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(trigger, prefab);
			return go;
		}

		/// <summary>
		/// Returns null when the panel has no window, which tests treat as an empty stack below.
		/// </summary>
		static Framework.UiWindow Front(Panel panel) { var h = Framework.UiManager.GetForefrontWindw(panel); return h != null ? h.Instance : null; }

		/// <summary>
		/// Checks the modal wall's three conditions: it is active, it is parented under the panel's
		/// transform, and its depth equals the top UI's managed depth, so it blocks everything
		/// beneath that UI.
		/// </summary>
		static void Wall(Panel panel, GameObject top)
		{
			var wall = Framework.UiManager.UntouchableWall;
			Assert.True(wall.active);
			Assert.Same(Ui.GetPanel(panel).transform, wall.transform.parent);
			Assert.Equal(Framework.UiManager.GetManagedDepth(top), wall.uiPanel.depth);
		}

		[Fact]
		public void MenuButtonOpensItsWindowOnTopAndTheBackButtonClosesIt()
		{
			int before = Framework.UiManager.CountInstances(Panel.Middle);
			var below = Front(Panel.Middle);
			var menu = Button("menu_config", Cmd.Open, ConfigPrefab);
			Assert.False(Framework.UiManager.UntouchableWall.active);		// the home's status bar lays no wall over the home

			menu.SendMessage("OnClick");
			// Waiting for Opened as well means the window has finished opening, not just been
			// created.
			Assert.True(Game.RunUntil(() => Front(Panel.Middle) is HomeConfig && Front(Panel.Middle).Opened));
			var window = Front(Panel.Middle);
			Wall(Panel.Middle, window.gameObject);
			Assert.Equal(before + 1, Framework.UiManager.CountInstances(Panel.Middle));
			// Only checked when something was already on the Middle panel; for example a window
			// below at depth 200 puts the new one at 300.
			if (below != null) Assert.Equal(Framework.UiManager.GetManagedDepth(below.gameObject) + 100, Framework.UiManager.GetManagedDepth(window.gameObject));

			window.transform.Find("return_btn").gameObject.SendMessage("OnClick");
			// Unity's overloaded equality reports a destroyed object as null, so this waits for
			// the window's destruction.
			Assert.True(Game.RunUntil(() => window == null));
			Assert.Equal(before, Framework.UiManager.CountInstances(Panel.Middle));
			Assert.Same(below, Front(Panel.Middle));
			Assert.False(Framework.UiManager.UntouchableWall.active);
			Object.Destroy(menu);
		}

		[Fact]
		public void TheWallGoesUnderTheTopmostUiByPanelOrderNotByPushOrder()
		{
			var a = Framework.UiManager.CommandReq(Cmd.Push, ConfigPrefab, new Framework.UiManager.CommandOption { panel = Panel.MiddleHigh }).Instance;
			var b = Framework.UiManager.CommandReq(Cmd.Push, ConfigPrefab, new Framework.UiManager.CommandOption { panel = Panel.MiddleHigh }).Instance;
			Assert.Equal(Framework.UiManager.GetManagedDepth(a.gameObject) + 100, Framework.UiManager.GetManagedDepth(b.gameObject));
			Wall(Panel.MiddleHigh, b.gameObject);

			// A window on a higher panel stays in front of one pushed later on a lower panel.
			var high = Framework.UiManager.CommandReq(Cmd.Push, ConfigPrefab, new Framework.UiManager.CommandOption { panel = Panel.Front }).Instance;
			// c is pushed after high but on a lower panel, so high must still be the forefront and
			// the wall must stay on Front.
			var c = Framework.UiManager.CommandReq(Cmd.Push, ConfigPrefab, new Framework.UiManager.CommandOption { panel = Panel.MiddleHigh }).Instance;
			Assert.Same(high, Framework.UiManager.GetForefrontWindw().Instance);
			Wall(Panel.Front, high.gameObject);

			// Each pop moves the wall back to the next topmost UI: c, then b.
			Framework.UiManager.CommandReq(Cmd.Pop, high.gameObject);
			Wall(Panel.MiddleHigh, c.gameObject);
			Framework.UiManager.CommandReq(Cmd.Pop, c.gameObject);
			Wall(Panel.MiddleHigh, b.gameObject);
			Framework.UiManager.CommandReq(Cmd.Pop, b.gameObject);
			Framework.UiManager.CommandReq(Cmd.Pop, a.gameObject);
			Assert.True(Game.RunUntil(() => a == null && b == null));
		}

		[Fact]
		public void QueuedCommandsRunInRequestOrderAndARepeatedClickIsIgnored()
		{
			int before = Framework.UiManager.CountInstances(Panel.Middle), configs = Object.FindObjectsOfType<HomeConfig>().Length;
			var menu = Button("menu_config", Cmd.Open, ConfigPrefab);
			// Two clicks, then a Close: if the second click had opened a second config, one
			// HomeConfig would be left over and the count check below would fail.
			menu.SendMessage("OnClick");
			menu.SendMessage("OnClick");
			Framework.UiManager.CommandReq(Cmd.Close);
			Framework.UiManager.CommandReq(Cmd.Open, Resources.Load<GameObject>("Prefabs/UI/Dialog/DialogConfirmation"));
			// The commands are queued rather than run at once, so the manager is still busy right
			// after the requests.
			Assert.True(Framework.UiManager.IsExecutingCommand);

			Assert.True(Game.RunUntil(() => !Framework.UiManager.IsExecutingCommand));
			// The only net gain is the confirmation dialog, since the config was opened and closed
			// again.
			Assert.Equal(before + 1, Framework.UiManager.CountInstances(Panel.Middle));
			Assert.True(Framework.UiManager.GetManagedDepth(Object.FindObjectOfType<Framework.UiDialog>().gameObject) >= Ui.MinDepth(Panel.Middle));
			Assert.Equal(configs, Object.FindObjectsOfType<HomeConfig>().Length);

			Framework.UiManager.CommandReq(Cmd.Close);
			Assert.True(Game.RunUntil(() => Framework.UiManager.CountInstances(Panel.Middle) == before));
			Object.Destroy(menu);
		}

		[Fact]
		public void ChangeFadesOutReplacesThePanelsStackAndFadesIn()
		{
			// Picks the first of these panels that is empty, so the count of one below can only be
			// the changed-in window.
			var panel = new[] { Panel.MiddleLow, Panel.Back, Panel.MiddleHigh }.First(p => Framework.UiManager.CountInstances(p) == 0);
			var old = Framework.UiManager.CommandReq(Cmd.Push, ConfigPrefab, new Framework.UiManager.CommandOption { panel = panel }).Instance;
			Framework.UiManager.CommandReq(Cmd.Change, ConfigPrefab, new Framework.UiManager.CommandOption { panel = panel });
			// Change fades fully out before replacing the stack; the alpha is checked again at 0
			// once the command ends.
			Assert.True(Game.RunUntil(() => Fade.GetAlpha() == 1f));
			Assert.True(Game.RunUntil(() => !Framework.UiManager.IsExecutingCommand));
			Assert.True(old == null);
			Assert.Equal(1, Framework.UiManager.CountInstances(panel));
			Assert.Equal(0f, Fade.GetAlpha());
			// Clears the panel so later tests find it empty.
			Framework.UiManager.CommandReq(Cmd.Clear, null, new Framework.UiManager.CommandOption { panel = panel });
		}

		[Theory]
		[InlineData("right_btn", UiDialogHandle.eResult.Yes)]
		[InlineData("left_btn", UiDialogHandle.eResult.No)]
		public void YesNoDialogAnswersThroughItsHandleAndLeavesWithItsWall(string button, UiDialogHandle.eResult result)
		{
			// A "[D]" prefix makes the text appear as written, minus the prefix, while other
			// strings are looked up through LocalizationManager.
			var handle = UiDialogFactory.OpenYesNo("[D]Title as is", "DIALOG_BACKBUTTON_TITLE", "DIALOG_NO", "DIALOG_YES", Panel.MiddleHigh);
			var dialog = (Dialog2Buttons)handle.Instance;
			Assert.Equal("Title as is", dialog.title);
			Assert.Equal(LocalizationManager.Get("DIALOG_BACKBUTTON_TITLE"), dialog.message);
			// The Yes text is passed fourth but shows on the right button.
			Assert.Equal(LocalizationManager.Get("DIALOG_YES"), dialog.transform.Find("right_btn/Label").GetComponent<UILabel>().text);
			Assert.Equal(1, Framework.UiManager.CountDialog(Panel.MiddleHigh));
			Wall(Panel.MiddleHigh, dialog.gameObject);
			Assert.True(Game.RunUntil(() => dialog.Opened));

			dialog.transform.Find(button).gameObject.SendMessage("OnClick");
			// The result is set on the click itself, before the dialog finishes closing.
			Assert.False(handle.IsWaitingForResponse);
			Assert.Equal(result, handle.Result);
			Assert.True(Game.RunUntil(() => dialog == null));
			Assert.Equal(0, Framework.UiManager.CountDialog(Panel.MiddleHigh));
		}

		[Fact]
		public void ALaterDialogGoesAboveTheFirstAndTheWallFollowsTheTop()
		{
			var first = UiDialogFactory.OpenOneButton("[D]1", "[D]first", "DIALOG_OK", Panel.Front);
			var second = UiDialogFactory.OpenItemUse("[D]2", "[D]second", Network.GameDef.ePRIZE_TYPE.DP, 0, 12345, Panel.Front);
			int d1 = Framework.UiManager.GetManagedDepth(first.Instance.gameObject), d2 = Framework.UiManager.GetManagedDepth(second.Instance.gameObject);
			Assert.Equal(d1 + 100, d2);
			Assert.Same(second, Framework.UiManager.GetForefrontUI());
			// The prize count 12345 is shown with a group separator as "12,345".
			Assert.Equal("12,345", second.Instance.transform.Find("Prize/Num").GetComponent<UILabel>().text);
			Wall(Panel.Front, second.Instance.gameObject);

			// Closing the second dialog moves the wall and the forefront back to the first one.
			second.Instance.OnSelectNo();
			Assert.True(Game.RunUntil(() => second.Instance == null));
			Wall(Panel.Front, first.Instance.gameObject);
			Assert.Same(first, Framework.UiManager.GetForefrontUI());
			first.Instance.transform.Find("Button").gameObject.SendMessage("OnClick");
			Assert.Equal(UiDialogHandle.eResult.Confirmation, first.Result);
			Assert.True(Game.RunUntil(() => first.Instance == null));
		}
	}
}
