// Stand-in for the Unity engine: box colliders and the trigger events between them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		bool isEnabled = true;

		public bool isTrigger;
		public Vector3 size = Vector3.one;
		public Vector3 center = Vector3.zero;
		public PhysicMaterial material;

		public bool enabled
		{
			get { return isEnabled; }
			set { isEnabled = value; }
		}

		// The nearest Rigidbody on this object or above it; trigger events reach its object too.
		internal Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parentTransform)
				{
					Rigidbody body = t.owner.GetComponent<Rigidbody>();
					if (body != null)
					{
						return body;
					}
				}
				return null;
			}
		}

		internal bool InWorld
		{
			get { return !destroyed && isEnabled && owner.activeInHierarchy; }
		}
	}

	// Each fixed step, every pair of overlapping boxes of which one is a trigger gets OnTriggerEnter,
	// OnTriggerStay while they keep overlapping and OnTriggerExit when they part.
	static class TriggerPhysics
	{
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		struct Box
		{
			public Collider collider;
			public Vector3 min;
			public Vector3 max;
		}

		internal static void Clear()
		{
			touching.Clear();
		}

		internal static void Simulate()
		{
			List<Box> boxes = new List<Box>();
			foreach (Collider c in EngineLoop.colliders)
			{
				if (!c.InWorld)
				{
					continue;
				}
				Transform t = c.transform;
				Vector3 middle = t.position + c.center;
				Vector3 scale = t.lossyScale;
				Vector3 half = new Vector3(Math.Abs(c.size.x * scale.x), Math.Abs(c.size.y * scale.y), Math.Abs(c.size.z * scale.z)) / 2f;
				boxes.Add(new Box { collider = c, min = middle - half, max = middle + half });
			}
			// Sweep along x; the sort is stable, so pairs come in creation order.
			Box[] sorted = boxes.ToArray();
			int[] order = new int[sorted.Length];
			for (int i = 0; i < order.Length; i++)
			{
				order[i] = i;
			}
			Array.Sort(order, (a, b) => sorted[a].min.x != sorted[b].min.x ? sorted[a].min.x.CompareTo(sorted[b].min.x) : a.CompareTo(b));
			List<(Collider, Collider)> now = new List<(Collider, Collider)>();
			for (int i = 0; i < order.Length; i++)
			{
				Box a = sorted[order[i]];
				for (int j = i + 1; j < order.Length && sorted[order[j]].min.x < a.max.x; j++)
				{
					Box b = sorted[order[j]];
					if (!(a.collider.isTrigger || b.collider.isTrigger) || ReferenceEquals(a.collider.owner, b.collider.owner))
					{
						continue;
					}
					if (a.min.y < b.max.y && b.min.y < a.max.y && a.min.z < b.max.z && b.min.z < a.max.z)
					{
						now.Add(a.collider.serial < b.collider.serial ? (a.collider, b.collider) : (b.collider, a.collider));
					}
				}
			}
			now.Sort((p, q) => p.Item1.serial != q.Item1.serial ? p.Item1.serial.CompareTo(q.Item1.serial) : p.Item2.serial.CompareTo(q.Item2.serial));

			HashSet<(Collider, Collider)> previous = touching;
			touching = new HashSet<(Collider, Collider)>(now);
			foreach ((Collider, Collider) pair in now)
			{
				if (!pair.Item1.InWorld || !pair.Item2.InWorld)
				{
					// An earlier message switched one of them off.
					touching.Remove(pair);
					continue;
				}
				Raise(pair.Item1, pair.Item2, previous.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
			}
			List<(Collider, Collider)> parted = new List<(Collider, Collider)>();
			foreach ((Collider, Collider) pair in previous)
			{
				if (!touching.Contains(pair))
				{
					parted.Add(pair);
				}
			}
			parted.Sort((p, q) => p.Item1.serial != q.Item1.serial ? p.Item1.serial.CompareTo(q.Item1.serial) : p.Item2.serial.CompareTo(q.Item2.serial));
			foreach ((Collider, Collider) pair in parted)
			{
				Raise(pair.Item1, pair.Item2, "OnTriggerExit");
			}
		}

		// The message goes to each collider's object, and to the object of its rigidbody when that
		// is a parent.
		static void Raise(Collider a, Collider b, string message)
		{
			Deliver(a, b, message);
			Deliver(b, a, message);
		}

		static void Deliver(Collider self, Collider other, string message)
		{
			if (self.destroyed)
			{
				return;
			}
			EngineLoop.SendTrigger(self.owner, message, other);
			Rigidbody body = self.attachedRigidbody;
			if (body != null && !ReferenceEquals(body.owner, self.owner))
			{
				EngineLoop.SendTrigger(body.owner, message, other);
			}
		}
	}
}
