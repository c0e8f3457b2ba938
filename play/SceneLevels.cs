using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The tracks: the endless title track, the tutorial, the hand-made levels and the levels the
/// game's LevelGenerator made, all children of the LevelManager. Lanes are 10.35 long and lie 3.5
/// apart, the first at y 3.5; the bike wraps from the right end of a lane to the left end of the
/// next one down, and the goal waits on the bottom lane.
/// </summary>
public static partial class Scene
{
	const float kFirstLaneY = 3.5f;
	const float kLaneDistanceY = 3.5f;
	const float kLaneLength = 10.35f;

	/// <summary>
	/// The hand-made levels 1 to 5: the requested time, whether it is a leaderboard race, and one
	/// string per lane listing its obstacles as kind and x ("B" block, "V" block sliding along the
	/// lane, "H" block moving up and down, "P" pendulum, "S" pulsing block). A time faster than half
	/// the requested one is never stored, so each requested time lies below twice a good run; level
	/// 1 is made in time without a wheelie, the others need some.
	/// </summary>
	static readonly object[][] trackLevels =
	{
		new object[] { 7.0f, false, new[] { "B0.5", "B-2.5 B2", "B-3.5" } },
		new object[] { 7.0f, false, new[] { "B-1.5 B3", "V-1", "B-3 H1.5", "B-3.5" } },
		new object[] { 14.0f, true, new[] { "B0", "P-1.5 B3.5", "S-2 B2.5", "V-3 B3", "H-3" } },
		new object[] { 9.2f, false, new[] { "B-2 B2.5", "H-3 B1.5", "P0", "B-3 S1.5 B4", "B-2.5" } },
		new object[] { 11.2f, false, new[] { "S-1.5 B3", "V-3.5 B2.5", "H-2 P2.5", "B-3.5 B0.5 B4", "V-2.5 H2", "B-3" } }
	};

	static void BuildLevels()
	{
		GameObject managerObject = Obj("LevelManager", null);
		LevelManager = managerObject.AddComponent<LevelManager>();
		LevelManager.driver = Driver;
		LevelManager.audioPlayer = AudioPlayer;
		LevelManager.stats = Stats;
		LevelManager.cameraTrackBounds = MainCamera.GetComponent<CameraTrackBounds>();
		LevelManager.particleEmitter = ParticleEmitter;
		LevelManager.starter = Starter;
		LevelManager.goal = Goal;
		Stats.levelManager = LevelManager;
		Starter.levelManager = LevelManager;
		Goal.levelManager = LevelManager;
		LeaderboardHandler.levelManager = LevelManager;

		BuildTitleLevel(managerObject.transform);

		List<Level> levels = new List<Level>();
		levels.Add(BuildTutorial(managerObject.transform));
		for (int i = 0; i < trackLevels.Length; ++i)
		{
			object[] data = trackLevels[i];
			Level level = NewLevel(managerObject.transform, "Level" + (i + 1), (float)data[0]);
			level.HasLeaderboard = (bool)data[1];
			string[] lanes = (string[])data[2];
			for (int lane = 0; lane < lanes.Length; ++lane)
			{
				Transform laneTransform = Lane(level.transform, 0, kFirstLaneY - lane * kLaneDistanceY).transform;
				foreach (string obstacle in lanes[lane].Split(' '))
				{
					Obstacle(laneTransform, obstacle[0], float.Parse(obstacle.Substring(1), System.Globalization.CultureInfo.InvariantCulture));
				}
			}
			levels.Add(level);
		}

		// Levels 6 and 7 are the LevelGenerator's, seeded with their number.
		BuildGenerator();
		int firstGenerated = levels.Count;
		for (int levelNr = firstGenerated; levelNr < firstGenerated + 2; ++levelNr)
		{
			Level generated = LevelManager.GenerateLevel(levelNr, false);
			generated.name = "Level" + levelNr;
			levels.Add(generated);
		}
		Goal.MoveFromScreen();

		LevelManager.levels = levels.ToArray();
		GameProfile.levels = levels;
	}

	static Level NewLevel(Transform parent, string name, float requestedTime)
	{
		GameObject go = Obj(name, parent);
		go.tag = "Level";
		Level level = go.AddComponent<Level>();
		level.requestedTime = requestedTime;
		level.starter = Starter.gameObject;
		level.goal = Goal.gameObject;
		return level;
	}

	static GameObject Lane(Transform parent, float x, float y)
	{
		GameObject lane = Obj("Lane", parent, x, y);
		lane.tag = "Lane";
		SpriteObj("Track", lane.transform, 0, -0.05f, kLaneLength * 2, 0.2f);
		return lane;
	}

	/// <summary>
	/// The endless track behind the main menu: three lane pieces that DemoTrack moves ahead as the
	/// bike reaches their ends. The demo bike lands before each block and rises again after it.
	/// </summary>
	static void BuildTitleLevel(Transform parent)
	{
		GameObject title = Obj("LevelTitle", parent);
		title.tag = "LevelTitle";
		title.AddComponent<Level>();
		DemoTrack demoTrack = title.AddComponent<DemoTrack>();
		demoTrack.pieceLength = kLaneLength;
		for (int i = 0; i < 3; ++i)
		{
			Transform piece = Lane(title.transform, i * kLaneLength, 0).transform;
			Box(Obj("BikeDown", piece, -1.2f, 0), 0.3f, 2, 1).gameObject.tag = "BikeDown";
			Obstacle(piece, 'B', 3.3f);
			Box(Obj("BikeRev", piece, 4.0f, 0), 0.3f, 2, 1).gameObject.tag = "BikeRev";
			GameObject end = Obj("LaneEnd", piece, 5.0f, 0);
			Box(end, 0.3f, 2, 1);
			end.AddComponent<LaneEnd>().demoTrack = demoTrack;
		}
		// The main menu shows it when it first opens, which also puts the bike on it.
		title.SetActive(false);
	}

	/// <summary>
	/// Level 0. At the green light the bike is held until the player taps; on the first lane it
	/// stops before a block until the button is let go; on the second it stops until a tap and
	/// warns without stopping; on the last lane it points to the goal.
	/// </summary>
	static Level BuildTutorial(Transform parent)
	{
		Level level = NewLevel(parent, "Tutorial", 30);
		level.IsTutorial = true;
		Tutorial tutorial = level.gameObject.AddComponent<Tutorial>();
		tutorial.stats = Stats;
		tutorial.driver = Driver;

		Transform lane0 = Lane(level.transform, 0, kFirstLaneY).transform;
		TutorialTrigger(lane0, -4.5f, "Tap to start! Hold to ride a wheelie: it makes you faster.", TriggerHaltType.OnStart, TriggerOmitType.Touch, 0);
		TutorialTrigger(lane0, -1.0f, "Let go before a block: a flat bike rides over it.", TriggerHaltType.OnContact, TriggerOmitType.Release, 1.0f);
		Obstacle(lane0, 'B', 4.0f);

		Transform lane1 = Lane(level.transform, 0, kFirstLaneY - kLaneDistanceY).transform;
		TutorialTrigger(lane1, -4.0f, "Tap, then hold again to speed up.", TriggerHaltType.OnContact, TriggerOmitType.Touch, 0.5f);
		TutorialTrigger(lane1, -1.5f, "Let go before the block!", TriggerHaltType.NoHalt, TriggerOmitType.TimeOnly, 1.5f);
		Obstacle(lane1, 'B', 3.5f);

		Transform lane2 = Lane(level.transform, 0, kFirstLaneY - 2 * kLaneDistanceY).transform;
		TutorialTrigger(lane2, -4.0f, "Ride on to the goal!", TriggerHaltType.NoHalt, TriggerOmitType.TimeOnly, 2.0f);
		return level;
	}

	static void TutorialTrigger(Transform lane, float x, string text, TriggerHaltType haltType, TriggerOmitType omitType, float minTimeVisible)
	{
		GameObject go = Obj("TutorialTrigger", lane, x, 0);
		if (haltType != TriggerHaltType.OnStart)
		{
			Box(go, 0.2f, 2, 1);
		}
		TutorialTrigger trigger = go.AddComponent<TutorialTrigger>();
		trigger.tutorialText = text;
		trigger.haltType = haltType;
		trigger.omitType = omitType;
		trigger.minTimeVisible = minTimeVisible;
		trigger.TextPosition = Obj("TextPosition", go.transform, 0, 2.5f);
	}

	static void Obstacle(Transform lane, char kind, float x)
	{
		GameObject root = Obj(kind == 'B' ? "Block" : "MovingBlock", lane, x, 0);
		root.tag = "Obstacle";
		switch (kind)
		{
			case 'B':
				BlockParts(root);
				break;
			case 'V':
				Mover(root, BlockMoveDirection.Vertical);
				break;
			case 'H':
				Mover(root, BlockMoveDirection.Horizontal);
				break;
			case 'P':
				BlockMoverPendula pendula = root.AddComponent<BlockMoverPendula>();
				pendula.moveSpeed = 80;
				pendula.maxAngle = 45;
				pendula.midBlock = Obj("Pivot", root.transform, 0, 2.4f).transform;
				pendula.blockSprite = MovingBlock(pendula.midBlock, 0, -2.0f);
				pendula.block = pendula.blockSprite.transform;
				break;
			case 'S':
				BlockScaler scaler = MovingBlock(root.transform, 0, 0.25f).gameObject.AddComponent<BlockScaler>();
				scaler.maxScale = 1.8f;
				scaler.scaleSpeed = 1.2f;
				break;
		}
	}

	/// <summary>
	/// A block standing on its lane: the root sits at lane height with the box above it, as the
	/// LevelGenerator places it.
	/// </summary>
	static void BlockParts(GameObject root)
	{
		Box(root, 0.5f, 0.5f, 0.25f);
		SpriteObj("Sprite", root.transform, 0, 0.25f);
	}

	static SpriteRenderer MovingBlock(Transform parent, float x, float y)
	{
		SpriteRenderer block = SpriteObj("Block", parent, x, y);
		block.gameObject.tag = "Obstacle";
		Box(block.gameObject, 0.5f, 0.5f);
		return block;
	}

	/// <summary>
	/// A block that travels 2 units inside the area its scaler spans: along the lane (Vertical) or
	/// up from it (Horizontal), pausing at each end.
	/// </summary>
	static BlockMover Mover(GameObject root, BlockMoveDirection direction)
	{
		BlockMover mover = root.AddComponent<BlockMover>();
		mover.moveDirection = direction;
		mover.moveSpeed = 2.0f;
		mover.directionDelay = 0.3f;
		bool alongLane = direction == BlockMoveDirection.Vertical;
		mover.scaler = Obj("Scaler", root.transform, alongLane ? 1.0f : 0, alongLane ? 0.25f : 1.25f).transform;
		mover.scaler.localScale = alongLane ? new Vector3(5, 1, 1) : new Vector3(1, 5, 1);
		SpriteRenderer background = SpriteObj("Background", mover.scaler, 0, 0);
		background.color = new Color(1, 1, 1, 0.15f);
		mover.background = background.transform;
		mover.blockSprite = MovingBlock(root.transform, 0, 0.25f);
		return mover;
	}

	/// <summary>
	/// The LevelGenerator with its prefabs: a level, a lane and the blocks. A generated level is
	/// long, so it asks for 35 s.
	/// </summary>
	static void BuildGenerator()
	{
		LevelGenerator = Obj("LevelGenerator", null).AddComponent<LevelGenerator>();
		LevelManager.levelGenerator = LevelGenerator;
		LevelGenerator.levels = LevelManager;
		LevelGenerator.starter = Starter;
		LevelGenerator.goal = Goal;
		LevelGenerator.colorizer = Colorizer;

		GameObject levelPrefab = GameObject.CreatePrefab("Level");
		levelPrefab.tag = "Level";
		levelPrefab.AddComponent<Level>().requestedTime = 35;
		LevelGenerator.prefabLevel = levelPrefab;

		GameObject lanePrefab = GameObject.CreatePrefab("Lane");
		lanePrefab.tag = "Lane";
		SpriteObj("Track", lanePrefab.transform, 0, -0.05f, kLaneLength * 2, 0.2f);
		LevelGenerator.prefabLane = lanePrefab;

		GameObject blockPrefab = GameObject.CreatePrefab("Block");
		blockPrefab.tag = "Obstacle";
		BlockParts(blockPrefab);
		LevelGenerator.prefabBlock = blockPrefab;

		GameObject vertical = GameObject.CreatePrefab("MovingBlockVertical");
		vertical.tag = "Obstacle";
		Mover(vertical, BlockMoveDirection.Vertical);
		LevelGenerator.prefabBlockMovingVertical = vertical;

		GameObject horizontal = GameObject.CreatePrefab("MovingBlockHorizontal");
		horizontal.tag = "Obstacle";
		Mover(horizontal, BlockMoveDirection.Horizontal);
		LevelGenerator.prefabBlockMovingHorizontal = horizontal;
	}
}
