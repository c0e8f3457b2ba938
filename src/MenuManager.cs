/*
 * Menu manager holding the tutorial reward and tutorial game mode definitions.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuManager : GameEngineMenuManager
{

	public GameEngineItemDefinition rewardPlayedTutorial;
	public GameModeDefinition gameModeDefinitionTutorial;


}
