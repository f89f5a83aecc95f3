/*
 * Enters or leaves the spectrum add, spectrum subtract, deconvoluted-spectrum subtract or
 * background subtract application mode, or returns to Default. Entering a non-default mode first
 * goes through IsCommandAllowed, which refuses to re-enter the current mode and requires suitable
 * in-use data items. The spectrum modes need non-summed, non-subtracted spectra, and
 * SubtractBackground needs chromatograms. Leaving any of these modes always switches to Default
 * without checks. Every mode change goes through AppManager.SetCurrentAppMode with the command's
 * generated actions.
 */
namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative {
    using System;
    using Agilent.MassSpectrometry.CommandModel;
    using Agilent.MassSpectrometry.DataAnalysis;
    using Trace = System.Diagnostics.Trace;

    [CommandClass("CmdChangeAppMode")]
    [Serializable]
    public class CmdChangeAppMode : QualCommandBase {
        /// <summary>
        /// Mode to enter or leave; m_enter is true for entering and false for leaving.
        /// </summary>
        private AppMode m_appMode;
        private bool m_enter;

        public CmdChangeAppMode(AppManager appManager, AppMode appMode, bool Enter)
            : base(appManager) {
            m_appMode = appMode;
            m_enter = Enter;
        }

        public override object[] GetParameters() {
            return new object[] { m_appMode, m_enter };
        }

        // Actual command implementation

        internal override void DoSpecialized() {
            // Modes not listed in the switch fall through without any change or error.
            switch (m_appMode) {
                case AppMode.Default:
                    // Default can only be entered; asking to leave it throws ArgumentException.
                    if (!m_enter) throw new ArgumentException("Can not exit " + m_appMode + " app mode");
                    m_AppManager.SetCurrentAppMode(AppMode.Default, GeneratedActions);
                    break;
                case AppMode.Subtract:
                case AppMode.Add:
                case AppMode.SubtractBackground:
                case AppMode.SubtractDeconvolutedSpectrum:
                    if (m_enter) {
                        object data;
                        IUserMessage msg;
                        if (!IsCommandAllowed(m_AppManager, m_appMode, out msg, out data)) {
                            throw new MSDAApplicationException(msg);
                        }

                        m_AppManager.SetCurrentAppMode(m_appMode, GeneratedActions);
                    }
                    else {
                        // Leaving one of these modes does not check which mode is current and
                        // always returns to Default.
                        m_AppManager.SetCurrentAppMode(AppMode.Default, GeneratedActions);
                    }
                    break;
            }
        }

        /// <summary>
        /// Returns true with data set to the matching in-use items when the mode may be entered. On
        /// refusal reasonIfNotAllowed usually carries a user message, but for unsupported modes it
        /// stays null and only a trace line is written. Default is always allowed with null data.
        /// Exceptions are traced and rethrown.
        /// </summary>
        public static bool IsCommandAllowed(AppManager appState, AppMode appMode, out IUserMessage reasonIfNotAllowed, out object data) {
            Trace.WriteLineIf(Ts.TraceInfo, Tm.Start);

            try {
                reasonIfNotAllowed = null;
                data = null;
                if (appMode == AppMode.Default) {
                    return true;
                }
                if (appMode != AppMode.Add && appMode != AppMode.Subtract && appMode != AppMode.SubtractDeconvolutedSpectrum && appMode != AppMode.SubtractBackground) {
                    Trace.WriteIf(Ts.TraceError, "Only add and subtract and default modes supported");
                    return false;
                }

                AppMode currentAppMode = appState.GetCurrentAppMode();
                // can not  enter if current app mode is same as applied one
                if (currentAppMode == appMode) {
                    // SubtractBackground is the only mode that reaches the final else, so it gets
                    // the chromatogram message.
                    if (appMode == AppMode.Subtract) {
                        reasonIfNotAllowed = new QualUserMessage(QualMessage.AlreadyInSubtractSpectrumMode);
                    }
                    else if (appMode == AppMode.Add) {
                        reasonIfNotAllowed = new QualUserMessage(QualMessage.AlreadyInAddSpectrumMode);
                    }
                    else if (appMode == AppMode.SubtractDeconvolutedSpectrum) {
                        reasonIfNotAllowed = new QualUserMessage(QualMessage.AlreadyInSubtractDeconvolutedSpectrumMode);
                    }
                    else {
                        reasonIfNotAllowed = new QualUserMessage(QualMessage.AlreadyInSubtractChromatogramMode);
                    }
                    return false;                    
                }

                // The spectrum modes look at in-use spectral items, excluding summed and
                // subtracted ones.
                if (appMode == AppMode.Subtract || appMode == AppMode.Add || appMode == AppMode.SubtractDeconvolutedSpectrum) {
                    DataItemQueryBuilder query = new DataItemQueryBuilder();
                    query.AddCondition(DataItemXMLAttrs.Type, CompareOptions.Equal, ItemType.Spectral);
                    query.AddCondition(DataItemXMLAttrs.ItemGroup, CompareOptions.NotEqual, ItemGroup.Summed);
                    query.AddCondition(DataItemXMLAttrs.ItemGroup, CompareOptions.NotEqual, ItemGroup.Subtracted);
                    query.AddCondition(DataItemXMLAttrs.IsInUse, CompareOptions.Equal, true);
                    DataItem[] dataItems = appState.DataHeirarchy.QueryForDataItems(query);
                    if (dataItems.Length > 0) {
                        // Deconvoluted subtraction needs at least one Uncal spectrum, while Add
                        // and Subtract below need at least one spectrum that is not Uncal. In both
                        // cases data receives the whole query result, not only the spectra that
                        // passed. Example: in-use spectra [Uncal, non-Uncal] allow all three
                        // modes, while [Uncal] alone allows only SubtractDeconvolutedSpectrum.
                        if (appMode == AppMode.SubtractDeconvolutedSpectrum) {
                            for (int specIdx = 0; specIdx < dataItems.Length; specIdx++) {
                                ISpectrum spectrum = dataItems[specIdx].InnerDataObject as ISpectrum;
                                if (spectrum != null) {
                                    if (spectrum.Description.SpecType == SpecType.Uncal) {
                                        data = dataItems;
                                        return true;
                                    }
                                }
                            }

                            reasonIfNotAllowed = new QualUserMessage(QualMessage.SelectSpectraForSubtractDeconvolutedSpectrumModeInitiation);
                        }
                        else {
                            for (int i = 0; i < dataItems.Length; i++) {
                                ISpectrum spectrum = dataItems[i].InnerDataObject as ISpectrum;
                                if (spectrum != null) {
                                    if (spectrum.Description.SpecType != SpecType.Uncal) {
                                        data = dataItems;
                                        return true;
                                    }
                                }
                            }
                            // When spectra exist but none qualify, the reason is set here and
                            // control falls through to the closing return false.
                            if (appMode == AppMode.Subtract) {
                                reasonIfNotAllowed = new QualUserMessage(QualMessage.SelectSpectraForSubtractModeInitiation);
                            }
                            else if (appMode == AppMode.Add) {
                                reasonIfNotAllowed = new QualUserMessage(QualMessage.SelectSpectraForAddModeInitiation);
                            }

                        }
                    }
                    else {
                        if (appMode == AppMode.Subtract) {
                            reasonIfNotAllowed = new QualUserMessage(QualMessage.SelectSpectraForSubtractModeInitiation);
                        }
                        else if (appMode == AppMode.Add) {
                            reasonIfNotAllowed = new QualUserMessage(QualMessage.SelectSpectraForAddModeInitiation);
                        }
                        else {
                            reasonIfNotAllowed = new QualUserMessage(QualMessage.SelectSpectraForSubtractDeconvolutedSpectrumModeInitiation);
                        }
                        return false;
                    }
                    

                }
                else {
                    // SubtractBackground needs at least one in-use chromatographic item of any
                    // kind, and all of them become data.
                    DataItemQueryBuilder query = new DataItemQueryBuilder();
                    query.AddCondition(DataItemXMLAttrs.Type, CompareOptions.Equal, ItemType.Chromatographic);
                    query.AddCondition(DataItemXMLAttrs.IsInUse, CompareOptions.Equal, true);
                    DataItem[] dataItems = appState.DataHeirarchy.QueryForDataItems(query);
                    if (dataItems.Length > 0) {
                        data = dataItems;
                        return true;                        
                    }

                    reasonIfNotAllowed = new QualUserMessage(QualMessage.SelectChromatogramForSubtractChromatogramModeInitiation);
                    return false;

                }

                return false;
            }
            catch (Exception e) {
                Trace.WriteLineIf(Ts.TraceError, Tm.Caught);
                Trace.WriteLineIf(Ts.TraceError, e);
                Trace.WriteLineIf(Ts.TraceError, e.StackTrace);
                throw;
            }
            finally {
                // Runs on every exit, whether by return or rethrow, so each Start trace is paired
                // with a Finish.
                Trace.WriteLineIf(Ts.TraceInfo, Tm.Finish);
            }
        }

    }
}
