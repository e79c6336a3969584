// Stand-in for the Unity engine (UnityEngine.AI): NavMeshAgent that walks its object straight toward the destination.
namespace UnityEngine.AI
{
	public sealed class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		public float angularSpeed = 120f;
		public float stoppingDistance;
		public bool updatePosition = true;
		public bool updateRotation = true;
		[field: System.NonSerialized] public bool isStopped { get; set; }
		[field: System.NonSerialized] public bool hasPath { get; private set; }
		[field: System.NonSerialized] public Vector3 velocity { get; set; }
		[System.NonSerialized] Vector3 _destination;

		public bool SetDestination(Vector3 target) { _destination = target; hasPath = true; return true; }
		public void Stop() { isStopped = true; velocity = Vector3.zero; }
		public void Resume() { isStopped = false; }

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
