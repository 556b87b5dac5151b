using UnityEngine;
using System.Collections;

/// <summary>
/// Unlike NetworkRigidbody15, Update runs with no remote check, so it also drives the locally owned
/// object.
/// </summary>
public class NetworkRigidbody16 : MonoBehaviour {
    Transform _transformMPPlayerName;
    Camera _refMainCamera;

    void Awake () {
        // Camera.mainCamera finds the camera tagged MainCamera rather than searching by name.
        _refMainCamera = Camera.mainCamera;
        StartCoroutine(HideLocalName());
    }

    IEnumerator HideLocalName(){
        // Polls once per frame until SetTransformMPPlayerName has been called.
        while(_transformMPPlayerName == null){
            yield return null;
        }

        GUIText nameText = _transformMPPlayerName.GetComponent<GUIText>();
        // Blanks the label only when it matches the stored local player name. Throws if the label
        // object has no GUIText.
        if(nameText.text == PlayerPrefs.GetString("playerName")){
            nameText.text = string.Empty;
        }
    }

    int m_TimestampCount; // Number of valid timestamps in the buffer

    // Some stats about this script: 
    // We need at least 3 saved game states (Not practible with less than 10hz syncs) to be able to predict the motion. 
    // Current time set to 100ms behind the latest game state we have. (2 game states at 10hz).
    // 100ms has been chosen aesthetically. Test for yourself by lowering the delay to send game states at 10hz and see how it looks. (100ms looks alright)
    // we have a saved game state buffer length of 20, which gives us 2 seconds of game state data.

    // This should always be as long as the time between our last two network updates
    // On a LAN, we can set this low as we sync at about 30hz
    // On the internet, you may want to sync at rates of 20, 10 or 5 giving you higher interp times
    public double m_InterpolationBackTime = 0.1;
    
    // The amount of time we will extrapolate beyond the last state. The higher this number is, the more time we can spend without a new state and still be smooth.
    public double m_ExtrapolationLimit = 0.5;

    internal struct State
    {
        internal double timestamp;
        internal Vector3 pos;
        internal Vector3 velocity;
        internal Quaternion rot;
        internal Vector3 angularVelocity;
    }

    // We store twenty states with "playback" information
    State[] m_BufferedState = new State[20];

    /// <summary>
    /// The write order is pos, velocity, rot, angularVelocity, and the read branch must use the
    /// same order.
    /// </summary>
    void OnSerializeNetworkView(BitStream stream, NetworkMessageInfo info) {
        if (stream.isWriting) {
            Vector3 pos = rigidbody.position;
            Quaternion rot = rigidbody.rotation;
            Vector3 velocity = rigidbody.velocity;
            Vector3 angularVelocity = rigidbody.angularVelocity;
            stream.Serialize(ref pos);
            stream.Serialize(ref velocity);
            stream.Serialize(ref rot);
            stream.Serialize(ref angularVelocity);
        } else {
            // Receive latest state information
            Vector3 posReceive = Vector3.zero;
            Vector3 velocityReceive = Vector3.zero;
            Quaternion rotReceive = Quaternion.identity;
            Vector3 angularVelocityReceive = Vector3.zero;

            stream.Serialize(ref posReceive);
            stream.Serialize(ref velocityReceive);
            stream.Serialize(ref rotReceive);
            stream.Serialize(ref angularVelocityReceive);
            
            // Shift the buffer sideways, deleting state 20
            for (int i=m_BufferedState.Length-1;i>=1;i--) {
                m_BufferedState[i] = m_BufferedState[i-1];
            }

            // Save currect received state as 0 in the buffer, safe to overwrite after shifting
            State state;
            state.timestamp = info.timestamp;
            state.pos = posReceive;
            state.velocity = velocityReceive;
            state.rot = rotReceive;
            state.angularVelocity = angularVelocityReceive;

            m_BufferedState[0] = state;

            // Increment state count but never exceed buffer size
            m_TimestampCount = Mathf.Min(m_TimestampCount + 1, m_BufferedState.Length);

            // Check integrity, lowest numbered state in the buffer is newest and so on
            for (int i=0;i<m_TimestampCount-1;i++) {
                if (m_BufferedState[i].timestamp < m_BufferedState[i + 1].timestamp)
                    Debug.Log ("State inconsistent");
            }
        }
    }

    // We have a window of "interpolationBackTime" where we basically play
    // By having interpolationBackTime the average ping, you will usually use interpolation.
    // And only if no more data arrives we will go into extrapolation
    void Update () {
        // This is the target playback time of the rigid body
        double interpolationTime = Network.time - m_InterpolationBackTime;

        // Use interpolation.
        if (m_BufferedState[0].timestamp > interpolationTime) {
            for (int i=0; i<m_TimestampCount; i++) {
                // Find the closest state older than the target playback time.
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
                    
                    // If t=0 this equals lhs.pos,  t=1 equals rhs.pos and something inbetween is the lerp position. Same with rot.
                    transform.localPosition = Vector3.Lerp(lhs.pos, rhs.pos, t);
                    transform.localRotation = Quaternion.Slerp(lhs.rot, rhs.rot, t);

                    return;
                }

                // Update the label above the remote player
                if (_transformMPPlayerName) {
                    Vector3 labelPos = this.transform.position;
                    labelPos.y += 3.0f;
                    _transformMPPlayerName.position = _refMainCamera.WorldToViewportPoint(labelPos);
                }
            }
        }
        // Use extrapolation
        else {
            State latest = m_BufferedState[0];
                
            // Number of seconds past the newest state, e.g. playback time 10.30 minus newest
            // timestamp 10.10 gives 0.2.
            float extrapolationLength = (float)(interpolationTime - latest.timestamp);

            // Don't extrapolation for more than 500 ms, things would go way too wrong.
            if (extrapolationLength < m_ExtrapolationLimit) {
                // angularVelocity is in radians per second; magnitude times time is the angle
                // turned, converted to degrees for AngleAxis. Example: 2 rad/s over 0.1 s gives
                // about 11.5 degrees.
                float axisLength = extrapolationLength * latest.angularVelocity.magnitude * Mathf.Rad2Deg;
                Quaternion angularRotation =  Quaternion.AngleAxis(axisLength, latest.angularVelocity);
                
                // Linear prediction: last position plus velocity times elapsed time.
                rigidbody.position = latest.pos + latest.velocity * extrapolationLength;
                rigidbody.rotation = angularRotation * latest.rot;
                rigidbody.velocity = latest.velocity;
                rigidbody.angularVelocity = latest.angularVelocity;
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
