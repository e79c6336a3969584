// Stand-in for the Unity engine (UnityEngine.AI): NavMeshAgent that walks its object straight toward the destination.
namespace UnityEngine.AI
{
	public sealed class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		public float angularSpeed = 120f;
		public float acceleration = 8f;
		public float stoppingDistance;
		public bool updatePosition = true;
		public bool updateRotation = true;
		public bool autoBraking = true;
		public float radius = 0.5f;
		public float height = 2f;
		public float baseOffset;
		[field: System.NonSerialized] public bool isStopped { get; set; }
		[field: System.NonSerialized] public bool hasPath { get; private set; }
		public bool pathPending { get { return false; } }
		public bool isOnNavMesh { get { return enabled && gameObject.activeInHierarchy; } }
		[field: System.NonSerialized] public Vector3 velocity { get; set; }
		public Vector3 desiredVelocity { get { return velocity; } }
		[System.NonSerialized] Vector3 _destination;
		public Vector3 destination { get { return hasPath ? _destination : transform.position; } set { SetDestination(value); } }
		public Vector3 nextPosition { get { return transform.position; } set { transform.position = value; } }
		public float remainingDistance { get { return hasPath ? Vector3.Distance(transform.position, _destination) : 0f; } }

		public bool SetDestination(Vector3 target) { _destination = target; hasPath = true; return true; }
		public void ResetPath() { hasPath = false; velocity = Vector3.zero; }
		public void Stop() { isStopped = true; velocity = Vector3.zero; }
		public void Resume() { isStopped = false; }
		public bool Warp(Vector3 newPosition) { transform.position = newPosition; velocity = Vector3.zero; return true; }
		public void Move(Vector3 offset) { transform.position += offset; }

		internal override void EngineUpdate()
		{
			velocity = Vector3.zero;
			float dt = Time.deltaTime;
			if (isStopped || !hasPath || dt <= 0f) return;
			Vector3 pos = transform.position, to = _destination - pos;
			float dist = to.magnitude;
			if (dist <= stoppingDistance || dist < 1E-05f) return;
			// a whole step, as Unity's agent: it comes to rest inside the stopping distance, not on its edge
			Vector3 next = Vector3.MoveTowards(pos, _destination, speed * dt);
			velocity = (next - pos) / dt;
			if (updatePosition) transform.position = next;
			Vector3 flat = new Vector3(to.x, 0f, to.z);
			if (updateRotation && flat.sqrMagnitude > 1E-08f)
				transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(flat), angularSpeed * dt);
		}
	}
}
