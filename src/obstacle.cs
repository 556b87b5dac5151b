/// <summary>
/// Stores a take_health amount and a collided flag that Start resets to false. Its trigger and
/// destroy handlers have empty bodies.
/// </summary>
[System.Serializable]
public class obstacle : UnityEngine.MonoBehaviour
{
    public float take_health = 50f;
    private bool collided;

    public virtual void Start()
    {
        collided = false;
    }

    public virtual void OnDestroyMy()
    {
    }

    public virtual void OnTriggerEnter(UnityEngine.Collider other)
    {
    }

    public virtual void Main()
    {
    }
}
