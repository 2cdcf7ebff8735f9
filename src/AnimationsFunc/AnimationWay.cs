/*
 * Turns a list of transforms into an array of positions in list order, for use as tween waypoints:
 * world positions, local positions, or local positions each shifted by another transform's local
 * position, so (1,0,0) with a parent at (2,3,0) gives (3,3,0).
 */
using System.Collections.Generic;
using UnityEngine;

namespace AnimationsFunc
{
    public static class AnimationWay
    {
        public static Vector3[] TransformToPos(List<Transform> transforms, bool local = false)
        {
            List<Vector3> positions = new List<Vector3>();
            if (local)
            {
                transforms.ForEach(a => positions.Add(a.localPosition));
            }
            else
            {
                transforms.ForEach(a => positions.Add(a.position));
            }
            return positions.ToArray();
        }

        public static Vector3[] TransformToPos(List<Transform> transforms, Transform parent)
        {
            List<Vector3> positions = new List<Vector3>();
            transforms.ForEach(a => positions.Add(a.localPosition + parent.localPosition));
            return positions.ToArray();
        }
    }
}
