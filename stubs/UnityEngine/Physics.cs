// Stand-in for the Unity engine: transforms, simple box physics and cameras. Boxes are taken as
// axis-aligned in the world; bodies fall and move, and touching boxes are reported. No physics
// engine is behind it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Transform : Component {
		Vector3 world;
		Transform up;
		readonly List<Transform> children = new List<Transform>();
		public Quaternion rotation;
		public Vector3 localScale = new Vector3(1, 1, 1);

		// Children move with their parent.
		public Vector3 position {
			get { return world; }
			set {
				var move = value - world;
				world = value;
				foreach (var child in children) child.position += move;
			}
		}

		public Vector3 localPosition {
			get { return up == null ? world : world - up.world; }
			set { position = up == null ? value : up.world + value; }
		}

		// Setting the parent keeps the world position.
		public Transform parent {
			get { return up; }
			set {
				up?.children.Remove(this);
				up = value;
				up?.children.Add(this);
			}
		}

		public Vector3 localEulerAngles {
			get { return rotation.eulerAngles; }
			set { rotation.eulerAngles = value; }
		}

		public Vector3 forward { get { return rotation * new Vector3(0, 0, 1); } }

		// Adds to the angles, keeping each in [0, 360).
		public void Rotate (float x, float y, float z) {
			var e = rotation.eulerAngles;
			rotation.eulerAngles = new Vector3(Wrap(e.x + x), Wrap(e.y + y), Wrap(e.z + z));
		}

		static float Wrap (float angle) {
			angle %= 360;
			return angle < 0 ? angle + 360 : angle;
		}

		// Moves along the object's own axes.
		public void Translate (float x, float y, float z) {
			position += rotation * new Vector3(x, y, z);
		}

		// Turns the object to face the target.
		public void LookAt (Transform target) {
			var way = target.position - position;
			var pitch = -Math.Asin(way.y / way.magnitude) * 180 / Math.PI;
			var yaw = Math.Atan2(way.x, way.z) * 180 / Math.PI;
			rotation.eulerAngles = new Vector3(Wrap((float)pitch), Wrap((float)yaw), 0);
		}
	}

	public class Rigidbody : Component {
		public bool useGravity = true;
		public bool isKinematic;
		public float mass = 1;
		public Vector3 velocity;
		internal bool sleeping;

		public void AddForce (Vector3 force, ForceMode mode) {
			velocity += force / mass;
		}

		// A sleeping body holds still.
		public void Sleep () { sleeping = true; }
		public void WakeUp () { sleeping = false; }
	}

	public class Collider : Component {
	}

	public class BoxCollider : Collider {
		public Vector3 center;
		public Vector3 size = new Vector3(1, 1, 1);

		// The box scaled, turned and placed in the world, as the corners of an axis-aligned box.
		internal (Vector3 min, Vector3 max) Bounds () {
			var s = transform.localScale;
			var q = transform.rotation;
			var middle = transform.position + q * new Vector3(center.x * s.x, center.y * s.y, center.z * s.z);
			var half = Abs(q * new Vector3(size.x * s.x / 2, 0, 0)) + Abs(q * new Vector3(0, size.y * s.y / 2, 0)) + Abs(q * new Vector3(0, 0, size.z * s.z / 2));
			return (middle - half, middle + half);
		}

		static Vector3 Abs (Vector3 v) { return new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z)); }
	}

	public class Collision {
		public GameObject gameObject;
	}

	public static class Physics {
		static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();

		// Bodies move; then every pair of boxes, one of them with a rigidbody, that newly overlap
		// is reported to the behaviours of both.
		internal static void Step () {
			foreach (var body in Engine.Live<Rigidbody>()) {
				if (body.isKinematic || body.sleeping) continue;
				if (body.useGravity) body.velocity.y -= 9.81f * Time.deltaTime;
				body.transform.position += body.velocity * Time.deltaTime;
			}
			var boxes = Engine.Live<BoxCollider>().Select(box => (box, bounds: box.Bounds(), body: box.rigidbody != null)).ToList();
			var now = new HashSet<(BoxCollider, BoxCollider)>();
			for (int i = 0; i < boxes.Count; i++)
				for (int j = i + 1; j < boxes.Count; j++)
					if ((boxes[i].body || boxes[j].body) && Overlap(boxes[i].bounds, boxes[j].bounds)) now.Add((boxes[i].box, boxes[j].box));
			var entered = now.Where(pair => !touching.Contains(pair)).ToList();
			touching = now;
			foreach (var (a, b) in entered) {
				a.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = b.gameObject });
				b.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = a.gameObject });
			}
		}

		static bool Overlap ((Vector3 min, Vector3 max) a, (Vector3 min, Vector3 max) b) {
			return a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y && a.min.z < b.max.z && b.min.z < a.max.z;
		}

		// The nearest box that the ray enters within the distance.
		public static bool Raycast (Ray ray, out RaycastHit hit, float maxDistance) {
			hit = new RaycastHit { distance = maxDistance };
			foreach (var box in Engine.Live<BoxCollider>()) {
				var (min, max) = box.Bounds();
				float enter = 0, leave = maxDistance;
				float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
				float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
				for (int axis = 0; axis < 3 && enter <= leave; axis++) {
					if (d[axis] == 0) {
						if (o[axis] < lo[axis] || o[axis] > hi[axis]) enter = float.MaxValue;
						continue;
					}
					float t1 = (lo[axis] - o[axis]) / d[axis], t2 = (hi[axis] - o[axis]) / d[axis];
					enter = Math.Max(enter, Math.Min(t1, t2));
					leave = Math.Min(leave, Math.Max(t1, t2));
				}
				if (enter <= leave && enter < hit.distance) hit = new RaycastHit { collider = box, distance = enter };
			}
			return hit.collider != null;
		}
	}

	public class Camera : Behaviour {
		public float fieldOfView = 60;

		// The enabled camera tagged MainCamera.
		public static Camera main { get { return Engine.Live<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera"); } }

		float Tan { get { return (float)Math.Tan(fieldOfView * Math.PI / 360); } }
		static float Aspect { get { return Screen.width / (float)Screen.height; } }

		// The ray from the camera through that pixel.
		public Ray ScreenPointToRay (Vector3 point) {
			var way = new Vector3((point.x / Screen.width * 2 - 1) * Tan * Aspect, (point.y / Screen.height * 2 - 1) * Tan, 1);
			return new Ray(transform.position, transform.rotation * way);
		}

		// 0..1 across the view, z the depth.
		public Vector3 WorldToViewportPoint (Vector3 point) {
			var p = transform.rotation.Unturn(point - transform.position);
			return new Vector3((p.x / (p.z * Tan * Aspect) + 1) / 2, (p.y / (p.z * Tan) + 1) / 2, p.z);
		}
	}
}
