/*
 * Button that opens another menu when clicked and locks or unlocks itself by login state.
 * OnUpdate, called by the owning menu, resets the promotion badge, picks the online or offline
 * sliding text and then calls DisableItem or EnableItem. TryAutoplay clicks it only while it is
 * enabled and active.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// モードボタン
/// </summary>
public class MenuButton : MonoBehaviour
{
	public int autoPlayWeight = 1;
	
	protected GameProfile gameProfile;
	protected UnityEngine.UI.Button button;
   public MenuGameMode menuGameMode;
	public Menu menuToOpen = null;
	public bool hideIfLocked = false;
	public bool disableIfLocked = false;

	public bool lockIfOffline = false;

	public RectTransform disablePanel = null;

	public string slidingTextOnline;
	public string slidingTextOffline;
	public Text labelSlidingText = null;

	public bool isEnabled = false;
	public RectTransform panelOffline = null;

	private CanvasGroup canvasGroup = null;
	
	public GameModeBadge promotionBadge = null;

	public virtual void Start()
	{
		gameProfile = GameEngineSingleton<GameProfile>.Instance;
 
		button = GetComponent<UnityEngine.UI.Button>();

		button.onClick.AddListener(OnClicked);
        canvasGroup = GetComponent<CanvasGroup>();

		isEnabled = true;
	}

	public virtual void UpdateSlidingText()
	{
		if (GameEngineSingleton<PlayerAccount>.Instance.IsUserLoggedIn())
		{

			if (labelSlidingText != null)
			{
				labelSlidingText.text = slidingTextOnline;
			}

			return;
		}

		if (labelSlidingText != null)
		{
			labelSlidingText.text = slidingTextOffline;
		}
	}


	public virtual void OnClicked()
    {
		if (menuToOpen != null)
		{
				GameEngineSingleton<GameEngineAudio>.Instance.Click(false);
				GameEngineMenuManager.menuManager.ShowMenu(menuToOpen, null, null, null, null);
		}
    }
	
	public virtual void OnUpdate()
	{
		if (promotionBadge != null)
		{
			promotionBadge.Configure();
		}

		UpdateSlidingText();
		// Only lockIfOffline buttons lock; all others are enabled even when logged out.
		if (!GameEngineSingleton<PlayerAccount>.Instance.IsUserLoggedIn() && lockIfOffline)
		{
			DisableItem();
			return;
		}

		EnableItem();
	}

	public void DisableItem()
	{
		// hideIfLocked wins over disableIfLocked, and with neither set only the panels and
		// isEnabled change. hideIfLocked hides the button only if it has a CanvasGroup, and leaves
		// the group fully visible for when it is shown again.
		if (hideIfLocked)
		{
			if (canvasGroup != null)
			{
				gameObject. SetActive(false);
				canvasGroup.alpha = 1.0f;
				canvasGroup.interactable = true;
			}
		     
		}
		else if (disableIfLocked)
		{
			if (panelOffline != null)
			{
				panelOffline. gameObject.SetActive(true);
			}

			if (canvasGroup != null)
			{
				canvasGroup.interactable = false;
				gameObject.SetActive(true);
			}
		}

		// disablePanel is shown while the button is enabled and hidden while it is locked.
		if (disablePanel != null)
		{
			disablePanel.gameObject.SetActive(false);
		}

		isEnabled = false;
	}
	
	public void EnableItem()
	{
		if (hideIfLocked)
        {
            gameObject.SetActive(true);
			if (canvasGroup != null)
			{
		        canvasGroup.alpha = 1.0f;
		        canvasGroup.interactable = true;
			}
        }
        else if (disableIfLocked)
        {
			if (canvasGroup != null)
			{
		        canvasGroup.alpha = 1.0f;
		        canvasGroup.interactable = true;
			}
			gameObject.SetActive(true);

        }

		if (panelOffline != null)
		{
			panelOffline.gameObject.SetActive(false);
		}

		if (disablePanel != null)
		{
			disablePanel.gameObject.SetActive(true);
		}

		isEnabled = true;
	}

	public void TryAutoplay()
	{
		if (isEnabled && gameObject.GetActive())
		{
			OnClicked();
		}
	}
	
	public virtual void OnClose()
	{		
	}
}
