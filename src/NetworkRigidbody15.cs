using UnityEngine;

public class NetworkRigidbody15 : MonoBehaviour {
    int m_TimestampCount; // Number of valid timestamps in the buffer

    Transform _transformMPPlayerName;
    Camera _refMainCamera;

    // Some stats about this script: 
    // We need at least 3 saved game states (Not practible with less than 10hz syncs) to be able to predict the motion. 
    // Current time set to 100ms behind the latest game state we have. (2 game states at 10hz).
    // 100ms has been chosen aesthetically. Test for yourself by lowering the delay to send game states at 10hz and see how it looks. (100ms looks alright)
    // we have a saved game state buffer length of 30, which gives us 3 seconds of game state data.


    // This should always be as long as the time between our last two network updates
    // On a LAN, we can set this low as we sync at about 30hz
    // On the internet, you may want to sync at rates of 20, 10 or 5 giving you higher interp times
    public double m_InterpolationBackTime = 0.15;

    // The amount of time we will extrapolate beyond the last state. The higher this number is, the more time we can spend without a new state and still be smooth.
    public double m_ExtrapolationLimit = 0.5;



    internal struct State {
        internal double timestamp;
        internal Vector3 pos;
        internal Quaternion rot;
    }

    // We store thirty states with "playback" information
    State[] m_BufferedState = new State[30];

    public bool isRemote;

    void Awake() {
        _refMainCamera = GameObject.Find("Main Camera").camera;
        // Overrides any value set in the inspector, so the 0.15 default never takes effect.
        m_InterpolationBackTime= 0.2;
        // Sets the global send rate for every network view, not just this one.
        Network.sendRate = 33;
    }
    
    void OnSerializeNetworkView(BitStream stream, NetworkMessageInfo info) {
        if (stream.isWriting) {
            Vector3 pos = rigidbody.position;
            Quaternion rot = rigidbody.rotation;
            stream.Serialize(ref pos);				
            stream.Serialize(ref rot);
        } else {
            Vector3 posReceive = Vector3.zero;
            Quaternion rotReceive = Quaternion.identity;

            stream.Serialize(ref posReceive);
            stream.Serialize(ref rotReceive);

            // Shift the buffer sideways, deleting state 30
            if (m_BufferedState[0].timestamp >= info.timestamp) {
                Debug.Log ("Packet TOO OLD");
                return;
            }
            // Shifts from the end toward the front so no entry is overwritten before it is copied.
            for (int i=m_BufferedState.Length-1;i>=1;i--) {
                m_BufferedState[i] = m_BufferedState[i-1];
            }

            State newState;
            newState.timestamp = info.timestamp;
            newState.pos = posReceive;
            newState.rot = rotReceive;

            // Store currect state at [0]
            m_BufferedState[0] = newState;

            // Update used buffer
            m_TimestampCount = Mathf.Min(m_TimestampCount + 1, m_BufferedState.Length);
        }
    }

    // We have a window of "interpolationBackTime" where we basically play
    // By having interpolationBackTime the average ping, you will usually use
    // interpolation. And only if no more data arrives we will go into extrapolation

    void Update () {
        if (isRemote) {
            // This is the target playback time of the rigid body
            double interpolationTime = Network.time - m_InterpolationBackTime;

            // Use interpolation if the target playback time is present in the buffer
            if (m_BufferedState[0].timestamp > interpolationTime) {
                for (int i=0;i<m_TimestampCount;i++) {
                    // Picks the first state at or before the playback time, or the oldest one if
                    // none qualifies, so the search always ends.
                    if (m_BufferedState[i].timestamp <= interpolationTime || i == m_TimestampCount-1) {
                        // The state one slot newer (<100ms) than the best playback state
                        State rhs = m_BufferedState[Mathf.Max(i-1, 0)];
                        
                        // The best playback state (closest to 100 ms old (default time))
                        State lhs = m_BufferedState[i];
                        
                        // Use the time between the two slots to determine if interpolation is necessary
                        double length = rhs.timestamp - lhs.timestamp;
                        float t = 0.0F;

                        // As the time difference gets closer to 100 ms t gets closer to 1 in
                        // which case rhs is only used
                        // Example:
                        // Time is 10.000, so sampleTime is 9.900 
                        // lhs.time is 9.910 rhs.time is 9.980 length is 0.070
                        // t is 9.900 - 9.910 / 0.070 = 0.14. So it uses 14% of rhs, 86% of lhs

                        if(length > 0.0001)
                            t = (float)((interpolationTime - lhs.timestamp) / length);

                        transform.localPosition = Vector3.Lerp(lhs.pos, rhs.pos, t);
                        transform.localRotation = Quaternion.Slerp(lhs.rot, rhs.rot, t);

                        // Update the label above the remote player
                        if (_transformMPPlayerName && _refMainCamera) {
                            Vector3 labelPos = this.transform.position;
                            labelPos.y += 3.0f;
                            _transformMPPlayerName.position = _refMainCamera.WorldToViewportPoint(labelPos);
                        }
                        // Returns early, so the label update after the if block only runs in the
                        // extrapolation case or for local cars.
                        return;
                    }
                }
            }
            // Use extrapolation. Here we do something really simple and just repeat the last
            // received state. You can do clever stuff with predicting what should happen.
            else {
                // Holds the last received pose without prediction; m_ExtrapolationLimit is not
                // used here.
                transform.localPosition = m_BufferedState[0].pos;
                transform.localRotation = m_BufferedState[0].rot;
                Debug.Log("Hit interpolation limit. "+"0 packet time = "+m_BufferedState[0].timestamp+", interpTime = "+interpolationTime);
            }
        }
        
        // Update the label above the remote player
        if (_transformMPPlayerName && _refMainCamera) {
            Vector3 labelPos = this.transform.position;
            labelPos.y += 3.0f;
            _transformMPPlayerName.position = _refMainCamera.WorldToViewportPoint(labelPos);
        }
    }

    public void SetTransformMPPlayerName(Transform nameTrans) {
        _transformMPPlayerName = nameTrans;
    }
}
