/*
 * Keeps this object at the world-space offset from target captured at Start, moving it along with
 * target every frame.
 */
using UnityEngine;

public class UITargetPosition : MonoBehaviour {

    public Transform target;

    private Transform myTransform;
    Vector3 standardVec;

	void Start () {
        myTransform = transform;
        standardVec = myTransform.position - target.position;
    }

	void Update () {
	if (target != null)
        {
            myTransform.position = target.position + standardVec;
        }
    }
}
