using UnityEngine;

public class EnemyPointMgr : MonoBehaviour
{
	private static EnemyPointMgr instance = null;

	static Vector3 enemyDefPoint = Vector3.zero;
	static Transform playerTransform = null;

	public static EnemyPointMgr Create()
	{
		if (instance == null)
		{
			GameObject obj = new GameObject("EnemyPointMgr");
			// Parented to the main camera, so this needs Camera.main to exist.
			obj.transform.parent = Camera.main.transform;
			
			instance = obj.AddComponent<EnemyPointMgr>();
		}

		return instance;
	}

	public static void SetPointTransform(Transform t)
	{
		playerTransform = t;
	}

	public static Vector3 GetRandomPoint()
	{
		if (playerTransform == null)
		{
			// Needs a PlayerController in the scene when no transform was set.
			playerTransform = UnityEngine.GameObject.FindObjectOfType<PlayerController>().transform;
		}

		// Vector3.zero marks "not yet found", so a respawn object placed at the origin is looked
		// up again on every call.
		if ((enemyDefPoint == Vector3.zero) && (GameObject.Find("EnemyRespawn") != null))
		{
			enemyDefPoint = GameObject.Find("EnemyRespawn").transform.position;
		}

		// Used when no ray qualifies within the retry limit.
		Vector3 res = enemyDefPoint;

		RaycastHit hit = new RaycastHit();
		Ray ray = new Ray();

		int i = 0;
		while (true)
		{
			// insideUnitCircle can return zero, and Normalize then leaves a zero direction.
			Vector3 dir = Random.insideUnitCircle;
			dir.z = dir.y;
			dir.y = 0.0f;
			dir.Normalize();

			ray.origin = playerTransform.position;
			ray.direction = dir;
			Physics.Raycast(ray, out hit);

			if (hit.collider != null && (hit.point - playerTransform.position).magnitude >= 30.0f)
			{
				// The loop ends once some ray hits a collider 30 or more units away, or after eleven
				// rays that hit nothing or hit closer ones.
				// Common.RespawnDistance is used here, not the hit distance; the int overload of
				// Random.Range gives -5 to 4.
				res = playerTransform.position + (dir * (Common.RespawnDistance + Random.Range(-5, 5)));
				break;
			}

			i++;
			if (i > 10)
				break;
		}

		return res;
	}
}
