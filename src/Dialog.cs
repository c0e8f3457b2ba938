using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A question with up to two answers. Callers instantiate the prefab, fill the labels and
/// callbacks and push it; a button closes the dialog, then runs its callback. The dialog is
/// destroyed once closed.
/// </summary>
public class Dialog : GameEngineMenu
{
	public Text labelHeader;
	public Text labelTitle;
	public Text labelText;
	public Text labelButtonLeft;
	public Text labelButtonRight;

	public GameObject panelButtonLeft;
	public GameObject panelButtonRight;

	/// <summary>
	/// The button that has the focus when the dialog opens.
	/// </summary>
	public GameObject initialSelectedGameObject;

	/// <summary>
	/// Closing the dialog without an answer counts as the left button; otherwise as the right.
	/// </summary>
	public bool onCloseIsLeft = false;

	public Action<Dialog> onLeftButton;
	public Action<Dialog> onRightButton;

	bool answered = false;

	public void OnLeftButton()
	{
		Answer(onLeftButton);
	}

	public void OnRightButton()
	{
		Answer(onRightButton);
	}

	/// <summary>
	/// The back or close button.
	/// </summary>
	public void OnCloseButton()
	{
		if (onCloseIsLeft)
		{
			OnLeftButton();
		}
		else
		{
			OnRightButton();
		}
	}

	public override void UpdateAutoplay()
	{
		base.UpdateAutoplay();
		OnCloseButton();
	}

	void Answer(Action<Dialog> callback)
	{
		// One answer per dialog, however often the buttons are pressed.
		if (answered)
		{
			return;
		}
		answered = true;

		GameEngineSingleton<GameEngineAudio>.Instance.Click(false);

		// Closed first, so a callback that pushes another menu puts it on the menu beneath.
		Close();

		if (callback != null)
		{
			callback(this);
		}
	}

	void Close()
	{
		if (menuManager != null && IsOpen)
		{
			if (menuManager.CurrentMenu == this)
			{
				menuManager.PopMenu();
				return;
			}
		}

		gameObject.SetActive(false);
		Destroy(gameObject);
	}

	public override void OnMenuClosed()
	{
		base.OnMenuClosed();
		Destroy(gameObject);
	}
}
