/*
 * A horizontal drag spins the target around its own up axis, opposite to the drag direction, by
 * m_Speed degrees per unit.
 */
using UnityEngine;

public class UIObjectRotate : MonoBehaviour
{
	public Transform m_TargetTransform;
	public float m_Speed = 30;

	void OnDrag(Vector2 delta)
	{
		m_TargetTransform.Rotate((Vector3.up * m_Speed) * -delta.x);
	}
}
