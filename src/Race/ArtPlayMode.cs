namespace Race
{
    /// <summary>
    /// How an effect starts or stops: Normal lets emitted particles fade out, Immediately cuts
    /// them at once.
    /// </summary>
    public enum ArtPlayMode
    {
        Normal,
        Immediately
    }
}
