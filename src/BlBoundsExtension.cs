/*
 * Projects a Bounds onto the XY plane as a Rect, with its corner at center minus extents and its
 * size twice the extents; z is dropped.
 */
using UnityEngine;

public static class BlBoundsExtension {
    public static Rect ToRect(this Bounds thisBounds) {
        Rect retVal;
        retVal = new Rect ();
        retVal.Set (thisBounds.center.x - thisBounds.extents.x, thisBounds.center.y - thisBounds.extents.y, thisBounds.extents.x * 2, thisBounds.extents.y * 2);

        return retVal;
    }
}
