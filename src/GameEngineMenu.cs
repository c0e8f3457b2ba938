using UnityEngine;

/// <summary>
/// Base of every menu. The menu manager opens and closes menus and calls the OnMenu* hooks in
/// order: OnMenuOpen, OnMenuOpening, OnMenuOpened when shown, OnMenuClose, OnMenuClosing,
/// OnMenuClosed when hidden. The network callbacks come as empty defaults from the base class.
/// </summary>
public class GameEngineMenu : NetworkManagerInterfaceMonoBehaviour
{
	/// <summary>
	/// The manager that shows this menu. Set when the manager opens it, or found in Awake.
	/// </summary>
	public GameEngineMenuManager menuManager;

	/// <summary>
	/// Where the player is while this menu is on top, for ads and analytics. Defaults to the
	/// GameObject's name.
	/// </summary>
	public string location;

	/// <summary>
	/// Player account notifications may pop up over this menu only while this is set.
	/// </summary>
	public bool notificationsEnabled = false;

	/// <summary>
	/// Overlay shown while the menu waits for the backend; the purchasing one falls back to it.
	/// </summary>
	public GameObject spinner;
	public GameObject spinnerPurchasing;

	bool isOpen = false;
	bool isSpinnerShowing = false;

	public bool IsOpen
	{
		get { return isOpen; }
	}

	public virtual void Awake()
	{
		if (menuManager == null)
		{
			menuManager = GameEngineMenuManager.menuManager;
		}
		if (menuManager == null)
		{
			menuManager = FindObjectOfType<GameEngineMenuManager>();
		}

		// Instantiated menus (dialogs) are named after their prefab.
		if (string.IsNullOrEmpty(location))
		{
			location = gameObject.name.Replace("(Clone)", string.Empty);
		}

		if (!isSpinnerShowing)
		{
			SetSpinnersActive(false, false);
		}
	}

	public virtual void Start()
	{
	}

	/// <summary>
	/// Autoplay drives only the menu on top.
	/// </summary>
	public virtual void Update()
	{
		if (isOpen && menuManager != null && menuManager.CurrentMenu == this && Autoplay.Instance.autoplayEnabled)
		{
			UpdateAutoplay();
		}
	}

	public virtual void UpdateAutoplay()
	{
	}

	/// <summary>
	/// Called by the manager right before OnMenuOpen and right after OnMenuClose.
	/// </summary>
	internal void SetOpen(bool open)
	{
		isOpen = open;
	}

	public virtual void OnMenuOpen()
	{
	}

	public virtual void OnMenuOpening()
	{
	}

	public virtual void OnMenuOpened()
	{
	}

	public virtual void OnMenuClose()
	{
	}

	/// <summary>
	/// A spinner left over from a request that never answered is hidden with the menu.
	/// </summary>
	public virtual void OnMenuClosing()
	{
		HideSpinner();
	}

	public virtual void OnMenuClosed()
	{
	}

	/// <summary>
	/// Called on the menu that comes back on top when a pushed menu is popped.
	/// </summary>
	public virtual void OnMenuPopped(GameEngineMenu menu)
	{
	}

	/// <summary>
	/// Filter by notification type; whether notifications show at all is notificationsEnabled.
	/// </summary>
	public virtual bool NotificationCanShow(GameEnginePlayerAccountNotification.NotificationType notificationType)
	{
		return true;
	}

	public void ShowSpinner()
	{
		isSpinnerShowing = true;
		SetSpinnersActive(true, false);
	}

	public void ShowPurchasingSpinner()
	{
		isSpinnerShowing = true;
		if (spinnerPurchasing != null)
		{
			SetSpinnersActive(false, true);
		}
		else
		{
			SetSpinnersActive(true, false);
		}
	}

	public void HideSpinner()
	{
		isSpinnerShowing = false;
		SetSpinnersActive(false, false);
	}

	void SetSpinnersActive(bool showSpinner, bool showPurchasing)
	{
		if (spinner != null)
		{
			spinner.SetActive(showSpinner);
		}
		if (spinnerPurchasing != null)
		{
			spinnerPurchasing.SetActive(showPurchasing);
		}
	}
}
