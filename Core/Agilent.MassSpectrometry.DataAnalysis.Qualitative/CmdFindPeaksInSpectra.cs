using System;
using System.Diagnostics;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.CommandModel;
using Ts = Agilent.MassSpectrometry.DataAnalysis.Qualitative.Ts;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
  /// <summary>
  /// Command that finds peaks in every highlighted spectrum, excluding extracted-chromatogram and
  /// UV chromatogram-extract spectra.
  /// </summary>
  [CommandClass("CmdFindPeaksInSpectra")]
  public class CmdFindPeaksInSpectra : QualCommandBase
  {
    #region CmdFindPeaksInSpectra Methods

    public CmdFindPeaksInSpectra(AppManager appManager)
      : base(appManager)
    {
    }
    #endregion CmdFindPeaksInSpectra Methods

    #region ICommand Methods
    public override object[] GetParameters()
    {
      return new object[0];
    }
    #endregion ICommand Methods

    #region Internal Methods
    internal override void DoSpecialized()
    {

      // Check if the command is allowed. If not allowed, throw an exception.
      // Note, this code should not be executed unless the command is allowed
      // because no permission/enable check is being done., e.g. for external API
      IUserMessage reasonNotAllowed;
      Object data;

      // Checked here too because callers such as an external API may skip the enable check; it
      // also supplies the spectra to process.
      if (IsCommandAllowed(m_App, m_DataHierarchy, out reasonNotAllowed, out data) == false)
      {
        throw new MSDAApplicationException(reasonNotAllowed);
      }

      // Get list of spectra from the user data.
      DataItem[] dataItemArray = (DataItem[])data;
      // Uses the array's own bounds; the array comes from IsCommandAllowed and holds at least one
      // spectrum.
      for (int i = dataItemArray.GetLowerBound(0); i <= dataItemArray.GetUpperBound(0); i++)
      {
        DataItem spec = dataItemArray[i];
        FindPeaksInSpectrum(spec, GeneratedActions);
      }
    }

    /// <summary>
    /// Integrate peaks on the Spectrum
    /// </summary>
    /// <param name="specDataItem"></param>
    /// <param name="actions"></param>
    void FindPeaksInSpectrum(DataItem specDataItem, ActionItemCollection actions)
    {
      Trace.WriteLineIf(Ts.TraceInfo, Tm.Start);
      try
      {
        Analysis analysis = GetAnalysis(specDataItem.DataSourceID);
        AppBusinessManager imoManager = analysis.DataBusinessManager;

        // The null argument is passed through to FindPeaksInPlot.
        FindPeaksInPlot(specDataItem, null, imoManager, actions);
      }
      finally
      {
        // Trace messages mark start and finish even when the peak search throws.
        Trace.WriteLineIf(Ts.TraceInfo, Tm.Finish);
      }
    }
    #endregion Internal Methods

    #region Command Execution

    /// <summary>Static method to check whether the command is allowed.</summary>
    /// <param name="appState">AppState class containing global state of the application.</param>
    /// <param name="dataHierarchy">DataHierarchy Class</param>
    /// <param name="reasonIfNotAllowed">String containing the reason the command is not allowed if CmdStatic.Allowed
    /// is false.</param>
    /// <param name="data">Optional user data. The data this function returns in data will be sent to
    /// the command class constructor.</param>
    public static bool IsCommandAllowed(IAppState appState, DataHierarchy dataHierarchy, out IUserMessage reasonIfNotAllowed, out Object data)
    {
      DataItemQueryBuilder query = new DataItemQueryBuilder();
      query.AddCondition(DataItemXMLAttrs.IsHighlighted, CompareOptions.Equals, true);
      query.AddCondition(DataItemXMLAttrs.ItemType, CompareOptions.Equals, ItemType.Spectrum);
      // Two NotEquals conditions on the same attribute, so both chromatogram-type spectra are
      // excluded.
      query.AddCondition(DataItemXMLAttrs.SpecType, CompareOptions.NotEquals, SpecType.ExtractedChrom);
      query.AddCondition(DataItemXMLAttrs.SpecType, CompareOptions.NotEquals, SpecType.ChromExtractUv);
      DataItem[] dataItemArray = dataHierarchy.QueryForDataItems(query);

      // The query result is returned as data even when empty, so the caller receives the exact
      // spectra the check saw.
      data = dataItemArray;

      reasonIfNotAllowed = null;
      if (dataItemArray.Length <= 0)
      {
        reasonIfNotAllowed = new QualUserMessage(QualMessage.NoSpectraSelectedSelectOneOrMoreSpectra);
        return false;
      }
      return true;
    }
    #endregion Command Execution
  }
}
