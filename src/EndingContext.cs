/// <summary>
/// Static field that carries the chosen ending into the ending scene; it defaults to AllEvents.
/// </summary>
public static class EndingContext
{
    public static EndingType CurrentEndingType = EndingType.AllEvents;
}
