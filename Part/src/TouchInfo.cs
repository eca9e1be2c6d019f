using UnityEngine;

/// <summary>
/// One of Control's touch slots, in world units.
/// </summary>
public struct TouchInfo {
    public int id;
    public TouchState state;
    public Vector2 position;
    public Vector2 previosPosition;
}
