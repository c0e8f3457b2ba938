/*
 * Item registry that, on Awake and after base setup, registers every in-app definition and then
 * every reward definition from the game profile.
 */
using UnityEngine;
using System.Collections.Generic;

public class Items : GameEngineItems<Items> 
{
	public List<GameEngineItemDefinition> characterItems;

	public override void Awake()
	{
		base.Awake();
		// characterItems starts empty on each Awake and is not filled here.
		characterItems = new List<GameEngineItemDefinition>();
		
		foreach(GameEngineItemDefinition itemDefinition in GameEngineSingleton<GameProfile>.Instance.inappDefinitions)
		{
			AddItem(itemDefinition);
		}
		foreach(GameEngineItemDefinition itemDefinition in GameEngineSingleton<GameProfile>.Instance.rewardDefinitions)
		{
			AddItem(itemDefinition);
		}
	}
}
