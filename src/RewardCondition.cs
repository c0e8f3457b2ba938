/*
 * Describes a reward's unlock requirement and holds the current progress value to compare with
 * valueRequired.
 */
using System;
using UnityEngine;

[System.Serializable]
public class RewardCondition
{
	[HideInInspector]
    public GameEngineItemDefinition item;

    public RewardConditionType rewardConditionType;
	public string unlockDescriptionText;
	public int valueRequired;

	int _valueCurrent;

	public int valueCurrent 
	{
		// Both branches store value, so the setter and Sync leave the same state.
		set {
			if (_valueCurrent != value)
				_valueCurrent = value;
			else
				_valueCurrent = value;
		
		}
		get {
			return _valueCurrent;
		}
	}

	public void Sync(int value_)
	{
		_valueCurrent = value_;
	}
}
