/*
 * Extension helpers that set or shift a Transform's world position by copying the position,
 * editing the copy's components and assigning the whole Vector3 back.
 */
using UnityEngine;

static class ExtensionMethods
{
    public static void SetX(this Transform trans, float x)
    {
        trans.position = new Vector3(x, trans.position.y, trans.position.z);
    }

    /// <summary>
    /// Deltas left out default to zero, so MoveBy(dy: 2) moves only along y.
    /// </summary>
    public static void MoveBy(this Transform trans,  float dx=0, float dy=0, float dz=0)
    {
        Vector3 v = trans.position;
        v.x += dx;
        v.y += dy;
        v.z += dz;
        trans.position = v;
    }

    public static void MoveBy(this Transform trans, Vector3 dv)
    {
        Vector3 v = trans.position;
        v.x += dv.x;
        v.y += dv.y;
        v.z += dv.z;
        trans.position = v;
    }

    /// <summary>
    /// The z coordinate is left unchanged.
    /// </summary>
    public static void MoveBy(this Transform trans, Vector2 dv)
    {
        Vector3 v = trans.position;
        v.x += dv.x;
        v.y += dv.y;
        trans.position = v;
    }

}
