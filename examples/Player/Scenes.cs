/*
 * Builds each scene's objects in code when the engine asks for a level by name. Menu scenes get
 * one object carrying their script. Any integer name gets the same race track, with the finish,
 * waypoints, player truck, AI car and its navigation agent wired to each other. `Add` attaches a
 * script and fills its empty texture, style, skin and sound fields with placeholders named after
 * the field. It also fills the texture lists named in `ListCounts` up to the number of items the
 * scripts index.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The game's scenes, built in code with blank placeholder art as the engine's scene files would
/// build them: each object named as the scripts find it, each inspector value a plain working one.
/// </summary>
public static class Scenes
{
	// How many items the scripts index in each texture list.
	static readonly Dictionary<string, int> ListCounts = new Dictionary<string, int>
	{
		["ListOfMyAdImages"] = 3, ["ListOfLevelImages"] = 15, ["ListOfRatingStarsTextures"] = 4,
		["ListOfCareerLevelInfoTextures"] = 8, ["ListOfLevelImageTextures"] = 8, ["ListOfInfoTextures"] = 2, ["ListOfLockTextures"] = 2,
		["ListOfNumberTextures"] = 11, ["ListOfRankingStarsTextures"] = 4, ["ListOfDeliveryResultTextures"] = 2,
	};

	/// <summary>
	/// Called by the engine on each level load. A non-numeric name that matches no case throws, and
	/// any integer name such as "3" builds the one track.
	/// </summary>
	public static void Build(string name)
	{
		switch (name)
		{
			case "Main":
				// The music starts silent with a maximum of 0.5. A fade-in then climbs by 0.5
				// times the frame time each frame and reaches full volume in about a second.
				JukeboxScript jukebox = Add<JukeboxScript>(new GameObject("Jukebox"));
				jukebox.AudioSourceMenuBackgroundMusic.volume = 0;
				jukebox.MaxBackgroundMusicVolume = 0.5f;
				Add<MainScript>(new GameObject("Main"));
				break;
			case "PreSelectLevel": Add<PreSelectLevelScript>(new GameObject(name)); break;
			case "SelectRaceType": Add<SelectRaceTypeScript>(new GameObject(name)); break;
			case "Options": Add<OptionsScript>(new GameObject(name)); break;
			case "SelectLevel":
			// Both scene names get the same level-select script.
			case "SingleRace": Add<SelectLevelScript>(new GameObject(name)); break;
			case "Career":
				GameObject career = new GameObject(name);
				// The background is a `GUITexture` on the same object, assigned by hand because
				// `Add` only fills texture, style, skin and audio fields.
				Add<SelectCareerLevelScript>(career).GUITextureBackgroundImage = career.AddComponent<GUITexture>();
				break;
			case "Results": Add<ResultsScript>(new GameObject(name)); break;
			default:
				// Any name that parses as an integer counts as a track.
				if (!int.TryParse(name, out _))
					throw new ArgumentException("no scene named " + name);
				Track();
				break;
		}
	}

	/// <summary>One plain layout for every track: a loop of waypoints that starts and ends at the finish.</summary>
	static void Track()
	{
		// The finish is a 12 by 4 by 1 trigger at the origin, and the starting lights stay on for
		// its first 3 seconds.
		GameObject finish = Trigger("LapTimeManager", Vector3.zero, new Vector3(12, 4, 1));
		Add<LapTimeManagerScript>(finish).StartingLightsAreOnDuration = 3;

		GameObject waypoints = new GameObject("Waypoints");
		Add<WaypointsScript>(waypoints);
		const int count = 8;
		// Places 8 waypoints 45 degrees apart, beginning at 45. Waypoint0 lands at about (11.7, 0,
		// 28.3), and the last one, at 360 degrees, is back at the finish. Each looks toward the
		// next point, and each is parented so the waypoints script reads them as its children.
		for (int i = 1; i <= count; i++)
		{
			GameObject waypoint = Trigger("Waypoint" + (i - 1), LoopPoint(i * 360f / count), new Vector3(12, 4, 1));
			waypoint.transform.parent = waypoints.transform;
			waypoint.transform.LookAt(LoopPoint((i + 1) * 360f / count));
		}
		// 135 degrees gives about (68.3, 0, 28.3), and 270 gives (40, 0, -40).
		Add<LineIntermediate1Script>(Trigger("LineIntermediate1", LoopPoint(135), new Vector3(12, 4, 1)));
		Add<LineIntermediate2Script>(Trigger("LineIntermediate2", LoopPoint(270), new Vector3(12, 4, 1)));

		// Both slabs have their top at y = 0. Only the second is tagged "Terrain", the tag the AI
		// car's downward ray checks for.
		Box("Ground", new Vector3(40, -0.5f, 0), new Vector3(100, 1, 100));
		Box("Terrain", new Vector3(-40, -0.5f, 0), new Vector3(60, 1, 100)).tag = "Terrain";
		Add<RotatingScript>(new GameObject("Windmill")).transform.position = new Vector3(40, 5, 0);

		// The empty prefix names the truck's wheels "WheelColliderFL" and so on. The "Player" tag
		// is what the finish trigger and the AI car's side rays look for.
		GameObject truck = Car("Truck", "Player", new Vector3(-3, 0.5f, 5), "");
		CarScript car = Add<CarScript>(truck);
		car.MotorTorque = car.MotorTorqueDefault = 60;
		car.MotorTorqueReverse = -40;
		car.TurningAmount = 25;
		car.RigidbodyVelocityLimiterDefault = 150;
		car.WheelColliderFLSidewaysFrictionStiffness = car.WheelColliderFRSidewaysFrictionStiffness = 1;
		car.WheelColliderRLSidewaysFrictionStiffness = car.WheelColliderRRSidewaysFrictionStiffness = 1;
		foreach (string wheel in new[] { "FL", "FR", "RL", "RR" })
			Child(truck, "WheelDust" + wheel).AddComponent<ParticleEmitter>();

		GameObject touchInput = new GameObject("TouchInput");
		Add<TouchInputScript>(touchInput);
		// The two buttons get 100 by 100 pixel insets. The gas button is then moved toward the
		// lower right of the screen.
		foreach (string control in new[] { "ButtonBrake", "ButtonGas", "GUITextureWheel", "GUITextureWheelHelper" })
		{
			GUITexture texture = Child(touchInput, control).AddComponent<GUITexture>();
			texture.texture = Texture(control);
			if (control.StartsWith("Button"))
				texture.pixelInset = new Rect(0, 0, 100, 100);
		}
		GameObject.Find("ButtonGas").transform.position = new Vector3(0.85f, 0.01f, 0);

		GameObject camera = new GameObject("Camera");
		camera.transform.position = new Vector3(0, 1, -10);
		Add<CameraScript>(camera).target = truck.transform;

		// The agent starts 10 units ahead of the AI car in +z, the same offset the AI car sets
		// again in its `Start`.
		GameObject agentObject = Trigger("NavMeshAgent", new Vector3(3, 0.5f, 15), new Vector3(1, 1, 1));
		NavMeshAgentForCarAIScript agentScript = Add<NavMeshAgentForCarAIScript>(agentObject);
		// The "CarAI" prefix gives wheel names like "CarAIWheelColliderFL", which the lookups
		// below depend on.
		GameObject carAI = Car("CarAI", "CarAI", new Vector3(3, 0.5f, 5), "CarAI");
		CarAIScript ai = Add<CarAIScript>(carAI);
		ai.ThisCarAIObject = carAI;
		ai.NavMeshAgentGameObject = agentObject;
		// One `NavMeshAgent` is shared by both scripts. The AI and agent scripts also get
		// references to each other.
		ai.NavMeshAgentForCarAI = agentScript.NavMesh = agentObject.AddComponent<NavMeshAgent>();
		ai.NavMeshAgentScript = agentScript;
		agentScript.CarAIScript = ai;
		agentScript.LapTimeManager = finish.GetComponent<LapTimeManagerScript>();
		ai.WheelColliderFL = GameObject.Find("CarAIWheelColliderFL").GetComponent<WheelCollider>();
		ai.WheelColliderFR = GameObject.Find("CarAIWheelColliderFR").GetComponent<WheelCollider>();
		ai.WheelColliderRL = GameObject.Find("CarAIWheelColliderRL").GetComponent<WheelCollider>();
		ai.WheelColliderRR = GameObject.Find("CarAIWheelColliderRR").GetComponent<WheelCollider>();
		ai.WheelDustRCenter = Child(carAI, "CarAIWheelDustRCenter").AddComponent<ParticleEmitter>();
		ai.TurningAmount = 25;
		ai.MotorTorque = 50;
		ai.RigidbodyVelocityLimiterDefault = 120;
		ai.WheelColliderFLSidewaysFrictionStiffness = ai.WheelColliderFRSidewaysFrictionStiffness = 1;
		ai.WheelColliderRLSidewaysFrictionStiffness = ai.WheelColliderRRSidewaysFrictionStiffness = 1;
		ai.PositionForCarAIInGrid = 0;
	}

	// A point of the loop, a circle of radius 40 through the finish, which the cars leave heading +z.
	static Vector3 LoopPoint(float degrees)
	{
		// The circle's centre is (40, 0, 0). At 0 degrees the point is the origin and moves in +z,
		// and at 90 degrees it is (40, 0, 40).
		float radians = degrees * Mathf.Deg2Rad;
		return new Vector3(40 - 40 * (float)Math.Cos(radians), 0, 40 * (float)Math.Sin(radians));
	}

	static GameObject Car(string name, string tag, Vector3 position, string wheelPrefix)
	{
		// Gives the car a 2 by 1.5 by 4 body and a rigidbody. Wheel colliders of radius 0.5 and
		// mass 20 sit at x = ±1, 0.25 below the body, and z = ±1.5. The wheel name's second letter
		// picks the side and its first letter picks front or rear.
		GameObject car = Box(name, position, new Vector3(2, 1.5f, 4));
		car.tag = tag;
		car.AddComponent<Rigidbody>();
		foreach (string wheel in new[] { "FL", "FR", "RL", "RR" })
		{
			WheelCollider collider = Child(car, wheelPrefix + "WheelCollider" + wheel).AddComponent<WheelCollider>();
			collider.radius = 0.5f;
			collider.mass = 20;
			collider.transform.position = position + new Vector3(wheel[1] == 'L' ? -1 : 1, -0.25f, wheel[0] == 'F' ? 1.5f : -1.5f);
		}
		return car;
	}

	/// <summary>
	/// The child starts at its parent's world position.
	/// </summary>
	static GameObject Child(GameObject parent, string name)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		child.transform.position = parent.transform.position;
		return child;
	}

	static GameObject Box(string name, Vector3 position, Vector3 size)
	{
		GameObject box = new GameObject(name);
		box.transform.position = position;
		// The collider is sized to the given box.
		box.AddComponent<Collider>().size = size;
		return box;
	}

	static GameObject Trigger(string name, Vector3 position, Vector3 size)
	{
		GameObject trigger = Box(name, position, size);
		// Same as a box, but its collider only reports entries and does not block.
		trigger.collider.isTrigger = true;
		return trigger;
	}

	/// <summary>
	/// A blank 64 by 64 texture, named so `Format` prints which field it fills.
	/// </summary>
	static Texture2D Texture(string name) => new Texture2D(64, 64) { name = name };

	/// <summary>Adds a script and gives each art, style and sound field that it leaves empty a placeholder named after the field.</summary>
	static T Add<T>(GameObject owner) where T : MonoBehaviour
	{
		// For each public instance field, an empty list named in `ListCounts` is filled with named
		// textures. For example, `ListOfNumberTextures` gets 11 items, "ListOfNumberTextures[0]"
		// to "[10]". Any other non-null value is left as it is. Null fields of texture, style or
		// skin type get placeholders, and a null `AudioSource` gets a new component on the same
		// object.
		T script = owner.AddComponent<T>();
		foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			Type type = field.FieldType;
			object value = field.GetValue(script);
			if (value is IList list && ListCounts.TryGetValue(field.Name, out int count) && list.Count == 0)
				for (int i = 0; i < count; i++)
					list.Add(Texture(field.Name + "[" + i + "]"));
			else if (value != null)
				continue;
			else if (type == typeof(Texture) || type == typeof(Texture2D))
				field.SetValue(script, Texture(field.Name));
			else if (type == typeof(GUIStyle))
				field.SetValue(script, new GUIStyle { name = field.Name });
			else if (type == typeof(GUISkin))
				field.SetValue(script, new GUISkin { name = field.Name, window = new GUIStyle { name = field.Name + ".window" }, label = new GUIStyle { name = field.Name + ".label" }, button = new GUIStyle { name = field.Name + ".button" } });
			else if (type == typeof(AudioSource))
				field.SetValue(script, owner.AddComponent<AudioSource>());
		}
		return script;
	}
}
