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

		// Zero shows as "0"; any other value gets a plus sign, so a negative one shows as "+-2".
		if (attribute_.value == 0.0f) {
			labelValue.text = "0";
		} else {
			labelValue.text = "+" + attribute_.value;
		}
	}
}
