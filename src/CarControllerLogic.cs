using UnityEngine;

/// <summary>
/// A car's driver: each frame its Update sets the outputs that CarBaseLogic drives the car by
/// (steering -1..1, accelerator 0..1, nitro fired). The player's controls (CarController_UserInput)
/// and the computer (CarController_AI) are its two kinds; Awake links the car's logic.
/// </summary>
[System.Serializable]
public abstract class CarControllerLogic : MonoBehaviour
{
    public float output_Steering;
    public float output_Accelerator;
    public bool output_FireNitro;
    public CarBaseLogic Script__CarBaseLogic;

    public virtual void Awake()
    {
        Script__CarBaseLogic = (CarBaseLogic)GetComponent(typeof(CarBaseLogic));
    }

    public abstract void Update();
}
