/*
 * Restores the saved presentation settings into the main form: normalization for chromatograms,
 * spectra and deconvoluted spectra, tree view organization, navigation mode, color mode, run list
 * strings and the window layout. Most settings are applied by checking the matching toolbar button
 * and sending a command, described by that tool's tooltip, synchronously to the application layer.
 * Each group sits in its own try block, so a failure is shown to the user and the later groups
 * still run. Errors outside those blocks are traced and rethrown.
 */
namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Text;
    using System.IO;

    using Infragistics.Win;
    using Infragistics.Win.UltraWinToolbars;

    internal partial class QualForm : System.Windows.Forms.Form
    {
		private void LoadPresentationLayersAppSettings()
		{
			try
			{
				Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Start);

				try
				{
					// Only the first range of each collection is used; a null or empty collection
					// leaves the range null.
					NormalizationModes chromMode = MapToNormalizationModes(m_PLState.ChromNormalize);
					IRange chromRangeMinMax = null;
					RangeCollection chromNormalizeRanges = m_PLState.ChromNormalizeRanges;
					if ((chromNormalizeRanges != null) && (chromNormalizeRanges.Count > 0))
					{
						chromRangeMinMax = chromNormalizeRanges[0];
					}
					String chromStr = MapToNormalizationMenuKeyString(ItemType.Chromatogram, m_PLState.ChromNormalize);
					// The same key string also indexes the toolbar's Tools for the description. If
					// that lookup throws, the catch below skips every later normalization group.
					SetCheckOn_ToolbarStateButton(chromToolbarMgr, chromStr, true);
					CmdEnterNormalizationMode qcmdChromSpectra = new CmdEnterNormalizationMode(m_AppManager,
						chromMode, ItemType.Chromatogram, chromRangeMinMax, SpecType.NotSpecified);
					qcmdChromSpectra.Description = chromToolbarMgr.Tools[chromStr].ToolTipTextResolved;
					SendSynchronouslyToAppLayer(qcmdChromSpectra);

					NormalizationModes spectraMode = MapToNormalizationModes(m_PLState.SpectraNormalize);
					IRange spectraRangeMinMax = null;
					RangeCollection spectraCrs = m_PLState.SpectraNormalizeRanges;
					if ((spectraCrs != null) && (spectraCrs.Count > 0))
					{
						spectraRangeMinMax = spectraCrs[0];
					}
					String spectraStr = MapToNormalizationMenuKeyString(ItemType.Spectra, m_PLState.SpectraNormalize);
					SetCheckOn_ToolbarStateButton(spectraToolbarMgr, spectraStr, true);
					// Spectra are sent with SpecType.Profile, while chromatograms use NotSpecified
					// and deconvoluted spectra use Centroid.
					CmdEnterNormalizationMode qcmdSpectraSpectra = new CmdEnterNormalizationMode(m_AppManager,
						spectraMode, ItemType.Spectra, spectraRangeMinMax, SpecType.Profile);
					qcmdSpectraSpectra.Description = spectraToolbarMgr.Tools[spectraStr].ToolTipTextResolved;
					SendSynchronouslyToAppLayer(qcmdSpectraSpectra);

					NormalizationModes deconSpectraMode = MapToNormalizationModes(m_PLState.DeconSpectraNormalize);
					IRange deconSpectraRangeMinMax = null;
					RangeCollection deconSpectraCrs = m_PLState.DeconSpectraNormalizeRanges;
					if ((deconSpectraCrs != null) && (deconSpectraCrs.Count > 0))
					{
						deconSpectraRangeMinMax = deconSpectraCrs[0];
					}
                    String deconToggleString = string.Empty;
                    // spectraStr is reused here. The decon toolbar key comes from the spectra menu
                    // key by replacing "Spectra" with "Decon". If the key holds no "Spectra",
                    // deconToggleString stays empty.
                    spectraStr = MapToNormalizationMenuKeyString(ItemType.Spectra, m_PLState.DeconSpectraNormalize);
                    if (spectraStr.Contains("Spectra"))
                    {
                        deconToggleString = spectraStr.Replace("Spectra", "Decon");
                    }
					SetCheckOn_ToolbarStateButton(deconToolbarMgr, deconToggleString, true);
					CmdEnterNormalizationMode qcmdDeconSpectra = new CmdEnterNormalizationMode(m_AppManager,
						deconSpectraMode, ItemType.Spectra, deconSpectraRangeMinMax, SpecType.Centroid);
					qcmdDeconSpectra.Description = deconToolbarMgr.Tools[deconToggleString].ToolTipTextResolved;
					SendSynchronouslyToAppLayer(qcmdDeconSpectra);
				}
				catch (Exception ex)
				{
					Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
					DisplayUserMessage.Show(ex);
				}

				try
				{
					// A command is sent only when the current organization differs from the saved
					// one. If they already match, nothing is done.
					if (m_PLState.TreeviewOrganization != m_PLState.TreeviewOrganization_Saved)
					{
						CmdSwitchDataView qcmdSwitchDataView = new CmdSwitchDataView(m_AppManager,
							m_PLState.TreeviewOrganization_Saved);
						// Any saved view other than Analysis takes the Data Centric tooltip.
						if (m_PLState.TreeviewOrganization_Saved == DataView.Analysis)
						{
							qcmdSwitchDataView.Description =
								ultraToolbarsManager1.Tools["Analysis Centric State"].ToolTipTextResolved;
						}
						else
						{
							qcmdSwitchDataView.Description = 
								ultraToolbarsManager1.Tools["Data Centric State"].ToolTipTextResolved;
						}
						SendSynchronouslyToAppLayer(qcmdSwitchDataView);
					}

					if (m_PLState.NavigationMode != m_PLState.NavigationMode_Saved)
					{
						CmdChangeNavigationMode qcmdChangeNavigationMode = new CmdChangeNavigationMode(m_AppManager, 
							m_PLState.NavigationMode_Saved);
						// The flag passed is true only when the saved mode is Automatic.
						qcmdChangeNavigationMode.Description = m_PLMgrUtilities.FormatDescription_ChangingMode(
							ultraToolbarsManager1.Tools["Navigate by Association"].ToolTipTextResolved,
							m_PLState.NavigationMode_Saved == AppNavigationMode.Automatic);
						SendSynchronouslyToAppLayer(qcmdChangeNavigationMode);
					}
				}
				catch (Exception ex)
				{
					Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
					DisplayUserMessage.Show(ex);
				}

				try
				{
					// Unlike the view and navigation branches, an unchanged color mode still
					// updates the UI: the menu check is set directly instead of sending a command.
					if (m_PLState.ColorMode != m_PLState.ColorMode_Saved)
					{
                        CmdSwitchAppColorMode csacm = new CmdSwitchAppColorMode(m_AppManager,
							m_PLState.ColorMode_Saved);
						if (m_PLState.ColorMode_Saved == AppColorMode.Analysis)
						{
                            csacm.Description =
								ultraToolbarsManager1.Tools["Color Mode By Analysis"].ToolTipTextResolved;
						}
						else
						{
							csacm.Description =
								ultraToolbarsManager1.Tools["Color Mode By Cycle"].ToolTipTextResolved;
						}
						SendSynchronouslyToAppLayer(csacm);
					}
					else
					{
						SetCheckOn_ColorModeMenuStateButton(m_PLState.ColorMode_Saved);
					}
				}
				catch (Exception ex)
				{
					Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
					DisplayUserMessage.Show(ex);
				}
                
                // This assignment and the layout loading below sit outside the inner try blocks.
                // Their exceptions reach the outer catch and are rethrown.
                runListBox.PSetDynamicStrings = m_PLState.MethodNodeRunOperations;

                // Get window layout
                PSetQualWindowLayout windowLayout = m_PLState.PSetPresentationLayer.QualWindowLayout;

                // An empty stored layout string is replaced from the layout file. The path is the
                // configured directory, a separator, then the filename.
                if (windowLayout.WindowLayout.Length == 0)
                {
                    IPSetFileLocations myPSetFileLocations = m_AppManager[QualAppSettingsMethod.ParamKeyFileLocations] as IPSetFileLocations;
                    StringBuilder windowLayoutFile = new StringBuilder(myPSetFileLocations.WindowLayoutDirectory);
                    windowLayoutFile.Append(Path.DirectorySeparatorChar);
                    windowLayoutFile.Append(myPSetFileLocations.WindowLayoutFilename);

                    // Set from Layout file if any
                    QualLayoutMethod layoutMethod = new QualLayoutMethod();
                    try
                    {
                        layoutMethod.ReadMethod(windowLayoutFile.ToString());
                        PSetQualWindowLayout fileLayout = layoutMethod[QualLayoutMethod.ParamKeyQualWindowLayout] as PSetQualWindowLayout;
                        // If the file reads but lacks the layout parameter, the empty stored
                        // layout is kept as is. Only an exception from reading resets it to
                        // defaults.
                        if (fileLayout != null)
                        {
                            windowLayout = fileLayout;
                        }
                    }
                    catch (Exception)
                    {
                        // If error just set to default
                        windowLayout.SetToDefault();
                    }
                }

                // Set to Presentation Layer
                m_PLState.PSetPresentationLayer.QualWindowLayout = windowLayout;
                // The chosen layout is written back to the presentation layer before the layout
                // settings are loaded, with both flags set to true.
                LoadQualWindowLayoutSettings(true, true);

				try
				{
					// If m_PLState is not a PLState, the as-cast gives null, and the resulting
					// exception is caught and shown here.
					UpdateUIAsPerNavigation((m_PLState as PLState).PresentationNavigationType);
				}
				catch (Exception ex)
				{
					Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
					DisplayUserMessage.Show(ex);
				}
			}
			catch (Exception ex)
			{
				Trace.WriteLineIf(traceSwitch.TraceError, TraceMessages.Caught, ex.Message);
				// A bare throw keeps the original stack trace for the caller.
				throw;
			}
			finally
			{
				// The finish trace is written on every path, including after a rethrow.
				Trace.WriteLineIf(traceSwitch.TraceInfo, TraceMessages.Finish);
			}
		}
	}
}
