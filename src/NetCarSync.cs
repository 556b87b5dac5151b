using UnityEngine;

// A fixed-size state buffer for the purpose of position synchronization
internal class NetDataPipe {
    public NetDataPipe() {
    }

    /// <summary>
    /// Wraps the pointer back to 0, e.g. 7 becomes 0 with capacity 8.
    /// </summary>
    private void IncPtr(ref int ptr) {
        ptr++;
        if (ptr >= kPipeCapacity) {
            ptr = 0;
        }
    }

    internal void PutState(State state) {
        // Writes before checking for overflow, so when the write pointer catches the read pointer
        // the oldest state has just been overwritten.
        _roundBuffer[_writePtr] = state;

        IncPtr(ref _writePtr);

        // Equal pointers mean empty, so a full buffer cannot be represented; the read pointer is
        // pushed ahead by 4, leaving 4 of 8 states readable.
        if (_writePtr == _readPtr) {
            // Pipe Overflow, drop some states on the head
            for (int i = 0; i < 4; ++i) {
                IncPtr(ref _readPtr);
            }
        }
    }

    internal bool GetState(ref State state) {
        if (_readPtr == _writePtr) {
            // no data available
            return false;
        }

        state = _roundBuffer[_readPtr];

        IncPtr(ref _readPtr);

        return true;
    }

    public int GetNumStates() {
        int numStates = 0;

        if (_writePtr >= _readPtr) {
            numStates = _writePtr - _readPtr;
        } else {
            // Wrapped case, e.g. read 6 and write 2 gives 8 - 4 = 4 states.
            numStates = kPipeCapacity - (_readPtr - _writePtr);
        }

        return numStates;
    }

    /// <summary>
    /// Also sets the size of _roundBuffer.
    /// </summary>
    private const int kPipeCapacity = 8; // This is large enough to mask all major latencies

    // Pointers into the roundbuffer
    private int _readPtr;
    private int _writePtr;
    private State[] _roundBuffer = new State[kPipeCapacity];
}

public class NetCarSync : NetMonoBehaviour {
    public NetCarSync() {
    }

    public void SetLocalPlayerFlag(bool flag) {
        _isLocalPlayer = flag;
    }

    public void SetTransformMPPlayerName(Transform nameTrans) {
        _transformMPPlayerName = nameTrans;
    }

    //-- Monobehaviour
    void Awake() {
        _dataPipe = new NetDataPipe();

        _refMainCamera = GameObject.Find("Main Camera").camera;
    }
    
	//-- NetMonoBehaviour
	public override void OnSerializeNetworkData(NetBitStream stream, NetMessageInfo info) {
        // Writes position then rotation; the read branch must deserialize in the same order.
        if (stream.isWriting) {
            // Send states to the other players
            Vector3 curPosition = transform.position;
            Quaternion curRotation = transform.rotation;
            stream.Serialize(ref curPosition);
            stream.Serialize(ref curRotation);
        } else {
            // Recieve states from the remote player
            State newState = State.zero;
            stream.Serialize(ref newState.pos);
            stream.Serialize(ref newState.rot);
            // info.timestamp is used as an integer tick for ordering.
            ProcessRecievedState(info.timestamp, newState);
        }
	}
    
    void OnEnable() {
        NetService.RegisterNetEntity(this);
	}
	
	void OnDestroy() {
        NetService.UnregisterNetEntity(this);
    }
    
    /// <summary>
    /// Both OnDisable and OnDestroy unregister, so unregistering an entity that is already removed
    /// must be harmless.
    /// </summary>
    void OnDisable() {
        NetService.UnregisterNetEntity(this);
    }
    
    // For remote players
    void ConsumeState() {
        State newState = State.zero;
        bool gotAState = _dataPipe.GetState(ref newState);

        if (gotAState) {
            this.transform.position = newState.pos;
            this.transform.rotation = newState.rot;
        }
    }

    void ProcessRecievedState(int remoteTick, State newState) {
        // Dispose stall or out of order data
        int tickDelta = remoteTick - _lastRemoteTick;
        // Drops duplicates (delta 0) as well as older ticks. _lastRemoteTick starts at 0, so a
        // first tick of 0 or less is dropped.
        if (tickDelta <= 0) {
            Debug.Log("Drop out of order state " + remoteTick);
            return;
        }

        _lastRemoteTick = remoteTick;

        _dataPipe.PutState(newState);
    }

    /// <summary>
    /// Remote cars take at most one buffered state per physics step, so the pipe acts as a small
    /// jitter delay.
    /// </summary>
    void FixedUpdate() {
        if (!_isLocalPlayer) {
            ConsumeState();
        }
    }

    // Update the label above the remote player
    void Update() {
        if (_transformMPPlayerName && _refMainCamera) {
            Vector3 labelPos = this.transform.position;
            // Places the label 3 world units above the car before converting it to a 0-1 viewport
            // position.
            labelPos.y += 3.0f;
            _transformMPPlayerName.position = _refMainCamera.WorldToViewportPoint(labelPos);
        }
    }

    NetDataPipe _dataPipe;

	bool _isLocalPlayer;

    Transform _transformMPPlayerName;
    Camera _refMainCamera;

    int _lastRemoteTick;
}
