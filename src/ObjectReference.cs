/*
 * A component that only holds one assignable GameObject reference.
 */
using UnityEngine;

[System.Serializable]
public class ObjectReference : MonoBehaviour
{
	public GameObject object_reference;
}
