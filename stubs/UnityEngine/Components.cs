// Stand-in for the Unity engine's components, UI and event interfaces, which can't be had here:
// only what the game calls. There is no collision detection, renderer, animation or sound device.
namespace UnityEngine
{
    // Forces change velocity by F / m over the step; no gravity. Integrated into the transform.
    public class Rigidbody : Component
    {
        public Vector3 velocity, centerOfMass;
        public float mass = 1;
        const float maxAngularVelocity = 7;   // Unity's default cap, in radians a second
        Vector3 angularVelocity, force, torque;

        public void AddForce(Vector3 f) => force = force + f;
        public void AddTorque(Vector3 t) => torque = torque + t;

        internal void Step(float dt)
        {
            velocity = velocity + force * (dt / mass);
            angularVelocity = angularVelocity + torque * (dt / mass);
            if (angularVelocity.magnitude > maxAngularVelocity)
                angularVelocity = Vector3.Normalize(angularVelocity) * maxAngularVelocity;
            force = torque = Vector3.zero;
            transform.position = transform.position + velocity * dt;
            if (angularVelocity.magnitude > 0)
                transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * dt, angularVelocity) * transform.rotation;
        }
    }

    public class Collider : Component
    {
    }

    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;

        // The axis-aligned world bounds of the rotated box.
        public Bounds bounds
        {
            get
            {
                Vector3 x = transform.right * size.x, y = transform.up * size.y, z = transform.TransformDirection(Vector3.forward) * size.z;
                Vector3 extents = new Vector3(Mathf.Abs(x.x) + Mathf.Abs(y.x) + Mathf.Abs(z.x), Mathf.Abs(x.y) + Mathf.Abs(y.y) + Mathf.Abs(z.y), Mathf.Abs(x.z) + Mathf.Abs(y.z) + Mathf.Abs(z.z));
                return new Bounds { center = transform.TransformPoint(center), extents = extents * 0.5f };
            }
        }
    }

    // What the host sends with OnCollisionEnter, Stay and Exit: the collider touched.
    public class Collision
    {
        public Collider collider { get; }
        public Collision(Collider collider) { this.collider = collider; }
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public class Camera : Behaviour
    {
    }

    public class AudioListener : Behaviour
    {
    }

    // A blank clip: only its length.
    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Behaviour
    {
        public float pitch = 1;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip clip) { }
    }

    public class Animator : Behaviour
    {
        public void SetFloat(string name, float value) { }
    }

    public class Texture2D : Object
    {
        public static Texture2D whiteTexture { get; } = new Texture2D();
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Color color = Color.white;
        float fill = 1;
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }
}

namespace UnityEngine.EventSystems
{
    // What the host's touch gives the UI element under the finger.
    public class PointerEventData
    {
        public Vector2 position;
    }

    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
}
