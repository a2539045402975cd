// Stand-in of the Unity engine's space, written for this project from what its scripts call:
// vectors, transforms, a perspective camera and ray casts against sphere and box colliders.
// Rotations hand on to System.Numerics. It is not the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Quaternion = System.Numerics.Quaternion;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero => new Vector2(0, 0);

        public static bool operator ==(Vector2 a, Vector2 b) => a.x == b.x && a.y == b.y;

        public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);

        public override bool Equals(object o) => o is Vector2 v && v == this;

        public override int GetHashCode() => HashCode.Combine(x, y);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);

        public static Vector3 up => new Vector3(0, 1, 0);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);

        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public static Vector3 operator *(float d, Vector3 a) => a * d;

        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);

        /// <summary>
        /// Exact comparison in this stub; Unity's == also counts vectors that differ by less than
        /// about 1e-5 as equal.
        /// </summary>
        public static bool operator ==(Vector3 a, Vector3 b) => a.x == b.x && a.y == b.y && a.z == b.z;

        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);

        public override bool Equals(object o) => o is Vector3 v && v == this;

        public override int GetHashCode() => HashCode.Combine(x, y, z);

        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);

        public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;

        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

        public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);

        public static implicit operator System.Numerics.Vector3(Vector3 v) => new System.Numerics.Vector3(v.x, v.y, v.z);

        public static implicit operator Vector3(System.Numerics.Vector3 v) => new Vector3(v.X, v.Y, v.Z);
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Transform transform;
    }

    /// <summary>
    /// World position, rotation and scale; children are kept for Find and do not follow their parent.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.Identity;
        public Vector3 localScale = new Vector3(1, 1, 1);
        internal readonly List<Transform> hijos = new List<Transform>();
        Transform padre;

        public Transform parent
        {
            get => padre;
            set
            {
                padre?.hijos.Remove(this);
                padre = value;
                value?.hijos.Add(this);
            }
        }

        public IEnumerator GetEnumerator() => hijos.GetEnumerator();

        /// <summary>
        /// A direct child by name, inactive ones too.
        /// </summary>
        public Transform Find(string n) => hijos.FirstOrDefault(h => h.gameObject.name == n);

        public Vector3 up => System.Numerics.Vector3.Transform(System.Numerics.Vector3.UnitY, rotation);

        public Vector3 forward => System.Numerics.Vector3.Transform(System.Numerics.Vector3.UnitZ, rotation);

        /// <summary>
        /// Turns forward toward the point, with world up as up.
        /// </summary>
        public void LookAt(Vector3 worldPosition)
        {
            Vector3 z = (worldPosition - position).normalized;
            Vector3 x = Vector3.Cross(Vector3.up, z).normalized;
            if (x == Vector3.zero)
            {
                return;
            }
            Vector3 y = Vector3.Cross(z, x);
            rotation = Quaternion.CreateFromRotationMatrix(new System.Numerics.Matrix4x4(x.x, x.y, x.z, 0, y.x, y.y, y.z, 0, z.x, z.y, z.z, 0, 0, 0, 0, 1));
        }

        /// <summary>
        /// Euler degrees about the local axes, z first, then x, then y.
        /// </summary>
        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            float g = MathF.PI / 180;
            rotation = rotation * Quaternion.CreateFromYawPitchRoll(yAngle * g, xAngle * g, zAngle * g);
        }

        internal Vector3 ALocal(Vector3 punto, bool direccion)
        {
            Vector3 v = System.Numerics.Vector3.Transform(direccion ? punto : punto - position, Quaternion.Inverse(rotation));
            return new Vector3(v.x / localScale.x, v.y / localScale.y, v.z / localScale.z);
        }
    }

    public abstract class Collider : Component
    {
        public bool enabled = true;

        /// <summary>
        /// Where the ray, in the collider's local space, first meets it; infinity if it misses.
        /// </summary>
        internal abstract float Cortar(Vector3 o, Vector3 d);
    }

    public class SphereCollider : Collider
    {
        /// <summary>
        /// A sphere of radius 0.5 at the local origin, with no center or radius to set. Raycast
        /// brings the ray into local space by dividing by each scale axis, so a non-uniform scale
        /// makes it an ellipsoid, whereas Unity keeps a sphere sized by the largest axis.
        /// </summary>
        internal override float Cortar(Vector3 o, Vector3 d)
        {
            float a = d.x * d.x + d.y * d.y + d.z * d.z;
            float b = 2 * (o.x * d.x + o.y * d.y + o.z * d.z);
            float c = o.x * o.x + o.y * o.y + o.z * o.z - 0.25f;
            float disc = b * b - 4 * a * c;
            if (disc < 0)
            {
                return float.PositiveInfinity;
            }
            float t1 = (-b - MathF.Sqrt(disc)) / (2 * a), t2 = (-b + MathF.Sqrt(disc)) / (2 * a);
            return t1 >= 0 ? t1 : t2 >= 0 ? t2 : float.PositiveInfinity;
        }
    }

    public class BoxCollider : Collider
    {
        internal override float Cortar(Vector3 o, Vector3 d)
        {
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z };
            float desde = 0, hasta = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                if (ds[i] == 0)
                {
                    if (Math.Abs(os[i]) > 0.5f)
                    {
                        return float.PositiveInfinity;
                    }
                    continue;
                }
                float t1 = (-0.5f - os[i]) / ds[i], t2 = (0.5f - os[i]) / ds[i];
                desde = Math.Max(desde, Math.Min(t1, t2));
                hasta = Math.Min(hasta, Math.Max(t1, t2));
            }
            return desde <= hasta ? desde : float.PositiveInfinity;
        }
    }

    public static class Physics
    {
        /// <summary>
        /// The nearest hit among enabled colliders on active objects.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            // A ray that starts inside a collider hits it here, at distance 0 for a box or on the
            // way out for a sphere, unlike Unity, whose Raycast does not detect colliders that
            // hold the ray's origin.
            hitInfo = default;
            float mejor = float.PositiveInfinity;
            foreach (Collider c in Object.FindObjectsByType<Collider>(FindObjectsSortMode.None).Where(c => c.enabled))
            {
                Vector3 escala = c.transform.localScale;
                float t = escala.x * escala.y * escala.z == 0 ? float.PositiveInfinity : c.Cortar(c.transform.ALocal(ray.origin, false), c.transform.ALocal(ray.direction, true));
                if (t < mejor)
                {
                    mejor = t;
                    hitInfo.transform = c.transform;
                }
            }
            return hitInfo.transform != null;
        }
    }

    /// <summary>
    /// A perspective camera of 60 degrees at its transform, on a screen of Screen.width x Screen.height.
    /// </summary>
    public class Camera : Behaviour
    {
        /// <summary>
        /// The first active camera, whatever its tag; Unity's Camera.main takes the first enabled
        /// camera tagged MainCamera.
        /// </summary>
        public static Camera main => Object.FindObjectsByType<Camera>(FindObjectsSortMode.None).FirstOrDefault();

        static float alto => MathF.Tan(MathF.PI / 6);

        static float ancho => alto * Screen.width / Screen.height;

        public Ray ScreenPointToRay(Vector3 pos)
        {
            Vector3 local = new Vector3((2 * pos.x / Screen.width - 1) * ancho, (2 * pos.y / Screen.height - 1) * alto, 1);
            // The ray starts at the camera's position, unlike Unity, where it starts on the near
            // clip plane.
            return new Ray(transform.position, System.Numerics.Vector3.Transform(local, transform.rotation));
        }

        public Vector3 ScreenToViewportPoint(Vector3 position) => new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = System.Numerics.Vector3.Transform(position - transform.position, Quaternion.Inverse(transform.rotation));
            return new Vector3((v.x / (v.z * ancho) + 1) * Screen.width / 2, (v.y / (v.z * alto) + 1) * Screen.height / 2, v.z);
        }
    }
}
