// Stand-in for the engine (UnityEngine, 4.x scripting API), which can't run here: physics, GUI,
// particle and audio components as plain values. The physics engine is not rebuilt: a host moves
// rpm and sets each wheel's ground contact.
namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public float drag;
		public Vector3 centerOfMass;
	}

	public class Collider : Component { }

	public class WheelCollider : Collider
	{
		public float radius;
		public float mass;
		public float motorTorque;
		public float brakeTorque;
		public float steerAngle;
		public float rpm;
		public JointSpring suspensionSpring;
		public WheelFrictionCurve forwardFriction;
		public WheelFrictionCurve sidewaysFriction;
		// Set by the host: the contact with the ground, or null while the wheel is in the air.
		public WheelHit? groundContact;

		public bool GetGroundHit(out WheelHit hit)
		{
			hit = groundContact ?? new WheelHit();
			return groundContact.HasValue;
		}
	}

	public struct WheelHit
	{
		public float forwardSlip;
	}

	public struct WheelFrictionCurve
	{
		public float stiffness;
	}

	public struct JointSpring
	{
		public float spring;
	}

	public class GUIText : Behaviour
	{
		public string text;
		public int fontSize;
	}

	public class GUITexture : Behaviour
	{
		public Texture texture;
		public Rect pixelInset;

		// The button's rectangle is its position in fractions of the screen, in pixels, offset by
		// pixelInset.
		public bool HitTest(Vector2 screenPoint)
		{
			Rect area = pixelInset;
			area.x += transform.position.x * Screen.width;
			area.y += transform.position.y * Screen.height;
			return area.Contains(screenPoint);
		}
	}

	// Art is not shipped: a texture is a blank placeholder with a name.
	public class Texture : Object { }

	public class ParticleEmitter : Component
	{
		public bool emit;
	}

	public class AudioSource : Behaviour
	{
		public float pitch = 1;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
	}
}
