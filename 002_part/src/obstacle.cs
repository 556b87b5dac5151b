[System.Serializable]
public class obstacle : UnityEngine.MonoBehaviour
{
    public float take_health = 50f;
    /// <summary>
    /// Set in Start but not read anywhere else in this class.
    /// </summary>
    private bool collided;

    public override void Start()
    {
        collided = false;
    }

    public override void OnDestroyMy()
    {
    }

    public override void OnTriggerEnter(UnityEngine.Collider other)
    {
    }

    public override void Main()
    {
    }
}
