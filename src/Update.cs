/// <summary>
/// Callback type taking one float argument, t, and returning nothing.
/// </summary>
public delegate void UpdateEvent(float t);
