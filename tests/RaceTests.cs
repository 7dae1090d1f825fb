/*
 * Runs track scenes and feeds them frames, axes, tilt, touches, trigger contacts and set commands
 * through Game, then reads wheel colliders, audio, dust emitters, transforms and GUI items. These
 * show how the truck takes input, how the AI follows its agent and waypoints, and how pause,
 * camera, finish and results behave. Frame counts rely on shared timing: the starting lights are
 * on after 1 frame and off after 151. Fifty frames turn the windmill sixty degrees, so fifty
 * frames make a second.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RaceTests
{
	static WheelCollider Wheel(string name) => Game.Get<WheelCollider>(name);

	/// <summary>
	/// Vectors that result from movement are compared within 0.05 units rather than exactly.
	/// </summary>
	static void Near(Vector3 expected, Vector3 actual)
	{
		Assert.True((expected - actual).magnitude < 0.05f, "expected " + expected + ", was " + actual);
	}

	[Fact]
	public void StartingLightsHoldTheTruckAndTheAIUntilTheyGoOff()
	{
		// Throttle is held while the lights are on, yet the truck keeps a 500 brake and the AI a
		// 140 brake until they go off.
		Game game = new Game("load 0", "axis Vertical 1", "frames 1");
		Assert.True(Game.Get<LapTimeManagerScript>("LapTimeManager").StartingLightsAreOn);
		Assert.Equal(500, Wheel("WheelColliderRL").brakeTorque);
		Assert.Equal(140, Wheel("CarAIWheelColliderFL").brakeTorque);
		game.Run("frames 150");
		Assert.False(Game.Get<LapTimeManagerScript>("LapTimeManager").StartingLightsAreOn);
		Assert.Equal(0, Wheel("WheelColliderRL").brakeTorque);
		Assert.Equal(0, Wheel("CarAIWheelColliderFL").brakeTorque);
	}

	[Fact]
	public void KeysDriveBrakeAndSteerTheTruck()
	{
		// Full throttle gives the rear wheel 60 torque. Half steer gives 12.5 degrees, half of the
		// 25-degree limit.
		Game game = new Game("load 0", "frames 151", "axis Vertical 1", "axis Horizontal 0.5", "frames 1");
		WheelCollider front = Wheel("WheelColliderFL"), rear = Wheel("WheelColliderRL");
		Assert.Equal((60f, 0f, 12.5f), (rear.motorTorque, rear.brakeTorque, front.steerAngle));

		// The wheels are forced to spin forward while the input is reverse. The rear then gets -40
		// torque, the front brakes at 500, and engine pitch, volume and dust rate follow these rpm
		// values.
		game.Run("set WheelColliderRL WheelCollider rpm 500", "set WheelColliderFL WheelCollider rpm 600", "axis Vertical -1", "frames 1");
		Assert.Equal((-40f, 500f), (rear.motorTorque, front.brakeTorque));
		Assert.Equal(1.3f, front.sidewaysFriction.stiffness, 3);
		AudioSource engine = Game.Get<CarScript>("Truck").AudioSourceEngine;
		Assert.True(engine.isPlaying);
		Assert.Equal(1.2f, engine.pitch, 3);
		Assert.Equal(0.2f, engine.volume, 3);
		ParticleEmitter dust = Game.Get<ParticleEmitter>("WheelDustRL");
		Assert.Equal((true, 20f), (dust.emit, dust.minEmission));

		// Releasing the throttle with the rear wheel stopped leaves no torque, a front brake of
		// 150 and no dust.
		game.Run("axis Vertical 0", "set WheelColliderRL WheelCollider rpm 0", "frames 1");
		Assert.Equal((0f, 150f), (rear.motorTorque, front.brakeTorque));
		Assert.False(dust.emit);
	}

	[Fact]
	public void EngineIsSilentWithSoundOff()
	{
		new Game("pref SFX 0", "load 0", "frames 152");
		Assert.False(Game.Get<CarScript>("Truck").AudioSourceEngine.isPlaying);
	}

	[Fact]
	public void TiltSteersAndTouchedPedalsDrive()
	{
		// Steering 0 selects tilt, which moves the brake button to 0.03. A tilt of 0.4 gives 25 ×
		// 0.4 = 10 degrees, and the touch at x 700 presses the gas for 60 torque.
		Game game = new Game("platform Android", "pref Steering 0", "load 0", "frames 151", "tilt 0.4", "touch 700 50 Began 1", "frames 2");
		Assert.Equal(0.03f, Game.Get<GUITexture>("ButtonBrake").transform.position.x);
		Assert.Equal(10, Wheel("WheelColliderFL").steerAngle, 3);
		Assert.Equal(60, Wheel("WheelColliderRL").motorTorque);
		game.Run("touch clear", "touch 40 50 Began 2", "frames 1");
		TouchInputScript touch = Game.Get<TouchInputScript>("TouchInput");
		Assert.Equal((true, false), (touch.BrakePedalTouched, touch.GasPedalTouched));
	}

	[Fact]
	public void WheelSteersByDragWithinItsLimitsAndReturnsToCentre()
	{
		// The brake button at 0.72 marks the wheel layout. Touching at 200 gives (200 − 125.5) /
		// 137.5 ≈ 0.542, which steers about 13.5 degrees.
		Game game = new Game("platform Android", "load 0", "frames 151", "touch 200 50 Began 1", "frames 2");
		TouchInputScript touch = Game.Get<TouchInputScript>("TouchInput");
		Assert.Equal(0.72f, Game.Get<GUITexture>("ButtonBrake").transform.position.x);
		Assert.Equal((200 - 125.5f) / 137.5f, touch.TurningRatio, 3);
		Assert.Equal(25 * touch.TurningRatio, Wheel("WheelColliderFL").steerAngle, 3);
		// Dragging to 420 gives 294.5 / 137.5 ≈ 2.14, which is clamped to 1. Dragging to -50 is
		// clamped to -1, and a second finger at 600 presses the brake, not the gas.
		game.Run("touch 420 50 Moved 1", "frames 1");
		Assert.Equal(1, touch.TurningRatio);
		game.Run("touch -50 50 Moved 1", "touch 600 50 Began 2", "frames 1");
		Assert.Equal(-1, touch.TurningRatio);
		Assert.Equal((true, false), (touch.BrakePedalTouched, touch.GasPedalTouched));
		// After all touches end, 100 frames bring the ratio back to zero.
		game.Run("touch clear", "frames 100");
		Assert.Equal(0, touch.TurningRatio, 3);
		Assert.False(touch.BrakePedalTouched);
	}

	[Fact]
	public void PauseStopsTimeAndAudioAndBackRestoresTime()
	{
		Game game = new Game("platform Android", "load 0", "touch 200 50 Began 1", "frames 1");
		float ratio = Game.Get<TouchInputScript>("TouchInput").TurningRatio;
		// The wheel image is turned 90 degrees per unit of turning ratio.
		Assert.Equal(ratio * 90, Engine.Gui.Find(item => item.Name == "Wheel512x512").Angle, 3);
		game.Click("StyleButtonPause");
		Assert.Equal((0f, true), (Time.timeScale, AudioListener.pause));
		game.Click("StyleButtonPause");
		Assert.Equal((1f, false), (Time.timeScale, AudioListener.pause));
		// Back is pressed while paused, and it must still restore time and audio.
		game.Click("StyleButtonPause");
		Assert.Contains("scene SelectLevel", game.Click("StyleButtonBack"));
		Assert.Equal((1f, false), (Time.timeScale, AudioListener.pause));
	}

	[Fact]
	public void PauseIsRefusedOnceResultsWereAskedFor()
	{
		// Once results are asked for, a pause click leaves the time scale at 1.
		Game game = new Game("load 0", "frames 1", "set LapTimeManager LapTimeManagerScript LoadResultsSceneCalled true");
		game.Click("StyleButtonPause");
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void CameraFollowsBehindAndAboveTheTruckLookingAtIt()
	{
		// The truck yaws to 90 degrees and gets 200 frames to settle. The camera must be 6 units
		// behind and 3 above, facing a point 1 above the truck.
		new Game("load 0", "set Truck Transform eulerAngles 0,90,0", "frames 200");
		Transform camera = GameObject.Find("Camera").transform, truck = GameObject.Find("Truck").transform;
		Near(truck.position - truck.forward * 6 + new Vector3(0, 3, 0), camera.position);
		Near((truck.position + new Vector3(0, 1, 0) - camera.position).normalized, camera.forward);
	}

	[Fact]
	public void AIDrivesTowardItsAgentAndStepsAlongTheWaypoints()
	{
		// An agent far to the right gives full right steer of 25 and 50 torque. Moving it to the
		// left gives -25.
		Game game = new Game("load 0", "frames 151", "set NavMeshAgent Transform position 10,0.5,15", "frames 2");
		WheelCollider front = Wheel("CarAIWheelColliderFL");
		Assert.Equal((50f, 25f), (front.motorTorque, front.steerAngle));
		game.Run("set NavMeshAgent Transform position -4,0.5,15", "frames 2");
		Assert.Equal(-25, front.steerAngle, 3);
		// Heading straight at the agent on a 12 degree yaw rounds the dot product just above one.
		Transform car = GameObject.Find("CarAI").transform;
		game.Run("set CarAI Transform eulerAngles 0,12,0");
		GameObject.Find("NavMeshAgent").transform.position = car.position + car.forward * 10;
		game.Run("frames 2");
		Assert.Equal(0, front.steerAngle, 3);

		CarAIScript ai = Game.Get<CarAIScript>("CarAI");
		NavMeshAgentForCarAIScript agent = Game.Get<NavMeshAgentForCarAIScript>("NavMeshAgent");
		// Waypoint triggers advance the targets: CarAI at Waypoint0 heads for Waypoint1, while a
		// trigger at Waypoint7 wraps both the agent and CarAI to index 0.
		game.Run("trigger CarAI Waypoint0", "trigger NavMeshAgent Waypoint7");
		Assert.Equal((1, "Waypoint1", 0), (ai.NextWaypointIndex, ai.TransformOfTheNextWaypoint.name, agent.TargetWaypointIndex));
		game.Run("trigger CarAI Waypoint7");
		Assert.Equal(0, ai.NextWaypointIndex);
	}

	[Fact]
	public void AIChangesLaneOverTimeAndIsPutBackAfterFiveSecondsWithoutAWaypoint()
	{
		// After 300 frames the lane offset is 3, and the destination is 3 units along Waypoint0's
		// forward.
		Game game = new Game("load 0", "frames 300");
		NavMeshAgentForCarAIScript agent = Game.Get<NavMeshAgentForCarAIScript>("NavMeshAgent");
		Transform[] waypoints = WaypointsScript.ListOfWaypoints.ToArray();
		Assert.Equal(3, agent.RandomPoikkeamaHorizontal);
		Near(waypoints[0].position + waypoints[0].forward * 3, agent.NavMesh.destination);

		// After the agent passes Waypoint0, 240 frames later the offset is 0 and the destination
		// is Waypoint1 itself.
		game.Run("trigger NavMeshAgent Waypoint0", "frames 240");
		Assert.Equal(0, agent.RandomPoikkeamaHorizontal);
		Near(waypoints[1].position, agent.NavMesh.destination);
		Transform ai = GameObject.Find("CarAI").transform;
		Near(new Vector3(3, 0.5f, 5), ai.position);

		// Twenty frames later the AI has been placed 3 units in z past Waypoint0, and the agent at
		// Waypoint1.
		game.Run("frames 20");
		Near(waypoints[0].position + new Vector3(0, 0, 3), ai.position);
		Near(waypoints[1].position, agent.transform.position);
	}

	[Fact]
	public void AISteersAwayFromACarBesideIt()
	{
		// With the truck at x 1.2 the AI steers positive; at x 4.8 it steers negative.
		Game game = new Game("load 0", "frames 151", "set Truck Transform position 1.2,0.5,5", "frames 1");
		Assert.True(Wheel("CarAIWheelColliderFL").steerAngle > 0);
		game.Run("set Truck Transform position 4.8,0.5,5", "frames 1");
		Assert.True(Wheel("CarAIWheelColliderFL").steerAngle < 0);
	}

	[Fact]
	public void AIWheelsGetHeavierOnTerrainAndItsDustFollowsSpeed()
	{
		// At x -30 the wheels weigh 24, and back at x 3 they weigh 20. Front wheel rpm sets the
		// centre dust rate: 30 at rpm 500, 10 at 100, and none at 0.
		Game game = new Game("load 0", "frames 151", "set CarAI Transform position -30,0.5,5", "set CarAIWheelColliderFL WheelCollider rpm 500", "frames 1");
		WheelCollider front = Wheel("CarAIWheelColliderFL"), rear = Wheel("CarAIWheelColliderRL");
		ParticleEmitter dust = Game.Get<ParticleEmitter>("CarAIWheelDustRCenter");
		Assert.Equal((24f, 24f), (front.mass, rear.mass));
		Assert.Equal((true, 30f), (dust.emit, dust.minEmission));
		game.Run("set CarAI Transform position 3,0.5,5", "set CarAIWheelColliderFL WheelCollider rpm 100", "frames 1");
		Assert.Equal((20f, 20f), (front.mass, rear.mass));
		Assert.Equal((true, 10f), (dust.emit, dust.minEmission));
		game.Run("set CarAIWheelColliderFL WheelCollider rpm 0", "frames 1");
		Assert.False(dust.emit);
	}

	[Fact]
	public void TruckCrossingTheFinishAfterTheLightsLoadsResults()
	{
		// The truck crossing at frame 100, while the lights are on, is ignored, and the AI
		// crossing never loads results. The time of 1.06 seconds is 53 frames, far fewer than the
		// 200 run, so timing does not start at load.
		Game game = new Game("load 0", "frames 100");
		Assert.DoesNotContain("scene Results", game.Run("trigger LapTimeManager Truck"));
		Assert.DoesNotContain("scene Results", game.Run("frames 100", "trigger LapTimeManager CarAI"));
		Assert.Contains("scene Results", game.Run("trigger LapTimeManager Truck"));
		Assert.Equal(1.06f, LapTimeManagerScript.ResultsRaceTime, 3);
	}

	[Theory]
	[InlineData(2149, "", 3)]
	[InlineData(2649, "", 2)]
	[InlineData(2675, "", 1)]
	[InlineData(200, "set LapTimeManager LapTimeManagerScript CargoDropped true", 0)]
	public void ResultsGiveStarsByTheTracksBestTimeAndFailTheDeliveryWhenCargoDropped(int frames, string cargo, int stars)
	{
		// Finishing after 2149, 2649 or 2675 frames earns 3, 2 or 1 stars. Dropped cargo earns
		// none, fails the delivery and leaves HighestLevelPassed at its -1 default.
		new Game("load 0", "frames " + frames, cargo, "trigger LapTimeManager Truck", "frames 1");
		ResultsScript results = Game.Get<ResultsScript>("Results");
		Assert.Equal((stars, stars > 0 ? 1 : 0), (results.NumberOfStars, results.DeliveryResultIndex));
		Assert.Equal((stars > 0 ? 0 : -1, stars), (PlayerPrefs.GetInt("HighestLevelPassed", -1), PlayerPrefs.GetInt("NumberOfStarsAtLevel0")));
		Assert.Contains(Engine.Gui, item => item.Name == "ListOfRankingStarsTextures[" + stars + "]");
	}

	[Fact]
	public void ResultsShowTheRaceTimeAndNeverLowerTheProgress()
	{
		// A slow finish on level 2 earns 1 star, yet the saved 5 and 3 must stay as they are.
		Game game = new Game("pref HighestLevelPassed 5", "pref NumberOfStarsAtLevel2 3", "pref ChosenTrack 2", "load 2", "frames 4321", "trigger LapTimeManager Truck", "frames 1");
		// Substring(20) removes the 20-letter "ListOfNumberTextures" prefix, leaving the bracketed
		// indices in drawing order.
		string[] digits = Engine.Gui.Where(item => item.Name.StartsWith("ListOfNumberTextures")).Select(item => item.Name.Substring(20)).ToArray();
		Assert.Equal(new[] { "[1]", "[10]", "[2]", "[3]", "[10]", "[4]" }, digits);
		Assert.Equal(1, Game.Get<ResultsScript>("Results").NumberOfStars);
		Assert.Equal((5, 3), (PlayerPrefs.GetInt("HighestLevelPassed"), PlayerPrefs.GetInt("NumberOfStarsAtLevel2")));
		Assert.Contains("scene 2", game.Click("StyleButtonAgain"));
		game.Run("load Results", "frames 1");
		Assert.Contains("scene SelectLevel", game.Click("StyleButtonBack"));
	}

	[Fact]
	public void DecorTurnsSixtyDegreesASecond()
	{
		// Fifty frames at sixty degrees a second give -60, which eulerAngles reports as 300.
		new Game("load 0", "frames 50");
		Assert.Equal(300, GameObject.Find("Windmill").transform.eulerAngles.y, 1);
	}

	[Fact]
	public void MenuMusicIsOneSourceKeptAcrossScenesFadedInPausedAndPlayed()
	{
		// After 60 frames the music has faded in to its maximum. Reloading scenes keeps the same
		// jukebox, Play in Career stops it, and Results starts it again.
		Game game = new Game("load Main", "frames 60");
		JukeboxScript jukebox = JukeboxScript.instance;
		Assert.Equal(jukebox.MaxBackgroundMusicVolume, jukebox.AudioSourceMenuBackgroundMusic.volume);
		game.Run("load Main", "load Career", "frames 1");
		Assert.Same(jukebox, JukeboxScript.instance);
		Assert.Same(jukebox, Game.Get<JukeboxScript>("Jukebox"));
		game.Click("StyleButtonPlay");
		Assert.False(jukebox.AudioSourceMenuBackgroundMusic.isPlaying);
		game.Run("load Results");
		Assert.True(jukebox.AudioSourceMenuBackgroundMusic.isPlaying);
	}
}
