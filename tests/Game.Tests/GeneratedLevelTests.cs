/*
 * Checks generated levels: level 6 is played to the end from the track selection, and regenerating
 * level 6 gives the same layout, the expected number of lanes, a goal on the bottom lane and
 * blocks kept away from the goal.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class GeneratedLevelTests
{
	[Fact]
	public void AGeneratedLevelIsPlayedAndFinishedFromTheTrackSelection()
	{
		GameRun run = new GameRun();
		GameProfile.Instance.ObfuscateAndSetStorageInt(Defs.kKeyUnlockedLevel, 6);
		GameProfile.Instance.ObfuscateAndSetStorageInt(Defs.kKeyLastPlayedLevelNr, 6);
		run = new GameRun(run.dataDir);
		run.Do("wait 3", "click MenuMain.OnPlayClicked", "wait 1");
		Assert.Contains("selected: Level 6", run.Screen());

		// Ridden flat, the bike rolls over every block and reaches the goal in time.
		run.Do("click MenuTrackSelect.OnPlayClicked", "wait 5", "tap", "wait 35");
		string screen = run.Screen();
		Assert.Contains("menu: MenuResult", screen);
		Assert.Contains("labelUnlockMessage: Level 6 completed!", screen);
		Assert.True(Scene.LevelManager.IsLevelUnlocked(7));
		Assert.DoesNotContain("[exception]", run.output.ToString());
	}

	[Fact]
	public void TheSameNumberGivesTheSameLevelWithObstaclesDownToNearTheGoal()
	{
		GameRun run = new GameRun();
		// The child positions of the level loaded at start, compared with those of a fresh
		// GenerateLevel(6).
		Level loaded = Scene.LevelManager.levels[6];
		List<Vector3> loadedParts = Parts(loaded);

		Level level = Scene.LevelManager.GenerateLevel(6);
		run.Do("wait 0.1");
		// Regenerating replaces the loaded level, whose old reference then compares equal to null,
		// and creates no level 7.
		Assert.True(loaded == null);
		Assert.True(Scene.LevelManager.levels[7] == null);
		Assert.True(level.IsGenerated);
		Assert.Equal(loadedParts, Parts(level));

		// Eight lanes, one more for each level up to 5, and the level number modulo 5.
		List<float> lanes = new List<float>();
		List<Vector3> blocks = new List<Vector3>();
		foreach (Transform child in level.transform)
		{
			if (child.CompareTag("Lane"))
			{
				lanes.Add(child.position.y);
			}
			else
			{
				blocks.Add(child.position);
			}
		}
		// For level 6 the count is 8 + 5 + 6 % 5 = 8 + 5 + 1 = 14 lanes.
		Assert.Equal(14, lanes.Count);
		float bottomY = lanes[lanes.Count - 1];
		Vector3 goal = Scene.Goal.transform.position;
		Assert.Equal(bottomY, goal.y);
		Assert.InRange(goal.x, 0f, 3f);

		Assert.Contains(blocks, b => b.y == bottomY);
		// Any block on the bottom lane must lie more than 3 units left of the goal.
		Assert.All(blocks, b => Assert.True(b.y > bottomY || b.x < goal.x - 3));
		Assert.Equal(Scene.Colorizer.lastSetColor.colorFore, level.GetComponentInChildren<SpriteRenderer>().color);
	}

	static List<Vector3> Parts(Level level)
	{
		// World positions of the direct children in their order, so equal lists mean the same
		// layout in the same order.
		List<Vector3> parts = new List<Vector3>();
		foreach (Transform child in level.transform)
		{
			parts.Add(child.position);
		}
		return parts;
	}
}
