/*
 * Base for items, giving Awake, Start and Update as overridable empty hooks.
 */
using UnityEngine;

public abstract class Item : MonoBehaviour
{
    protected virtual void Awake()
    {
    }

    protected virtual void Start()
    {
    }

    protected virtual void Update()
    {
    }
}
