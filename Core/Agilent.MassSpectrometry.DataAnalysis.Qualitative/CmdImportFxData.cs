using System.Collections.Generic;
using Agilent.MassSpectrometry.AppBLSG;
using Agilent.MassSpectrometry.BusinessObject;
using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.UnitManagement;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative {
  /// <summary>
  /// Import an FxData saved in XML format into the current qual project as a new object.
  ///
  /// If the import is a chromatogram it is added into the project the same as if it had
  /// been extracted by DA.
  ///
  /// If the import is a spectrum it is added as a child of the current
  /// analysis, like any other spectrum.
  /// </summary>
  [CommandClass("CmdImportFxData")]
  public class CmdImportFxData : QualCommandBase {
    private Parameters m_parameters;

    public CmdImportFxData(AppManager appManager)
      : base(appManager) {
      m_parameters = new Parameters();
    }

    public CmdImportFxData(AppManager appManager, Parameters parameters)
      : base(appManager) {
      m_parameters = parameters;
    }

    /// <summary>
    /// No parameters are exposed, so the import file and options are not part of the recorded
    /// command.
    /// </summary>
    public override object[] GetParameters() {
      return new object[] {};
    }

    internal override void DoSpecialized() {
      IUserMessage reasonIfNotAllowed;
      object data;

      if (!IsCommandAllowed(m_App, m_DataHierarchy,
                            out reasonIfNotAllowed,
                            out data)) {
        throw new MSDAApplicationException(reasonIfNotAllowed);
      }

      // The check below hands back the id of the analysis the imported objects are added to.
      int analysisId = (int) data;

      //////////////////////////////////////////////////////////////////////////////////////
      //	Get a List<> of objects from the import file

      List<IFXData> fxDataList = null;

      if (m_parameters.ImportSingleObject) {
        // Only the object at ImportObjectIndex (default 0) is read; otherwise every object in the
        // file is imported.
        IFXData fxData = FxDataImport.ReadSingleObjectFromFile(m_parameters.ImportFilePath,
                                                               m_parameters.ImportObjectIndex);
        fxDataList = new List<IFXData>();
        fxDataList.Add(fxData);
      } else {
        fxDataList = FxDataImport.ReadAllObjectsFromFile(m_parameters.ImportFilePath);
      }

      //////////////////////////////////////////////////////////////////////////////////////
      //	Loop here, adding each fxData to the hierarchy

      foreach (IFXData fxData in fxDataList) {
        // Imported objects are not flagged as user data.
        bool isUserData = false;

        if (fxData is IChromatogram) {
          // Chromatograms let the view choose their parent, the same as extracted ones.
          AddChromatogram(fxData as IChromatogram, ViewBase.ViewDeterminedParentId,
                          analysisId, ItemGroup.ExtractedCharacteristics,
                          isUserData, GeneratedActions);
        }

        else if (fxData is IMassSpectrum) {
          // Find peaks

          Analysis anal = GetAnalysis(analysisId);
          AppBusinessManager bizMgr = anal.DataBusinessManager;

          SpecType specType = ((ISpecDescription) ((IMassSpectrum) fxData).Description).SpecType;

          // Peak finding is skipped for UV-Vis and chromatographic spectra; SetupPeakList still
          // runs for every spectrum.
          if ((specType != SpecType.UVVis) && (specType != SpecType.Chromatographic)) {
            IPeakList peakList = null;
            try {
              // A peak-finding failure becomes user messages and leaves the peak list null, so the
              // spectrum is still imported.
              peakList = bizMgr.FindPeaksInPlot(fxData, null);
            } catch (MSDAApplicationException ex) {
              foreach (IUserMessage msg in ex.UserMessages) {
                GeneratedActions.AddUserMessage(msg);
              }
            }

            fxData.PeakList = peakList;
          }

          bizMgr.SetupPeakList(fxData);

          // Imported spectra belong to no transition or view.
          int curTransitionID = ViewBase.UnDeterminedItemId;
          int curViewId = ViewBase.UnDeterminedItemId;

          AddNewSpectrum(analysisId, fxData as ISpectrum, ItemGroup.Spec_MS__Imported,
                         curTransitionID, curViewId,
                         isUserData, GeneratedActions);
        }
      }
    }

    public static bool IsCommandAllowed(IAppState appState, DataHierarchy dataHierarchy,
                                        out IUserMessage reasonIfNotAllowed,
                                        out object data) {
      data = null;
      reasonIfNotAllowed = null;

      // The objects go to the first open analysis; with none open the command is refused.
      DataItemQueryBuilder queryBuilder = new DataItemQueryBuilder();
      queryBuilder.AddCondition(DataItemXMLAttrs.ItemType, CompareOptions.Equal, ItemType.Analysis);
      DataItem[] analyses = dataHierarchy.QueryForDataItems(queryBuilder);
      if (analyses.Length <= 0) {
        reasonIfNotAllowed = new QualUserMessage(QualMessage.NoAnalysisOpen);
        return false;
      }
      data = analyses[0].DataSourceID;
      return true;
    }

    #region Parameters class and exposed properties (m_parameters)

    public class Parameters {
      public string ImportFilePath = @"C:\temp\report.xml";

      public bool ImportSingleObject = true;

      public int ImportObjectIndex;

      /// <summary>
      /// Only read from Parameters here; the import always follows the chromatogram or spectrum
      /// paths regardless of this value.
      /// </summary>
      public ImportDestination ImportDestination;

      public int ExistingCompoundNumber = 1;
    }

    /// <summary>
    /// Allowed destinations for import
    /// </summary>
    public enum ImportDestination {
      UserData,

      NewCompound,

      ExistingCompound,
    }

    #endregion
  }
}
