/*
 * Runs one operation, chosen by an AppOperations value, by building the command that matches it
 * and forwarding work to that command. The constructor replaces null script parameters with an
 * empty set, calls CreateCommandObject once, and copies the current event setting onto the result.
 * From then on RaiseEvents, IsIdentificationCommand and CancelCommand act on that wrapped command.
 * DoSpecialized runs the wrapped command's DoSpecialized and then takes over its generated
 * actions, so callers see the inner command's actions on this command. GetParameters returns the
 * parameter sets, script parameters and operation in constructor order.
 */
using System;
using System.Linq;
using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.DataAnalysis;
using System.Diagnostics;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// Wraps the command that matches an AppOperations value. The wrapped command is built in the
    /// constructor, and execution, events, cancelling and generated actions are delegated to it.
    /// </summary>
    [CommandClass("CmdApply")]
    public class CmdApply : QualCommandBase
    {
        /// <summary>
        /// The script parameters feed most factory cases through SelectedAnalysis,
        /// SelectedRetentionTimes, SelectedMassToCharge or ScriptInputArgs. The parameter sets are
        /// only stored and returned by GetParameters.
        /// </summary>
        public CmdApply(AppManager appManager, IParameterSet[] psetsToApply, QualScriptParameters
            scriptParams, AppOperations applyOperation) : base(appManager)
        {
            m_ParameterSet = psetsToApply;
            m_scriptParameters = scriptParams;
            // A null argument is replaced with empty script parameters, because many of the
            // factory cases read SelectedAnalysis or SelectedRetentionTimes from them.
            if (m_scriptParameters == null)
            {
                m_scriptParameters = new QualScriptParameters();
            }
            // The operation must be stored before CreateCommandObject runs, because the default
            // case builds its error message from this field rather than from the method argument.
            m_applyOperation = applyOperation;
            // The wrapped command is created eagerly, so an unsupported operation throws
            // ArgumentException at construction time rather than at execution.
            m_commandToExecute = CreateCommandObject(m_applyOperation);
            // The event setting is copied once at construction. After that the RaiseEvents
            // property reads and writes the wrapped command.
            m_commandToExecute.RaiseEvents = base.RaiseEvents;
        }
        /// <summary>
        /// Before the constructor assigns m_commandToExecute, reads and writes go to the base
        /// value. Afterwards only the wrapped command's value changes, so base.RaiseEvents keeps
        /// whatever it held at construction.
        /// </summary>
        public override bool RaiseEvents
        {
            get
            {
                if (m_commandToExecute != null)
                {
                    return m_commandToExecute.RaiseEvents;
                }
                else return base.RaiseEvents;
            }
            set
            {
                if (m_commandToExecute != null)
                {
                    m_commandToExecute.RaiseEvents = value;
                }
                else
                    base.RaiseEvents = value;
            }
        }
        /// <summary>
        /// The script parameters returned are the stored instance, so a null passed to the
        /// constructor comes back as the empty QualScriptParameters created there.
        /// </summary>
        public override object[] GetParameters()
        {
            return new Object[] { m_ParameterSet, m_scriptParameters, m_applyOperation};
        }

        /// <summary>
        /// Gives callers the same command instance that DoSpecialized ran, so they can read its
        /// state or results after execution.
        /// </summary>
        public QualCommandBase CommandExecuted
        {
            get { return m_commandToExecute; }
        }


        /// <summary>
        /// Any exception from the wrapped command propagates to the caller unchanged; the finally
        /// block still runs first.
        /// </summary>
        internal override void  DoSpecialized()
        {
 	        // Without the finally, actions recorded by the wrapped command before a failure would
 	        // not be copied back to this command.
 	        try
            {
                // The wrapped command's DoSpecialized is called directly, so its own allow check
                // is the only one that runs.
                m_commandToExecute.DoSpecialized();
            }
            finally
            {
                // make sure we get the generated actions from the executed command.
                base.SetGeneratedActions(m_commandToExecute.GeneratedActions);
            }
        }

        public override bool IsIdentificationCommand
        {
            get
            {
                // m_commandToExecute is never null after construction, because the factory throws
                // instead of returning null.
                return m_commandToExecute.IsIdentificationCommand;
            }
        }

        /// <summary>
        /// Both cancel calls go to the objects of this one apply; the wrapped command is the one
        /// that does the work.
        /// </summary>
        internal override void CancelCommand()
        {
            // The base is cancelled first and then the wrapped command, since the work actually
            // runs in the wrapped command.
            base.CancelCommand();
            if (m_commandToExecute != null)
            {
                m_commandToExecute.CancelCommand();
                // Writes the wrapped command's type name to the trace listeners.
                Trace.WriteLine("command" + m_commandToExecute.GetType().ToString() + "canceled.");
            }
        }
        /// <summary>
        /// Create the command object to execute based on the app operation. 
        /// Using the creation method allow me to order the commands simply by their 
        /// channel value in the enumeration which I like.
        /// </summary>
        private QualCommandBase CreateCommandObject(AppOperations applyOperation)
        {
            // The case labels are only a mapping. Their order does not change which command is
            // created.
            switch (applyOperation)
            {
                // smoothing
                case AppOperations.SMOOTHCHROM:
                    return new CmdSmoothSelectedChromatograms(m_AppManager);
                case AppOperations.SMOOTHSPEC:
                    return new CmdSmoothSelectedSpectra(m_AppManager);
                // integration
                case AppOperations.INTEGRATECH:
                    // NORMALIZEDINTEGRATECHPEACKS below builds the same command with true, so this
                    // flag alone separates the two integrations.
                    return new CmdIntegrateSelectedChromatograms(m_AppManager, false, m_scriptParameters.SelectedRetentionTimes);
                // compound identifications
                case AppOperations.FINDCMPD:
                    // CmdFindCompounds serves many operations and receives the operation value to
                    // choose what to run. Passing the constant here gives the same argument as
                    // passing applyOperation.
                    return new CmdFindCompounds(m_AppManager, AppOperations.FINDCMPD, m_scriptParameters.SelectedAnalysis, m_scriptParameters.SelectedRetentionTimes);
                // All eight extraction operations fall through to one construction that passes
                // applyOperation, so CmdFindCompounds gets the exact operation that was requested.
                case AppOperations.ExtractCompoundsMassHunterMSMS:
                case AppOperations.ExtractCompoundsAutoMSMS:
                case AppOperations.ExtractCompoundsManualMSMS:
                case AppOperations.ExtractCompound:
                case AppOperations.ExtractCompoundsByAMDISDeconv:
                case AppOperations.ExtractCompoundsByDeconvolution:
                case AppOperations.ExtractCompoundsByFormula:
                case AppOperations.ExtractCompoundByIntegration:
                    return new CmdFindCompounds(m_AppManager, applyOperation, m_scriptParameters.SelectedAnalysis, m_scriptParameters.SelectedRetentionTimes);
                case AppOperations.FINDCMPD_FBF:
                    return new CmdManualFbFCpd(m_AppManager, m_scriptParameters.SelectedAnalysis, m_scriptParameters.SelectedRetentionTimes);
                case AppOperations.FINDCMPDEXT:
                    return new CmdFindCompounds(m_AppManager, AppOperations.FINDCMPDEXT, m_scriptParameters.SelectedAnalysis, m_scriptParameters.SelectedRetentionTimes);
                case AppOperations.NORMALIZEDINTEGRATECHPEACKS:
                    return new CmdIntegrateSelectedChromatograms(m_AppManager, true, m_scriptParameters.SelectedRetentionTimes);
                case AppOperations.WAVELETAREACALIBFITCH:
                    return new CmdFindCompounds(m_AppManager, AppOperations.WAVELETAREACALIBFITCH, m_scriptParameters.SelectedAnalysis, m_scriptParameters.SelectedRetentionTimes);
                case AppOperations.UNKNOWNFINDER:
                    return new CmdFindCompounds(m_AppManager, AppOperations.UNKNOWNFINDER, m_scriptParameters.SelectedAnalysis, m_scriptParameters.SelectedRetentionTimes);
                case AppOperations.ASSIGNSPECCHARGESTATE:
                    return new CmdAssignChargeState(m_AppManager);
                case AppOperations.FINDPEAKSINSPECTRA:
                    return new CmdFindPeaksInSpectra(m_AppManager);
                case AppOperations.EXTRACTCHROM:
                    return new CmdExtractAllChromatograms(m_AppManager, m_scriptParameters.SelectedAnalysis);
                case AppOperations.SN_CHROM:
                    return new CmdSignalToNoiseChromatogram(m_AppManager, m_scriptParameters.SelectedRetentionTimes);
                case AppOperations.SN_SPEC:
                    return new CmdSingalToNoiseSpectrum(m_AppManager);
                case AppOperations.EXTRACT_PEAKSPEC_ACROSSCHROM:
                    return new CmdExtractChromPeakSpectra(m_AppManager);                
                // Both script cases build CmdRunScript with the full script parameters and differ
                // only in which QualScripts set is run.
                case AppOperations.RUNANALYSISVBSCRIPTS:
                    return new CmdRunScript(m_AppManager, QualScripts.AnalysisLoadScripts, m_scriptParameters, null);
                case AppOperations.RUNAUTOMATIONVBSCRIPTS:
                    return new CmdRunScript(m_AppManager, QualScripts.AutomationScripts, m_scriptParameters, null);
                // instrument tables
                case AppOperations.APPLY_DELAY_TIMES_TO_DATA:
                    return new CmdApplyDelayTimesToData(m_AppManager);
                // Protein Deconvolution
                case AppOperations.DECONVOLUTE_PROTEINS:
                    return new CmdProteinDeconvolution(m_AppManager);
                case AppOperations.CHEMSTATION_COMPOUNDS:
                    return new CmdMFGCompound(m_AppManager);
                // The peak interpretation comes from the first script input argument. For example,
                // {"1"} gives NEGATIVE_NEGATIVE, while {"2"}, an empty or null first string, or a
                // null array gives EVEN_EVEN.
                case AppOperations.CHEMSTATION_SPECTRUM:
                    // use an NN if one was provided otherwise do EE or OE as per the user's setting
                    if (null == m_scriptParameters.ScriptInputArgs ||
                        String.IsNullOrEmpty(m_scriptParameters.ScriptInputArgs[0]) )
                    {
                        return new CmdMFGSpectrum(m_AppManager,
                            m_scriptParameters.SelectedMassToCharge, 
                            FormulaCalculator.PeaksInterpretation.EVEN_EVEN);
                    }
                    else if ( string.Equals(m_scriptParameters.ScriptInputArgs[0], "1", StringComparison.InvariantCultureIgnoreCase) )
                    {
                        return new CmdMFGSpectrum(m_AppManager,
                            m_scriptParameters.SelectedMassToCharge,
                            FormulaCalculator.PeaksInterpretation.NEGATIVE_NEGATIVE);
                    }
                    else
                    {
                        return new CmdMFGSpectrum(m_AppManager,
                            m_scriptParameters.SelectedMassToCharge,
                            FormulaCalculator.PeaksInterpretation.EVEN_EVEN);
                    }
                case AppOperations.PROTEINFINDER_CHROM:
                    return new CmdFindProteinsFromChromatograms(m_AppManager, m_scriptParameters.SelectedRetentionTimes);
                case AppOperations.PROTEINFINDER_SPEC:
                    return new CmdFindProteinsFromSpectra(m_AppManager);
                case AppOperations.EXTRACTSPEC_FROM_UVPEAKS:
                    return new CmdExtractMSSpectraFromUVPeak(m_AppManager, true);
                case AppOperations.DB_SEARCH_CHEMICALS:
                    return new CmdDBSearchCompound(m_AppManager);
                case AppOperations.DB_SEARCH_PEPTIDES:
                    return new CmdDBSearchSpectrum(m_AppManager, m_scriptParameters.SelectedMassToCharge);
                case AppOperations.INTEGRATESPEC:
                    return new CmdMassListResults(m_AppManager, m_scriptParameters.SelectedAnalysis);
                case AppOperations.SCRIPTINGAPP_RUNLIB:
                    return new CmdFindCompounds(m_AppManager, AppOperations.SCRIPTINGAPP_RUNLIB, m_scriptParameters.SelectedAnalysis, m_scriptParameters.SelectedRetentionTimes);
                // reports
                case AppOperations.COMPLETE_QUAL_REPORT:
                    // Each report has a plain and an append operation, and every append operation
                    // maps to the style type ending in 2.
                    return new CmdGenerateReport(m_AppManager, ReportStyleType.ComprehensiveQualReport, m_scriptParameters.SelectedAnalysis);
                case AppOperations.COMPLETE_QUAL_REPORTAPPEND:
                    return new CmdGenerateReport(m_AppManager, ReportStyleType.ComprehensiveQualReport2, m_scriptParameters.SelectedAnalysis );
                case AppOperations.COMPOUND_REPORT:
                    return new CmdGenerateReport(m_AppManager, ReportStyleType.CompoundReport, m_scriptParameters.SelectedAnalysis);
                case AppOperations.COMPOUND_REPORTAPPEND:
                    return new CmdGenerateReport(m_AppManager, ReportStyleType.CompoundReport2, m_scriptParameters.SelectedAnalysis);
                case AppOperations.COMPOUNDWORKFLOWAPPLY:
                    return new CmdCompoundWorkFlow(m_AppManager, m_scriptParameters.SelectedAnalysis, m_scriptParameters.SelectedRetentionTimes);
                // BioMatch
                case AppOperations.BIOCONFIRM:
                    return new CmdBioMatch(m_AppManager, m_scriptParameters.SelectedAnalysis);
                // ResIDDeconvolute
                case AppOperations.RESOLVE_ISO_DECON:
                    return new CmdResolvedIsotopeDeconvolute(m_AppManager);
                case AppOperations.IMPORT_FX_DATA_FILE:
                    return new CmdImportFxData(m_AppManager);
                // Export
                case AppOperations.ExportCEF:
                // Every export format goes to one CmdExport. The operation value passed in selects
                // the format, and false is fixed for all of them.
                case AppOperations.EXPORTR:
                case AppOperations.EXPORTSPEC_BSML:
                case AppOperations.EXPORTSPEC_HTML:
                case AppOperations.EXPORTSPEC_SDF:
                case AppOperations.EXPORTSPEC_SVG:
                case AppOperations.EXPORTSPEC_UIML:
                case AppOperations.EXPORTSPEC_WITH_THRESHOLD:
                {
                    return new CmdExport(m_AppManager, m_scriptParameters.SelectedAnalysis, false, applyOperation);
                }

                // The two univariate operations also run through CmdFindCompounds, each passing
                // its own operation constant.
                case AppOperations.UNIVARIATEBATCHSTATS:
                    return new CmdFindCompounds(m_AppManager, AppOperations.UNIVARIATEBATCHSTATS, m_scriptParameters.SelectedAnalysis, m_scriptParameters.SelectedRetentionTimes);
                case AppOperations.UNIVARIATE_FEATURE_FINDING:
                    return new CmdFindCompounds(m_AppManager, AppOperations.UNIVARIATE_FEATURE_FINDING, m_scriptParameters.SelectedAnalysis, m_scriptParameters.SelectedRetentionTimes);
                // spectral library search
                case AppOperations.SPECTRAL_LIBRARY_SEARCH_SPECTRUM:
                    return new CmdLibaraySearchSpectrum(m_AppManager);
                case AppOperations.SPECTRAL_LIBRARY_SEARCH_CHEMICAL:
                    return new CmdLibaraySearchCompound(m_AppManager);
                // NIST integration
                case AppOperations.LAUNCH_NIST:
                    return new CmdNISTLauncher(m_AppManager);
                // Only the selected analysis from the script parameters is passed on for the
                // refresh.
                case AppOperations.REFRESH_ACQ_OUTPUT_FILES:
                    return new CmdRefreshAcqDataFile(m_AppManager, m_scriptParameters.SelectedAnalysis);
                case AppOperations.CONVERT_TO_CENTROID:
                    return new CmdConvertToCentroid( m_AppManager);
                case AppOperations.CREATE_CENTROID_SUBNODE:
                    return new CmdCreateCentroidSubNode( m_AppManager);
                case AppOperations.FIND_FEATURES:
                    return new CmdFindCompounds(m_AppManager, AppOperations.FIND_FEATURES, m_scriptParameters.SelectedAnalysis, m_scriptParameters.SelectedRetentionTimes);
               // Any operation not listed here is rejected with ArgumentException.
               default:
                    // Because the wrapped command is built in the constructor, this exception
                    // stops construction and no CmdApply instance is returned.
                    throw new ArgumentException(m_applyOperation.ToString() + " is not an operation which can be used in apply.");
            }
        }

        /// <summary>
        /// Only returned by GetParameters; the factory cases read only the script parameters.
        /// </summary>
        private IParameterSet[] m_ParameterSet;
        /// <summary>
        /// Never null after the constructor, so the factory cases can read its members without a
        /// null check.
        /// </summary>
        private QualScriptParameters m_scriptParameters;
        private AppOperations m_applyOperation;
        /// <summary>
        /// Assigned once in the constructor from CreateCommandObject and never replaced.
        /// </summary>
        private QualCommandBase m_commandToExecute; // store a reference to the command used to to implement the apply
    }
}
