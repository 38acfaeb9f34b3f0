// Stand-in for the Unity engine: 2D physics, not rebuilt. Bodies move by their velocity and forces; no gravity, no collisions.
// Colliders give bounds for the trigger checks and the mouse hit test of the runtime.
namespace UnityEngine
{
	public class Rigidbody2D : Component
	{
		Vector2 force;

		public Vector2 velocity;
		public bool isKinematic;
		public bool freezeRotation;
		public float mass = 1f;

		public void AddForce(Vector2 force) { this.force += force; }

		// One fixed step: forces (dynamic bodies only), then the move
		internal void Step(float dt)
		{
			if (!isKinematic)
			{
				velocity += force / mass * dt;
			}
			force = Vector2.zero;
			if (velocity.x != 0f || velocity.y != 0f)
			{
				transform.position += (Vector3)(velocity * dt);
			}
		}
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;

		// The body of this object or of a parent
		public Rigidbody2D attachedRigidbody
		{
			get
			{
				for (Transform t = transform; !ReferenceEquals(t, null); t = t.parentTransform)
				{
					Rigidbody2D body = t.gameObject.GetComponent<Rigidbody2D>();
					if (body != null)
					{
						return body;
					}
				}
				return null;
			}
		}

		// The sprite's bounds, or a unit square scaled with the object
		public virtual Bounds bounds
		{
			get
			{
				SpriteRenderer sprite = GetComponent<SpriteRenderer>();
				if (sprite != null && sprite.sprite != null)
				{
					return sprite.bounds;
				}
				Vector3 scale = transform.lossyScale;
				return new Bounds(Center(), new Vector3(Mathf.Abs(scale.x), Mathf.Abs(scale.y), 0f));
			}
		}

		protected Vector3 Center()
		{
			Vector3 scale = transform.lossyScale;
			return transform.position + new Vector3(offset.x * scale.x, offset.y * scale.y, 0f);
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1f, 1f);

		// Unity fits a new box to the object's sprite
		public BoxCollider2D()
		{
			SpriteRenderer sprite = GetComponent<SpriteRenderer>();
			if (sprite != null && sprite.sprite != null)
			{
				size = sprite.localSize;
			}
		}

		public override Bounds bounds
		{
			get
			{
				Vector3 scale = transform.lossyScale;
				return new Bounds(Center(), new Vector3(Mathf.Abs(size.x * scale.x), Mathf.Abs(size.y * scale.y), 0f));
			}
		}
	}
}
