using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis
{
  /// <summary>
  /// A helper class that contains reusable spectrum processing code.
  /// </summary>
  internal static class MassSpecGenerator
  {
    #region Static Methods

    /// <summary>
    /// Generates a fully populated IMassSpecDescription from an IMSChromDescription.
    /// </summary>
    /// <param name="iChromDesc">The IMSChromDescription to copy values from.</param>
    /// <returns>An initialized IMassSpecDescription.</returns>
    public static IMassSpecDescription MassSpecDescription(IMSChromDescription iChromDesc)
    {
      IMassSpecDescription msSpecDesc = new MassSpecDescription();

      msSpecDesc.SpecType = SpecType.MassSpectrum;
      // The data source is cloned so the new spectrum description does not share it with the
      // chromatogram description.
      msSpecDesc.DataSource = iChromDesc.DataSource.Clone() as IDataSource;

      //NOTE: This is fake, but used because it produces pass through
      // (unsorted) output in the DataAccessLayer without throwing exceptions when we don't know
      // the location/range of acquisition in the data.
      msSpecDesc.AcqTimeRanges.SetEmpty();
      // The empty acquisition time range still gets the chromatogram X units, so it carries
      // acquisition time in Double with 3 digits.
      IUnitsAndPrecision msUp = MassHunterUnitsAndPrecision.ChromXUnitsAndPrecision;
      msSpecDesc.AcqTimeRanges.InitializeUnitsAndPrecision(
        msUp.DataUnit, msUp.DataValueType, msUp.PrecisionType, msUp.PrecisionDigits);

      // MS details are cloned so the storage mode set below does not change the chromatogram's own
      // details.
      IMSDetails msDet = (IMSDetails)iChromDesc.MSDetails.Clone();

      msDet.MSStorageMode = MSStorageMode.Profile;  // In some cases this is not an ideal value (i.e. a Q3).

      msSpecDesc.MSDetails = msDet;

      return msSpecDesc;
    }


    #endregion Static Methods
  }
}
