/*
 * Declares an empty component whose only member, Main, does nothing.
 */
using UnityEngine;

[System.Serializable]
public class MainMenu : MonoBehaviour
{
    public virtual void Main()
    {
    }
}
