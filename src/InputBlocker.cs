/// <summary>
/// Global switch that an open menu sets, so gameplay input (dragging masks, continuing) is
/// ignored while it is open.
/// </summary>
public static class InputBlocker
{
    public static bool IsBlocked { get; set; }
}
