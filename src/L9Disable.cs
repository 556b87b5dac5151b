using UnityEngine;

[System.Serializable]
public class L9Disable : MonoBehaviour
{
   // Disable this object if target device is LOCKER
    public void Start() {
        // Hides the object and its children on the LOCKER target device.
        if (DTV.Leon.targetDevice == DTV.Leon.LeonTargetDevice.LOCKER) gameObject.SetActiveRecursively(false);
    }

}
