// Stand-in for the Unity engine's built-in components and assets: cameras, renderers, UI, audio,
// particles, animators, colliders and rigidbodies. Nothing is drawn; each keeps the state scripts read.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Mesh : Object { }

    public class Texture : Object { }

    public class Sprite : Object { }

    public class TextAsset : Object
    {
        public string text;
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main
        {
            // The tag and the object's active state are checked, but not whether the Camera
            // component itself is enabled; Unity's Camera.main gives only an enabled camera.
            get { return Engine.objects.Where(o => o.tag == "MainCamera" && o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
        }

        /// <summary>A plain orthographic view looking down +z from the camera's position.</summary>
        public Vector3 WorldToScreenPoint(Vector3 point)
        {
            Vector3 eye = transform.position;
            float height = orthographicSize * 2, width = height * Screen.width / Screen.height;
            return new Vector3((point.x - eye.x) / width * Screen.width + Screen.width / 2f, (point.y - eye.y) / height * Screen.height + Screen.height / 2f, point.z - eye.z);
        }
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }

    public class Renderer : Behaviour
    {
        public Material sharedMaterial;
        public int sortingOrder;
        bool ownMaterial;

        /// <summary>As in Unity, the first read gives this renderer its own copy of the material.</summary>
        public Material material
        {
            get
            {
                if (!ownMaterial)
                {
                    sharedMaterial = new Material { color = sharedMaterial == null ? Color.white : sharedMaterial.color, mainTexture = sharedMaterial?.mainTexture };
                    ownMaterial = true;
                }
                return sharedMaterial;
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class LineRenderer : Renderer
    {
        public Vector3[] positions = new Vector3[2];

        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class ParticleSystem : Component
    {
        public Color startColor = Color.white;
        public float duration = 1;
        double stopsAt = -1;

        /// <summary>
        /// Playing ends duration seconds of scaled time after Play, as for a system that never
        /// loops and whose particles vanish at once; a default Unity particle system loops and
        /// keeps playing until stopped.
        /// </summary>
        public bool isPlaying { get { return Time.scaledTime < stopsAt; } }

        public void Play() { stopsAt = Time.scaledTime + duration; }

        public void Stop() { stopsAt = -1; }
    }

    public class AudioSource : Behaviour
    {
        /// <summary>
        /// There is no clip here, so isPlaying stays true until Stop; in Unity it turns false by
        /// itself when a clip that does not loop reaches its end.
        /// </summary>
        public bool isPlaying;

        public void Play() { isPlaying = true; }

        public void Stop() { isPlaying = false; }
    }

    /// <summary>Plays one looping clip of clipLength seconds, which moves nothing but sends its events to its object.</summary>
    public class Animator : Behaviour
    {
        public float clipLength = 1;
        public AnimationEvent[] events = new AnimationEvent[0];
        internal float clipTime;

        /// <summary>
        /// The trigger is only logged; no state machine or transition follows from it, unlike in
        /// Unity.
        /// </summary>
        public void SetTrigger(string name) { Debug.Log("[animation] " + gameObject.name + ": " + name); }

        internal void Step(float dt)
        {
            float from = clipTime;
            clipTime += dt;
            foreach (AnimationEvent animationEvent in events)
                if (from < animationEvent.time && animationEvent.time <= clipTime) SendMessage(animationEvent.functionName, SendMessageOptions.RequireReceiver);
            if (clipTime >= clipLength) clipTime -= clipLength;
        }
    }

    public class AnimationEvent
    {
        public float time;
        public string functionName;
    }

    public class Collider : Behaviour
    {
        public bool isTrigger;

        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

        internal virtual (Vector3, Vector3) Bounds() { return (transform.position, Vector3.zero); }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override (Vector3, Vector3) Bounds()
        {
            Vector3 extents = Vector3.Scale(transform.lossyScale, size) / 2;
            return (transform.TransformPoint(center), new Vector3(Mathf.Abs(extents.x), Mathf.Abs(extents.y), Mathf.Abs(extents.z)));
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }

        internal virtual (Vector3, Vector3) Bounds() { return (transform.TransformPoint(offset), Vector3.zero); }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal override (Vector3, Vector3) Bounds()
        {
            Vector3 extents = Vector3.Scale(transform.lossyScale, size) / 2;
            return (transform.TransformPoint(offset), new Vector3(Mathf.Abs(extents.x), Mathf.Abs(extents.y), 0));
        }
    }

    public class Rigidbody : Component
    {
        /// <summary>Radians per second.</summary>
        public Vector3 angularVelocity;
        public float angularDrag = 0.05f;
        public float maxAngularVelocity = 7;
        public Vector3 inertiaTensor = Vector3.one;

        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            // Only Impulse is told apart: Acceleration and VelocityChange take the Force path,
            // divided by inertia and scaled by the fixed step, whereas Unity lets both ignore
            // inertia and does not scale VelocityChange by time.
            Vector3 change = new Vector3(torque.x / inertiaTensor.x, torque.y / inertiaTensor.y, torque.z / inertiaTensor.z);
            angularVelocity += mode == ForceMode.Impulse ? change : change * Time.fixedDeltaTime;
            if (angularVelocity.magnitude > maxAngularVelocity) angularVelocity = angularVelocity.normalized * maxAngularVelocity;
        }

        internal void Step(float dt)
        {
            transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
            angularVelocity = angularVelocity / (1 + dt * angularDrag);
            // Like a sleeping body, a slow one stops.
            if (angularVelocity.magnitude < 0.1f) angularVelocity = Vector3.zero;
        }
    }

    public class Rigidbody2D : Component
    {
        /// <summary>Degrees per second.</summary>
        public float angularVelocity;
        public float angularDrag = 0.05f;
        public float inertia = 1;

        public void AddTorque(float torque, ForceMode2D mode = ForceMode2D.Force)
        {
            float change = torque / inertia * Mathf.Rad2Deg;
            angularVelocity += mode == ForceMode2D.Impulse ? change : change * Time.fixedDeltaTime;
        }

        internal void Step(float dt)
        {
            transform.rotation = Quaternion.AngleAxis(angularVelocity * dt, Vector3.forward) * transform.rotation;
            angularVelocity = angularVelocity / (1 + dt * angularDrag);
            if (Mathf.Abs(angularVelocity) < 2) angularVelocity = 0;
        }
    }

    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public enum ForceMode2D { Force, Impulse }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color = Color.white;
        public float fillAmount = 1;
        public Sprite sprite;
    }

    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Button : Behaviour
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent : UnityEvent { }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public class UnityEvent
    {
        List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) { calls.Add(call); }

        public void Invoke()
        {
            foreach (UnityAction call in calls.ToArray()) call();
        }

        /// <summary>A copy whose calls on objects of a copied hierarchy go to their copies, as Instantiate does.</summary>
        internal UnityEvent Copy(System.Func<Object, Object> map)
        {
            var copy = (UnityEvent)System.Activator.CreateInstance(GetType());
            foreach (UnityAction call in calls)
                copy.calls.Add(call.Target is Object target ? (UnityAction)System.Delegate.CreateDelegate(typeof(UnityAction), map(target), call.Method) : call);
            return copy;
        }
    }
}
