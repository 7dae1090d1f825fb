// Stand-in for the Unity engine: colliders, bodies, navigation, particles and audio, holding the values
// that scripts and the host set. Nothing moves by force and nothing is heard; a navigation agent moves
// straight toward its destination and rays are tested against colliders' axis-aligned bounds.
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool isTrigger;
		/// <summary>Size of the bounds, set by the scene; their centre is the transform's position.</summary>
		public Vector3 size = Vector3.one;
		public Bounds bounds => new Bounds(transform.position, size);
	}

	public struct WheelFrictionCurve
	{
		public float stiffness;
	}

	public struct WheelHit
	{
		public float sidewaysSlip;
	}

	public class WheelCollider : Component
	{
		public float mass, radius, rpm, motorTorque, brakeTorque, steerAngle;
		public WheelFrictionCurve sidewaysFriction;

		public bool GetGroundHit(out WheelHit hit)
		{
			hit = new WheelHit();
			return false;
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity, centerOfMass;
		public float drag;
	}

	public struct RaycastHit
	{
		public Collider collider;
		public float distance;
	}

	public static class Physics
	{
		/// <summary>The nearest hit within distance among the active colliders whose bounds don't hold the origin.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			Vector3 unit = direction.normalized;
			bool hit = false;
			foreach (Collider c in Engine.Active<Collider>())
			{
				Bounds b = c.bounds;
				float enter = b.Contains(origin) ? -1 : b.Enter(origin, unit);
				if (enter >= 0 && enter <= distance && (!hit || enter < hitInfo.distance))
				{
					hit = true;
					hitInfo = new RaycastHit { collider = c, distance = enter };
				}
			}
			return hit;
		}
	}

	public class NavMeshAgent : Behaviour
	{
		public Vector3 destination;
		public float speed;
	}

	public class ParticleEmitter : Component
	{
		public bool emit;
		public float minEmission, maxEmission;
		public Vector3 localVelocity;
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1, pitch = 1;
		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = true;
		public void Pause() => isPlaying = false;
	}

	public static class AudioListener
	{
		public static bool pause;
	}
}
