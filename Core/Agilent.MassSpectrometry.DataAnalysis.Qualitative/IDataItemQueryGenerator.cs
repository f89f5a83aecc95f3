namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// This interface is used to obtain the string query which can be passed to Evaluate function of an
    /// XMLDataDocument based variable.
    /// </summary>
    public interface IDataItemQueryGenerator
    {
        /// <summary>
        /// Generates an XMLDataDocument Query based on the attributes assigned to it.
        /// </summary>
        /// <returns>Returns an XMLDataDocument based XPath query.</returns>
        string GenerateQuery();
    }
}
