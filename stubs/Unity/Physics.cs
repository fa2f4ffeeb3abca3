// Stand-in for the Unity engine (UnityEngine): colliders, the character controller, raycasts, rigidbodies,
// renderers and particle systems, plain. A raycast hits the active colliders of the scene, each taken as a
// sphere of its radius around its center (no collider placed, no hit); a character controller moves its
// transform and stands on the ground plane y = 0. Renderers and particle systems keep what is set.
// Not Unity's code; written from the game's calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        // The sphere a raycast meets: its center from the object's position, and its radius
        [field: SerializeField] public Vector3 center { get; set; }
        [field: SerializeField] public float radius { get; set; } = 0.5f;

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; (object)t != null; t = t.m_parent)
                {
                    Rigidbody body = t.GetComponent<Rigidbody>();
                    if ((object)body != null)
                    {
                        return body;
                    }
                }
                return null;
            }
        }
    }

    public class BoxCollider : Collider
    {
    }

    public class Rigidbody : Component
    {
    }

    public class CharacterController : Collider
    {
        public bool isGrounded { get; private set; }
        public Vector3 velocity { get; private set; }

        public void Move(Vector3 motion)
        {
            Vector3 position = transform.position + motion;
            isGrounded = position.y <= 0f;
            if (isGrounded)
            {
                position.y = 0f;
            }
            velocity = Time.deltaTime > 0f ? (position - transform.position) / Time.deltaTime : Vector3.zero;
            transform.position = position;
        }
    }

    public class ControllerColliderHit
    {
        public Collider collider { get; internal set; }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider;
    }

    public struct LayerMask
    {
        private static readonly string[] s_names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

        public int value;

        public static implicit operator int(LayerMask mask) { return mask.value; }

        public static int NameToLayer(string layerName)
        {
            return Array.IndexOf(s_names, layerName);
        }
    }

    public static class Physics
    {
        public static Vector3 gravity { get { return new Vector3(0f, -9.81f, 0f); } }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            bool hit = false;
            foreach (Collider c in EngineLoop.FindLive<Collider>())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0)
                {
                    continue;
                }
                // the nearest point of the ray to the sphere's center, then back to its surface;
                // as in Unity, a ray that starts inside a collider doesn't hit it
                Vector3 toCenter = c.transform.position + c.center - ray.origin;
                float along = Vector3.Dot(toCenter, ray.direction);
                float missSqr = toCenter.sqrMagnitude - along * along;
                float radiusSqr = c.radius * c.radius;
                if (missSqr > radiusSqr || toCenter.sqrMagnitude <= radiusSqr)
                {
                    continue;
                }
                float distance = along - (float)Math.Sqrt(radiusSqr - missSqr);
                if (distance < 0f || distance > maxDistance || (hit && distance >= hitInfo.distance))
                {
                    continue;
                }
                hit = true;
                hitInfo.distance = distance;
                hitInfo.point = ray.origin + ray.direction * distance;
                hitInfo.normal = (hitInfo.point - c.transform.position - c.center).normalized;
                hitInfo.collider = c;
            }
            return hit;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            return Raycast(ray, out hitInfo, maxDistance, ~0);
        }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;

        public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class ParticleSystem : Component
    {
        public bool enableEmission { get; set; } = true;
        public float emissionRate { get; set; } = 10f;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }
}
