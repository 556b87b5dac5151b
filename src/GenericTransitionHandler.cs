/*
 * Slides this object along one axis, y when vertTrans is set and x otherwise, between its scene
 * position and the coordinate startPos. Start records the scene position as home (resetX, resetY)
 * and parks the object at startPos, so Start must run before enter or exit. enter waits pauseTime
 * and then moves toward home a step each frame until it is within distanceTolerance. exit waits
 * pauseTime, snaps to home, moves toward startPos and finally snaps exactly to it. isOnTheWayIn is
 * raised for the inward move, and a running exit leaves its loop when it sees the flag.
 */
using UnityEngine;
using System.Collections;


[System.Serializable]
public class GenericTransitionHandler : MonoBehaviour
{
    /// <summary>
    /// The home position, which is the target of enter and the snap point at the start of exit.
    /// </summary>
    float resetX;
    float resetY;

    private Transform myTrans;
    public bool vertTrans;

    /// <summary>
    /// Each frame moves by the fraction Time.deltaTime * moveSpeed of the remaining gap. At 60 fps
    /// with speed 1 that is about 1.7 %, so the object slows as it nears the target.
    /// </summary>
    public float moveSpeed = 1.00f;
    public float startPos = 1.22f;
    /// <summary>
    /// A move ends when the distance in the x-y plane drops below this value.
    /// </summary>
    public float distanceTolerance = 0.01f;
    public float pauseTime;

    //temp values
    int called;
    public bool isOnTheWayIn;
    public bool allowsDisabling = true;

    public void Start()
    {

        myTrans = transform;

        // The position in the scene at Start becomes home, and is read before the object is moved
        // to startPos.
        resetX = myTrans.position.x;
        resetY = myTrans.position.y;


        if (myTrans == null) myTrans = transform;

        if (vertTrans)
        {

            Vector3 tempPos = myTrans.position;
            float YPos = startPos;

            tempPos.y = YPos;
            myTrans.position = tempPos;



        }
        else
        {

            Vector3 tempPos = myTrans.position;
            float XPos = startPos;

            tempPos.x = XPos;
            myTrans.position = tempPos;


        }
    }

    public IEnumerator enter()
    {

        if (myTrans == null) myTrans = transform;

        if (vertTrans)
        {

            Vector3 tempPos = myTrans.position;
            float YPos = startPos;

            tempPos.y = YPos;
            myTrans.position = tempPos;



        }
        else
        {

            Vector3 tempPos = myTrans.position;
            float XPos = startPos;

            tempPos.x = XPos;
            myTrans.position = tempPos;


        }



        yield return new WaitForSeconds(pauseTime);

        Vector3 newVec = new Vector3(resetX, resetY, 0);

        if (vertTrans)
        {

            Vector3 tempPos = myTrans.position;
            float YPos = startPos;

            tempPos.y = YPos;
            myTrans.position = tempPos;


            newVec = new Vector3();

        }


        //------set isOnTheWayIn to true so that we know we want to move it in
        isOnTheWayIn = true;

        while (true)
        {


            if (vertTrans)
            {

                // Slerp treats both positions as vectors from the origin, but only the moving axis
                // is copied back, so the other axes keep their values.
                newVec = Vector3.Slerp(myTrans.position, new Vector3(resetX, resetY, 0.00f), Time.deltaTime * moveSpeed);

                Vector3 tempPos = myTrans.position;
                float YPos = (newVec.y);

                tempPos.y = YPos;

                myTrans.position = tempPos;

            }
            else
            {

                newVec = Vector3.Slerp(myTrans.position, new Vector3(resetX, resetY, 0.00f), Time.deltaTime * moveSpeed);

                Vector3 tempPos = myTrans.position;
                float XPos = (newVec.x);

                tempPos.x = XPos;

                myTrans.position = tempPos;

            }


            // Only one axis moves, so the other axis must still equal its recorded home value for
            // this distance to fall below the tolerance and end the loop.
            if (Vector3.Distance(new Vector3(resetX, resetY, 0.00f), new Vector3(myTrans.position.x,myTrans.position.y,0.00f)) < distanceTolerance)
            {

                break;

            }

            // Yielding null spreads the move over frames, one step each.
            yield return null;
        }

        isOnTheWayIn = false;
    }




    public IEnumerator exit()
    {



        called++;

        yield return new WaitForSeconds(pauseTime);

        // exit first snaps the object to home on the moving axis before moving it out.
        if (vertTrans)
        {

            Vector3 tempPos = myTrans.position;
            float YPos = resetY;

            tempPos.y = YPos;
            myTrans.position = tempPos;


        }
        else
        {

            Vector3 tempPos = myTrans.position;
            float XPos = resetX;

            tempPos.x = XPos;
            myTrans.position = tempPos;


        }


        Vector3 newVec = new Vector3();

        while (true)
        {

            //---if the tab is currently being called in, then return out of this thread to avoid further jibber-jabber
            if (isOnTheWayIn)
            {

                // This break skips the rest of the move, but the final snap below still places the
                // object at startPos.
                break;

            }



            if (vertTrans)
            {

                // Lerp moves in a straight line toward startPos on the moving axis.
                newVec = Vector3.Lerp(myTrans.position, new Vector3(resetX, startPos, 0.00f), Time.deltaTime * moveSpeed);

                Vector3 tempPos = myTrans.position;
                float YPos = (newVec.y);

                tempPos.y = YPos;

                myTrans.position = tempPos;

            }
            else
            {

                newVec = Vector3.Lerp(myTrans.position, new Vector3(startPos, resetY, 0.00f), Time.deltaTime * moveSpeed);

                Vector3 tempPos = myTrans.position;
                float XPos = (newVec.x);

                tempPos.x = XPos;

                myTrans.position = tempPos;

            }


            Vector3 exitTarget = vertTrans ? new Vector3(resetX, startPos, 0.00f) : new Vector3(startPos, resetY, 0.00f);

            if (Vector3.Distance(exitTarget, new Vector3(myTrans.position.x, myTrans.position.y, 0.00f)) < distanceTolerance)
            {

                break;

            }


            yield return null;
        }


        // The loop stops within tolerance of startPos, so the object is snapped exactly to
        // startPos and to home on the other axis.
        if (vertTrans)
        {

            Vector3 tempPos = myTrans.position;
            float YPos = startPos;

            tempPos.y = YPos;
            myTrans.position = tempPos;
          
            float XPos = resetX;

            tempPos.x = XPos;
            myTrans.position = tempPos;


        }
        else
        {

            Vector3 tempPos = myTrans.position;
            float XPos = startPos;

            tempPos.x = XPos;
            myTrans.position = tempPos;

            float YPos = resetY;

            tempPos.y = YPos;
            myTrans.position = tempPos;

        }

    }
}
