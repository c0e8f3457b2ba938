/*
 * Keeps the list of vehicle definitions and the player's stored selection, and gives the selected
 * vehicle to the Driver. Awake numbers each definition by array position before the selection is
 * applied, since upgrade keys depend on that number. The selection is an index kept through the
 * profile's storage helpers. Reading it with validation falls back to the first unlocked vehicle,
 * while the next and previous steps read it unvalidated and stop at the array ends.
 */
using UnityEngine;

//==========================================================================
public class VehicleManager : MonoBehaviour {
	
	//---------------------------------------------------------------
	public VehicleDefinition[] vehicleDefinitions;
	
	public Driver driver;
	
	//---------------------------------------------------------------
	void Awake() {
		for (int i=0; i<vehicleDefinitions.Length; i++) {
			VehicleDefinition v = vehicleDefinitions[i];
			// Index assignment must come before ApplyValidVehicleSelectionToDriver and before any
			// upgrade is read.
			v.index = i;
		}
		ApplyValidVehicleSelectionToDriver();
	}
	
	//---------------------------------------------------------------
	public bool IsAnyUpgradeAffordableForSelectedVehicle() {
		VehicleDefinition vehicleDefinition = GetSelectedVehicleDefinition();
		// Passes the definition's own type to the affordability check.
		return vehicleDefinition.CanAffordAnyUpgrade (vehicleDefinition.vehicleType);
	}
	
	//---------------------------------------------------------------
	public void ApplyValidVehicleSelectionToDriver() {
		// The Driver receives the validated selection, which is null when no vehicle is unlocked.
		driver.ApplyVehicle(GetSelectedVehicleDefinition());
	}
	
	//---------------------------------------------------------------
	public int GetSelectedVehicleIndex(bool testValid=true) {
		// read index for last selected vehicle
		int index = GameEngineSingleton <GameProfile>.Instance.GetDeObfuscatedStorageInt (Defs.kKeySelectedBikeIndex, 0, Defs.kSelectedBikeObfuscator);
		
		// test if it's valid
		if (testValid) {
			// The stored index is kept only if it is in range and its vehicle is unlocked.
			// Otherwise the first unlocked index is used, or -1 if there is none; for example, a
			// stored 5 with three definitions falls back.
			bool valid = IsVehicleIndexValid (index);
			if (!valid) {
				index = GetFirstUnlockedVehicleIndex();
			}
		}

		return index;
	}
	
	//---------------------------------------------------------------
	public VehicleDefinition GetSelectedVehicleDefinition(bool testValid=true) {
		int index = GetSelectedVehicleIndex (testValid);
		// -1 means nothing is unlocked. With testValid false, the stored index is used unchecked.
		if (index != -1) {
			return vehicleDefinitions[index];
		}
		return null;
	}
	
	//---------------------------------------------------------------
	public void UnlockVehicle(VehicleDefinition definition) {
		definition.SetUnlocked();
	}

	//---------------------------------------------------------------
	public void SetVehicleAsSelected(VehicleDefinition definition) {
		SetSelectedVehicleIndex (definition.index);
	}
	
	//---------------------------------------------------------------
	public void SetSelectedVehicleIndex(int index) {
		// Written with the same key and number that GetSelectedVehicleIndex reads with, so the two
		// must change together.
		GameEngineSingleton <GameProfile>.Instance.ObfuscateAndSetStorageInt (Defs.kKeySelectedBikeIndex, index, Defs.kSelectedBikeObfuscator, true);
	}

	//---------------------------------------------------------------
	public int IncreaseSelectedVehicleIndex() {
		// Read without validation, so stepping also moves through locked vehicles.
		int index = GetSelectedVehicleIndex(false);
		
		// Stops at the last index: there, the index is returned unchanged and nothing is stored.
		if (index < vehicleDefinitions.Length - 1) {		// last index
			index++;
			
			SetSelectedVehicleIndex (index);
		}
		
		return index;
	}

	//---------------------------------------------------------------
	public bool IsLastVehicleSelected() {
		int index = GetSelectedVehicleIndex(false);
		return (index == vehicleDefinitions.Length - 1);
	}

	//---------------------------------------------------------------
	public bool IsFirstVehicleSelected() {
		int index = GetSelectedVehicleIndex(false);
		return (index == 0);
	}

	//---------------------------------------------------------------
	public int DecreaseSelectedVehicleIndex() {
		int index = GetSelectedVehicleIndex(false);
		
		// Stops at 0 in the same way.
		if (index > 0) {
			index--;
			
			SetSelectedVehicleIndex (index);
		}
		return index;
	}

	//---------------------------------------------------------------
	public VehicleDefinition SelectNextVehicle () {
		int vehicleIndex = IncreaseSelectedVehicleIndex ();
		// Indexes the array directly with the returned value.
		return vehicleDefinitions[vehicleIndex];
	}
	
	//---------------------------------------------------------------
	public VehicleDefinition SelectPrevVehicle () {
		int vehicleIndex = DecreaseSelectedVehicleIndex ();
		return vehicleDefinitions[vehicleIndex];
	}
	
	//---------------------------------------------------------------
	public bool IsVehicleIndexValid(int index) {
		if (index >= 0 && index < vehicleDefinitions.Length) {
			VehicleDefinition def = vehicleDefinitions[index];
			
			if (def.AlwaysUnlocked || def.IsUnlocked()) {
				return true;
			}
		}
		
		return false;
	}

	//---------------------------------------------------------------
	public int GetFirstUnlockedVehicleIndex() {
		for (int i=0; i<vehicleDefinitions.Length; i++) {
			VehicleDefinition def = vehicleDefinitions[i];
			
			// IsUnlocked also honors AlwaysUnlocked, so flagged vehicles count here.
			if (def.IsUnlocked()) {
				return i;
			}
		}
		
		return -1;
	}

	//---------------------------------------------------------------
	public void SelectVehicle(VehicleDefinition vehicleDefinition) {
		// Same effect as SetVehicleAsSelected.
		SetSelectedVehicleIndex (vehicleDefinition.index);
	}
}
