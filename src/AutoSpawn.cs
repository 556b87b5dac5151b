/*
 * Whenever the component is enabled, loads the Transform named spawnName from Resources after
 * delay seconds and places it here as a child. It copies this rotation only when isCar is set, and
 * destroys the instance on disable.
 */
using UnityEngine;

[System.Serializable]
public class AutoSpawn : MonoBehaviour
{
    public string spawnName = "prefab";
    private Transform spawned;
    public bool isCar;
    public float delay;

    public virtual void OnEnable()
    {
        Invoke("Spawn", delay);
    }

    public virtual void OnDisable()
    {
        if ((spawned) && spawned.gameObject)
        {
            Destroy(spawned.gameObject);
        }
    }

    public virtual void Spawn()
    {
        spawned = Instantiate(Resources.Load(spawnName, typeof(Transform))) as Transform;
        spawned.position = transform.position;

        if (isCar)
        {
            spawned.rotation = transform.rotation;
        }
        // Position and rotation are set in world space before parenting, so the child keeps them.
        spawned.parent = transform;
    }
    public virtual void Main()
    {
    }
}
