using UnityEngine;

/// <summary>
/// The computer driver: it steers toward the lap marker after the last one the car passed (marker
/// 0 from the grid) by the angle to it, lets the car roll while that angle is wide and accelerates
/// otherwise, and fires a nitro when the marker is straight ahead while it has nitros. It drives
/// the other cars of a race and the player's car after the finish.
/// </summary>
[System.Serializable]
public class CarController_AI : CarControllerLogic
{
    /// <summary>Degrees off the target that give full steering, and that let the car roll.</summary>
    public float fullSteerAngle = 30f;
    public float rollAngle = 45f;

    public override void Update()
    {
        Transform[] markers = GameManager.lapMarkerTransform;
        Transform target = markers[(System.Array.IndexOf(markers, Script__CarBaseLogic.respawnPoint) + 1) % markers.Length];
        Vector3 toTarget = target.position - transform.position;
        float angle = Mathf.DeltaAngle(transform.eulerAngles.y, Mathf.Atan2(toTarget.x, toTarget.z) * Mathf.Rad2Deg);
        output_Steering = Mathf.Clamp(angle / fullSteerAngle, -1f, 1f);
        output_Accelerator = Mathf.Abs(angle) > rollAngle ? 0f : 1f;
        output_FireNitro = Mathf.Abs(angle) < 5f && Script__CarBaseLogic.nitroPossible && Script__CarBaseLogic.carNitrosRemaining > 0;
        if (output_FireNitro) Script__CarBaseLogic.FireNitro();
    }
}
