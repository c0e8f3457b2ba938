/*
 * Fills one news row from a player-account notification and forwards clicks. Message-center fields
 * are preferred over the plain fields, a built-in picture is picked by name from the popup's list,
 * and a notification texture replaces that picture when present.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class NewsEntry : MonoBehaviour {

	public Action onClicked;
	public Text labelTitle;
	public Text labelMessage;
	public Image image;
	public Image imageNew;
	public GameEnginePlayerAccountNotification notification;

	/// <summary>
	/// Plays the click sound even when no callback is set.
	/// </summary>
	public void OnClicked() {
		GameEngineSingleton<GameEngineAudio>.Instance.Click(false);
		if (onClicked != null) {
			onClicked();
		}
	}

	public void SetNotification(GameEnginePlayerAccountNotification _notification, MenuNotificationPopup popup) {
		notification = _notification;

		string titleText = string.Empty;

		// Set header label.
		string topHeaderText = string.Empty;

		topHeaderText = notification.MessageCenterHeader; 
		if (string.IsNullOrEmpty(topHeaderText)) {
			topHeaderText = notification.TopHeader;
		}

		titleText = notification.MessageCenterTitle;
		if (string.IsNullOrEmpty(titleText)) {
			titleText = notification.Title;
		}

		// Header and title are joined with a dash, as in Update - Season. Either one alone is
		// shown as is, and with neither the row reads NEWS.
		if (!string.IsNullOrEmpty(topHeaderText) && !string.IsNullOrEmpty(titleText)) {
			labelTitle.text = string.Empty + topHeaderText +" - " + titleText;
		}
		else if (!string.IsNullOrEmpty(topHeaderText)) {
			labelTitle.text = string.Empty + topHeaderText;
		} 
		else if (!string.IsNullOrEmpty(titleText)) {
			labelTitle.text = string.Empty + titleText;
		} 
		else {
			labelTitle.text = "NEWS";
		}

		// Body
		labelMessage.text = notification.MessageCenterText;
		
		if (string.IsNullOrEmpty(labelMessage.text)) {
			labelMessage.text = notification.Message;
		}

		// An empty body hides its label.
		if (string.IsNullOrEmpty(labelMessage.text)) {
			labelMessage.gameObject.SetActive(false);
		} 
		else {
			labelMessage.gameObject.SetActive(true);
		}
	
		// Reset to no sprite and a fully transparent colour, so nothing shows when no picture
		// matches.
		image.sprite = null;
		image.color = new Color32(0,0,0,0);

		MenuTitleNewsImages[] builtInImages = popup.images.ToArray();
		foreach(MenuTitleNewsImages builtInImage in builtInImages) {
			if (builtInImage.name == notification.Image) {
				image.sprite = builtInImage.sprite;
				image.color = new Color32(255, 255, 255, 255);
				break;
			}
		}

		if (notification.texture != null) {
			Texture2D tex = notification.texture;
			// A failed sprite creation is ignored, leaving any built-in sprite in place.
			try {
				image.sprite = Sprite.Create(notification.texture, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
			} catch (Exception) {
				
			}
			if (image.sprite != null) {
				image.color = new Color32(255, 255, 255, 255);
			}
		}

		// The new marker shows only for unread notifications.
		imageNew.gameObject.SetActive(notification.IsRead() == false);
	}
}
