/*
 * Garage panel for one upgrade type, holding a row of Upgrade markers, a purchase button and a
 * cost label. ShowUpgrades paints the markers from the given counts and then decides the button
 * state. Cost lookups go to the profile with this panel's upgrade type. A button click is passed
 * to the MenuGarage along with the panel itself.
 */
using UnityEngine;
using UnityEngine.UI;

//==========================================================================
public class UpgradePanel : MonoBehaviour {

	public MenuGarage menuGarage;
	public UpgradeType upgradeType;
	
	public Upgrade[] upgrades;
	
	public Text labelCosts;
	public GameObject buttonUpgrade;
	public Image imageLocked;
	public Text labelName;
	public Image imageVideo;
	public Image imageCoin;
	
	//---------------------------------------------------------------
	public int GetCostsForNextUpgrade(int upgradesDone, VehicleType vehicleType) {
		return GameEngineSingleton <GameProfile>.Instance.GetCostsForNextUpgrade (upgradeType, upgradesDone, vehicleType);
	}

	//---------------------------------------------------------------
	public int GetCostsForNextUpgrade(VehicleType vehicleType) {
		// Counts owned markers instead of reading storage, so the result reflects the last
		// ShowUpgrades call.
		int doneUpgrades = 0;
		for (int i=0; i<upgrades.Length; i++) {
			Upgrade u = upgrades[i];
			if (u.IsOwned()) {
				doneUpgrades++;
			}
		}

		return GetCostsForNextUpgrade (doneUpgrades, vehicleType);
	}

	//---------------------------------------------------------------
	public void ShowLocked(bool show) {
		imageLocked.gameObject.SetActive (show);
	}

	//---------------------------------------------------------------
	public void ShowUpgrades(int maxUpgrades, int doneUpgrades, Color color, VehicleType vehicleType, bool unlocked=true) {
		for (int i=0; i<upgrades.Length; i++) {
			Upgrade u = upgrades[i];
			// With five markers, max 3 and done 2, the markers become owned, owned, not owned,
			// hidden, hidden.
			if (i < maxUpgrades) {
				u.SetOwned(i < doneUpgrades, color);
			} else {
				u.Hide(color);
			}
		}

		ShowCostsForNextUpgrade (maxUpgrades, doneUpgrades, vehicleType, unlocked);
	}

	//---------------------------------------------------------------
	public void OnButtonClicked() {
		menuGarage.UpgradeButtonClicked (this);
	}

	//---------------------------------------------------------------
	void ShowCostsForNextUpgrade(int maxUpgrades, int doneUpgrades, VehicleType vehicleType, bool unlocked=true) {
		// The button is hidden for a locked vehicle or once every allowed upgrade is done.
		if (!unlocked || doneUpgrades >= maxUpgrades) {
			buttonUpgrade.SetActive (false);
		} else {
			buttonUpgrade.SetActive (true);
			int cost = GetCostsForNextUpgrade(doneUpgrades, vehicleType);
			// A cost equal to the fully-upgraded constant also hides the button.
			if (cost == Defs.kFullyUpgraded) {
				buttonUpgrade.SetActive(false);
			} else if (cost == 0) {
				// A zero cost is shown as "Free" with the video icon instead of the coin.
				labelCosts.text = "Free";
				imageCoin.gameObject.SetActive (false);
				imageVideo.gameObject.SetActive (true);
			} else {
				labelCosts.text = cost.ToString ();
				imageCoin.gameObject.SetActive (true);
				imageVideo.gameObject.SetActive (false);
			}
		}
	}

	//---------------------------------------------------------------
	public void SetLabelAlpha(float alpha) {
		Color color = labelName.color;
		// Only the name label's alpha changes; its color channels are kept.
		color.a = (alpha);
		labelName.color = color;
	}

	//---------------------------------------------------------------
	public void SetColor(Color color) {
		imageLocked.color = color;
		// Both icons take the camera's background color rather than the given color.
		imageCoin.color = Camera.main.backgroundColor;
		imageVideo.color = Camera.main.backgroundColor;
	}
}
