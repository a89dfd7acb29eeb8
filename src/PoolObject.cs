/*
 * Base component with an empty virtual OnObjectReuse hook for subclasses to override.
 */
using UnityEngine;

public class PoolObject : MonoBehaviour
{
    public virtual void OnObjectReuse()
    {

    }
}
