/*
 * Inspector-created asset bundling a level's availability, game mode, scene name, fee, display
 * name and preview image.
 */
using UnityEngine;

[System.Serializable]
[CreateAssetMenu(fileName = "LevelDefinition", menuName = "Zendator/Create Level Definition")]
public class LevelDefinition : ScriptableObject
{
  public LevelMode availability;
  public GameModeDefinition gameMode;
  public string sceneName;
  public int fee;
  public string displayName;
  public Sprite previewImage;
}
