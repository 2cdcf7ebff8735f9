/*
 * Marker attribute with no members; as a PropertyAttribute it can be paired with an inspector
 * drawer.
 */
using UnityEngine;

public class GameObjectPathAttribute : PropertyAttribute
{
}
