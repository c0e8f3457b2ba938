using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The message center is where we show
/// all the cool stuff.
/// </summary>
public class MenuMessageCenter : Menu {

    /// <summary>
    /// The prefab used to display item in list.
    /// </summary>
    public NewsEntry prefabNewsEntry;

    public GameEngineScrollView scrollView;

    public ScrollRect scrollRect;

    /// <summary>
    /// The back button that is used to leave the menu.
    /// </summary>
    public Button buttonBack;

    /// <summary>
    /// The text that's displayed when we got not any news.
    /// </summary>
    public Text labelNoNews;

    /// <summary>
    /// Is called right after instantiation.
    /// </summary>
    public override void Awake() {
        base.Awake();


    }

    /// <summary>
    /// Called when menu is fully opened.
    /// </summary>
    public override void OnMenuOpened() {
        base.OnMenuOpened();
    }

    /// <summary>
    /// Called when menu opens.
    /// </summary>
    public override void OnMenuOpen() {
        base.OnMenuOpen();
        Rebuild();
    }

    public virtual void Rebuild() {
        labelNoNews.gameObject.SetActive(true);

        // The down link is cleared first so the back button never points at an entry that is about
        // to be destroyed.
        buttonBack.GetComponent<GameEngineFocusable>().SetNavigationDown(null);

        /// We destroy the content parent's child objects, as we are going to populate
        /// them from scratch, we just make sure, we clear all stuff.
        GameEngineMisc.DestroyChildGameObjects(scrollRect.content.transform);

        /// The list of gameengine notifications we received for the message center.
        List<GameEnginePlayerAccountNotification> notifications = GameEngineSingleton<PlayerAccount>.Instance.GetMessageCenterNotifications();

        foreach (GameEnginePlayerAccountNotification notification in notifications) {
            NewsEntry newsEntry = null;

            // Each handler captures its own notification, so a click opens the popup for that
            // entry.
            newsEntry = Instantiate(prefabNewsEntry.gameObject, Vector3.zero, Quaternion.identity).GetComponent<NewsEntry>();
            newsEntry.SetNotification(notification, menuManager.menuNotificationPopup);
            newsEntry.transform.SetParent(scrollRect.content, false);
            newsEntry.onClicked += () => {
                menuManager.PushMenu(menuManager.menuNotificationPopup);
                menuManager.menuNotificationPopup.ShowNotification(notification);
            };
        }

        /// Scroll to beginning
        scrollView.Scroll(GameEngineScrollView.ScrollTo.Beginning, true);

        /// If we got news, we show the entries, else we set the noNewsItem
        if (scrollRect.content.childCount > 0) {

            buttonBack.GetComponent<GameEngineFocusable>().SetNavigationDown(scrollRect.content.GetChild(0).GetComponent<Selectable>());
            scrollRect.content.GetChild(0).GetComponent<GameEngineFocusable>().SetNavigationUp(buttonBack);
            labelNoNews.gameObject.SetActive(false);
        } else {
            labelNoNews.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Called when menu closes.
    /// </summary>
    public override void OnMenuClose() {
        base.OnMenuClose();
    }

    /// <summary>
    /// Each frame update.
    /// </summary>
    public override void Update() {

    }

    /// <summary>
    /// Called when a full screen news message was popped.
    /// We update the display news message to the items.
    /// </summary>
    /// <param name="menu">From which menu we returned to that one.</param>
    public override void OnMenuPopped(GameEngineMenu menu) {
        base.OnMenuPopped(menu);
        // Entries are refreshed after the popup closes so they show their state after being read.
        // A child without a NewsEntry would throw here.
        foreach (Transform child in scrollRect.content) {
            NewsEntry newsEntry = child.GetComponent<NewsEntry>();
            newsEntry.SetNotification(newsEntry.notification, menuManager.menuNotificationPopup);
        }
    }

    public void OnBackClicked() {
        GameEngineSingleton<GameEngineAudio>.Instance.Click(true);
        menuManager.BackMenu();
    }

    public void OnHomeClicked() {
        GameEngineSingleton<GameEngineAudio>.Instance.Click();
        menuManager.ShowMenu(menuManager.menuGameMode);
    }

}
