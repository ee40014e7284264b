/// <summary>
/// Which rule ended the game: stress or social reaching its limit, or the events running out.
/// </summary>
public enum EndingType
{
    Stress,
    Social,
    AllEvents
}
