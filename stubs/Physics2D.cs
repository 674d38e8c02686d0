// Stand-in for the Unity engine's 2D physics, plain: bodies fall under gravity, a distance joint
// holds its body at that distance from the connected one, circle colliders report trigger
// contacts and answer overlap queries.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float gravityScale = 1f;
	}

	public class Collider2D : Component
	{
		public bool isTrigger;

		internal virtual float Radius { get { return 0f; } }
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;

		internal override float Radius { get { return radius; } }
	}

	public class DistanceJoint2D : Component
	{
		public Rigidbody2D connectedBody;
		public float distance = 1f;
	}

	public static class Physics2D
	{
		internal static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

		static bool Overlaps(Collider2D collider, Vector2 point, float radius)
		{
			return ((Vector2)collider.transform.position - point).sqrMagnitude < (collider.Radius + radius) * (collider.Radius + radius);
		}

		public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
		{
			return Object.FindObjectsOfType<Collider2D>().FirstOrDefault(c => (layerMask & 1 << c.gameObject.layer) != 0 && Overlaps(c, point, radius));
		}

		// One fixed step: gravity, then the rope (the speed along it dropped), then trigger contacts
		// that start, sent to the behaviours of both objects.
		internal static void Step()
		{
			Collider2D[] colliders = Object.FindObjectsOfType<Collider2D>();
			foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
			{
				Transform transform = body.transform;
				body.velocity = body.velocity + new Vector2(0f, -9.81f * body.gravityScale * Time.fixedDeltaTime);
				transform.position = transform.position + (Vector3)(body.velocity * Time.fixedDeltaTime);
				DistanceJoint2D joint = body.GetComponent<DistanceJoint2D>();
				if (joint && joint.connectedBody)
				{
					Vector2 anchor = joint.connectedBody.transform.position;
					Vector2 rope = ((Vector2)transform.position - anchor).normalized;
					transform.position = anchor + rope * joint.distance;
					body.velocity = body.velocity - rope * (body.velocity.x * rope.x + body.velocity.y * rope.y);
				}
				Collider2D own = body.GetComponent<Collider2D>();
				if (!own) continue;
				foreach (Collider2D other in colliders.Where(c => c != own && (c.isTrigger || own.isTrigger)))
				{
					if (!Overlaps(other, transform.position, own.Radius)) touching.Remove((own, other));
					else if (touching.Add((own, other)))
					{
						Engine.Send(own.gameObject, "OnTriggerEnter2D", other);
						Engine.Send(other.gameObject, "OnTriggerEnter2D", own);
					}
				}
			}
		}
	}
}
