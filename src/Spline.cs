/*
 * Builds a Catmull-Rom style Hermite path through this object's descendant transforms, sorted by
 * name, with node times spread evenly over Duration. SetupSplineInterpolator rebuilds the node
 * list on Awake and before each gizmo draw. SetInput then pads the list so every segment has a
 * neighbour on each side for its tangents. A SplineControllerEx steps along the path with
 * CalcStartIndex and UpdateInternal, which move the controller's transform and report when it
 * finishes. Gizmos draw the curve and, given a trigger object, the camera's view area at both
 * ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;
[Serializable]
public class NameComparer : IComparer
{
    /// <summary>
    /// Orders transforms by GameObject name with the culture-sensitive string.CompareTo. Arguments
    /// that are not Transforms throw on the cast.
    /// </summary>
    public virtual int Compare(object trA, object trB)
    {
        return ((Transform)trA).gameObject.name.CompareTo(((Transform)trB).gameObject.name);
    }
}
[Serializable]
public class NameComparer2 : IComparer
{
    /// <summary>
    /// Performs the same name comparison as NameComparer; GetTransforms sorts its children with
    /// this one.
    /// </summary>
    public virtual int Compare(object trA, object trB)
    {
        return ((Transform)trA).gameObject.name.CompareTo(((Transform)trB).gameObject.name);
    }
}
[Serializable]
public class Spline : MonoBehaviour
{
    /// <summary>
    /// Total seconds to traverse the path; SetupSplineInterpolator spreads the node times evenly
    /// across it.
    /// </summary>
    public float Duration = 10;
    public eWrapMode WrapMode = eWrapMode.ONCE;
    public eOrientationMode OrientationMode = eOrientationMode.TANGENT;
    public bool AutoClose = false;
    public bool AutoRolling = false;
    [NonSerialized]
    public static bool s_splines_visible = false;
    /// <summary>
    /// Selects how SetInput pads the ends. AUTO duplicates the first and last nodes, EXPLICIT
    /// requires at least four nodes as given, and AUTOCLOSED gets its padding from
    /// SetAutoCloseMode.
    /// </summary>
    private eEndPointsMode mEndPointsMode = eEndPointsMode.AUTO;
    /// <summary>
    /// List of SplineNode entries. After SetInput, index 0 and the last index act only as tangent
    /// neighbours, so traversal runs over nodes 1 to length-2.
    /// </summary>
    private UnityScript.Lang.Array mNodes = null;
    /// <summary>
    /// When true, SetInput aligns quaternion signs and UpdateInternal also sets the transform's
    /// rotation.
    /// </summary>
    private bool mRotations = false;

    public Spline()
    {
        this.Duration = 10;
        this.WrapMode = eWrapMode.ONCE;
        this.OrientationMode = eOrientationMode.TANGENT;
        this.mEndPointsMode = eEndPointsMode.AUTO;
    }

    static Spline()
    {
    }

    public virtual void Awake()
    {
        this.Reset();
        this.SetupSplineInterpolator();
    }

    /// <summary>
    /// A path in the level's trigger list is a camera move: when the camera reaches it, the
    /// camera's SplineControllerEx takes it.
    /// </summary>
    public virtual void OnTriggerEnterMy()
    {
        ((SplineControllerEx)camera_movement.s_camera_transform.GetComponent(typeof(SplineControllerEx))).StartSpline(this, Vector3.zero);
    }

    public virtual void OnDrawGizmos()
    {
        this.DrawGizmoInternal(Vector3.zero, false, (GameObject)null);
    }

    public virtual void OnDrawGizmosSelected()
    {
        // When the object is selected, the curve is drawn twice, half a unit to either side along
        // z.
        this.DrawGizmoInternal(new Vector3(0f, 0f, 0.5f), true, (GameObject)null);
        this.DrawGizmoInternal(new Vector3(0f, 0f, -0.5f), true, (GameObject)null);
    }

    public virtual void DrawGizmoInternal(Vector3 _pos_offset, bool selected, GameObject trigger_obj)
    {
        // Rebuilding here makes the gizmo follow the children's current positions and fills mNodes
        // in the editor, where Awake has not run. At least two children are required, or SetInput
        // throws.
        this.SetupSplineInterpolator();
        UnityScript.Lang.Array transforms = this.GetTransforms();
        Vector3 position = ((Transform)transforms[0]).position + _pos_offset;
        for (int i = 1; i <= 100; i++)
        {
            // Samples 100 evenly spaced times; for example, Duration 10 samples every 0.1 s and
            // reaches the end at i = 100.
            float time = (float)i * this.Duration / 100;
            Vector3 next = this.GetHermiteAtTime(time) + _pos_offset;
            if (selected)
            {
                Gizmos.color = new Color(1 - (float)i / 100, 1, 0.5f, 1);
            }
            else
            {
                // Unselected lines fade from yellow at the start to red at the end, and selected
                // lines fade from pale yellow toward green, which shows the path's direction.
                Gizmos.color = new Color(1, 1 - (float)i / 100, 0f, 1);
            }
            Gizmos.DrawLine(position, next);
            position = next;
        }
        // With a trigger object, camera rectangles are drawn at the first and last child
        // positions.
        if (trigger_obj)
        {
            position = ((Transform)transforms[0]).position + _pos_offset;
            Spline.DrawCameraRanges(position, trigger_obj.transform.position, false, this.Duration);
            position = ((Transform)transforms[transforms.length - 1]).position + _pos_offset;
            Spline.DrawCameraRanges(position, trigger_obj.transform.position, true, this.Duration);
        }
    }

    /// <summary>
    /// Outlines the area the main camera's view covers on the horizontal plane at the spline
    /// point's height. The rectangle is shifted along z by the trigger's z minus the camera's z.
    /// For the end point, it is shifted a further anim_len seconds at camera_movement.s_speed.
    /// </summary>
    public static void DrawCameraRanges(Vector3 spline_point_pos, Vector3 trigger_pos, bool end_point, float anim_len)
    {
        if (!end_point)
        {
            Gizmos.color = new Color(0.5f, 1, 1, 1);
        }
        else
        {
            Gizmos.color = new Color(0f, 1, 1, 1);
        }
        Vector3 _position = Camera.main.transform.position;
        _position.z = trigger_pos.z - _position.z;
        if (end_point)
        {
            _position.z += anim_len * camera_movement.s_speed;
        }
        // Forces a square aspect while the corner rays are cast; ResetAspect at the end restores
        // the aspect driven by the screen.
        Camera.main.aspect = 1f;
        Plane plane = default(Plane);
        plane.distance = spline_point_pos.y;
        // With normal -up, a distance d describes the plane y = d, here the spline point's height.
        plane.normal = -Vector3.up;
        Vector3 bottomLeft = default(Vector3);
        Vector3 bottomRight = default(Vector3);
        Vector3 topRight = default(Vector3);
        Vector3 topLeft = default(Vector3);
        float enter = default(float);
        Ray ray = Camera.main.ViewportPointToRay(new Vector3(0f, 0f, 0f));
        // A corner ray that is parallel to the plane or points away from it leaves that corner at
        // the zero vector.
        if (plane.Raycast(ray, out enter))
        {
            bottomLeft = ray.GetPoint(enter) + new Vector3(0f, 0f, _position.z);
        }
        ray = Camera.main.ViewportPointToRay(new Vector3(1, 0f, 0f));
        if (plane.Raycast(ray, out enter))
        {
            bottomRight = ray.GetPoint(enter) + new Vector3(0f, 0f, _position.z);
        }
        ray = Camera.main.ViewportPointToRay(new Vector3(1, 1, 0f));
        if (plane.Raycast(ray, out enter))
        {
            topRight = ray.GetPoint(enter) + new Vector3(0f, 0f, _position.z);
        }
        ray = Camera.main.ViewportPointToRay(new Vector3(0f, 1, 0f));
        if (plane.Raycast(ray, out enter))
        {
            topLeft = ray.GetPoint(enter) + new Vector3(0f, 0f, _position.z);
        }
        Gizmos.DrawLine(bottomLeft, bottomRight);
        Gizmos.DrawLine(bottomRight, topRight);
        Gizmos.DrawLine(topRight, topLeft);
        Gizmos.DrawLine(topLeft, bottomLeft);
        Camera.main.ResetAspect();
    }

    public virtual void Reset()
    {
        // mNodes starts null, so Reset must run before AddPoint.
        this.mNodes = new UnityScript.Lang.Array();
        this.mRotations = false;
        this.mEndPointsMode = eEndPointsMode.AUTO;
    }

    public virtual void AddPoint(Vector3 pos, Quaternion quat, float timeInSeconds, Vector2 easeInOut)
    {
        this.mNodes.push(new SplineNode(pos, quat, timeInSeconds, easeInOut));
    }

    public virtual void SetInput()
    {
        // A two-node path is valid here because AUTO padding brings it to four nodes.
        if (this.mNodes.length < 2)
        {
            throw new Exception("Invalid number of points");
        }
        if (this.mRotations)
        {
            // Quaternions q and -q are the same rotation. Negating a node whose dot product with
            // its predecessor is negative keeps consecutive nodes in the same hemisphere for
            // interpolation.
            for (int i = 1; i < this.mNodes.length; i++)
            {
                if (!(Quaternion.Dot(((SplineNode)this.mNodes[i]).Rot, ((SplineNode)this.mNodes[(i - 1)]).Rot) >= 0))
                {
                    Quaternion rot = ((SplineNode)this.mNodes[i]).Rot;
                    rot.x = -rot.x;
                    rot.y = -rot.y;
                    rot.z = -rot.z;
                    rot.w = -rot.w;
                    ((SplineNode)this.mNodes[i]).Rot = rot;
                }
            }
        }
        if (this.mEndPointsMode == eEndPointsMode.AUTO)
        {
            // AUTO repeats each end node, so an end tangent uses the end point itself; for
            // example, nodes A,B,C become A,A,B,C,C.
            this.mNodes.Unshift(this.mNodes[0]);
            this.mNodes.push(this.mNodes[(this.mNodes.length - 1)]);
        }
        else if (this.mEndPointsMode == eEndPointsMode.EXPLICIT)
        {
            // In EXPLICIT mode the caller's outer nodes serve only as tangent neighbours, so one
            // segment needs four nodes.
            if (this.mNodes.length < 4)
            {
                throw new Exception("Invalid number of points");
            }
        }
    }

    public virtual void SetExplicitMode()
    {
        this.mEndPointsMode = eEndPointsMode.EXPLICIT;
    }

    /// <summary>
    /// Closes the loop by appending a copy of the first node at joiningPointTime, then adding outer
    /// padding so the tangents continue across the seam. The leading node sits before the first
    /// node, pointing toward the last real node, at the first segment's length. The trailing node
    /// sits after the seam along the first segment's direction, at the last segment's length. Nodes
    /// must already be added.
    /// </summary>
    public virtual void SetAutoCloseMode(float joiningPointTime)
    {
        this.mEndPointsMode = eEndPointsMode.AUTOCLOSED;
        this.mNodes.push(new SplineNode((SplineNode)this.mNodes[0]));
        ((SplineNode)this.mNodes[(this.mNodes.length - 1)]).Time = joiningPointTime;
        Vector3 firstDirection = (((SplineNode)this.mNodes[1]).Point - ((SplineNode)this.mNodes[0]).Point).normalized;
        Vector3 lastDirection = (((SplineNode)this.mNodes[(this.mNodes.length - 2)]).Point - ((SplineNode)this.mNodes[(this.mNodes.length - 1)]).Point).normalized;
        float firstLength = (((SplineNode)this.mNodes[1]).Point - ((SplineNode)this.mNodes[0]).Point).magnitude;
        float lastLength = (((SplineNode)this.mNodes[(this.mNodes.length - 2)]).Point - ((SplineNode)this.mNodes[(this.mNodes.length - 1)]).Point).magnitude;
        SplineNode leadingNode = new SplineNode((SplineNode)this.mNodes[0]);
        leadingNode.Point = ((SplineNode)this.mNodes[0]).Point + lastDirection * firstLength;
        SplineNode trailingNode = new SplineNode((SplineNode)this.mNodes[(this.mNodes.length - 1)]);
        trailingNode.Point = ((SplineNode)this.mNodes[0]).Point + firstDirection * lastLength;
        this.mNodes.Unshift(leadingNode);
        this.mNodes.push(trailingNode);
    }

    /// <summary>
    /// Moves the controller's transform to the path point for mCurrentTime and returns the segment
    /// index for the caller to pass back next time. Indices start at 1, the first real node. Each
    /// call advances at most one segment.
    /// </summary>
    public virtual int UpdateInternal(float mCurrentTime, int mCurrentIdx, SplineControllerEx spline_controller_ex)
    {
        // A path with fewer than four nodes has no segment, so the controller is told it finished
        // and the index is returned unchanged.
        if (this.mNodes.length < 4)
        {
            spline_controller_ex.SplineFinished();
            return mCurrentIdx;
        }
        Transform transformRef = spline_controller_ex.GetTransformRef();
        if (!(mCurrentTime < ((SplineNode)this.mNodes[(mCurrentIdx + 1)]).Time))
        {
            // The last segment is index length-3, because a segment needs nodes idx-1 through
            // idx+2.
            if (!(mCurrentIdx < (this.mNodes.length - 3)))
            {
                // ONCE snaps to the final real node plus the controller's offset and finishes.
                // Other wrap modes restart from segment 1, and because mCurrentTime is passed by
                // value, the time reset applies only to this call.
                if (this.WrapMode == eWrapMode.ONCE)
                {
                    transformRef.position = ((SplineNode)this.mNodes[(this.mNodes.length - 2)]).Point + spline_controller_ex.GetPosOffset();
                    if (this.mRotations)
                    {
                        transformRef.rotation = ((SplineNode)this.mNodes[(this.mNodes.length - 2)]).Rot;
                    }
                    spline_controller_ex.SplineFinished();
                    return 0;
                }
                mCurrentIdx = 1;
                mCurrentTime = 0;
            }
            else
            {
                mCurrentIdx++;
            }
        }
        // Normalises time within the segment; for example, nodes at 2 s and 4 s with a time of 3
        // give t = 0.5.
        float t = (mCurrentTime - ((SplineNode)this.mNodes[mCurrentIdx]).Time) / (((SplineNode)this.mNodes[(mCurrentIdx + 1)]).Time - ((SplineNode)this.mNodes[mCurrentIdx]).Time);
        transformRef.position = this.GetHermiteInternal(mCurrentIdx, t) + spline_controller_ex.GetPosOffset();
        if (this.mRotations)
        {
            transformRef.rotation = this.GetSquad(mCurrentIdx, t);
        }
        return mCurrentIdx;
    }

    /// <summary>
    /// Walks forward from mCurrentIdx to the segment containing mCurrentTime. With times
    /// 0,0,5,10,10 and a start index of 1, time 7 gives 2 and time 10 gives -1. It also returns -1
    /// when the path has fewer than four nodes.
    /// </summary>
    public virtual int CalcStartIndex(float mCurrentTime, int mCurrentIdx)
    {
        if (this.mNodes.length < 4)
        {
            return -1;
        }
        while (mCurrentTime >= ((SplineNode)this.mNodes[(mCurrentIdx + 1)]).Time)
        {
            if (mCurrentIdx < (this.mNodes.length - 3))
            {
                mCurrentIdx++;
            }
            else
            {
                return -1;
            }
        }
        return mCurrentIdx;
    }

    public virtual Quaternion GetSquad(int idxFirstPoint, float t)
    {
        // Uses a single slerp between the segment's two node rotations; neighbouring nodes are not
        // used.
        return Quaternion.Slerp(((SplineNode)this.mNodes[idxFirstPoint]).Rot, ((SplineNode)this.mNodes[(idxFirstPoint + 1)]).Rot, t);
    }

    /// <summary>
    /// Evaluates segment idxFirstPoint to idxFirstPoint+1 at t from 0 to 1. Tangents come from the
    /// neighbouring points and ignore node times. idxFirstPoint must lie between 1 and length-3.
    /// </summary>
    public virtual Vector3 GetHermiteInternal(int idxFirstPoint, float t)
    {
        float tSquared = t * t;
        float tCubed = tSquared * t;
        Vector3 prevPoint = ((SplineNode)this.mNodes[(idxFirstPoint - 1)]).Point;
        Vector3 startPoint = ((SplineNode)this.mNodes[idxFirstPoint]).Point;
        Vector3 endPoint = ((SplineNode)this.mNodes[(idxFirstPoint + 1)]).Point;
        Vector3 nextPoint = ((SplineNode)this.mNodes[(idxFirstPoint + 2)]).Point;
        float tension = 0.5f;
        // At an AUTO-padded start, prevPoint equals startPoint, so the tangent is half the chord;
        // for example, start (0,0,0) and end (4,0,0) give (2,0,0).
        Vector3 startTangent = tension * (endPoint - prevPoint);
        Vector3 endTangent = tension * (nextPoint - startPoint);
        // These are the basis weights; at t=0 the result is startPoint, and at t=1 it is endPoint.
        float startWeight = 2 * tCubed - 3 * tSquared + 1;
        float endWeight = -2 * tCubed + 3 * tSquared;
        float startTangentWeight = tCubed - 2 * tSquared + t;
        float endTangentWeight = tCubed - tSquared;
        // At t = 0.5 the four weights are 0.5, 0.5, 0.125 and -0.125.
        return startWeight * startPoint + endWeight * endPoint + startTangentWeight * startTangent + endTangentWeight * endTangent;
    }

    public virtual Vector3 GetHermiteAtTime(float timeParam)
    {
        // A time at or beyond the last real node returns that node exactly.
        if (!(timeParam < ((SplineNode)this.mNodes[(this.mNodes.length - 2)]).Time))
        {
            return ((SplineNode)this.mNodes[(this.mNodes.length - 2)]).Point;
        }
        int i = 1;
        // Finds the first node after index 0 whose time exceeds timeParam, stopping at length-3.
        // With times 0,0,5,10,10, timeParam 7 gives segment 2 and t = 0.4. timeParam must not be
        // below node 1's time, or the segment index becomes 0.
        for (; i < this.mNodes.length - 2; i++)
        {
            if (!(((SplineNode)this.mNodes[i]).Time <= timeParam))
            {
                break;
            }
        }
        int idxFirstPoint = i - 1;
        float t = (timeParam - ((SplineNode)this.mNodes[idxFirstPoint]).Time) / (((SplineNode)this.mNodes[(idxFirstPoint + 1)]).Time - ((SplineNode)this.mNodes[idxFirstPoint]).Time);
        return this.GetHermiteInternal(idxFirstPoint, t);
    }

    public virtual void DisableTransforms()
    {
        this.gameObject.SetActiveRecursively(false);
    }

    public virtual void SetupSplineInterpolator()
    {
        // Each child i gets time i * step. The step is Duration/(n-1) for an open path, or
        // Duration/n when AutoClose reserves a step for the closing segment. For example, 3
        // children and Duration 10 give times 0, 5 and 10.
        UnityScript.Lang.Array transforms = this.GetTransforms();
        this.Reset();
        float t = 0f;
        if (this.AutoClose)
        {
            t = this.Duration / transforms.length;
        }
        else
        {
            t = this.Duration / (transforms.length - 1);
        }
        int i = 0;
        for (; i < transforms.length; i++)
        {
            if (this.OrientationMode == eOrientationMode.NODE)
            {
                this.AddPoint(((Transform)transforms[i]).position, ((Transform)transforms[i]).rotation, t * i, new Vector2(0f, 1));
            }
            else if (this.OrientationMode == eOrientationMode.TANGENT)
            {
                Quaternion quat = default(Quaternion);
                // In TANGENT mode each node faces the next child using its own up vector. The last
                // node faces the first when the path is closed and otherwise keeps its own
                // rotation.
                if (i != transforms.length - 1)
                {
                    quat = Quaternion.LookRotation(((Transform)transforms[(i + 1)]).position - ((Transform)transforms[i]).position, ((Transform)transforms[i]).up);
                }
                else if (this.AutoClose)
                {
                    quat = Quaternion.LookRotation(((Transform)transforms[0]).position - ((Transform)transforms[i]).position, ((Transform)transforms[i]).up);
                }
                else
                {
                    quat = ((Transform)transforms[i]).rotation;
                }
                this.AddPoint(((Transform)transforms[i]).position, quat, t * i, new Vector2(0f, 1));
            }
        }
        if (this.AutoClose)
        {
            // Here i equals the child count, so the seam time equals Duration; for example, 4
            // children with Duration 8 give step 2 and a seam at 8.
            this.SetAutoCloseMode(t * i);
        }
        // Rotations built here are always interpolated, so SetInput aligns their signs.
        this.mRotations = true;
        this.SetInput();
    }

    /// <summary>
    /// Collects every active descendant Transform except this one, grandchildren included. They are
    /// ordered by name with a string comparison, so "Node10" sorts before "Node2".
    /// </summary>
    public virtual UnityScript.Lang.Array GetTransforms()
    {
        UnityScript.Lang.Array result = new UnityScript.Lang.Array();
        ArrayList children = new ArrayList();
        Component[] componentsInChildren = this.GetComponentsInChildren(typeof(Transform));
        int i = 0;
        int count = componentsInChildren.Length;
        for (; i < count; i++)
        {
            if (((Transform)componentsInChildren[i]) != this.transform)
            {
                children.Add((Transform)componentsInChildren[i]);
            }
        }
        children.Sort(new NameComparer2());
        result = new UnityScript.Lang.Array(children);
        return result;
    }

    public new virtual void Main()
    {
    }
}
