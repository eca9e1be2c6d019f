/// <summary>
/// A TouchInfo slot's phase, printed for each active touch.
/// </summary>
public enum TouchState {
    None,
    Begin,
    Touch,
    End
}
