namespace RoboLibrary
{
    /// <summary>
    /// One database vendor's SQL statement set, keyed by SQLLookupQ; each key maps to the
    /// statements to run in order.
    /// </summary>
    public interface SQLLookup
    {
        string[] Get(SQLLookupQ key);

        string GetFirst(SQLLookupQ key);
    }
}
