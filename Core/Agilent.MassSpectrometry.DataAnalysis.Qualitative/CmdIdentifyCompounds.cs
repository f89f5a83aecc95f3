/*
 * Runs the chosen identification algorithms over a set of compounds picked from the data
 * hierarchy. DoSpecialized calls the private IsCommandAllowed to collect the compounds, then
 * visits each compound in turn and runs each algorithm on it through RunIDTechnique. Each run gets
 * its own child progress tracker covering a slice of the parent's 0–100 range. A cancel request
 * stops both loops. The end of progress is reported even when an error escapes.
 */
using System;
using System.Collections.Generic;
using Agilent.MassSpectrometry.BusinessObject;
using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative.CompoundScreening.Internal;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative.CompoundScreening.Util;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative {
  [CommandClass("CmdIdentifyCompounds")]
  public class CmdIdentifyCompounds : QualCommandBase {
    public CmdIdentifyCompounds(AppManager appManager,
                                QualIdentificationAlgorithms[] IDAlgosToRun,
                                QualIdentifyOptions identifyOptions,
                                bool runMFGAsFallbackTechnique)
      : base(appManager) {
      // A null or empty algorithm list is refused here, so later code can count on at least one
      // algorithm.
      if (IDAlgosToRun == null || IDAlgosToRun.Length <= 0) {
        throw new ArgumentException("IDAlgosToRun must have elments");
      }
      m_IDAlgosToRun = IDAlgosToRun;
      m_identifyOptions = identifyOptions;
      m_runMFGAsFallbackTechnique = runMFGAsFallbackTechnique;
    }

    public override object[] GetParameters() {
      return new object[] {m_IDAlgosToRun, m_identifyOptions, m_runMFGAsFallbackTechnique};
    }

    internal override void DoSpecialized() {
      object data;

      IUserMessage reasonIfNotAllowed;
      if (!IsCommandAllowed(m_AppManager, m_identifyOptions, out reasonIfNotAllowed,
                            out data)) {
        throw new MSDAApplicationException(reasonIfNotAllowed);
      }

      // This can be an empty array for UnIdentifiedCompounds, because the check only tests the
      // unfiltered query; both loops then do nothing.
      DataItem[] compounds = (DataItem[]) data;

      LimitProgressTracker progressTracker =
        new LimitProgressTracker(m_AppManager, null, ProgressCategory.User, 0, 100);
      try {
        double progressIncrement = 0;
        double curProgress = 0;

        ICpdDatabase database = new CpdDatabase();
        if (compounds.Length > 0 && m_IDAlgosToRun.Length > 0) {
          // Each compound/algorithm pair gets an equal share of the range. For example, 4
          // compounds and 2 algorithms give 12.5 each, and the casts below produce slices (0,12),
          // (12,25), (25,37) and so on.
          progressIncrement = 100.0/(compounds.Length*m_IDAlgosToRun.Length);
        }

        for (var idxCpd = 0; idxCpd < compounds.Length; idxCpd++) {
          // Earlier results are cleared once per compound, before any algorithm runs. The MFG
          // fallback test therefore only sees results produced by algorithms that come earlier in
          // m_IDAlgosToRun during this run.
          ClearProcessingResults(compounds[idxCpd], GeneratedActions);

          for (var idxIDAlgo = 0; idxIDAlgo < m_IDAlgosToRun.Length; idxIDAlgo++) {
            LimitProgressTracker IDTechniqueProgress = new LimitProgressTracker(m_AppManager, progressTracker,
                                                                                ProgressCategory.User,
                                                                                (int) curProgress,
                                                                                (int) (curProgress + progressIncrement));
            IDTechniqueProgress.MessagePrefix = compounds[idxCpd].Description;

            // Advancing before the run makes the next slice start where this one ends.
            curProgress += progressIncrement;

            RunIDTechnique(database, compounds, idxCpd, idxIDAlgo, IDTechniqueProgress);

            // Cancellation is only checked between techniques; this break leaves the inner loop
            // and the test below leaves the outer one.
            if (CancelCommandIndicator.Cancel) {
              break;
            }
          }

          if (CancelCommandIndicator.Cancel) {
            break;
          }
        }
      } finally {
        // Runs on success, cancel or exception, so the tracker always reaches 100.
        progressTracker.ReportProgress(Agilent.MassSpectrometry.DataAnalysis.ProgressStage.End, 100,
                                       new QualUserMessage(QualMessage.OperationComplete));
      }
    }

    private void RunIDTechnique(ICpdDatabase database, DataItem[] compounds, int idxCpd, int idxIDAlgo,
                                LimitProgressTracker IDTechniqueProgress) {
      try {
        QualIdentificationAlgorithms IDTechnique = m_IDAlgosToRun[idxIDAlgo];
        switch (IDTechnique) {
          case QualIdentificationAlgorithms.MFG:
            // As a fallback, MFG only runs for compounds that no earlier algorithm in this run
            // identified; otherwise it always runs.
            if (m_runMFGAsFallbackTechnique == false || compounds[idxCpd].ContainsIdentificationResult() == false) {
              MFGCompound(new[] {compounds[idxCpd]},
                          IDTechniqueProgress, GeneratedActions);
            }
            break;
          case QualIdentificationAlgorithms.DatabaseSearch:
            DBSearchCompound(database, new[] {compounds[idxCpd]},
                             IDTechniqueProgress, GeneratedActions);
            break;

          case QualIdentificationAlgorithms.CompoundLibrary:
            DoCpdLibrarySearch(new[] {compounds[idxCpd]}, IDTechniqueProgress);
            break;
        }
      } catch (MSDAApplicationException maex) {
        foreach (IUserMessage qualMsg in maex.UserMessages) {
          GeneratedActions.AddUserMessage(qualMsg);
        }
      }
    }

    // Use static method to check if a command is allowed on the current
    // application state.
    //
    // This is intended to be a lightweight check, i.e. it is not
    // the same as calling the command logic to somehow test it. Instead it
    // should rely on the availability or required external dependencies:
    // i.e. data must exist, a dialog to be opened, transition to other
    // states, etc. If there is no special need to check, method can return
    // true without parameters set.
    public static bool IsCommandAllowed(AppManager appState,
                                        out IUserMessage reasonIfNotAllowed,
                                        out object data) {
      // The public overload always checks against all compounds, whatever options the command will
      // later use.
      QualIdentifyOptions identifyOptions = QualIdentifyOptions.AllCompounds;
      return IsCommandAllowed(appState, identifyOptions, out reasonIfNotAllowed, out data);
    }

    private static bool IsCommandAllowed(AppManager appState, QualIdentifyOptions identifyOptions,
                                         out IUserMessage reasonIfNotAllowed,
                                         out object data) {
      DataItemQueryBuilder queryBuilder = new DataItemQueryBuilder();

      // First begin with query for compounds
      queryBuilder.AddCondition(DataItemXMLAttrs.itemType, CompareOptions.Equal, ItemType.Compound);

      bool onlyUnIdentified = false;
      // Selection is a stored attribute, so it can go into the query. Identification status is
      // read from the compound object, so it is filtered after the query.
      if (identifyOptions == QualIdentifyOptions.SelectedCompounds) {
        queryBuilder.AddCondition(DataItemXMLAttrs.isSelected, CompareOptions.Equal, true);
      } else if (identifyOptions == QualIdentifyOptions.UnIdentifiedCompounds) {
        onlyUnIdentified = true;
      }

      DataItem[] itemsRet = appState.DataHeirarchy.QueryForDataItems(queryBuilder);

      // filter unidentified compounds.
      if (onlyUnIdentified) {
        List<DataItem> filteredDts = new List<DataItem>();
        foreach (DataItem dt in itemsRet) {
          ICompound cpd = dt.DataObj as ICompound;
          // Items whose DataObj is not an ICompound are dropped from the unidentified list.
          if (cpd != null && cpd.IsIdentified == false) {
            filteredDts.Add(dt);
          }
        }
        data = filteredDts.ToArray();
      } else {
        data = itemsRet;
      }

      reasonIfNotAllowed = null;

      // Whether the command is allowed is decided from the query result before the unidentified
      // filter.
      if (itemsRet.Length <= 0) {
        reasonIfNotAllowed = new QualUserMessage(QualMessage.NoCompoundsSelected);
        return false;
      }

      return true;
    }

    /// <summary>
    /// Always true, marking this command as an identification command.
    /// </summary>
    public override bool IsIdentificationCommand {
      get { return true; }
    }

    private QualIdentificationAlgorithms[] m_IDAlgosToRun;
    private QualIdentifyOptions m_identifyOptions;
    private bool m_runMFGAsFallbackTechnique;
  }
}
