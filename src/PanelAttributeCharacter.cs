using UnityEngine;
using UnityEngine.UI;

public class PanelAttributeCharacter : GameEngineShopItemPanelAttribute {

	public Text label;
	public Text labelValue;

	public override void SetAttribute (GameEngineItemAttribute attribute, GameEngineItemDefinition itemDefinition) {
		base.SetAttribute(attribute, itemDefinition);
		label.text = attribute.name.ToUpper();
	}

	public override void UpdateValue() {
		base.UpdateValue();

		if ((itemDefinition_ == null) || (attribute_ == null)) {
			return;
		}

		// Zero shows as "0"; a positive value gets a plus sign and a negative one its minus.
		if (attribute_.value == 0.0f) {
			labelValue.text = "0";
		} else {
			labelValue.text = (attribute_.value > 0 ? "+" : "") + attribute_.value;
		}
	}
}
