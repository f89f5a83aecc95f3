/*
 * Attaches icons to the main window's toolbar tools and dock panes, keeps the mouse-tool check
 * marks in step with the plots, and runs the add and change flows for plot annotations.
 * LoadAllBitmaps looks up each image by resource name through
 * QualUtilities.DetectAndConvertToResourceObject. It passes the same pair of assembly and
 * resource-manager lists into every AssignBitmap call of one load. UIComponent_MouseModeEvent
 * finds which plot wrapper raised the event and forwards the new mouse mode to that plot's
 * check-state setter. AddAnnotation seeds a new text or image annotation from the last accepted
 * one, lets the user edit it in a dialog, and sends the plot's annotation list plus the new item
 * as CmdAddAnnotation; UpdateAnnotation sends the edited list as CmdChangeAnnotation.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;
using System.Drawing;
using System.Reflection;
using System.Resources;
using System.Xml.XPath;
using System.Xml.Xsl;

using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinDock;

using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
	/// <summary>
	/// This class holds:
	/// 1) highly Compare specific logic to the appLogic
	/// </summary>
	internal partial class ApplicationEngine
	{
        /// <summary>
        /// Loads every icon in one pass, grouped into main toolbars, dock panes, and the
        /// chromatogram, spectrum, MS/MS spectrum and compound toolbars. Only the first group
        /// guards each tool separately. Anywhere else, the first exception ends all the assignments
        /// after it and is swallowed by the outer catch. So the method itself never throws, but
        /// later groups can be left without images.
        /// </summary>
        internal void LoadAllBitmaps()
        {
            // Both lists begin empty, and the same instances go to every AssignBitmap call below.
            // Whatever the resource helper keeps in them therefore carries from one lookup to the
            // next within this load.
            List<Assembly> usefulAssemblies = new List<Assembly>();
            List<ResourceManager> usefulResourceManagers = new List<ResourceManager>();
            try
            {
                #region "ToolsCollection" guy
                {
                    // this routine looks for images by string name.
                    // several menu items share a common icon image,
                    // so an array is the simplest way to manage all these mappings.
                    // in each pair, object 1 is the localized name, object 2 is the filename to search for in the assembly
                    string imageName = "OPEN";
                    // Each row maps a tool key (column 0) to a resource name (column 1). Both Open
                    // rows share imageName, and several names here are reused by the pane and
                    // window regions below.
                    string[,] paths = new string[,]
                    {
                        { "Open Reference File",                imageName },
                        { "Open Sample File(s)",                imageName },

                        { "Copy to Clipboard",                  "COPY" },

                        { "Spectrum Results State",             "SPECTRUM" },
                        { "Compound List State",                "CompoundTable"  },
                        { "Chromatogram Results State",         "CHROMATOGRAM" },
                        { "Sequence Viewer State",              "SequenceViewer" },
                        { "Ms Ms Spectrum Results State",       "SpectrumMSMS" },
                        { "Spectrum Peak List One State",       "PeakTableReference" },
                        { "Spectrum Peak List Two State",       "PeakTableSample" },

                        { "Compare Wizard",                     "RUN"          },
                        { "Open Method",                        "OpenMethodFromExistingFile"},
                        { "Save Method",						"METHODSAVE"},
                        { "Help Contents",                      "HelpContents" }
                    };
                    // Length on a two-dimensional array counts all cells, so halving it gives the
                    // row count: 14 rows × 2 columns = 28 cells, and 28 / 2 = 14 iterations.
                    for (int index = 0; index < paths.Length / 2; index++)
                    {
                        // if a particular toolbar item doesn't exist, 
                        // you don't want an immediate crash.
                        // catch and allow recovery from exception.
                        try
                        {
                            string menuItemToLocate = paths[index, 0];
                            string path1 = paths[index, 1];
                            // The empty catch below swallows a failure for this row only, so the
                            // loop goes on to the next row.
                            AssignBitmap(usefulAssemblies, usefulResourceManagers, m_mainWindow.UltraToolbarsManager.Tools[menuItemToLocate], path1);
                        }
                        catch
                        {
                        }
                    } // for each file path
                    // These two calls sit outside the per-row try. An exception here skips every
                    // remaining region through the outer catch.
                    AssignBitmap( usefulAssemblies, usefulResourceManagers, m_mainWindow.UltraToolbarsManager.Tools["FilePrevious"], "FilePrevious" );
                    AssignBitmap( usefulAssemblies, usefulResourceManagers, m_mainWindow.UltraToolbarsManager.Tools["FileNext"], "FileNext" );
                }
                #endregion

                #region panes in the dock manager
                // Panes use the overload that takes only the assembly list. Each panel control is
                // mapped to the pane that contains it by PaneFromControl.
                try
			    {
				    AssignBitmap( usefulAssemblies, m_mainWindow.UltraDockManager.PaneFromControl( m_mainWindow.panelCompoundTable ), "CompoundTable" );
				    AssignBitmap( usefulAssemblies, m_mainWindow.UltraDockManager.PaneFromControl( m_mainWindow.panelSpectrum ), "SPECTRUM" );
				    AssignBitmap( usefulAssemblies, m_mainWindow.UltraDockManager.PaneFromControl( m_mainWindow.panelChromatogram ), "CHROMATOGRAM" );
				    AssignBitmap( usefulAssemblies, m_mainWindow.UltraDockManager.PaneFromControl( m_mainWindow.sequenceViewerPanel ), "SequenceViewer" );
				    AssignBitmap( usefulAssemblies, m_mainWindow.UltraDockManager.PaneFromControl( m_mainWindow.peakTableOnePanel ), "PeakTableReference" );
				    AssignBitmap( usefulAssemblies, m_mainWindow.UltraDockManager.PaneFromControl( m_mainWindow.peakTableTwoPanel ), "PeakTableSample" );
				    AssignBitmap( usefulAssemblies, m_mainWindow.UltraDockManager.PaneFromControl( m_mainWindow.panelMsMsSpectrum ), "SpectrumMSMS" );
			    }
                catch
                {
                    // Rethrowing hands the failure to the outer catch, which ends the load
                    // silently. The chromatogram, spectrum, MS/MS and compound toolbars are then
                    // left without images.
                    throw;
                }
                #endregion

                #region chromatogram window

                // Chromatogram toolbar keys end in " - Chrom". Resource names are shared with the
                // matching spectrum tools; for example, "AUTOSCALEX" serves both Autoscale X
                // tools.
                AssignBitmap( usefulAssemblies, usefulResourceManagers, m_mainWindow.tbMgrChromatogramWindow.Tools["Autoscale Box Zoom - Chrom"], "AUTOSCALE_BoxZoom" );          
                AssignBitmap( usefulAssemblies, usefulResourceManagers, m_mainWindow.tbMgrChromatogramWindow.Tools["Autoscale X - Chrom"], "AUTOSCALEX" );          
                AssignBitmap( usefulAssemblies, usefulResourceManagers, m_mainWindow.tbMgrChromatogramWindow.Tools["Autoscale X and Y - Chrom"], "AUTOSCALEXY" );          
                AssignBitmap( usefulAssemblies, usefulResourceManagers, m_mainWindow.tbMgrChromatogramWindow.Tools["Autoscale Y - Chrom"], "AUTOSCALEY" );          
                AssignBitmap( usefulAssemblies, usefulResourceManagers, m_mainWindow.tbMgrChromatogramWindow.Tools["Linked Y-axis Mode - Chrom"], "LinkedYAxis" );          
                AssignBitmap( usefulAssemblies, usefulResourceManagers, m_mainWindow.tbMgrChromatogramWindow.Tools["Unzoom - Chrom"], "ZoomOut" );          
                AssignBitmap( usefulAssemblies, usefulResourceManagers, m_mainWindow.tbMgrChromatogramWindow.Tools["Overlaid mode – Chrom"], "OverlaidMode" );          
                AssignBitmap( usefulAssemblies, usefulResourceManagers, m_mainWindow.tbMgrChromatogramWindow.Tools["List mode - Chrom"], "ListMode" );          
                AssignBitmap( usefulAssemblies, usefulResourceManagers, m_mainWindow.tbMgrChromatogramWindow.Tools["Mirror mode – Chrom"], "MirrorMode" );          
                AssignBitmap( usefulAssemblies, usefulResourceManagers, m_mainWindow.tbMgrChromatogramWindow.Tools["Mirror mode – Chrom"], "MirrorMode" );          
                AssignBitmap( usefulAssemblies, usefulResourceManagers, m_mainWindow.tbMgrChromatogramWindow.Tools["Print Visible Plots - Chrom"], "PRINT" ); 
                AssignBitmap( usefulAssemblies, usefulResourceManagers, m_mainWindow.tbMgrChromatogramWindow.Tools["Range Select Mouse Tool - Chrom"], "RangeSelect" );          
                AssignBitmap( usefulAssemblies, usefulResourceManagers, m_mainWindow.tbMgrChromatogramWindow.Tools["Annotation Mouse Tool - Chrom"], "AnnotationChrom" );          
                AssignBitmap( usefulAssemblies, usefulResourceManagers, m_mainWindow.tbMgrChromatogramWindow.Tools["Select All Annotations - Chrom"], "AnnotationChrom_SelectAll" );          
                AssignBitmap( usefulAssemblies, usefulResourceManagers, m_mainWindow.tbMgrChromatogramWindow.Tools["Delete Selected Annotations - Chrom"], "AnnotationChrom_Delete" );          
                AssignBitmap( usefulAssemblies, usefulResourceManagers, m_mainWindow.tbMgrChromatogramWindow.Tools["Annotation Properties - Chrom"], "Annotation_Properties" );          
                AssignBitmap( usefulAssemblies, usefulResourceManagers, m_mainWindow.tbMgrChromatogramWindow.Tools["Delete All Annotations - Chrom"], "DELETE" );          

                #endregion

                #region spectrum window

                // The spectrum toolbar adds delta mass caliper tools that the chromatogram toolbar
                // lacks. "DELETE" backs both Delete All Annotations and Delete All Calipers.
                AssignBitmap( usefulAssemblies, usefulResourceManagers, m_mainWindow.tbMgrSpectrumWindow.Tools["Unzoom - Spectra"], "ZoomOut" );
                AssignBitmap( usefulAssemblies, usefulResourceManagers, m_mainWindow.tbMgrSpectrumWindow.Tools["Autoscale X - Spectra"], "AUTOSCALEX" );
                AssignBitmap( usefulAssemblies, usefulResourceManagers, m_mainWindow.tbMgrSpectrumWindow.Tools["Autoscale X and Y - Spectra"], "AUTOSCALEXY" );
                AssignBitmap( usefulAssemblies, usefulResourceManagers, m_mainWindow.tbMgrSpectrumWindow.Tools["Autoscale Y - Spectra"], "AUTOSCALEY" );
                AssignBitmap( usefulAssemblies, usefulResourceManagers, m_mainWindow.tbMgrSpectrumWindow.Tools["Autoscale Box Zoom - Spectra"], "AUTOSCALE_BoxZoom" );
                AssignBitmap( usefulAssemblies, usefulResourceManagers, m_mainWindow.tbMgrSpectrumWindow.Tools["Linked Y-axis Mode - Spectra"], "LinkedYAxis" );
                AssignBitmap( usefulAssemblies, usefulResourceManagers, m_mainWindow.tbMgrSpectrumWindow.Tools["Overlaid mode - Spectra"], "OverlaidMode" );
                AssignBitmap( usefulAssemblies, usefulResourceManagers, m_mainWindow.tbMgrSpectrumWindow.Tools["List mode - Spectra"], "ListMode" );
                AssignBitmap(usefulAssemblies, usefulResourceManagers, m_mainWindow.tbMgrSpectrumWindow.Tools["Print Visible Plots - Spectra"], "PRINT");
                AssignBitmap( usefulAssemblies, usefulResourceManagers, m_mainWindow.tbMgrSpectrumWindow.Tools["Range Select Mouse Tool - Spectra"], "RangeSelect" );
                AssignBitmap( usefulAssemblies, usefulResourceManagers, m_mainWindow.tbMgrSpectrumWindow.Tools["Annotation Mouse Tool - Spectra"], "AnnotationSpectrum" );
                AssignBitmap( usefulAssemblies, usefulResourceManagers, m_mainWindow.tbMgrSpectrumWindow.Tools["Delta Mass Caliper Mouse Tool - Spectra"], "DeltaMassCaliper" );
                AssignBitmap( usefulAssemblies, usefulResourceManagers, m_mainWindow.tbMgrSpectrumWindow.Tools["Select All Annotations - Spectra"], "AnnotationSpectrum_SelectAll" );
                AssignBitmap( usefulAssemblies, usefulResourceManagers, m_mainWindow.tbMgrSpectrumWindow.Tools["Delete Selected Annotations - Spectra"], "AnnotationSpectrum_Delete" );
                AssignBitmap( usefulAssemblies, usefulResourceManagers, m_mainWindow.tbMgrSpectrumWindow.Tools["Delete All Annotations - Spectra"], "DELETE");
                AssignBitmap( usefulAssemblies, usefulResourceManagers, m_mainWindow.tbMgrSpectrumWindow.Tools["Annotation Properties - Spectra"], "Annotation_Properties" );
                AssignBitmap( usefulAssemblies, usefulResourceManagers, m_mainWindow.tbMgrSpectrumWindow.Tools["Select All Calipers - Spectra"], "DeltaMassCaliper_SelectAll" );
                AssignBitmap( usefulAssemblies, usefulResourceManagers, m_mainWindow.tbMgrSpectrumWindow.Tools["Delete Selected Calipers - Spectra"], "DeltaMassCaliper_Delete" );
                AssignBitmap( usefulAssemblies, usefulResourceManagers, m_mainWindow.tbMgrSpectrumWindow.Tools["Delete All Calipers - Spectra"], "DELETE" );
                AssignBitmap( usefulAssemblies, usefulResourceManagers, m_mainWindow.tbMgrSpectrumWindow.Tools["Caliper Properties - Spectra"], "DeltaMassCaliper_Properties" );

                #endregion

                #region msms spectrum window

                // These keys mirror the spectrum window with the MsMsSpectra suffix.
                AssignBitmap( usefulAssemblies, usefulResourceManagers, m_mainWindow.tbMgrMsMsSpectrumWindow.Tools["Unzoom - MsMsSpectra"], "ZoomOut" );          
                AssignBitmap( usefulAssemblies, usefulResourceManagers, m_mainWindow.tbMgrMsMsSpectrumWindow.Tools["Autoscale X - MsMsSpectra"], "AUTOSCALEX" );          
                AssignBitmap( usefulAssemblies, usefulResourceManagers, m_mainWindow.tbMgrMsMsSpectrumWindow.Tools["Autoscale X and Y - MsMsSpectra"], "AUTOSCALEXY" );          
                AssignBitmap( usefulAssemblies, usefulResourceManagers, m_mainWindow.tbMgrMsMsSpectrumWindow.Tools["Autoscale Y - MsMsSpectra"], "AUTOSCALEY" );          
                AssignBitmap( usefulAssemblies, usefulResourceManagers, m_mainWindow.tbMgrMsMsSpectrumWindow.Tools["Autoscale Box Zoom - MsMsSpectra"], "AUTOSCALE_BoxZoom" );          
                AssignBitmap( usefulAssemblies, usefulResourceManagers, m_mainWindow.tbMgrMsMsSpectrumWindow.Tools["Linked Y-axis Mode - MsMsSpectra"], "LinkedYAxis" );          
                AssignBitmap( usefulAssemblies, usefulResourceManagers, m_mainWindow.tbMgrMsMsSpectrumWindow.Tools["Overlaid mode - MsMsSpectra"], "OverlaidMode" );          
                AssignBitmap( usefulAssemblies, usefulResourceManagers, m_mainWindow.tbMgrMsMsSpectrumWindow.Tools["List mode - MsMsSpectra"], "ListMode" );          
                AssignBitmap(usefulAssemblies, usefulResourceManagers, m_mainWindow.tbMgrMsMsSpectrumWindow.Tools["Print Visible Plots - MsMsSpectra"], "PRINT");       
                AssignBitmap( usefulAssemblies, usefulResourceManagers, m_mainWindow.tbMgrMsMsSpectrumWindow.Tools["Range Select Mouse Tool - MsMsSpectra"], "RangeSelect" );          
                AssignBitmap( usefulAssemblies, usefulResourceManagers, m_mainWindow.tbMgrMsMsSpectrumWindow.Tools["Annotation Mouse Tool - MsMsSpectra"], "AnnotationSpectrum" );          
                AssignBitmap( usefulAssemblies, usefulResourceManagers, m_mainWindow.tbMgrMsMsSpectrumWindow.Tools["Delta Mass Caliper Mouse Tool - MsMsSpectra"], "DeltaMassCaliper" );          
                AssignBitmap( usefulAssemblies, usefulResourceManagers, m_mainWindow.tbMgrMsMsSpectrumWindow.Tools["Select All Annotations - MsMsSpectra"], "AnnotationSpectrum_SelectAll" );          
                AssignBitmap( usefulAssemblies, usefulResourceManagers, m_mainWindow.tbMgrMsMsSpectrumWindow.Tools["Delete Selected Annotations - MsMsSpectra"], "AnnotationSpectrum_Delete" );          
                AssignBitmap(usefulAssemblies, usefulResourceManagers, m_mainWindow.tbMgrMsMsSpectrumWindow.Tools["Delete All Annotations - MsMsSpectra"], "DELETE");       
                AssignBitmap( usefulAssemblies, usefulResourceManagers, m_mainWindow.tbMgrMsMsSpectrumWindow.Tools["Annotation Properties - MsMsSpectra"], "Annotation_Properties" );          
                AssignBitmap( usefulAssemblies, usefulResourceManagers, m_mainWindow.tbMgrMsMsSpectrumWindow.Tools["Select All Calipers - MsMsSpectra"], "DeltaMassCaliper_SelectAll" );          
                AssignBitmap( usefulAssemblies, usefulResourceManagers, m_mainWindow.tbMgrMsMsSpectrumWindow.Tools["Delete Selected Calipers - MsMsSpectra"], "DeltaMassCaliper_Delete" );          
                AssignBitmap(usefulAssemblies, usefulResourceManagers, m_mainWindow.tbMgrMsMsSpectrumWindow.Tools["Delete All Calipers - MsMsSpectra"], "DELETE");      
                AssignBitmap( usefulAssemblies, usefulResourceManagers, m_mainWindow.tbMgrMsMsSpectrumWindow.Tools["Caliper Properties - MsMsSpectra"], "DeltaMassCaliper_Properties" );          

                #endregion

                #region compound list window

                // The compound toolbar's print tool uses "PRINT", the same resource as the Print
                // Visible Plots tools on the plot toolbars.
                AssignBitmap(usefulAssemblies, usefulResourceManagers, m_mainWindow.tbMgrCompoundWindow.Tools["Print - Table"], "PRINT");
                AssignBitmap(usefulAssemblies, usefulResourceManagers, m_mainWindow.tbMgrCompoundWindow.Tools["Auto Show Columns - Compound"], "AutoShowColumns" );          
                AssignBitmap(usefulAssemblies, usefulResourceManagers, m_mainWindow.tbMgrCompoundWindow.Tools["Hide Empty Columns - Compound"], "HideEmptyColumns" );          
                AssignBitmap(usefulAssemblies, usefulResourceManagers, m_mainWindow.tbMgrCompoundWindow.Tools["Hide Matched Compounds - Compound"], "MatchedCompounds" );          
                AssignBitmap( usefulAssemblies, usefulResourceManagers, m_mainWindow.tbMgrCompoundWindow.Tools["Hide Unmatched Compounds - Compound"], "UnmatchedCompounds" );          

                #endregion
            } // try grab all bitmaps as best we can
            catch 
            {
            }
        }
        /// <summary>
        /// Resolves resourceName to an image object and sets it as the small image on the tool's
        /// SharedProps, so it applies to every instance of that tool. The nested catch blocks
        /// rethrow unchanged, so any lookup or assignment failure reaches the caller.
        /// </summary>
        private void AssignBitmap( List<Assembly> usefulAssemblies, List<ResourceManager> usefulResourceManagers, ToolBase toolBase, string resourceName ) 
        {
            object image = null;
            try
            {
                try
                {
                    image = QualUtilities.DetectAndConvertToResourceObject( resourceName, usefulAssemblies, usefulResourceManagers );
                }
                catch ( Exception  ) { throw; }

                toolBase.SharedProps.AppearancesSmall.Appearance.Image = image;
            }
            catch ( Exception  ) { throw; }
        }
        /// <summary>
        /// The dock-pane variant looks up the image with only the assembly list. A new Appearance
        /// holding the image then replaces the pane's Settings.Appearance as a whole instead of
        /// editing the existing one. Failures reach the caller as in the tool overload.
        /// </summary>
        private void AssignBitmap( List<Assembly> usefulAssemblies, DockableControlPane pane, string resourceName )
        {
            object image = null;
            try
            {
                try
                {
                    image = QualUtilities.DetectAndConvertToResourceObject( resourceName, usefulAssemblies );
                }
                catch ( Exception  ) { throw; }

                Infragistics.Win.Appearance appearance = new Infragistics.Win.Appearance();
                appearance.Image = image;
                pane.Settings.Appearance = appearance;
            }
            catch ( Exception  ) { throw; }
        }
		private void EditMenuItem_Popup(PopupMenuTool popup)
		{
		}

		/// <summary>
		/// Keeps the toolbar check marks in line with a plot's current mouse mode. Wrappers are
		/// tested in the order chromatogram, spectrum, MS/MS spectrum. The first whose
		/// MatchSenderObject accepts the sender gets the mode, and a sender none of them matches is
		/// ignored.
		/// </summary>
		internal void UIComponent_MouseModeEvent(object sender, UIGraphicsMouseModeEventArgs e)
		{
			try
			{
				Trace.WriteLineIf(traceSwitch.TraceInfo, Tm.Start);

				if (m_mainWindow.ChromatogramWrapper.MatchSenderObject(sender))
				{
					SetCheckOn_ChromMouseTool(e.MouseMode);
				}
				else if (m_mainWindow.SpectrumWrapper.MatchSenderObject(sender))
				{
					SetCheckOn_SpectraMouseTool(e.MouseMode);
				}
				else if (m_mainWindow.MSMSSpectrumWrapper.MatchSenderObject(sender))
				{
					SetCheckOn_MsMsSpectraMouseTool(e.MouseMode);
				}
			}

			catch (Exception ex)
			{
				// Errors are traced and shown to the user rather than rethrown, so a failure here
				// does not travel back to the plot that raised the event. The finally block writes
				// the finish trace on both paths.
				Trace.WriteLineIf(traceSwitch.TraceError, Tm.Caught, ex.Message);
				DisplayUserMessage.Show( ex );
			}
			finally
			{
				Trace.WriteLineIf(traceSwitch.TraceInfo, Tm.Finish);
			}
		}

		/// <summary>
		/// Returns without doing anything when either argument is null. The annotation built from
		/// the cache goes to the dialog together with a clone of it. On OK the dialog's current
		/// annotation is added to a copy of the plot's list and sent as CmdAddAnnotation; on Cancel
		/// the plot's pending addition is cancelled.
		/// </summary>
		private void AddAnnotation(AnnotationCategory category, IUIPlotAnnotations iuiplotAnnotations, IDataItem dataItem)
		{
			if (iuiplotAnnotations == null)
				return;

			if (dataItem == null)
				return;

			// create a default annotation based on cached annotation
			IAnnotation annoT = null;
			IAnnotation tempAnno = null;
			// Seeds the new annotation from the cached annotation of the same kind when one
			// exists, so settings carry over from the last accepted annotation; with no cache,
			// CreateAndInit gets null. Only the Text and Image categories set annoT and tempAnno.
			if (category == AnnotationCategory.Text)
			{
				if (iuiplotAnnotations.CachedTextAnnotation == null) 
				{
					annoT = iuiplotAnnotations.CreateAndInit(category, null);
					tempAnno = annoT.Clone() as IAnnotation;
				} 
				else 			
				{
					annoT = iuiplotAnnotations.CreateAndInit(category, iuiplotAnnotations.CachedTextAnnotation);
					tempAnno = annoT.Clone() as IAnnotation;
				}
			}
			else if (category == AnnotationCategory.Image)
			{
				if (iuiplotAnnotations.CachedImageAnnotation == null) 
				{
					annoT = iuiplotAnnotations.CreateAndInit(category, null);
					tempAnno = annoT.Clone() as IAnnotation;
				} 
				else 			
				{
					annoT = iuiplotAnnotations.CreateAndInit(category, iuiplotAnnotations.CachedImageAnnotation);
					tempAnno = annoT.Clone() as IAnnotation;
				}
			}

			// The dialog's settings editor item comes from the first app settings node whose key
			// matches the category.
			IDataItem item = null;
			if (category == AnnotationCategory.Image)
				item = m_PLState.GetFirstAppSettingsNodeFrom_SettingsEditorKey(Qualitative.PLState.KeyImageAnnotationSettings);
			else if (category == AnnotationCategory.Text)
				item = m_PLState.GetFirstAppSettingsNodeFrom_SettingsEditorKey(Qualitative.PLState.KeyTextAnnotationSettings);

			ISettingsEditorItem settingsEditorItem = item.DataObj as ISettingsEditorItem;
			// The dialog also receives the X-axis unit of the data item's IFXData, plus the image
			// type and folder remembered from the previous dialog.
			DataUnit dataUnit = (dataItem.DataObj as IFXData).DataUnits.XUnit;
			GenericHostDialog ghb = new GenericHostDialog(settingsEditorItem, m_helpProvider.HelpNamespace, tempAnno, annoT, dataUnit, m_PLState.PSetPresentationLayer.LastOpenedImageType, m_PLState.PSetPresentationLayer.LastUsedImageAnnotationFolder);
			ghb.ShowButtons = DialogButtons.OK | DialogButtons.Cancel;
			ghb.ShowInTaskbar = false;

			if (ghb.ShowDialog() == DialogResult.OK) 
			{
				IAnnotation annotation = ghb.CurrentAnnotation as IAnnotation;
				// Stores the dialog's last image type and folder back into the presentation layer
				// settings, so the next annotation dialog starts from them.
				m_PLState.PSetPresentationLayer.LastOpenedImageType = ghb.LastOpenedImageType;
				m_PLState.PSetPresentationLayer.LastUsedImageAnnotationFolder = ghb.LastUsedImageAnnotationFolder;

				// Must create a persisted entity in order to both save a newly created annotation,
				// including unchanged settings, and assign an itemID that can be used in the cmd
 
				IPlotPreferences pp = dataItem.DisplayPreferences as IPlotPreferences;


				// Copies the plot's existing annotations into a new list and leaves
				// pp.AnnotationList itself unchanged. The command carries the whole list: existing
				// annotations plus the new one. With no existing list, the command holds just the
				// new annotation.
				IAnnotationList prevAnnoCollection = new AnnotationList();
				if (pp.AnnotationList != null)
				{
					// Changes must occur on separate list object so that they can be sent to app layer for processing
					prevAnnoCollection = new AnnotationList(pp.AnnotationList as AnnotationList);
				}
				// A ghost flag on the accepted annotation is cleared before it joins the list.
				if (annotation is GenericAnnotation && (annotation as GenericAnnotation).IsGhostAnnotation)
				{
					(annotation as GenericAnnotation).IsGhostAnnotation = false;
				}

				prevAnnoCollection.Annotations.Add(annotation);

				// Caching the accepted annotation by its type makes it the seed for the next
				// AddAnnotation call of that kind, through the cache checks above.
				if (annotation is TextAnnotation)
					iuiplotAnnotations.CachedTextAnnotation = annotation;
				else if (annotation is ImageAnnotation)
					iuiplotAnnotations.CachedImageAnnotation = annotation;

				CmdAddAnnotation cmd = new CmdAddAnnotation(m_appLogic, dataItem.ItemID, prevAnnoCollection);
				SendSynchronouslyToAppLayer(cmd, false);
			} 
			else
			{
				// On Cancel nothing is sent, and the plot is told to drop the annotation it was
				// adding.
				iuiplotAnnotations.CancelAddAnnotation();
			}
		}

		/// <summary>
		/// Takes the plot's updated annotation list, copies it into a new AnnotationList, and sends
		/// it as CmdChangeAnnotation for the data item's ID. No dialog is shown, and a null
		/// iuiplotAnnotations returns without sending.
		/// </summary>
		private void UpdateAnnotation(IUIPlotAnnotations iuiplotAnnotations, IDataItem plotDataItem)
		{
			if (iuiplotAnnotations == null)
				return;

			IAnnotationList updatedAnnoCollection = new AnnotationList(iuiplotAnnotations.GetUpdatedAnnotationList() as AnnotationList);
			CmdChangeAnnotation cmd = new CmdChangeAnnotation(m_appLogic, plotDataItem.ItemID, updatedAnnoCollection);
			SendSynchronouslyToAppLayer( cmd, false );
		}
	}
}
