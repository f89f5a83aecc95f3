namespace Agilent.ProteinTools.MixMatchModifications
{
    /// <summary>
    /// How a search ended; Undefined (0) is the default value. Members that callers spell
    /// several ways are members of the same value.
    /// </summary>
    public enum TerminationStatus
    {
        Undefined = 0,
        MatchesFound=1,
        NoMatchesFound=2,
        TooManyMatchesFound=3,
        CombinationCountExceeded = TooManyMatchesFound,
        ConstraintsSolverFailed = 4
    }
}
