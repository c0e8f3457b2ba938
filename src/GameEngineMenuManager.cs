using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows one menu at a time, with popups and dialogs pushed on top of it.
/// ShowMenu closes every open menu and opens the new one, remembering the old one for BackMenu.
/// PushMenu opens a menu over the current one, which stays active beneath; PopMenu closes the
/// top one and returns to the one beneath. ShowMenu(null) closes every menu and shows none, as
/// when a race starts.
/// </summary>
public class GameEngineMenuManager : MonoBehaviour
{
	public static GameEngineMenuManager menuManager;

	public MenuMain menuMain;
	public MenuGameMode menuGameMode;
	public MenuOptions menuOptions;
	public MenuLeaderboard menuLeaderboard;
	public MenuLoginZendator menuLoginZendator;
	public MenuNotificationPopup menuNotificationPopup;
	public MenuMessageCenter menuMessageCenter;
	public MenuOfferPopup menuOfferPopup;
	public GameEngineMenu menuFriends;
	public GameEngineMenu menuPlayerProfile;
	public GameEngineMenu menuWheel;

	/// <summary>
	/// Shown when the manager starts and no menu has been shown yet; menuMain when unset.
	/// </summary>
	public GameEngineMenu menuStart;

	// Open menus, bottom first: the shown menu and the menus pushed over it.
	readonly List<GameEngineMenu> menuStack = new List<GameEngineMenu>();

	// Menus shown before the current one, the latest last.
	readonly List<GameEngineMenu> menuHistory = new List<GameEngineMenu>();

	readonly Dictionary<GameEngineMenu, Action> onClosingCallbacks = new Dictionary<GameEngineMenu, Action>();
	readonly Dictionary<GameEngineMenu, Action> onClosedCallbacks = new Dictionary<GameEngineMenu, Action>();

	const int maxHistory = 16;

	bool menuShown = false;

	public GameEngineMenu CurrentMenu
	{
		get
		{
			if (menuStack.Count == 0)
			{
				return null;
			}
			return menuStack[menuStack.Count - 1];
		}
	}

	public virtual void Awake()
	{
		menuManager = this;

		foreach (GameEngineMenu menu in GetMenus())
		{
			menu.menuManager = this;
		}
	}

	/// <summary>
	/// Every menu starts hidden except the ones already shown; the start menu is shown when
	/// nothing else was.
	/// </summary>
	public virtual void Start()
	{
		foreach (GameEngineMenu menu in GetMenus())
		{
			if (!menuStack.Contains(menu) && menu.gameObject.activeSelf)
			{
				menu.gameObject.SetActive(false);
			}
		}

		if (!menuShown)
		{
			GameEngineMenu startMenu = menuStart != null ? menuStart : menuMain;
			if (startMenu != null)
			{
				ShowMenu(startMenu, true);
			}
		}
	}

	public virtual void OnDestroy()
	{
		if (menuManager == this)
		{
			menuManager = null;
		}
	}

	/// <summary>
	/// There are no transitions, so an immediate show and an animated one look the same; the
	/// game's callers pass no delay.
	/// </summary>
	public void ShowMenu(GameEngineMenu menu, bool immediate = false, float delay = -1)
	{
		ShowMenu(menu, null, null, null, null);
	}

	/// <summary>
	/// Closes every open menu, top first, then opens menu. The callbacks run at the matching
	/// points of the new menu's opening and, later, of its closing.
	/// </summary>
	public void ShowMenu(GameEngineMenu menu, Action onOpening, Action onOpened, Action onClosing, Action onClosed = null)
	{
		menuShown = true;

		GameEngineMenu previousMenu = menuStack.Count > 0 ? menuStack[0] : null;

		CloseAllMenus();

		if (previousMenu != null && previousMenu != menu)
		{
			AddToHistory(previousMenu);
		}

		if (menu == null)
		{
			SetLocation(null);
			return;
		}

		OpenMenu(menu, onOpening, onOpened, onClosing, onClosed);
	}

	/// <summary>
	/// Opens menu over the current one, which stays open and active beneath.
	/// </summary>
	public void PushMenu(GameEngineMenu menu)
	{
		PushMenu(menu, null, null, null, null);
	}

	public void PushMenu(GameEngineMenu menu, Action onOpening, Action onOpened, Action onClosing, Action onClosed)
	{
		if (menu == null)
		{
			Debug.Log("GameEngineMenuManager: no menu to push");
			return;
		}

		// A menu is open at most once; pushing it again only brings nothing new.
		if (menuStack.Contains(menu))
		{
			return;
		}

		menuShown = true;
		OpenMenu(menu, onOpening, onOpened, onClosing, onClosed);
	}

	/// <summary>
	/// Closes the top menu and returns to the one beneath, which gets OnMenuPopped. With nothing
	/// pushed it goes back to the menu shown before.
	/// </summary>
	public void PopMenu(bool immediate = false)
	{
		if (menuStack.Count <= 1)
		{
			ShowPreviousMenu();
			return;
		}

		GameEngineMenu poppedMenu = menuStack[menuStack.Count - 1];
		menuStack.RemoveAt(menuStack.Count - 1);
		CloseMenu(poppedMenu);

		GameEngineMenu menu = CurrentMenu;
		if (menu == null)
		{
			return;
		}

		// The menu beneath may have hidden itself when the popped one was pushed.
		if (!menu.gameObject.activeSelf)
		{
			menu.gameObject.SetActive(true);
		}
		SetLocation(menu);
		menu.OnMenuPopped(poppedMenu);
	}

	/// <summary>
	/// Leaves the current menu: a pushed menu is popped, a shown one returns to the menu shown
	/// before it.
	/// </summary>
	public void BackMenu()
	{
		if (menuStack.Count > 1)
		{
			PopMenu();
			return;
		}

		ShowPreviousMenu();
	}

	void ShowPreviousMenu()
	{
		while (menuHistory.Count > 0)
		{
			GameEngineMenu previousMenu = menuHistory[menuHistory.Count - 1];
			menuHistory.RemoveAt(menuHistory.Count - 1);

			// Destroyed menus (dialogs) are skipped.
			if (previousMenu != null && previousMenu != CurrentMenu)
			{
				CloseAllMenus();
				OpenMenu(previousMenu, null, null, null, null);
				return;
			}
		}
	}

	void OpenMenu(GameEngineMenu menu, Action onOpening, Action onOpened, Action onClosing, Action onClosed)
	{
		menu.menuManager = this;

		// On the stack before its hooks run, so a menu that pushes a dialog while opening gets
		// the dialog on top of it.
		menuStack.Add(menu);
		onClosingCallbacks[menu] = onClosing;
		onClosedCallbacks[menu] = onClosed;

		if (!menu.gameObject.activeSelf)
		{
			menu.gameObject.SetActive(true);
		}

		SetLocation(menu);
		menu.SetOpen(true);
		menu.OnMenuOpen();
		menu.OnMenuOpening();
		if (onOpening != null)
		{
			onOpening();
		}
		menu.OnMenuOpened();
		if (onOpened != null)
		{
			onOpened();
		}
	}

	void CloseAllMenus()
	{
		while (menuStack.Count > 0)
		{
			GameEngineMenu menu = menuStack[menuStack.Count - 1];
			menuStack.RemoveAt(menuStack.Count - 1);
			CloseMenu(menu);
		}
	}

	void CloseMenu(GameEngineMenu menu)
	{
		Action onClosing = null;
		Action onClosed = null;
		onClosingCallbacks.TryGetValue(menu, out onClosing);
		onClosedCallbacks.TryGetValue(menu, out onClosed);
		onClosingCallbacks.Remove(menu);
		onClosedCallbacks.Remove(menu);

		// A menu destroyed while open (a dialog destroyed by its caller) is only dropped.
		if (menu == null)
		{
			return;
		}

		menu.OnMenuClose();
		menu.SetOpen(false);
		menu.OnMenuClosing();
		if (onClosing != null)
		{
			onClosing();
		}
		menu.gameObject.SetActive(false);
		menu.OnMenuClosed();
		if (onClosed != null)
		{
			onClosed();
		}
	}

	void AddToHistory(GameEngineMenu menu)
	{
		menuHistory.Remove(menu);
		menuHistory.Add(menu);
		if (menuHistory.Count > maxHistory)
		{
			menuHistory.RemoveAt(0);
		}
	}

	void SetLocation(GameEngineMenu menu)
	{
		GameEngineSingleton<GameEngine>.Instance.location = menu != null ? menu.location : string.Empty;
	}

	/// <summary>
	/// The menus below this object, hidden ones too, and the ones the fields point at.
	/// </summary>
	List<GameEngineMenu> GetMenus()
	{
		List<GameEngineMenu> menus = new List<GameEngineMenu>(gameObject.GetComponentsInChildren<GameEngineMenu>(true));
		GameEngineMenu[] fieldMenus = { menuMain, menuGameMode, menuOptions, menuLeaderboard, menuLoginZendator, menuNotificationPopup, menuMessageCenter, menuOfferPopup, menuFriends, menuPlayerProfile, menuWheel, menuStart };
		foreach (GameEngineMenu menu in fieldMenus)
		{
			if (menu != null && !menus.Contains(menu))
			{
				menus.Add(menu);
			}
		}
		return menus;
	}
}
