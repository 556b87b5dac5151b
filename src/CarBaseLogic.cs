using UnityEngine;

/// <summary>
/// The logic on each race car (tag "Car", named Car0, Car1...; the Spawner makes them): it drives
/// the car by its controller's outputs (steering, accelerator, nitro) with the car's stats, keeps it
/// on the road (the colliders of the ground layer below it) and puts it back at its last lap marker
/// when it has fallen off, hands the lap markers it drives through to its lap counter, picks up the
/// nitro pickup, and keeps its player's HUD told of its nitros. Nothing moves before setReady.
/// </summary>
[System.Serializable]
public class CarBaseLogic : MonoBehaviour
{
    public int carNum;
    public bool isLocalPlayer;
    /// <summary>The car's place on the starting grid, 1-based.</summary>
    public int race_Position;
    public float carCurrentSpeed;
    public bool nitroPossible;
    public int carNitrosRemaining;
    /// <summary>The lap marker that the car starts again from when it falls off the track.</summary>
    public Transform respawnPoint;
    /// <summary>The layer of the road's colliders.</summary>
    public int groundLayer = 9;
    /// <summary>How far below its respawn point a falling car is put back.</summary>
    public float fallDepth = 10f;
    /// <summary>Seconds a nitro lasts, and how much faster the car may go meanwhile.</summary>
    public float nitroDuration = 2f;
    public float nitroSpeedFactor = 1.4f;

    private CarControllerLogic controller;
    private CarLapCounterHandler lapCounter;
    private Base_GameLogic_NEW GameLogic;
    private GameUIHandler hud;
    private bool ready;
    private float topSpeed;
    private float acceleration;
    private float turnRate;
    private int maxNitros;
    private float nitroTimeLeft;
    private Vector3 startPosition;
    private Quaternion startRotation;

    private static readonly string[] upgradeKeys = { "Tires", "Nitro", "Accel", "Speed" };

    public virtual void Awake()
    {
        GameLogic = (Base_GameLogic_NEW)GameObject.Find("/GameLogic").GetComponent(typeof(Base_GameLogic_NEW));
        lapCounter = (CarLapCounterHandler)GetComponentInChildren(typeof(CarLapCounterHandler));
        lapCounter.Initialise();
    }

    /// <summary>Sets the car up for the race from its racer's car (GameManager.MPplayer): its stats
    /// with the upgrades bought for it when a player drives it, its nitros and its HUD.</summary>
    public virtual void initialiseCarData()
    {
        int type = GameManager.MPplayer[carNum].carType;
        float[] stats = new float[4];
        for (int i = 0; i < 4; i++)
        {
            int level = isLocalPlayer ? CryptoManager.GetInt("car" + type + upgradeKeys[i]) : 0;
            float gain = GameManager.carFullyUpgradedStats[type][i] - GameManager.carBaseStats[type][i];
            stats[i] = GameManager.carBaseStats[type][i] + gain * level / GameManager.carNumUpgrades[type][i];
            if (i == 1) GameManager.MPplayer[carNum].upgradeLevel_Nitro = level;
        }
        turnRate = 40f + stats[0] * 8f;
        maxNitros = Mathf.RoundToInt(stats[1]);
        acceleration = stats[2] * 4f;
        topSpeed = stats[3] * 2f;
        carNitrosRemaining = maxNitros;
        nitroPossible = false;
        ready = false;
        carCurrentSpeed = 0f;
        startPosition = transform.position;
        startRotation = transform.rotation;
        if (isLocalPlayer)
        {
            hud = GameManager.twoPlayerMode && carNum == 1 ? Base_GameLogic_NEW.Script__GameUIHandler_P2 : Base_GameLogic_NEW.Script__GameUIHandler;
            hud.setMaxNitros(maxNitros);
            hud.setAvailableNitros(carNitrosRemaining);
        }
    }

    /// <summary>The countdown is over: the car may drive.</summary>
    public virtual void setReady()
    {
        ready = true;
        nitroPossible = true;
    }

    /// <summary>Gives the car a new driver of the given CarControllerLogic kind in place of its own.</summary>
    public virtual void attachControllerOfType(System.Type controllerType)
    {
        if (controller) Destroy(controller);
        controller = (CarControllerLogic)gameObject.AddComponent(controllerType);
    }

    /// <summary>Starts a nitro while one may be fired and nitros remain.</summary>
    public virtual void FireNitro()
    {
        if (!nitroPossible || carNitrosRemaining <= 0) return;
        carNitrosRemaining--;
        nitroPossible = false;
        nitroTimeLeft = nitroDuration;
    }

    public virtual void setRespawnPoint(Transform point)
    {
        respawnPoint = point;
    }

    public virtual int getCarID()
    {
        return carNum;
    }

    /// <summary>"carID;markers": the car's progress, handed on to the race's ranking; in a multiplayer
    /// race its owner sends it to every peer.</summary>
    [RPC]
    public virtual void SetCarRaceProgress(string progress)
    {
        string[] parts = progress.Split(';');
        GameLogic.SetCarRaceProgress(int.Parse(parts[0]), int.Parse(parts[1]));
    }

    public virtual void FixedUpdate()
    {
        float dt = Time.fixedDeltaTime;
        if (nitroTimeLeft > 0f)
        {
            nitroTimeLeft -= dt;
            if (nitroTimeLeft <= 0f)
            {
                nitroPossible = true;
                if (hud) hud.endNitro();
            }
        }
        float speed = carCurrentSpeed;
        if (ready)
        {
            float top = nitroTimeLeft > 0f ? topSpeed * nitroSpeedFactor : topSpeed;
            if (speed < top && controller.output_Accelerator > 0f) speed = Mathf.Min(top, speed + acceleration * controller.output_Accelerator * dt);
            else if (speed > top || controller.output_Accelerator <= 0f) speed = Mathf.Max(speed > top ? top : 0f, speed - acceleration * dt);
            transform.Rotate(0f, controller.output_Steering * turnRate * dt * Mathf.Min(1f, speed / 5f), 0f);
        }
        carCurrentSpeed = speed;
        Vector3 velocity = transform.forward * speed;
        RaycastHit ground;
        if (Physics.Raycast(new Ray(transform.position + Vector3.up, Vector3.down), out ground, 2f, 1 << groundLayer))
        {
            transform.position = new Vector3(transform.position.x, ground.point.y, transform.position.z);
            velocity.y = 0f;
        }
        else velocity.y = rigidbody.velocity.y;
        rigidbody.velocity = velocity;
        float floor = (respawnPoint ? respawnPoint.position.y : startPosition.y) - fallDepth;
        if (transform.position.y < floor) Respawn();
    }

    /// <summary>Back on the road at the last lap marker passed (or the grid), facing the next one.</summary>
    public virtual void Respawn()
    {
        carCurrentSpeed = 0f;
        rigidbody.velocity = Vector3.zero;
        if (!respawnPoint)
        {
            transform.position = startPosition;
            transform.rotation = startRotation;
            return;
        }
        Transform[] markers = GameManager.lapMarkerTransform;
        Transform next = markers[(System.Array.IndexOf(markers, respawnPoint) + 1) % markers.Length];
        Vector3 ahead = next.position - respawnPoint.position;
        ahead.y = 0f;
        transform.position = new Vector3(respawnPoint.position.x, startPosition.y, respawnPoint.position.z);
        transform.rotation = Quaternion.LookRotation(ahead);
    }

    /// <summary>A lap marker goes to the lap counter; the nitro pickup gives a nitro.</summary>
    public virtual void OnTriggerEnter(Collider other)
    {
        int marker = System.Array.IndexOf(GameManager.lapMarkerTransform, other.transform);
        if (marker >= 0)
        {
            lapCounter.hitTrigger(marker);
        }
        else if (GameLogic.pickupObjects.Length > 0 && other.gameObject == GameLogic.pickupObjects[0])
        {
            other.gameObject.SetActiveRecursively(false);
            AudioSource.PlayClipAtPoint(GameLogic.pickupSounds[0], transform.position, GameManager.user_settings_SoundVolume);
            if (carNitrosRemaining < maxNitros) carNitrosRemaining++;
            if (hud) hud.addNitro();
        }
    }
}
