using UnityEngine;

/// <summary>
/// A shop panel row that shows one attribute of an item. Subclasses draw the label and value.
/// </summary>
public class GameEngineShopItemPanelAttribute : MonoBehaviour
{
	protected GameEngineItemAttribute attribute_;
	protected GameEngineItemDefinition itemDefinition_;

	public virtual void SetAttribute(GameEngineItemAttribute attribute, GameEngineItemDefinition itemDefinition)
	{
		attribute_ = attribute;
		itemDefinition_ = itemDefinition;
		UpdateValue();
	}

	public virtual void UpdateValue()
	{
	}
}
