// Stand-in for the Unity engine: navigation without a navigation mesh. An agent moves its transform
// straight toward its destination at its speed each frame and turns to face where it goes.
using System;

namespace UnityEngine
{
	public enum ObstacleAvoidanceType { NoObstacleAvoidance, LowQualityObstacleAvoidance, MedQualityObstacleAvoidance, GoodQualityObstacleAvoidance, HighQualityObstacleAvoidance }

	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f, acceleration = 8, angularSpeed = 120, stoppingDistance;
		public float radius = 0.5f, height = 2, baseOffset;
		public bool autoBraking = true, updatePosition = true, updateRotation = true;
		public ObstacleAvoidanceType obstacleAvoidanceType = ObstacleAvoidanceType.HighQualityObstacleAvoidance;
		Vector3 target;
		public bool hasPath { get; private set; }
		public bool pathPending { get { return false; } }
		public Vector3 velocity { get; private set; }

		public Vector3 destination { get { return hasPath ? target : transform.position; } set { SetDestination(value); } }
		public float remainingDistance { get { return hasPath ? Vector3.Distance(transform.position, target) : 0; } }
		public Vector3 steeringTarget { get { return destination; } }

		public bool SetDestination(Vector3 point) { target = point; hasPath = true; return true; }
		public void ResetPath() { hasPath = false; velocity = Vector3.zero; }
		/// <summary>Stops the agent on its path; the next SetDestination moves it again.</summary>
		public void Stop() { ResetPath(); }
		public void Stop(bool stopUpdates) { ResetPath(); }

		internal override void EngineUpdate(float deltaTime)
		{
			if (!enabled || !hasPath) return;
			Vector3 from = transform.position;
			Vector3 to = Vector3.MoveTowards(from, target, speed * deltaTime);
			velocity = deltaTime > 0 ? (to - from) / deltaTime : Vector3.zero;
			if (updatePosition) transform.position = to;
			Vector3 flat = new Vector3(target.x - from.x, 0, target.z - from.z);
			if (updateRotation && flat.sqrMagnitude > 1e-6f) transform.rotation = Quaternion.LookRotation(flat);
			if (Vector3.Distance(to, target) <= Math.Max(stoppingDistance, 0.01f) && updatePosition) { hasPath = false; velocity = Vector3.zero; }
		}
	}

	public class NavMeshObstacle : Behaviour
	{
		public float radius = 0.5f, height = 2;
	}
}
