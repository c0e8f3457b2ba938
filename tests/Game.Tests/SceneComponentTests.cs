/*
 * Drives the game through GameRun scripts or direct EngineLoop steps and checks scene behaviour:
 * camera scrolling across lanes, the fireworks' place and colour, a crash burst and its reset on
 * replay, moving blocks, ragdoll bone mirroring and several small UI components. Most tests start
 * from RaceOn, which seeds a save file in a fresh temporary folder, checks the track selection and
 * starts the race. WaitUntil and ActiveParticles then poll state exposed by the static Scene.
 * Scene, EngineLoop and Input are global, so each test builds its own run or scene before
 * asserting.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SceneComponentTests
{
	/// <summary>
	/// Tolerance below each wrap target in the lane test, 4/60 ≈ 0.067 units, since a scroll may
	/// pass its target by up to one step.
	/// </summary>
	const float kScrollStep = 4f / 60f;

	// A player who has made the tracks before the given one, which the track selection then shows.
	static GameRun RaceOn(int levelNr, bool insured = false)
	{
		// A unique folder per call keeps runs from sharing save data.
		string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		// Seeds the save file with UnlockedLevel set to levelNr * 4, e.g. 12 for level 3; the
		// assert below checks that the selection lands on levelNr.
		File.WriteAllText(Path.Combine(dir, "storage-device-1.plist"), "<plist version=\"1.0\"><dict><key>UnlockedLevel</key><integer>" + levelNr * 4 + "</integer></dict></plist>");
		GameRun run = new GameRun(dir);
		// Lets start-up finish and opens the track selection, then gives it 0.5 s before its
		// screen is read.
		run.Do("wait 2", "click MenuMain.OnPlayClicked", "wait 0.5");
		Assert.Contains("selected: Level " + levelNr, run.Screen());
		// Insurance is set while still on the track selection, before the race is started.
		if (insured)
		{
			Scene.GameProfile.ActivateInsurance();
		}
		run.Do("click MenuTrackSelect.OnPlayClicked");
		return run;
	}

	/// <summary>
	/// Polls in 0.02 s steps up to 500 times, so at most 10 s of game time, and fails the test if
	/// the condition still does not hold.
	/// </summary>
	static void WaitUntil(GameRun run, Func<bool> condition)
	{
		for (int i = 0; i < 500 && !condition(); ++i)
		{
			run.Do("wait 0.02");
		}
		Assert.True(condition());
	}

	/// <summary>
	/// Counts the emitter's direct children by their own activeSelf flag, so an inactive parent
	/// does not change the count.
	/// </summary>
	static int ActiveParticles()
	{
		int active = 0;
		foreach (Transform particle in Scene.ParticleEmitter.transform)
		{
			active += particle.gameObject.activeSelf ? 1 : 0;
		}
		return active;
	}

	[Fact]
	public void TheLanesScrollByEachWrapAndTheFireworksStayAtTheBottomOfTheView()
	{
		GameRun run = RaceOn(1);
		run.Do("wait 4.5", "tap");
		Transform camera = Scene.MainCamera.transform;
		// For lane 2 the camera must lie between -3.5 - kScrollStep and -3.5, for lane 3 between
		// -7 - kScrollStep and -7.
		for (int lane = 2; lane <= 3; ++lane)
		{
			WaitUntil(run, () => run.Screen().Contains("lane=" + lane));
			run.Do("wait 1");
			// Each wrap asks for 3.5; a step past it is taken off the next scroll.
			Assert.InRange(camera.position.y, -3.5f * (lane - 1) - kScrollStep, -3.5f * (lane - 1) + 0.001f);
		}
		run.Do("wait 2");
		Assert.Contains("state=finished", run.Screen());
		// Once finished, the fireworks sit at the camera's lower edge: camera y minus the
		// orthographic half-height, to three decimals.
		Assert.Equal(camera.position.y - Scene.MainCamera.orthographicSize, Scene.Firework.transform.position.y, 3);
		// Moves to the next colour set and applies it; the firework sprite's shared material must
		// then carry that set's foreground colour.
		Scene.Colorizer.IncreaseColorIndex();
		Scene.Colorizer.ApplyCurrentColorIndex();
		Assert.Equal(Scene.Colorizer.lastSetColor.colorFore, Scene.Firework.GetComponentInChildren<SpriteRenderer>().sharedMaterial.color);
	}

	[Fact]
	public void ACrashBurstsTheBikeWhichAReplayPutsBackTogether()
	{
		GameRun run = RaceOn(3, true);
		Vehicle vehicle = Scene.Driver.GetComponentInChildren<Vehicle>();
		// Resting local position, compared again after the replay.
		Vector3 wheelAtRest = vehicle.frontWheel.localPosition;
		run.Do("wait 4.5", "press");
		WaitUntil(run, () => Scene.Driver.invulnerableBlinksLeft >= 0);
		// Insured, the first block only makes the bike blink.
		Assert.False(vehicle.IsShowing());
		// 0.12 s into the blinking the bike must be visible again.
		run.Do("wait 0.12");
		Assert.True(vehicle.IsShowing());
		// After releasing and pressing again 1 s later, the next block explodes the bike.
		run.Do("release", "wait 1", "press");
		WaitUntil(run, () => Scene.Driver.isExploded);
		Assert.False(vehicle.Body.activeSelf);
		Assert.True(ActiveParticles() > 20);
		// World height of the wheel at the burst; 1.6 s later it must be over 5 units higher, with
		// every particle gone out.
		float wheelY = vehicle.frontWheel.position.y;
		run.Do("wait 1.6");
		Assert.Equal(0, ActiveParticles());
		Assert.True(vehicle.frontWheel.position.y > wheelY + 5);

		// Replay from the result menu must show the body again, put the front wheel back at rest
		// and clear its world rotation.
		run.Do("release", "wait 1.5", "click MenuResult.OnPlayClicked", "wait 0.1");
		Assert.True(vehicle.Body.activeSelf && vehicle.IsShowing());
		Assert.Equal(wheelAtRest, vehicle.frontWheel.localPosition);
		Assert.Equal(Quaternion.identity, vehicle.frontWheel.rotation);
	}

	[Fact]
	public void MovingBlocksGoBackAndForthInsideTheirAreaAndPauseAtTheEnds()
	{
		// Only the level that RaceOn loaded is used, so frames are stepped directly and the run is
		// not kept.
		RaceOn(3);
		Level level = Scene.LevelManager.activeLevel;
		// Takes the first vertical mover; its sprite's local x is what is tracked.
		BlockMover mover = Array.Find(level.GetComponentsInChildren<BlockMover>(), m => m.moveDirection == BlockMoveDirection.Vertical);
		BlockMoverPendula pendula = level.GetComponentInChildren<BlockMoverPendula>();
		BlockScaler scaler = level.GetComponentInChildren<BlockScaler>();
		// Min and max start at 9 and -9 so the first frame overwrites both.
		float minX = 9, maxX = -9, maxAngle = 0, maxScale = 0;
		int pausedFrames = 0;
		float lastX = 0;
		for (int frame = 0; frame < 60 * 7; ++frame)
		{
			EngineLoop.Step();
			float x = mover.blockSprite.transform.localPosition.x;
			minX = Math.Min(minX, x);
			maxX = Math.Max(maxX, x);
			// A frame counts as paused when the mover can move, sits at an end (x of 0 or 2) and
			// has not moved since the previous frame.
			pausedFrames += mover.canMove && (x == 0 || x == 2) && x == lastX ? 1 : 0;
			lastX = x;
			float angle = pendula.midBlock.localRotation.eulerAngles.z;
			// Folds the z angle so that 350° counts as 10°, measuring the swing the same on either
			// side.
			maxAngle = Math.Max(maxAngle, Math.Min(angle, 360 - angle));
			maxScale = Math.Max(maxScale, scaler.transform.localScale.x);
		}
		// The scaler spans 5 block widths: the block travels 2 units and waits 0.3 s at each end.
		Assert.Equal(0f, minX, 3);
		Assert.Equal(2f, maxX, 3);
		Assert.InRange(pausedFrames, 30, 60);
		Assert.Equal(45f, maxAngle, 1);
		Assert.Equal(1.8f, maxScale, 3);
	}

	/// <summary>
	/// Creates an empty child named name under parent, keeping local coordinates since
	/// worldPositionStays is false.
	/// </summary>
	static Transform Part(Transform parent, string name)
	{
		Transform part = new GameObject(name).transform;
		part.SetParent(parent, false);
		return part;
	}

	[Fact]
	public void TheRagdollTurnsTheCharacterWithTheRiderUntilItFallsLoose()
	{
		EngineLoop.Reset();
		GameObject prefab = GameObject.CreatePrefab("Character");
		GameEngineAnimatedCharacter character = prefab.AddComponent<GameEngineAnimatedCharacter>();
		character.bonePelvis = Part(prefab.transform, "Hips");
		Part(Part(character.bonePelvis, "RightUpLeg"), "RightLeg");
		Part(Part(character.bonePelvis, "LeftUpLeg"), "LeftLeg");
		Part(character.bonePelvis, "Head");
		// Each name gets a child with a collider and rigidbody, stored by reflection in the field
		// named "body" plus the name, e.g. bodyHead.
		foreach (string body in new[] { "Pelvis", "LeftHips", "LeftKnee", "RightHips", "RightKnee", "LeftArm", "LeftElbow", "RightArm", "RightElbow", "MiddleSpine", "Head" })
		{
			Transform part = Part(character.bonePelvis, "Body" + body);
			part.gameObject.AddComponent<Collider>();
			typeof(GameEngineAnimatedCharacter).GetField("body" + body).SetValue(character, part.gameObject.AddComponent<Rigidbody>());
		}

		Ragdoll ragdoll = null;
		// The rider, its 2D parts and the ragdoll's fields are all set inside the scene load, so
		// the next Step finds them in place.
		EngineLoop.LoadScene(() =>
		{
			GameObject rider = new GameObject("Rider");
			rider.transform.SetParent(new GameObject("Bike").transform, false);
			ragdoll = rider.AddComponent<Ragdoll>();
			ragdoll.prefabAnimatedCharacter = character;
			ragdoll.AnimatedCharacterParent = rider;
			ragdoll.physicMaterial = new PhysicMaterial();
			ragdoll.goHead = Part(rider.transform, "Head2D").gameObject;
			ragdoll.goHead.AddComponent<SpriteRenderer>();
			ragdoll.goThighRight = Part(rider.transform, "ThighRight").gameObject;
			ragdoll.goThighLeft = Part(rider.transform, "ThighLeft").gameObject;
			// Gives every public Rigidbody2D field of Ragdoll, such as rbHead, its own component
			// on the rider.
			foreach (System.Reflection.FieldInfo field in typeof(Ragdoll).GetFields())
			{
				if (field.FieldType == typeof(Rigidbody2D))
				{
					field.SetValue(ragdoll, rider.AddComponent<Rigidbody2D>());
				}
			}
		});
		// After one step the ragdoll holds a kinematic character copy parented to itself, with the
		// 2D head sprite hidden.
		EngineLoop.Step();
		GameEngineAnimatedCharacter made = ragdoll.animatedCharacter;
		Assert.Same(ragdoll.transform, made.transform.parent);
		Assert.True(made.bodyHead.isKinematic);
		Assert.False(ragdoll.goHead.GetComponent<SpriteRenderer>().enabled);

		// Turning the 2D thigh by 5° must turn the copy's RightUpLeg by the same 5° within 0.05 s.
		Transform upLeg = ragdoll.FindDeepChild(made.transform, "RightUpLeg");
		ragdoll.goThighRight.transform.Rotate(0, 0, 5);
		EngineLoop.Run(0.05f);
		Assert.Equal(5f, Quaternion.Angle(Quaternion.identity, upLeg.localRotation), 2);

		// The head velocity (4, 2) reaches the 3D head scaled by 0.5 as (2, 1, 0); the copy is
		// also unparented, non-kinematic and given the ragdoll's physic material.
		ragdoll.rbHead.velocity = new Vector2(4, 2);
		ragdoll.EnableRagdoll(0.5f);
		Assert.True(ragdoll.IsRagDoll());
		Assert.Null(made.transform.parent);
		Assert.False(made.bodyHead.isKinematic);
		Assert.Same(ragdoll.physicMaterial, made.bodyHead.GetComponent<Collider>().material);
		Assert.Equal(new Vector3(2, 1, 0), made.bodyHead.velocity);
		// The thigh now stands at 10° yet the leg stays at 5°: once loose, the character no longer
		// follows the rider.
		ragdoll.goThighRight.transform.Rotate(0, 0, 5);
		EngineLoop.Run(0.05f);
		Assert.Equal(5f, Quaternion.Angle(Quaternion.identity, upLeg.localRotation), 2);
	}

	[Fact]
	public void TheSmallComponentsDoTheirPartWhenTheEngineCallsThem()
	{
		GameRun run = new GameRun();
		GameObject bubble = null;
		GameObject shownAtOnce = null;
		SpriteShadow shadow = null;
		RandomObjectEnabler enabler = null;
		Tip tip = null;
		ScrollRect scroll = null;
		EngineLoop.LoadScene(() =>
		{
			enabler = new GameObject("RandomObjectEnabler").AddComponent<RandomObjectEnabler>();
			// Four objects and a range of 2 to 3, checked right after the scene loads.
			enabler.gameObjects = new[] { new GameObject("A"), new GameObject("B"), new GameObject("C"), new GameObject("D") };
			enabler.minAmount = 2;
			enabler.maxAmount = 3;
			bubble = new GameObject("SpeechBubble");
			bubble.AddComponent<SpeechBubble>().text = bubble.AddComponent<Text>();
			shownAtOnce = new GameObject("SpeechBubble");
			shownAtOnce.AddComponent<SpeechBubble>().text = shownAtOnce.AddComponent<Text>();
			// Shown before the first step, so it must stay visible while the other bubble starts
			// hidden.
			shownAtOnce.GetComponent<SpeechBubble>().Show("Ready?");
			shadow = new GameObject("Bike").AddComponent<SpriteShadow>();
			shadow.spriteShadow = new GameObject("Shadow").transform;
			// The bike is turned 90° about y; after a step the shadow must stand at Euler (90, 90,
			// 0).
			shadow.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
			tip = new GameObject("Tip").AddComponent<Text>().gameObject.AddComponent<Tip>();
			scroll = new GameObject("Scroll").AddComponent<ScrollRect>();
			scroll.gameObject.AddComponent<ScrollRectController>().speed = 0.5f;
		});
		int shown = Array.FindAll(enabler.gameObjects, go => go.activeSelf).Length;
		Assert.InRange(shown, 2, 3);

		// The tip added here is the text the Tip component shows after the later waits.
		Scene.GameProfile.tips.Add("Hold longer on long lanes.");
		EngineLoop.Step();
		Assert.False(bubble.activeSelf);
		Assert.True(shownAtOnce.activeSelf);
		Assert.Equal(0f, Quaternion.Angle(Quaternion.Euler(90f, 90f, 0f), shadow.spriteShadow.rotation), 1);

		// Shown with 1 s; after 4.1 s of waiting the bubble must be hidden again.
		bubble.GetComponent<SpeechBubble>().Show("Go!", 1f);
		Assert.True(bubble.activeSelf);
		run.Do("wait 4.1");
		Assert.False(bubble.activeSelf);
		Assert.Equal("Hold longer on long lanes.", tip.GetComponent<Text>().text);

		// Holding a remote's scroll-down button scrolls the list down at its speed.
		Input.SetButton("UIScrollDown", true);
		run.Do("wait 1");
		Input.SetButton("UIScrollDown", false);
		run.Do("wait 1");
		// One second held at speed 0.5 must leave the list at 0.5, unchanged after the button is
		// released.
		Assert.Equal(0.5f, scroll.verticalNormalizedPosition, 1);

		// A drawer that is gone draws no more swipes.
		GameObject detector = GameObject.Find("SwipeDetector");
		// With SwipeDrawer removed and the line cleared, a swipe must leave the line renderer
		// empty.
		UnityEngine.Object.Destroy(detector.GetComponent<SwipeDrawer>());
		detector.GetComponent<LineRenderer>().positionCount = 0;
		run.Do("wait 0.1", "swipe left");
		Assert.Equal(0, detector.GetComponent<LineRenderer>().positionCount);
	}
}
