using UnityEngine;

/// <summary>
/// On the track's "Spawner" object: makes the race's cars. Car n (Car0, Car1...) is a copy of the
/// car prefab on grid place n+1 ("RaceSpawn" + (n+1), or "RaceSpawn_Reverse" + (n+1) on a reversed
/// race) with its racer's model and skin; car 0 is the player's car (in two-player mode car 1 is
/// player B's, and the players' cars are those the menu saved as "P1_carType" and "P2_carType"),
/// the others go to the computer with the cars after the player's in the car list; in a multiplayer
/// race each car is a player's of the session, as the lobby lined them up. It also sets
/// the lap markers in driving order (marker 0, the start line, stays first when the race is
/// reversed), and puts the skins back on the cars when the game returns from the background on
/// Android.
/// </summary>
[System.Serializable]
public class Spawner : MonoBehaviour
{
    public GameObject carPrefab;
    /// <summary>The model of each car type (Resources).</summary>
    public string[] carResourceName;

    private Renderer[] carBodies = new Renderer[0];
    private Texture2D[] carSkins = new Texture2D[0];

    public virtual void spawnCars()
    {
        Transform[] markers = GameManager.lapMarkerTransform;
        for (int i = 0; i < markers.Length; i++)
        {
            int marker = GameManager.race_Reverse ? (markers.Length - i) % markers.Length : i;
            markers[i] = GameObject.Find("LapMarker" + marker).transform;
        }
        int numCars = GameManager.race_NumCars;
        carBodies = new Renderer[numCars];
        carSkins = new Texture2D[numCars];
        for (int n = 0; n < numCars; n++)
        {
            bool human = n == 0 || (n == 1 && GameManager.twoPlayerMode);
            MPPlayer racer = GameManager.MPplayer[n];
            if (GameManager.game_Mode == gameMode.multiplayer)
            {
                // Every racer is a player of the session, as the lobby set it up.
                human = racer.netID == NetService.netID;
            }
            else if (human && GameManager.twoPlayerMode)
            {
                string player = n == 0 ? "P1_" : "P2_";
                racer.carType = P31Prefs.GetInt(player + "carType", 0);
                racer.carSkin = P31Prefs.GetInt(player + "QRSkinTemp", 0);
            }
            else if (human)
            {
                racer.carType = GameManager.localPlayer.carType;
                racer.carSkin = GameManager.localPlayer.carSkin;
            }
            else
            {
                racer.carType = (GameManager.localPlayer.carType + n) % carResourceName.Length;
                racer.carSkin = 0;
            }
            if (GameManager.game_Mode != gameMode.multiplayer) racer.username = !human ? "CPU " + n : GameManager.twoPlayerMode ? (n == 0 ? "Player A" : "Player B") : "Player";

            Transform grid = GameObject.Find((GameManager.race_Reverse ? "RaceSpawn_Reverse" : "RaceSpawn") + (n + 1)).transform;
            GameObject car = (GameObject)Instantiate(carPrefab, grid.position, grid.rotation);
            car.name = "Car" + n;
            Transform body = (Transform)Instantiate(Resources.Load(carResourceName[racer.carType], typeof(Transform)));
            body.parent = car.transform;
            body.localPosition = Vector3.zero;
            body.localRotation = Quaternion.identity;
            carBodies[n] = body.GetComponentInChildren<Renderer>();
            carSkins[n] = (Texture2D)Resources.Load(carResourceName[racer.carType] + "_Skin" + racer.carSkin, typeof(Texture2D));

            CarBaseLogic logic = (CarBaseLogic)car.GetComponent(typeof(CarBaseLogic));
            logic.carNum = n;
            logic.race_Position = n + 1;
            logic.isLocalPlayer = human;
            if (GameManager.game_Mode != gameMode.multiplayer) logic.attachControllerOfType(human ? typeof(CarController_UserInput) : typeof(CarController_AI));
            else SetUpNetworkCar(car, logic, racer);
        }
        AtlasGameObjectTextures();
    }

    /// <summary>Multiplayer: the local player drives its car, whose state goes to the other peers;
    /// every other car follows its owner's state as it comes and shows its player's name above it.
    /// Over GameKit NetCarSync carries the state in NetService's stream; over the LAN the car's
    /// NetworkView has the view id that its owner's peer announced, observed by NetworkRigidbody16,
    /// or NetworkRigidbody15 while the session is held to version 1.5.</summary>
    void SetUpNetworkCar(GameObject car, CarBaseLogic logic, MPPlayer racer)
    {
        bool local = logic.isLocalPlayer;
        Transform label = null;
        if (local)
        {
            logic.attachControllerOfType(typeof(CarController_UserInput));
        }
        else
        {
            logic.enabled = false;
            car.rigidbody.isKinematic = true;
            label = new GameObject("PlayerName_" + racer.username, typeof(GUIText)).transform;
            label.guiText.text = racer.username;
        }
        if (NetService.connectionMode == NetService.ConnectionMode.GameKit)
        {
            // The car registers with NetService as it is enabled, under its owner's hash.
            car.active = false;
            NetCarSync carSync = (NetCarSync)car.AddComponent(typeof(NetCarSync));
            carSync.netIDHash = racer.netID.GetHashCode();
            carSync.SetLocalPlayerFlag(local);
            carSync.SetTransformMPPlayerName(label);
            car.active = true;
            return;
        }
        NetworkView view = (NetworkView)car.AddComponent(typeof(NetworkView));
        view.viewID = ((NetConnectionUnityNetwork)NetService.connection).GetConnectedNetworkViewID(racer.netID);
        if (double.Parse(VersionInformation.minClientVersion, System.Globalization.CultureInfo.InvariantCulture) <= 1.5)
        {
            NetworkRigidbody15 sync15 = (NetworkRigidbody15)car.AddComponent(typeof(NetworkRigidbody15));
            sync15.isRemote = !local;
            sync15.SetTransformMPPlayerName(label);
            view.observed = sync15;
        }
        else
        {
            NetworkRigidbody16 sync16 = (NetworkRigidbody16)car.AddComponent(typeof(NetworkRigidbody16));
            sync16.SetTransformMPPlayerName(label);
            view.observed = sync16;
        }
    }

    /// <summary>Puts each car's skin on its body's material.</summary>
    public virtual void AtlasGameObjectTextures()
    {
        for (int n = 0; n < carBodies.Length; n++) carBodies[n].material.mainTexture = carSkins[n];
    }
}
