/*
 * Fills a reward popup from an item definition, plays its sound and destroys the popup shortly
 * after.
 */
using UnityEngine.UI;
using UnityEngine;

public class RewardBubble : MonoBehaviour
{
    public Text rewardText;
    public Text rewardCondition;
    public Image rewardImage;

    public GameEngineItemDefinition rewardItem;	
	public Text labelImageText;

    public void Show()
    {
		rewardText.text = rewardItem.itemName;
		rewardCondition.text = GameEngineSingleton<Items>.Instance.GetUnlockTextForItem(rewardItem);
		rewardImage.sprite = rewardItem.itemSprite;

		// The overlay label is hidden by default and shown only for items with non-empty sprite
		// text.
		labelImageText.gameObject.SetActive (false);

		if (string.IsNullOrEmpty (rewardItem.itemSpriteText) == false) {
			labelImageText.text = rewardItem.itemSpriteText;
			labelImageText.color = rewardItem.itemSpriteTextColor;
			labelImageText.gameObject.SetActive (true);
		}
    }

    public void OnFullyVisible()
    {
        // Needs an AudioSource on the same object.
        GetComponent<AudioSource>().Play();
    }

    public void OnAnimationDone()
    {
        Destroy(gameObject, 0.1f);
    }
}
