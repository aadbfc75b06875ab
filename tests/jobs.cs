/*
 * Drives the host through its Frame method one input line at a time, then checks ball velocity,
 * camera yaw, PlayerPrefs, scene contents and the captured console output. PlayerPrefs, Time,
 * Input and Application are static, so the constructor resets them before each test. Run repeats a
 * line, and Fall drops the ball out of the level.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// One test a job of the job list, each run through the example's host as the program runs it.
public class jobs {

	host game;
	StringWriter output = new StringWriter();

	public jobs() {
		PlayerPrefs.DeleteAll();
		Time.timeScale = 1;
		// Feeding twice empties both the held and previous key sets, so no key left over from
		// another test reads as pressed or released.
		Input.Feed(new(), new(), 0);
		Input.Feed(new(), new(), 0);
		// Output is captured so the printed boxes, buttons and "finish" can be asserted.
		Console.SetOut(output);
	}

	void Play(bool swipe) => game = new host(swipe);

	void Run(string line, int times = 1) {
		for (int i = 0; i < times; i++) {
			game.Frame(line);
		}
	}

	// Drops the ball below y = -20 and lets one frame see it.
	void Fall() {
		// With from.y below 0, Step can never ground the ball again, so it keeps falling from
		// here.
		game.player.transform.position = new Vector3(0, -21, 0);
		Run("");
	}

	Vector3 velocity => game.player.GetComponent<Rigidbody>().velocity;
	float yaw => game.cam.transform.localEulerAngles.y;
	bool has(string name) => game.scene.Exists(obj => obj.name == name);

	[Fact]
	public void SwipeHeldThreeFramesPushesClamped() {
		Play(true);
		Run("Mouse0 MouseY=2", 3);
		Assert.Equal(0, velocity.z);
		Run("Mouse0 MouseY=2");
		Assert.Equal(0.24f, velocity.z, 4);
		Run("Mouse0 MouseX=-10 MouseY=10");
		// Comparing the ToString forms rounds both vectors to two decimals, which absorbs float
		// error.
		Assert.Equal(new Vector3(-0.8f, 0, 1.04f).ToString(), velocity.ToString());
	}

	[Fact]
	public void SwipeTurnsWithTheCameraQuarter() {
		Play(true);
		// Nine frames of D turn the camera a quarter, as CameraFollowsAndTurnsAQuarter shows with
		// a yaw of 90.
		Run("D", 9);
		Run("Mouse0 MouseY=2", 4);
		Assert.Equal(0.24f, velocity.x, 4);
		Assert.Equal(0, velocity.z);
	}

	[Fact]
	public void SwipeAtAnotherAngleIsIgnored() {
		Play(true);
		// With the camera out of the scene, its script never runs and cannot overwrite the
		// CamAngle of 45 set next.
		game.scene.Remove(game.cam);
		PlayerPrefs.SetInt("CamAngle", 45);
		Run("Mouse0 MouseY=2", 5);
		Assert.Equal(default, velocity);
	}

	[Fact]
	public void SwipeSpinsTheBallHalfASecondAfterItLeavesTheGround() {
		Play(true);
		// Half a second is 25 steps at fixedDeltaTime 0.02, so the spin is expected only well
		// after the ball has left the ground.
		Run("Mouse0 MouseX=10", 40);
		Assert.True(game.player.transform.position.y < 0);
		Assert.Equal(default, game.player.GetComponent<Rigidbody>().angularVelocity);
		Run("Mouse0 MouseX=10", 40);
		Assert.True(game.player.GetComponent<Rigidbody>().angularVelocity.z < 0);
	}

	[Fact]
	public void TwoFingersBrakeButKeepTheFall() {
		Play(true);
		Run("Mouse0 MouseX=10", 50);
		Run("touches=2");
		Assert.Equal(0, velocity.x);
		Assert.Equal(0, velocity.z);
		Assert.True(velocity.y < 0);
	}

	[Fact]
	public void SwipeBallFallingOffReloadsTheLevel() {
		Play(true);
		var first = game.player;
		Run("Mouse0 MouseX=10", 40);
		Run("", 110);
		Assert.NotSame(first, game.player);
		Assert.Equal("level1", Application.loadedLevelName);
	}

	[Fact]
	public void EscapeReleasedLoadsMainMenu() {
		Play(true);
		// On the pressed frame the level stays level1; the release on the next line loads mainMenu
		// at the end of that frame.
		Run("Escape");
		Assert.Equal("level1", Application.loadedLevelName);
		Run("");
		Assert.Equal("mainMenu", Application.loadedLevelName);
	}

	[Theory]
	[InlineData(true, "Mouse0 MouseX=10")]
	[InlineData(false, "UpButtonStay")]
	public void VerticalSpeedIsPublishedEachStep(bool swipe, string line) {
		Play(swipe);
		Run(line, 80);
		var falling = velocity.y;
		// Equality with the earlier velocity means the value is read before this frame's Step,
		// which FixedUpdate is, since it runs first.
		Run("");
		Assert.True(falling < 0);
		Assert.Equal(falling, PlayerPrefs.GetFloat("yVel"));
	}

	[Fact]
	public void HeldButtonsAddUp() {
		Play(false);
		// The buttons are held for one frame, let go in the second, and the third frame is
		// checked.
		Run("UpButtonStay RightButtonStay");
		Run("UpButtonEscape RightButtonEscape");
		Run("");
		Assert.Equal(0.2f, velocity.x, 4);
		Assert.Equal(0.2f, velocity.z, 4);
	}

	[Fact]
	public void ButtonsDoNotSteerInTheAir() {
		Play(false);
		Run("UpButtonStay", 100);
		var speed = velocity.z;
		Run("", 10);
		Assert.Equal(speed, velocity.z);
	}

	[Fact]
	public void FallRespawnsAtTheCheckpoint() {
		Play(false);
		Run("UpButtonStay", 40);
		Fall();
		Assert.Equal(new Vector3(0, 0, PlayerPrefs.GetFloat("ReSpawnZ")), game.player.transform.position);
		Assert.Equal(default, velocity);
		Assert.Equal(90, yaw);
		Assert.Equal(1, PlayerPrefs.GetInt("ResetObj"));
	}

	[Fact]
	public void FifthFallLoadsGameOver() {
		Play(false);
		// Four falls leave the level in place; the fifth loads gameOver.
		for (int i = 0; i < 4; i++) {
			Fall();
		}
		Assert.Equal("level1", Application.loadedLevelName);
		Fall();
		Assert.Equal("gameOver", Application.loadedLevelName);
	}

	[Fact]
	public void CameraFollowsAndTurnsAQuarter() {
		Play(true);
		Run("D Mouse0 MouseY=2", 9);
		Assert.Equal(90, yaw);
		Assert.Equal(0, PlayerPrefs.GetInt("CamAngle"));
		Run("");
		Assert.Equal(90, PlayerPrefs.GetInt("CamAngle"));
		Assert.Equal(game.player.transform.position, game.cam.transform.position);
		Run("A");
		Run("D RightButtonUp");
		Run("", 7);
		Assert.Equal(0, yaw);
	}

	[Fact]
	public void LeftTurnFromZeroWrapsToTwoSeventy() {
		Play(true);
		// Turning left from 0 gives -90, which Transform's wrap stores as 270.
		Run("LeftArrowUp");
		Run("", 10);
		Assert.Equal(270, yaw);
		Assert.Equal(270, PlayerPrefs.GetInt("CamAngle"));
	}

	[Fact]
	public void PauseFreezesUntilResumeAndMainMenuLeaves() {
		Play(false);
		Run("Escape");
		Assert.Equal(0, Time.timeScale);
		Assert.Contains("box Pause Menu\nbox PAUSED\nbutton Resume\nbutton Main Menu\n", output.ToString());
		Run("UpButtonStay RightButtonUp");
		// On an 800 by 600 screen, (400, 350) hits Resume. Resume happens in OnGUI, after this
		// frame's physics was skipped, so the velocity is still zero.
		Run("click=400,350");
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(default, velocity);
		Run("");
		Assert.Equal(0.2f, velocity.z, 4);
		Assert.Equal(0, yaw);
		Run("Escape");
		// (400, 500) hits Main Menu, which must also restore timeScale to 1.
		Run("click=400,500");
		Assert.Equal(1, Time.timeScale);
		Assert.Equal("loadBeforeMain", Application.loadedLevelName);
	}

	[Theory]
	[InlineData("Player")]
	[InlineData("Untagged")]
	public void OnlyThePlayerTakesTheCheckpoint(string tag) {
		Play(false);
		game.player.tag = tag;
		Run("UpButtonStay", 40);
		bool taken = tag == "Player";
		Assert.Equal(taken, PlayerPrefs.GetFloat("ReSpawnZ") >= 3);
		Assert.Equal(taken ? 90 : 0, PlayerPrefs.GetInt("ReSpawnAngle"));
		Assert.Equal(taken, !has("checkpoint"));
	}

	[Fact]
	public void FinishSavesTheLevelAHundredStepsLater() {
		Play(false);
		Run("UpButtonStay");
		// The finish object sits at z = 8 with a 1-unit trigger box, so it is entered once z
		// reaches 7.
		while (game.player.transform.position.z < 7) {
			Run("");
		}
		// The level change is expected about a hundred frames after entry: not after 99, but after
		// 101.
		Run("", 99);
		Assert.Equal("level1", Application.loadedLevelName);
		Run("", 2);
		Assert.Contains("finish\n", output.ToString());
		Assert.Equal(1, PlayerPrefs.GetInt("level1"));
		Assert.Equal("levelPassed", Application.loadedLevelName);
	}

	[Theory]
	[InlineData(0)]
	[InlineData(1)]
	public void LockGoesOnceThePreviousLevelIsPassed(int passed) {
		// The pref is set before Play, so the menu's lock sees it when it starts.
		PlayerPrefs.SetInt("level1", passed);
		Play(true);
		Run("Escape");
		// The first of these frames releases Escape and loads mainMenu. The second runs Start in
		// the menu and removes the lock at its end if it was destroyed.
		Run("", 2);
		Assert.Equal(passed == 0, has("lock"));
	}

	[Fact]
	public void EscapeInAMenuLoadsItsLevel() {
		Play(true);
		Run("Escape");
		Run("");
		// Escape in a menu reaches its back object, which loads level1.
		Run("Escape");
		Run("");
		Assert.Equal("level1", Application.loadedLevelName);
	}

	[MonoPInvokeCallback(typeof(Action))]
	static void Callback() {
	}

	[Fact]
	public void CallbackMarkerStoresNothing() {
		var method = typeof(jobs).GetMethod(nameof(Callback), BindingFlags.NonPublic | BindingFlags.Static);
		Assert.NotNull(method.GetCustomAttribute<MonoPInvokeCallbackAttribute>());
		// The attribute type is expected to declare no instance fields, so the Action type given
		// to it is not stored.
		Assert.Empty(typeof(MonoPInvokeCallbackAttribute).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic));
	}
}
