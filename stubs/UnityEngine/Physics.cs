// Stand-in for the Unity engine (not Unity itself): colliders, contacts, queries, rigidbodies, particles
// and a flat navigation mesh at y = 0. There is no physics engine: whoever plays the host raises the
// contacts (GameObject.SendMessage, ParticleSystem.Hit).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        /// <summary>The reach of the collider around its object's position, for the queries.</summary>
        public float radius = 0.5f;

        internal static IEnumerable<Collider> All()
        {
            foreach (GameObject go in Engine.objects.ToArray())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components) if (c is Collider col && col.enabled) yield return col;
        }
    }

    public struct ContactPoint
    {
        public Vector3 point;
    }

    /// <summary>A contact with another object, made by the host.</summary>
    public class Collision
    {
        public GameObject gameObject;
        public Transform transform;
        public Collider collider;
        public ContactPoint[] contacts;

        /// <summary>Without points, the contact lies at the other object's position.</summary>
        public Collision(GameObject other, params Vector3[] points)
        {
            gameObject = other;
            transform = other.transform;
            collider = other.GetComponent<Collider>();
            if (points.Length == 0) points = new[] { other.transform.position };
            contacts = new ContactPoint[points.Length];
            for (int i = 0; i < points.Length; i++) contacts[i].point = points[i];
        }
    }

    public struct RaycastHit
    {
        public Transform transform;
        public Vector3 point;
    }

    public static class Physics
    {
        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            List<Collider> found = new List<Collider>();
            foreach (Collider c in Collider.All())
                if (Vector3.Distance(c.transform.position, position) <= radius + c.radius) found.Add(c);
            return found.ToArray();
        }

        /// <summary>The nearest collider ahead that the ray passes within its radius of.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            Vector3 d = direction.normalized;
            float best = float.MaxValue;
            foreach (Collider c in Collider.All())
            {
                Vector3 toCentre = c.transform.position - origin;
                float along = Vector3.Dot(toCentre, d);
                if (along < 0 || along > maxDistance || along >= best || (toCentre - d * along).magnitude > c.radius) continue;
                best = along;
                hitInfo.transform = c.transform;
                // The point is where the ray passes closest to the collider's centre, not where it
                // meets the collider's surface as Unity reports.
                hitInfo.point = origin + d * along;
            }
            return hitInfo.transform != null;
        }
    }

    public enum ForceMode { Force, Acceleration }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            // Velocity changes at once, scaled by Time.deltaTime, where Unity applies the force in
            // the next physics step.
            velocity += (mode == ForceMode.Force ? force / mass : force) * Time.deltaTime;
        }

        /// <summary>
        /// The rotation is set at once, while Unity applies MoveRotation in the next physics step.
        /// </summary>
        public void MoveRotation(Quaternion rot) { transform.rotation = rot; }

        /// <summary>
        /// Only velocity moves the body, with no gravity or collision response, both of which
        /// Unity's Rigidbody applies by default.
        /// </summary>
        internal override void PhysicsStep(float dt) { transform.position += velocity * dt; }
    }

    public struct ParticleCollisionEvent { }

    public class ParticleSystem : Component
    {
        public float startSize = 1;
        [System.NonSerialized] bool playing;
        [System.NonSerialized] GameObject hitObject;
        [System.NonSerialized] int hitCount;

        public bool isPlaying { get { return playing; } }
        public void Play() { playing = true; }
        public void Stop() { playing = false; }

        public int GetCollisionEvents(GameObject go, List<ParticleCollisionEvent> collisionEvents)
        {
            collisionEvents.Clear();
            int count = go == hitObject ? hitCount : 0;
            for (int i = 0; i < count; i++) collisionEvents.Add(new ParticleCollisionEvent());
            return count;
        }

        /// <summary>Host side (stand-in only): particles of this system hit other; OnParticleCollision follows.</summary>
        public void Hit(GameObject other, int particles)
        {
            hitObject = other;
            hitCount = particles;
            gameObject.SendMessage("OnParticleCollision", other);
            hitObject = null;
        }
    }
}

namespace UnityEngine.AI
{
    public struct NavMeshHit
    {
        public Vector3 position;
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;

        /// <summary>The walkable world is the plane y = 0: the point is dropped onto it when near enough.</summary>
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit();
            // The areaMask argument is ignored, so every area counts as walkable.
            if (Mathf.Abs(sourcePosition.y) > maxDistance) return false;
            hit.position = new Vector3(sourcePosition.x, 0, sourcePosition.z);
            return true;
        }
    }

    /// <summary>Walks straight to its destination over the flat world, stopping stoppingDistance short.</summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        public float radius = 0.5f;
        public bool updatePosition = true;
        [System.NonSerialized] Vector3 target, simulated;
        [System.NonSerialized] bool hasTarget, placed, stopped;

        public Vector3 destination
        {
            get { return hasTarget ? target : Position; }
            set { target = value; hasTarget = true; }
        }

        /// <summary>
        /// pathPending is always false, whereas Unity reports true while a newly set path is still
        /// being computed.
        /// </summary>
        public bool pathPending { get { return false; } }
        public float remainingDistance { get { return hasTarget ? Flat(target - Position).magnitude : 0; } }
        public Vector3 steeringTarget { get { return destination; } }

        public Vector3 nextPosition
        {
            get { return Position; }
            set { simulated = value; placed = true; }
        }

        public void Stop() { stopped = true; }
        public void Resume() { stopped = false; }

        Vector3 Position
        {
            get
            {
                if (updatePosition) return transform.position;
                if (!placed) { simulated = transform.position; placed = true; }
                return simulated;
            }
        }

        static Vector3 Flat(Vector3 v) { return new Vector3(v.x, 0, v.z); }

        internal override void PhysicsStep(float dt)
        {
            if (!enabled || stopped || !hasTarget) return;
            Vector3 from = Position, way = Flat(target - from);
            // It stops just inside stoppingDistance, so remainingDistance <= stoppingDistance then holds.
            float step = Mathf.Min(speed * dt, way.magnitude, way.magnitude - stoppingDistance + 0.001f);
            if (step <= 0) return;
            Vector3 next = from + way.normalized * step;
            if (updatePosition) transform.position = next;
            else simulated = next;
        }
    }
}
