// Stand-in for the METLIN database library. Its use is licensed: ValidLicense always refuses (no
// licence is issued here), so the program's own refusal path runs and no METLIN database is ever
// opened. The other members refuse in the same way.
using System;
using System.Data;

namespace Agilent.MassSpectrometry.DataAnalysis.Metlin
{
    /// <summary>
    /// Which kinds of compound a METLIN query returns.
    /// </summary>
    public enum RadicalSearchMode
    {
        None,
        SearchCations,
        SearchRadicalCations,
        SearchCationsAndAnions,
        SearchCationsAndAnionsAndRadicalCations,
    }

    /// <summary>
    /// A METLIN query: formula, or mass within a tolerance, optionally with a retention time.
    /// </summary>
    public class MetlinQuery
    {
        public string Formula;
        public double Mass = double.NaN;
        public double massTolerance;
        public double RetentionTime = double.NaN;
        public double retentionTimeTolerance;
        public bool includeNullRTs = true;
        public RadicalSearchMode radicalSearchMode = RadicalSearchMode.None;
    }

    /// <summary>
    /// The compounds a METLIN query found.
    /// </summary>
    public class MetlinDataSet : DataSet
    {
        public DataTable Compounds
        {
            get { return Tables["Compounds"]; }
        }
    }

    /// <summary>
    /// Access to a METLIN database, which needs a licence.
    /// </summary>
    public class Metlin
    {
        private const string NotLicensed = "No licence for the METLIN database library is installed.";

        /// <summary>
        /// Whether this installation holds a licence for the library: never.
        /// </summary>
        public static bool ValidLicense()
        {
            return false;
        }

        public void Initialize(string databaseFolder, string id)
        {
            throw new InvalidOperationException(NotLicensed);
        }

        public void SetDatabase(string dbFilePath)
        {
            throw new InvalidOperationException(NotLicensed);
        }

        public MetlinDataSet Query(MetlinQuery query)
        {
            throw new InvalidOperationException(NotLicensed);
        }
    }
}
