/*
 * Turns a mostly vertical drag step into an up or down unit vector for listeners.
 */
using UnityEngine;

public class UIDragDirection : MonoBehaviour
{
	float dragX = 3f;
	float dragY = 10f;
	
	public delegate void OnDragDirection(Vector2 dir);
	public OnDragDirection onDragDirection;

	void OnDrag(Vector2 delta)
	{
		// A step such as (1, -12) passes both checks and reports (0, -1).
		if(Mathf.Abs(delta.x) > dragX)
			return;
		
		if (Mathf.Abs(delta.y) > dragY)
		{
			if(onDragDirection != null)
			{
				onDragDirection(delta.y > 0 ? new Vector2(0f, 1f) : new Vector2(0f, -1f));
			}
		}
	}
}
