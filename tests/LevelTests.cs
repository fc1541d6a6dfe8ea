/*
 * Exercises a level scene by stepping it through frames with scripted pad input and then checking
 * positions, flags, rumble values and logged sounds. Each test owns a fresh Level, usually starts
 * the round through Start, feeds input with Play, and reads results through X, Heard, JumpPeak or
 * ShootAndPush. Sounds are checked by capturing console output, so the console writer is shared
 * state that each test replaces. Some tests swap in a new Level partway through to compare two
 * setups from clean state.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test loads the start's level and plays it on pad input, as the start does. The level and
/// the singletons are static, so all tests stay in this class and none runs in parallel.
/// </summary>
public class LevelTests
{
	/// <summary>
	/// Tests that need a second clean scene assign a new Level here rather than resetting this one.
	/// </summary>
	Level level = new Level();
	StringWriter output = new StringWriter();

	public LevelTests()
	{
		// xUnit builds a new instance for each test, so each test gets its own writer and Heard
		// sees only that test's sounds.
		Console.SetOut(output);
	}

	// Moves the spawns, then both pads hold A: the restart places player 1 at x, y and player 2 at x - 2.
	void Start(float x = 2, float y = 1)
	{
		level.gameManager.p1Spawn.position = new Vector3(x, y, 0);
		level.gameManager.p2Spawn.position = new Vector3(x - 2, 1, 0);
		// With the defaults the camera spawn sits at x 1, midway between the players at 2 and 0,
		// as the restart test later asserts.
		level.gameManager.camSpawn.position = new Vector3(x - 1, 3, -10);
		level.Play("1 1A 2A");
		level.Play("20");
	}

	float X(Component thing)
	{
		return thing.transform.position.x;
	}

	/// <summary>
	/// Searches all output logged so far, so a sound stays heard once played; a negative check only
	/// means it has not played yet.
	/// </summary>
	bool Heard(string sound)
	{
		return output.ToString().Contains("sound: " + sound);
	}

	[Fact]
	public void ReadyScreenStartsTheRoundWhenBothPadsHoldA()
	{
		// The menu is up before any frame runs.
		Assert.True(level.gameManager.menu.activeSelf);
		level.Play("25");
		Assert.False(level.readyScreen.p1.enabled || level.readyScreen.p2.enabled);
		Assert.True(Heard("menuMusic on Music"));
		level.Play("1A");
		Assert.Equal("P1 Ready", level.readyScreen.p1.text);
		Assert.Equal("Press A", level.readyScreen.p2.text);
		level.Play("2A");
		// Pressing A on separate frames does not start the round; both pads must hold A on the
		// same frame.
		Assert.True(level.gameManager.menu.activeSelf);
		level.Play("1A 2A");
		Assert.False(level.gameManager.menu.activeSelf);
		// The round starts on the "1A 2A" frame, and game music is still silent 24 frames later
		// but has played after the 25th.
		level.Play("24");
		Assert.False(Heard("gameMusic"));
		level.Play("1");
		Assert.True(Heard("gameMusic on Music"));
	}

	[Fact]
	public void PlayerRunsTurnsAndJumpsOnceUntilLanding()
	{
		Start();
		level.Play("10 1<");
		Assert.True(X(level.p1) < 2);
		Assert.Equal(-1, level.p1.transform.localScale.x);
		level.Play("1 1>");
		Assert.Equal(1, level.p1.transform.localScale.x);
		// A longer hold jumps higher up to a cap: 13 and 20 held frames reach the same peak to two
		// decimals.
		Assert.True(JumpPeak(5) < JumpPeak(10));
		Assert.Equal(JumpPeak(13), JumpPeak(20), 2);

		level.Play("10 1A");
		// After the two frames without input, player 1 is still airborne, so the next A presses
		// must not lift it again.
		level.Play("2");
		float falling = level.p1.transform.position.y;
		level.Play("5 1A");
		Assert.True(level.p1.transform.position.y < falling);

		// The chaser, near by now, back on its spawn first.
		level.chaser.transform.position = level.gameManager.entitySpawn.position;
		// Players 1 and 2 walk apart for 60 frames until the camera clamp stops them.
		level.Play("60 1> 2<");
		// Clamped in FixedUpdate, then moved one step: inside the view, within a step of the limits.
		Assert.InRange(Camera.main.WorldToViewportPoint(level.p1.transform.position).x, 0.97f, 1);
		Assert.InRange(Camera.main.WorldToViewportPoint(level.p2.transform.position).x, 0, 0.03f);
	}

	float JumpPeak(int frames)
	{
		float peak = 0;
		// The 120 frames give the jump time to end, so every call starts and ends on the ground.
		for (int i = 0; i < 120; i++)
		{
			level.Play(i < frames ? "1A" : "");
			peak = Math.Max(peak, level.p1.transform.position.y);
		}
		// This landing check at y 1 also makes successive JumpPeak calls comparable.
		Assert.Equal(1, level.p1.transform.position.y, 2);
		return peak;
	}

	[Fact]
	public void GunShootsAndPassesToTheOtherPlayerAfterMaxFire()
	{
		Start();
		level.Play("2X");
		// Player 2 cannot fire while player 1 holds the gun.
		Assert.False(Heard("gunShot"));
		level.Play("1X");
		Assert.True(Heard("gunShot on GunFx"));
		Assert.True(level.gun.lRend.gameObject.activeSelf);
		Assert.Equal(3, level.gun.lRend.GetPosition(0).x, 2);
		Assert.Equal(5.7f, level.gun.lRend.GetPosition(1).x, 2);
		// The shot moves the key from its spawn at x 6 to x 9.
		Assert.Equal(9, X(level.key));
		// The beam stays visible for four more frames and is hidden on the fifth.
		level.Play("4");
		Assert.True(level.gun.lRend.gameObject.activeSelf);
		level.Play("1");
		Assert.False(level.gun.lRend.gameObject.activeSelf);

		level.Play("1X");
		level.Play("1");
		Assert.True(level.p1.hasGun);
		level.Play("1X");
		// The third shot by player 1 hands the gun to player 2.
		Assert.True(level.p2.hasGun && !level.p1.hasGun);
		Assert.Equal(level.p2.transform, level.gun.transform.parent);
		// The players have swapped places: player 1 started at x 2 and player 2 at x 0.
		Assert.Equal(0, X(level.p1), 2);
		Assert.Equal(2, X(level.p2), 2);
		level.Play("1");
		// Index 0 is PlayerIndex.One and index 1 is PlayerIndex.Two; 25 frames later pad Two's
		// left motor is back at 0.
		Assert.Equal(1, XInputDotNetPure.GamePad.leftMotor[0]);
		Assert.Equal(1, XInputDotNetPure.GamePad.rightMotor[1]);
		Assert.True(Heard("glitch on Effects"));
		level.Play("25");
		Assert.Equal(0, XInputDotNetPure.GamePad.leftMotor[1]);
	}

	[Fact]
	public void KeyOnceShotOpensItsLinkedObjectsWhenTouched()
	{
		Start();
		level.Play("40 1>");
		// Walking to the key without shooting it leaves the key and the wall in place.
		Assert.True(level.key.gameObject.activeSelf && level.wall.activeSelf);
		// Walk back, face right again, then shoot so the key is hit from the left.
		level.Play("40 1<");
		level.Play("1 1>");
		level.Play("1X");
		Assert.Equal(9, X(level.key));
		level.Play("60 1>");
		Assert.False(level.wall.activeSelf);
		Assert.True(level.gate.GetComponent<Animator>().GetBool("Open"));
		Assert.False(level.key.gameObject.activeSelf);
	}

	[Fact]
	public void LinkedBoxShowsItsSiblingThatThenMovesWithIt()
	{
		Start(18);
		ShootAndPush(level.linkedBox, level.linkedBox.sibling);
	}

	// Player 1 shoots the object before it and pushes it: each sibling is shown and moves with it.
	void ShootAndPush(Component pushed, params GameObject[] siblings)
	{
		level.Play("1X");
		float start = X(pushed);
		float[] starts = Array.ConvertAll(siblings, sibling => X(sibling.transform));
		level.Play("30 1>");
		level.Play("5");
		// The pushed object must move more than two units for the sibling check to mean anything.
		Assert.True(X(pushed) - start > 2);
		for (int i = 0; i < siblings.Length; i++)
		{
			Assert.True(siblings[i].activeSelf);
			// Each sibling must move the same distance as the pushed object, within 0.15.
			Assert.Equal(X(pushed) - start, X(siblings[i].transform) - starts[i], 0.15);
		}
	}

	[Fact]
	public void FallingBoxComesBackOnItsSpawnAndATopOneHides()
	{
		// Each pass uses a fresh Level, so the first pass leaves no state for the second.
		foreach (bool top in new bool[] { false, true })
		{
			level = new Level();
			level.fallingBox.topFallingBox = top;
			Start(14, 2);
			// Starts at the spawn height of 2, so lowest falls below 1.5 only if the box really
			// drops.
			float lowest = 2;
			for (int i = 0; i < 60; i++)
			{
				level.Play(i < 20 ? "1>" : "");
				lowest = Math.Min(lowest, level.fallingBox.transform.position.y);
			}
			Assert.True(lowest < 1.5f);
			Assert.Equal(15.4f, X(level.fallingBox), 2);
			Assert.Equal(1.5f, level.fallingBox.transform.position.y, 2);
			// The box stays shown when topFallingBox is false and is hidden when it is true.
			Assert.Equal(!top, level.fallingBox.gameObject.activeSelf);
		}
	}

	[Fact]
	public void Linked3ShowsItsSecondSiblingOnceAndMovesBothWithIt()
	{
		Start(34);
		ShootAndPush(level.linked3, level.linked3.sibling, level.linked3.sibling2);

		level.linked3.sibling2.SetActive(false);
		level.Play("1X");
		// A second shot does not show sibling2 again after it has been hidden.
		Assert.False(level.linked3.sibling2.activeSelf);

		// Once more after a restart.
		level.gameManager.ShowMenu(true);
		Start(34);
		level.Play("1X");
		Assert.True(level.linked3.sibling2.activeSelf);
	}

	[Fact]
	public void TransformingObjectSwapsForItsSibling()
	{
		Start(29);
		level.Play("1X");
		Assert.True(level.transf.sibling.activeSelf);
		Assert.False(level.transf.gameObject.activeSelf);
	}

	[Fact]
	public void PushingTheBoxOntoThePlateOpensTheDoor()
	{
		Start(18);
		level.Play("40 1>");
		// An inactive door is the open state, as the plate test confirms.
		Assert.False(level.door.activeSelf);
	}

	[Fact]
	public void PlateCountsInteractablesUpAndDown()
	{
		Start();
		level.linkedBox.transform.position = new Vector3(24, 0.75f, 0);
		level.key.transform.position = new Vector3(24, 0.5f, 0);
		level.Play("1");
		// The door stays inactive while either the box or the key is on the plate at x 24.
		Assert.False(level.door.activeSelf);
		level.linkedBox.transform.position = new Vector3(20, 0.75f, 0);
		level.Play("1");
		Assert.False(level.door.activeSelf);
		Assert.False(Heard("door"));
		level.key.transform.position = new Vector3(6, 1, 0);
		level.Play("1");
		// Only when the last object leaves does the door come back and its sound play.
		Assert.True(level.door.activeSelf);
		Assert.True(Heard("door on Effects"));
	}

	[Fact]
	public void LaserAndZoneTrapKillAPlayer()
	{
		Start(45.2f);
		Assert.Equal(new Vector3(47, 0, 0), level.laser.lRend.GetPosition(1));
		level.Play("20 1>");
		Assert.Equal(2, level.laser.splashSprite.position.y, 2);
		// A death shows the menu and locks both players, not only the one hit.
		Assert.True(level.gameManager.menu.activeSelf && level.p1.lockPlayer && level.p2.lockPlayer);

		// A death acts once a life: the beam, still on the player, does not show the screen again.
		level.gameManager.ShowMenu(false);
		level.Play("5");
		Assert.False(level.gameManager.menu.activeSelf);
		// A beam that meets nothing.
		level.laser.raydir = new Vector3(0, 1, 0);
		level.Play("1");

		level = new Level();
		Start(45.2f);
		level.Play("3 2<");
		// Player 2 steps left from x 43.2 for three frames and dies, which locks it and shows the
		// menu.
		Assert.True(level.gameManager.menu.activeSelf && level.p2.lockPlayer);
	}

	[Fact]
	public void ChaserMovesRightAndKillsAPlayerItTouches()
	{
		Start();
		// The chaser starts at x -9 and moves 20 steps of 0.02 s at speed 0.3, so 0.12 units, to x
		// -8.88.
		Assert.Equal(-9 + 20 * 0.02f * 0.3f, X(level.chaser), 3);
		// Placed just left of player 2, who stands at x 0.
		level.chaser.transform.position = new Vector3(-1.05f, 3, 0);
		level.Play("20");
		Assert.True(level.gameManager.menu.activeSelf);
		Assert.Equal(0, level.chaser.speed);
	}

	[Fact]
	public void CameraFollowsThePlayersUntilTooFarApart()
	{
		Start(6);
		// The camera starts midway between the players: (6 + 4) / 2 = 5.
		Assert.Equal(5, X(level.cameraFollow), 2);
		level.Play("30 1>");
		level.Play("60");
		Assert.Equal((X(level.p1) + X(level.p2)) / 2, X(level.cameraFollow), 2);
		level.Play("80 2<");
		float far = X(level.cameraFollow);
		// Player 2 walks left until the gap reaches maxDistPlayer; from then on the camera no
		// longer moves.
		Assert.True(X(level.p1) - X(level.p2) >= level.cameraFollow.maxDistPlayer);
		level.Play("20 1> 2<");
		Assert.Equal(far, X(level.cameraFollow));
	}

	[Fact]
	public void RestartPutsEverythingBackAfterAGameOver()
	{
		Start();
		level.Play("1X");
		level.Play("60 1>");
		level.Play("1X");
		level.Play("1");
		level.Play("1X");
		Assert.True(level.p2.hasGun);
		Assert.True(level.gate.GetComponent<Animator>().GetBool("Open"));
		// Places the chaser just behind player 1 so the round ends in a game over.
		level.chaser.transform.position = new Vector3(X(level.p1) - 1.05f, 3, 0);
		level.Play("20");
		Assert.True(level.gameManager.menu.activeSelf);

		level.Play("1A 2A");
		// The restart puts each object back at its spawn and reverses each change made during the
		// round.
		Assert.Equal(new Vector3(2, 1, 0), level.p1.transform.position);
		Assert.Equal(new Vector3(0, 1, 0), level.p2.transform.position);
		Assert.Equal(new Vector3(-9, 3, 0), level.chaser.transform.position);
		Assert.Equal(1, X(level.cameraFollow));
		Assert.True(level.p1.hasGun);
		Assert.Equal(level.p1.transform, level.gun.transform.parent);
		Assert.False(level.gate.GetComponent<Animator>().GetBool("Open"));
		Assert.Equal(new Vector3(6, 1, 0), level.key.transform.position);
		Assert.True(level.key.gameObject.activeSelf && level.wall.activeSelf);
		level.Play("1X");
		Assert.Equal(9, X(level.key));
		Assert.False(level.p1.lockPlayer || level.p2.lockPlayer);
		Assert.Equal(0.3f, level.chaser.speed);
	}

	[Fact]
	public void EscapeQuits()
	{
		level.Play("esc");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void EachSoundPlaysItsClipOnItsSource()
	{
		level.Play("1");
		// "Gun" is listed twice to show that a clip plays again on a repeated call.
		string[] names = { "Gun", "GlitchSound", "DoorSound", "Menu", "Game", "Gun" };
		foreach (string name in names)
			AudioManager.instance.PlayFXSound(name);
		// Carriage returns are stripped so the check holds whatever line ending the console writer
		// uses.
		Assert.EndsWith("sound: gunShot on GunFx\nsound: glitch on Effects\nsound: door on Effects\nsound: menuMusic on Music\nsound: gameMusic on Music\nsound: gunShot on GunFx\n", output.ToString().Replace("\r", ""));
	}
}
