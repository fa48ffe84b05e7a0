// Stand-in for Unity's physics: colliders as world AABBs, triggers, simple falling rigidbodies, ray and sphere casts.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		[SerializeField] bool m_Enabled = true;
		[SerializeField] bool m_IsTrigger;

		public bool enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}

		public bool isTrigger
		{
			get { return m_IsTrigger; }
			set { m_IsTrigger = value; }
		}

		// The Rigidbody on this object or its nearest ancestor.
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; (object)t != null; t = t.parentField)
				{
					Rigidbody rb = t.gameObject.GetComponent<Rigidbody>();
					if ((object)rb != null)
						return rb;
				}
				return null;
			}
		}

		public Bounds bounds
		{
			get
			{
				Vector3 center, extents;
				World(out center, out extents);
				return new Bounds(center, extents * 2f);
			}
		}

		// The shape as a box in local space.
		internal virtual void Local(out Vector3 center, out Vector3 size)
		{
			center = Vector3.zero;
			size = Vector3.zero;
		}

		// World axis-aligned box of the (rotated, scaled) local box.
		internal virtual void World(out Vector3 center, out Vector3 extents)
		{
			Vector3 c, size;
			Local(out c, out size);
			Transform t = transform;
			Quaternion r = t.rotation;
			Vector3 h = Vector3.Scale(size * 0.5f, t.lossyScale);
			extents = Abs(r * new Vector3(h.x, 0f, 0f)) + Abs(r * new Vector3(0f, h.y, 0f)) + Abs(r * new Vector3(0f, 0f, h.z));
			center = t.TransformPoint(c);
		}

		static Vector3 Abs(Vector3 v)
		{
			return new Vector3(Mathf.Abs(v.x), Mathf.Abs(v.y), Mathf.Abs(v.z));
		}
	}

	public class BoxCollider : Collider
	{
		[SerializeField] Vector3 m_Center;
		[SerializeField] Vector3 m_Size = Vector3.one;

		public Vector3 center
		{
			get { return m_Center; }
			set { m_Center = value; }
		}

		public Vector3 size
		{
			get { return m_Size; }
			set { m_Size = value; }
		}

		internal override void Local(out Vector3 c, out Vector3 s)
		{
			c = m_Center;
			s = m_Size;
		}
	}

	public class SphereCollider : Collider
	{
		[SerializeField] Vector3 m_Center;
		[SerializeField] float m_Radius = 0.5f;

		public Vector3 center
		{
			get { return m_Center; }
			set { m_Center = value; }
		}

		public float radius
		{
			get { return m_Radius; }
			set { m_Radius = value; }
		}

		internal override void World(out Vector3 c, out Vector3 extents)
		{
			Vector3 s = transform.lossyScale;
			float r = m_Radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
			c = transform.TransformPoint(m_Center);
			extents = new Vector3(r, r, r);
		}
	}

	public class CapsuleCollider : Collider
	{
		[SerializeField] Vector3 m_Center;
		[SerializeField] float m_Radius = 0.5f;
		[SerializeField] float m_Height = 2f;
		[SerializeField] int m_Direction = 1;

		public Vector3 center
		{
			get { return m_Center; }
			set { m_Center = value; }
		}

		public float radius
		{
			get { return m_Radius; }
			set { m_Radius = value; }
		}

		public float height
		{
			get { return m_Height; }
			set { m_Height = value; }
		}

		// 0 = X, 1 = Y, 2 = Z axis.
		public int direction
		{
			get { return m_Direction; }
			set { m_Direction = value; }
		}

		internal override void Local(out Vector3 c, out Vector3 s)
		{
			float d = 2f * m_Radius, h = Mathf.Max(m_Height, d);
			c = m_Center;
			s = new Vector3(m_Direction == 0 ? h : d, m_Direction == 1 ? h : d, m_Direction == 2 ? h : d);
		}
	}

	public class MeshCollider : Collider
	{
		[SerializeField] Mesh m_Mesh;

		public Mesh sharedMesh
		{
			get { return m_Mesh; }
			set { m_Mesh = value; }
		}

		internal override void Local(out Vector3 c, out Vector3 s)
		{
			c = m_Mesh != null ? m_Mesh.bounds.center : Vector3.zero;
			s = m_Mesh != null ? m_Mesh.bounds.size : Vector3.zero;
		}
	}

	public class Rigidbody : Component
	{
		[SerializeField] bool m_UseGravity = true;
		[SerializeField] bool m_IsKinematic;
		[SerializeField] RigidbodyConstraints m_Constraints;
		Vector3 m_Velocity;

		public Vector3 velocity
		{
			get { return m_Velocity; }
			set { m_Velocity = value; }
		}

		public bool useGravity
		{
			get { return m_UseGravity; }
			set { m_UseGravity = value; }
		}

		public bool isKinematic
		{
			get { return m_IsKinematic; }
			set { m_IsKinematic = value; }
		}

		public RigidbodyConstraints constraints
		{
			get { return m_Constraints; }
			set { m_Constraints = value; }
		}

		// Mass taken as 1: the push fades linearly to nothing at the radius.
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
		{
			// Unity applies this as a force over the physics step, scaled by mass. Here the whole
			// amount goes straight into velocity. With a zero radius there is no push at any
			// positive distance, whereas Unity then pushes at full strength whatever the distance.
			Vector3 d = transform.position - explosionPosition;
			float dist = d.magnitude;
			if (dist > explosionRadius)
				return;
			Vector3 dir = dist > 0f ? d / dist : Vector3.up;
			m_Velocity += dir * explosionForce * (1f - dist / explosionRadius);
		}

		internal bool Frozen(RigidbodyConstraints axis)
		{
			return (m_Constraints & axis) != 0;
		}
	}

	/// <summary>
	/// An empty component: unlike Unity's joint, it links no bodies and limits nothing.
	/// </summary>
	public class CharacterJoint : Component
	{
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);
		public const float Gravity = -9.81f;
		static Dictionary<long, Collider[]> pairs = new Dictionary<long, Collider[]>();

		sealed class Box
		{
			public Collider c;
			public Rigidbody rb;
			public Vector3 min, max;

			public Box(Collider c, Rigidbody rb)
			{
				this.c = c;
				this.rb = rb;
				Measure();
			}

			public void Measure()
			{
				Vector3 center, ext;
				c.World(out center, out ext);
				min = center - ext;
				max = center + ext;
			}
		}

		internal static void Reset()
		{
			pairs.Clear();
		}

		// Boxes of enabled colliders on active scene objects; bodies gets the rigidbodies found on the way.
		static List<Box> LiveBoxes(List<Rigidbody> bodies = null)
		{
			List<Box> list = new List<Box>();
			foreach (GameObject go in Runtime.objects)
				if (Runtime.Visible(go))
					foreach (Component comp in go.components)
					{
						Collider c = comp as Collider;
						if ((object)c != null && c.enabled && !c.dying)
							list.Add(new Box(c, c.attachedRigidbody));
						else if (bodies != null && comp is Rigidbody && !((Rigidbody)comp).isKinematic)
							bodies.Add((Rigidbody)comp);
					}
			return list;
		}

		static bool Overlap(Box a, Box b)
		{
			return a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y && a.min.z < b.max.z && b.min.z < a.max.z;
		}

		// One fixed step: rigidbodies move and rest on colliders below, then trigger enters/exits are sent.
		internal static void Simulate(float dt)
		{
			List<Rigidbody> bodies = new List<Rigidbody>();
			List<Box> boxes = LiveBoxes(bodies);
			foreach (Rigidbody rb in bodies)
				Move(rb, dt, boxes, boxes.FindAll(b => (object)b.rb == rb));
			// Sweep along x: only boxes whose x ranges overlap are compared.
			boxes.Sort((p, q) => p.min.x.CompareTo(q.min.x));
			Dictionary<long, Collider[]> now = new Dictionary<long, Collider[]>();
			for (int i = 0; i < boxes.Count; i++)
			{
				Box bi = boxes[i];
				for (int j = i + 1; j < boxes.Count && boxes[j].min.x < bi.max.x; j++)
				{
					Box bj = boxes[j];
					Collider a = bi.c, b = bj.c;
					// Unity sends trigger messages only when at least one of the pair has a
					// Rigidbody. This test asks only that one of them be a trigger, so two static
					// colliders can raise enter and exit events. No OnTriggerStay is ever sent.
					if (!a.isTrigger && !b.isTrigger || (object)bi.rb != null && (object)bi.rb == bj.rb || !Overlap(bi, bj))
						continue;
					if (a.instanceId > b.instanceId)
					{
						Collider t = a;
						a = b;
						b = t;
					}
					now[((long)a.instanceId << 32) | (uint)b.instanceId] = new[] { a, b };
				}
			}
			Dictionary<long, Collider[]> before = pairs;
			pairs = now;
			foreach (KeyValuePair<long, Collider[]> p in before)
				if (!now.ContainsKey(p.Key))
				{
					SendTrigger(p.Value[0], p.Value[1], "OnTriggerExit");
					SendTrigger(p.Value[1], p.Value[0], "OnTriggerExit");
				}
			foreach (KeyValuePair<long, Collider[]> p in now)
				if (!before.ContainsKey(p.Key))
				{
					SendTrigger(p.Value[0], p.Value[1], "OnTriggerEnter");
					SendTrigger(p.Value[1], p.Value[0], "OnTriggerEnter");
				}
		}

		static void SendTrigger(Collider self, Collider other, string message)
		{
			GameObject go = self.gameObject;
			Rigidbody rb = self.attachedRigidbody;
			GameObject[] targets = (object)rb != null && rb.gameObject != go ? new[] { go, rb.gameObject } : new[] { go };
			foreach (GameObject target in targets)
				if (Runtime.Visible(target))
					foreach (Component c in target.components.ToArray())
						if (c is MonoBehaviour && c.awoken && !c.destroyed)
							Runtime.Send(c, message, other);
		}

		static void Move(Rigidbody rb, float dt, List<Box> boxes, List<Box> own)
		{
			// Only gravity, the position freeze flags and settling on top of colliders below are
			// modelled. Unity's mass, drag, rotation, sideways contacts and bounce are not, and no
			// collision messages are sent.
			Vector3 v = rb.velocity;
			if (rb.useGravity)
				v.y += Gravity * dt;
			if (rb.Frozen(RigidbodyConstraints.FreezePositionX))
				v.x = 0f;
			if (rb.Frozen(RigidbodyConstraints.FreezePositionY))
				v.y = 0f;
			if (rb.Frozen(RigidbodyConstraints.FreezePositionZ))
				v.z = 0f;
			Transform t = rb.transform;
			t.position += v * dt;
			// Resting: a non-trigger collider overlapping the body's colliders from below lifts it onto its top.
			Box body = null;
			foreach (Box b in own)
			{
				b.Measure();
				if (b.c.isTrigger)
					continue;
				if (body == null)
					body = new Box(b.c, rb);
				body.min = Vector3.Min(body.min, b.min);
				body.max = Vector3.Max(body.max, b.max);
			}
			float lift = 0f;
			if (body != null && !rb.Frozen(RigidbodyConstraints.FreezePositionY))
			{
				float reach = (body.max.y - body.min.y) * 0.5f + Mathf.Abs(v.y * dt) + 0.01f;
				foreach (Box b in boxes)
					if ((object)b.rb != rb && !b.c.isTrigger && Overlap(body, b) && b.max.y - body.min.y <= reach)
						lift = Mathf.Max(lift, b.max.y - body.min.y);
			}
			if (lift > 0f)
			{
				t.position += new Vector3(0f, lift, 0f);
				foreach (Box b in own)
					b.Measure();
				if (v.y <= 0f)
					v = Vector3.zero;
			}
			rb.velocity = v;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers,
			QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			foreach (Box b in Query(layerMask, queryTriggerInteraction))
			{
				float t;
				Vector3 n;
				if (Slab(ray.origin, ray.direction, b.min, b.max, out t, out n) && t >= 0f && t <= maxDistance && (!found || t < hitInfo.distance))
				{
					found = true;
					hitInfo.distance = t;
					hitInfo.normal = n;
					hitInfo.collider = b.c;
				}
			}
			return found;
		}

		// Every collider whose box comes within radius of the segment origin..origin+direction*maxDistance.
		public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance = Mathf.Infinity,
			int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			Vector3 dir = direction.normalized;
			Vector3 grow = new Vector3(radius, radius, radius);
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Box b in Query(layerMask, queryTriggerInteraction))
			{
				float t = 0f;
				Vector3 n = -dir;
				Vector3 min = b.min - grow, max = b.max + grow;
				bool inside = origin.x >= min.x && origin.x <= max.x && origin.y >= min.y && origin.y <= max.y && origin.z >= min.z && origin.z <= max.z;
				if (!inside && !(Slab(origin, dir, min, max, out t, out n) && t >= 0f && t <= maxDistance))
					continue;
				if (inside)
				{
					t = 0f;
					n = -dir;
				}
				RaycastHit hit = new RaycastHit();
				hit.distance = t;
				hit.normal = n;
				hit.collider = b.c;
				hits.Add(hit);
			}
			return hits.ToArray();
		}

		static IEnumerable<Box> Query(int layerMask, QueryTriggerInteraction q)
		{
			foreach (Box b in LiveBoxes())
				if ((layerMask & (1 << b.c.gameObject.layer)) != 0 && (!b.c.isTrigger || q == QueryTriggerInteraction.Collide))
					yield return b;
		}

		// Ray against box: entry distance and the normal of the entered face; false when the ray starts inside or misses.
		static bool Slab(Vector3 o, Vector3 d, Vector3 min, Vector3 max, out float tmin, out Vector3 normal)
		{
			float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, mins = { min.x, min.y, min.z }, maxs = { max.x, max.y, max.z };
			tmin = float.NegativeInfinity;
			float tmax = float.PositiveInfinity;
			int axis = -1;
			normal = Vector3.zero;
			for (int i = 0; i < 3; i++)
			{
				if (Mathf.Abs(ds[i]) < 1e-9f)
				{
					if (os[i] < mins[i] || os[i] > maxs[i])
						return false;
					continue;
				}
				float t1 = (mins[i] - os[i]) / ds[i], t2 = (maxs[i] - os[i]) / ds[i];
				if (t1 > t2)
				{
					float s = t1;
					t1 = t2;
					t2 = s;
				}
				if (t1 > tmin)
				{
					tmin = t1;
					axis = i;
				}
				tmax = Mathf.Min(tmax, t2);
			}
			if (axis < 0 || tmin > tmax || tmin < 0f)
				return false;
			float[] nv = new float[3];
			nv[axis] = ds[axis] > 0f ? -1f : 1f;
			normal = new Vector3(nv[0], nv[1], nv[2]);
			return true;
		}
	}
}
