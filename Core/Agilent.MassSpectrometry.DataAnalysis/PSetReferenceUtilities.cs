namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>Finds the parameter sets of a kind among the original/current pairs a panel is given.</summary>
    public static class PSetReferenceUtilities
    {
        /// <summary>The first current set of type T (null when there is none).</summary>
        public static T CurrentPSet<T>(PSetReferences[] references) where T : class, IParameterSet
        {
            if (references != null)
            {
                foreach (PSetReferences reference in references)
                {
                    T set = reference.CurrentPSet as T;
                    if (set != null)
                    {
                        return set;
                    }
                }
            }
            return null;
        }

        /// <summary>The original set of the first pair whose current set is of type T (null when there is none).</summary>
        public static T OriginalPSet<T>(PSetReferences[] references) where T : class, IParameterSet
        {
            if (references != null)
            {
                foreach (PSetReferences reference in references)
                {
                    if (reference.CurrentPSet is T)
                    {
                        return reference.OriginalPSet as T;
                    }
                }
            }
            return null;
        }
    }
}
