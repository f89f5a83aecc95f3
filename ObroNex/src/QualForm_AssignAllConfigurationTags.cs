/*
 * Prepares the main window's toolbars and menu tools so they can be enabled by feature. A first
 * pass walks each toolbar manager in m_toolbars and gives every toolbar and tool that has no tag a
 * new UIMenuTag. All later steps read those tags back through IUIMenuTag, so that pass has to come
 * first. The method then looks up toolbars and tools by key in the named managers and stores on
 * each tag either a QualAppUIComponents value or a FeatureConfigKeyString expression. Groups of
 * tools are also handed to m_PLState.EnableGenericMenuItem after their keys are set. Every try
 * block rethrows, so the first failing lookup or cast ends the whole method.
 */
namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
   using System;
   using System.Diagnostics;
   using System.Drawing;
   using System.Text;
   using System.Windows.Forms;
   using ServiceProcess;
   using System.Reflection;
   using System.Resources;
   using System.Threading;
   using System.Collections.Generic;
   using System.ComponentModel;
   using System.Data;
   using System.Deployment.Application;

   using Microsoft.Win32;

   using Infragistics.Shared;
   using Infragistics.Win.UltraWinDock;
   using Infragistics.Win.UltraWinToolbars;
   using Infragistics.Win.UltraWinStatusBar;
   using Infragistics.Win;

   using Agilent.MassSpectrometry.DataAnalysis;
   using Agilent.MassSpectrometry.UI;
   using Agilent.OpenLab.Framework.UI;
   using Agilent.OpenLab.Framework.Common;
   using Agilent.OpenLab.Framework.Curve;
   using Agilent.MassSpectrometry.GUI.Display;
   using Agilent.MassSpectrometry.QualLib;
   using Agilent.MassSpectrometry.Reporting;
   using Agilent.MassSpectrometry.GUI.Plotting;
   using Agilent.MassSpectrometry.MsDataAccess;
   using Agilent.MassSpectrometry.DataAccess;
   using Agilent.MassSpectrometry.DataAccess.Utilities;

   using QualLib = Agilent.MassSpectrometry.QualLib;
   using Agilent.MassSpectrometry.PeerSpectralChecking;
   using Agilent.MassSpectrometry.DataAnalysis.Workflow;

   using Agilent.MassSpectrometry.DataAnalysis.Qualitative.Tools;
   using Agilent.MassSpectrometry.DataAnalysis.Qualitative.Results;
   using Agilent.MassSpectrometry.Framework.AppLogic;
   using Agilent.MassSpectrometry.Framework.AppLogic.Workflow;
   using Agilent.MassSpectrometry.QualAppLogic;
   using Agilent.MassSpectrometry.QualAppLogic.Display;
   using Agilent.MassSpectrometry.DataAnalysis.Qualitative.QualUI;
   using Agilent.MassSpectrometry.DataAnalysis.Qualitative.UIPlugIns;
   using Agilent.MassSpectrometry.Reporting.UI;
   using Agilent.MassSpectrometry.TraceListener;
   using Agilent.MassSpectrometry.DataAnalysis.Peaklists;
   using Agilent.MassSpectrometry.QualWizardEngine;
   using Agilent.MassSpectrometry.DataAnalysis.Qualitative.Plotter;
   using Agilent.MassSpectrometry.DataAnalysis.Qualitative.Definitions.PLToolManagers;

   using CfgUtils = Agilent.OpenLab.Framework.Common.Config.Utilities;

   using BioConfirmSeqMatch = Agilent.MassSpectrometry.BioAppLogic.BioConfirmUI;

   using SecurityZone = System.Security.Policy.Zone;
   using Agilent.MassSpectrometry.DataAnalysis.Qualitative.UIPlugIns.PeakListLib;

   /// <summary>
   /// Top-level window for this application.
   /// </summary>
   internal partial class QualForm : Form
   {
      /// <summary>
      /// Takes no parameters and returns nothing; all of its work is done on the Tag objects of
      /// toolbars and tools. Assignments run in source order, so when the same tool key is assigned
      /// twice the later value is the one that remains. For example, 'Copy to User Spectra' is set
      /// to '!Lite &amp; AnyMs' in one block and to 'AnyMs' in a later one.
      /// </summary>
      private void AssignAllConfigurationTags()
      {
         // First pass: create the tags. Only null tags are replaced, so a second call to this
         // method tags nothing new, because every tag created here is a non-null object.
         try
         {
            // numItems and allItems record what this pass tagged. For example, tagging a toolbar
            // keyed 'viewToolbar' and then a tool whose Caption is 'Export' leaves numItems at 2
            // and allItems as 'viewToolbar Export ', with each name followed by one space.
            int numItems = 0;
            StringBuilder allItems = new StringBuilder();
            // For the later lookups to find tags, the toolbars and tools they name must either be
            // reached through the managers in m_toolbars or already carry a tag.
            foreach (UltraToolbarsManager tbMgr in this.m_toolbars)
            {
               // A toolbar's tag is built from its Key, which is the same string the later
               // Toolbars[...] lookups use.
               foreach (UltraToolbar collapseToolbar in tbMgr.Toolbars)
               {
                  // A non-null Tag is left as it is, even if it is not an IUIMenuTag; for such an
                  // item, a later 'as IUIMenuTag' cast yields null.
                  if (collapseToolbar.Tag == null)
                  {
                     collapseToolbar.Tag = new UIMenuTag(collapseToolbar.Key);
                     numItems++;
                     allItems.Append(collapseToolbar.Key);
                     allItems.Append(" ");
                  }
               }

               // Tools are visited through tbMgr.Tools and tagged through SharedProps, which is
               // the same path the later Tools[...].SharedProps.Tag lookups read.
               foreach (ToolBase tb in tbMgr.Tools)
               {
                  if (tb.SharedProps.Tag == null)
                  {
                     // The tag is built from CaptionResolved, whereas the text appended to
                     // allItems below is taken from SharedProps.Caption.
                     tb.SharedProps.Tag = new UIMenuTag(tb.CaptionResolved);
                     numItems++;
                     allItems.Append(tb.SharedProps.Caption);
                     allItems.Append(" ");
                  }
               }
            }
         }
         catch (Exception E)
         {
            // throw; rethrows the caught exception with its original stack trace, so a failure in
            // the tagging pass ends the method before any later block runs. Every catch below
            // follows the same pattern.
            throw;
         }

         // Second pass: toolbars, not tools, in the per-view managers receive a
         // QualAppUIComponents value instead of a feature key. Each manager's main toolbar and its
         // annotation or caliper toolbars get the same component: Spectrum for spectra, Chrom for
         // chromatogram, DataView for view, UV for uv, Decon for decon and DiffSpectra for
         // difference. If a tag is not an IUIMenuTag, the cast yields null and the member access
         // throws NullReferenceException.
         try //Configuration tags (set Qual app-dependent toolbar tags)
         {
            (spectraToolbarMgr.Toolbars["spectraToolbar"].Tag as IUIMenuTag).QualAppUIComponents = QualAppUIComponents.Spectrum;
            (spectraToolbarMgr.Toolbars["AnnotationToolbar - Spectra"].Tag as IUIMenuTag).QualAppUIComponents = QualAppUIComponents.Spectrum;
            (spectraToolbarMgr.Toolbars["CaliperToolbar - Spectra"].Tag as IUIMenuTag).QualAppUIComponents = QualAppUIComponents.Spectrum;

            (chromToolbarMgr.Toolbars["chromToolbar"].Tag as IUIMenuTag).QualAppUIComponents = QualAppUIComponents.Chrom;
            (chromToolbarMgr.Toolbars["AnnotationToolbar - Chrom"].Tag as IUIMenuTag).QualAppUIComponents = QualAppUIComponents.Chrom;

            (viewToolbarMgr.Toolbars["viewToolbar"].Tag as IUIMenuTag).QualAppUIComponents = QualAppUIComponents.DataView;

            (uvToolbarMgr.Toolbars["uvToolbar"].Tag as IUIMenuTag).QualAppUIComponents = QualAppUIComponents.UV;
            (uvToolbarMgr.Toolbars["AnnotationToolbar - UV"].Tag as IUIMenuTag).QualAppUIComponents = QualAppUIComponents.UV;

            (deconToolbarMgr.Toolbars["deconToolbar"].Tag as IUIMenuTag).QualAppUIComponents = QualAppUIComponents.Decon;
            (deconToolbarMgr.Toolbars["AnnotationToolbar - Decon"].Tag as IUIMenuTag).QualAppUIComponents = QualAppUIComponents.Decon;
            (deconToolbarMgr.Toolbars["CaliperToolbar - Decon"].Tag as IUIMenuTag).QualAppUIComponents = QualAppUIComponents.Decon;

            (differenceToolbarMgr.Toolbars["differenceToolbar"].Tag as IUIMenuTag).QualAppUIComponents = QualAppUIComponents.DiffSpectra;
            (differenceToolbarMgr.Toolbars["AnnotationToolbar - Difference"].Tag as IUIMenuTag).QualAppUIComponents = QualAppUIComponents.DiffSpectra;
            (differenceToolbarMgr.Toolbars["CaliperToolbar - Difference"].Tag as IUIMenuTag).QualAppUIComponents = QualAppUIComponents.DiffSpectra;
         }
         catch (Exception E)
         {
            throw;
         }

         // From here on, tools of ultraToolbarsManager1 get FeatureConfigKeyString values, stored
         // on the tag exactly as written. This group covers reload and print commands. The
         // compound-report entry and the two acquisition-parameters entries add 'AnyMs' to
         // '!Lite'.
         try //Configuration tags (Ultratoolbar -- 1)
         {
            (ultraToolbarsManager1.Tools["Reload Analysis"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite";
            (ultraToolbarsManager1.Tools["Print Analysis Report"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite";
            (ultraToolbarsManager1.Tools["Print Compound Report"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite & AnyMs";
            (ultraToolbarsManager1.Tools["Print Analysis Method"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite";
            (ultraToolbarsManager1.Tools["Print Analysis Method Method"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite";
            (ultraToolbarsManager1.Tools["Print Acquisition Parameters Method"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite & AnyMs";
            (ultraToolbarsManager1.Tools["Print Acquisition Parameters"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite & AnyMs";
         }
         catch (Exception E)
         {
            throw;
         }

         // Of the two entries here, Import Compound carries the longer key, adding
         // 'AdvancedFeatures' to '!Lite & AnyMs'.
         try // Configuration tags (Ultratoolbar -- 2)
         {
            (ultraToolbarsManager1.Tools["Export"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite & AnyMs";
            (ultraToolbarsManager1.Tools["Import Compound"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite & AnyMs & AdvancedFeatures";
         }
         catch (Exception E)
         {
            throw;
         }

         // Color, copy and highlight-visibility commands. 'Copy to User Spectra' and 'Copy to
         // Background Spectrum' are assigned again in a later block. That block runs after this
         // one, so its values are the ones left on the tags.
         try
         {
            (ultraToolbarsManager1.Tools["Assign Random Colors"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite";
            (ultraToolbarsManager1.Tools["Auto-Color Mode"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite";
            (ultraToolbarsManager1.Tools["Copy Compound Chromatogram to Results"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite &\tAnySep & AnySpec";
            (ultraToolbarsManager1.Tools["Copy to User Spectra"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite & AnyMs";
            (ultraToolbarsManager1.Tools["Copy to Background Spectrum"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "AnyMs";
            (ultraToolbarsManager1.Tools["Show Only Highlighted"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite";
            (ultraToolbarsManager1.Tools["Hide All Except Highlighted"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite";
         }
         catch (Exception E)
         {
            throw;
         }

         // The workflow popup and the three layout commands all share the key '!Lite'.
         try
         {
            (ultraToolbarsManager1.Tools["WorkflowPopupMenu"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite";
            (ultraToolbarsManager1.Tools["Lock Layout"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite";
            (ultraToolbarsManager1.Tools["Load Layout"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite";
            (ultraToolbarsManager1.Tools["Save Layout"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite";
         }
         catch (Exception E)
         {
            throw;
         }

         // Generic PL state machine semi-automatic item enabling
         List<ToolBase> tools = new List<ToolBase>();

         // The tools list collects the tools of blocks a to d so that one loop in block d can pass
         // them all to m_PLState.EnableGenericMenuItem; if any of these blocks throws, that loop
         // is never reached. Each entry is added first and then addressed as tools[tools.Count -
         // 1], the item just added. After the first Add, Count is 1 and the index is 0. After this
         // block the list holds five tools.
         try // a. WorfkflowPopupMenu and data-window submenus
         {
            tools.Add(ultraToolbarsManager1.Tools["SequenceMenuItem_Popup"]);
            (tools[tools.Count - 1].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite & BioConfirmEnabled & AnyMS & LcSep";
            tools.Add(ultraToolbarsManager1.Tools["Spectra"]);
            (tools[tools.Count - 1].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "AnyMS";
            tools.Add(ultraToolbarsManager1.Tools["Compounds"]);
            (tools[tools.Count - 1].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "AnyMS";
            tools.Add(ultraToolbarsManager1.Tools["Compound Identification"]);
            (tools[tools.Count - 1].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "AnyMS";
            tools.Add(ultraToolbarsManager1.Tools["Method Explorer State"]);
            (tools[tools.Count - 1].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite";
         }
         catch (Exception E)
         {
            throw;
         }

         // Data view state items join the same list, bringing it to 11 tools (5 + 6). 'UV Results
         // State' is the only one keyed by 'UvData' alone.
         try // b. Data View Menu
         {
            tools.Add(ultraToolbarsManager1.Tools["Spectrum View State"]);
            (tools[tools.Count - 1].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "AnyMs";
            tools.Add(ultraToolbarsManager1.Tools["Spectrum Results State"]);
            (tools[tools.Count - 1].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "AnyMs";
            tools.Add(ultraToolbarsManager1.Tools["Difference Results State"]);
            (tools[tools.Count - 1].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite";
            tools.Add(ultraToolbarsManager1.Tools["Deconvolution Results State"]);
            (tools[tools.Count - 1].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite & AnyMS & LcSep";
            tools.Add(ultraToolbarsManager1.Tools["UV Results State"]);
            (tools[tools.Count - 1].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "UvData";
            tools.Add(ultraToolbarsManager1.Tools["Compound List State"]);
            (tools[tools.Count - 1].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite & AnyMs";
         }
         catch (Exception E)
         {
            throw;
         }

         // Peak list and panel state items; after this block the list holds 20 tools (5 + 6 + 9).
         // 'MSMS Details State' carries the longest key here, requiring MSLevel2, AccurateMass and
         // LcSep besides '!Lite'.
         try // c. Peak List menu item state
         {
            tools.Add(ultraToolbarsManager1.Tools["Integration Peak List State"]);
            (tools[tools.Count - 1].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "AnySep";
            tools.Add(ultraToolbarsManager1.Tools["Spectrum Peak List One State"]);
            (tools[tools.Count - 1].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "AnyMs";
            tools.Add(ultraToolbarsManager1.Tools["Spectrum Peak List Two State"]);
            (tools[tools.Count - 1].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "AnyMs";
            tools.Add(ultraToolbarsManager1.Tools["MS Actuals State"]);
            (tools[tools.Count - 1].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "AnyMs";
            tools.Add(ultraToolbarsManager1.Tools["Spectrum Id State"]);
            (tools[tools.Count - 1].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite";
            tools.Add(ultraToolbarsManager1.Tools["MSMS Details State"]);
            (tools[tools.Count - 1].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite & MSLevel2 & AccurateMass & LcSep";
            tools.Add(ultraToolbarsManager1.Tools["Status Bar State"]);
            (tools[tools.Count - 1].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite";
            tools.Add(ultraToolbarsManager1.Tools["Compound Id State"]);
            (tools[tools.Count - 1].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite & AnyMs";
            tools.Add(ultraToolbarsManager1.Tools["Structure Viewer State"]);
            (tools[tools.Count - 1].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite & AnyMs";
         }
         catch (Exception E)
         {
            throw;
         }

         // The sequence state items bring the list to 23. All three end in 'AnyMS & LcSep' but
         // differ in the condition before it: the editor uses 'OptimizerSupportOrBioConfirm',
         // while the viewer and digest table use 'BioConfirmEnabled'.
         try // d. Sequence menu item state
         {
            tools.Add(ultraToolbarsManager1.Tools["Sequence Editor State"]);
            (tools[tools.Count - 1].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite & OptimizerSupportOrBioConfirm & AnyMS & LcSep";
            tools.Add(ultraToolbarsManager1.Tools["Sequence Viewer State"]);
            (tools[tools.Count - 1].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite & BioConfirmEnabled & AnyMS & LcSep";
            tools.Add(ultraToolbarsManager1.Tools["Digest Table State"]);
            (tools[tools.Count - 1].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite & BioConfirmEnabled & AnyMS & LcSep";

            // Every tool in the list reaches EnableGenericMenuItem with its key already set, since
            // all the assignments in blocks a to d run before this loop.
            foreach (ToolBase tb in tools)
            {
               m_PLState.EnableGenericMenuItem(tb);
            }

            // Empties the list once all 23 tools have been passed on.
            tools.Clear();
         }
         catch (Exception E)
         {
            // if anything goes wrong abort the entire process
            // so we don't enter the event listener with incomplete setup
            throw;
         }

         // Find commands, mostly in triples: a base command, its 'Entire Chromatogram' entry and
         // its 'Range Popup' entry, with one key shared by all three. Find by Formula is the
         // exception. Its base and Range Popup entries use 'LcOrGc', while its Entire Chromatogram
         // and Extract Manual Compound(s) entries use 'LcSep'. Find Manual MSMS also uses
         // 'LcOrGc', whereas Find by Auto MSMS uses 'LcSep'.
         try
         {
            (ultraToolbarsManager1.Tools["Clear Find Results"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite &\tAnyMs";
            (ultraToolbarsManager1.Tools["Extract Missing Data"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite & AnyMs";
            (ultraToolbarsManager1.Tools["Find Manual MSMS"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite & MSLevel2 & AccurateMass & LcOrGc";
            (ultraToolbarsManager1.Tools["Find Manual MSMS Entire Chromatogram"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite & MSLevel2 & AccurateMass & LcOrGc";
            (ultraToolbarsManager1.Tools["Find Manual MSMS Range Popup"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite & MSLevel2 & AccurateMass & LcOrGc";
            (ultraToolbarsManager1.Tools["Find by Auto MSMS"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite & MSLevel2 & AccurateMass & LcSep";
            (ultraToolbarsManager1.Tools["Find by Auto MSMS Entire Chromatogram"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite & MSLevel2 & AccurateMass & LcSep";
            (ultraToolbarsManager1.Tools["Find by Auto MSMS Range Popup"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite & MSLevel2 & AccurateMass & LcSep";
            (ultraToolbarsManager1.Tools["Find Mass Hunter"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite & AccurateMass & AnyNonGcSep";
            (ultraToolbarsManager1.Tools["Find Mass Hunter Entire Chromatogram"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite & AccurateMass & AnyNonGcSep";
            (ultraToolbarsManager1.Tools["Find Mass Hunter Range Popup"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite & AccurateMass & AnyNonGcSep";
            (ultraToolbarsManager1.Tools["Find by Formula"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite & MSLevel1 & LcOrGc";
            (ultraToolbarsManager1.Tools["Find by Formula Entire Chromatogram"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite & MSLevel1 & LcSep";
            (ultraToolbarsManager1.Tools["Find by Formula Extract Manual Compound(s)"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite & MSLevel1 & LcSep";
            (ultraToolbarsManager1.Tools["Find by Formula Range Popup"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite & MSLevel1 & LcOrGc";
            (ultraToolbarsManager1.Tools["Find by Chromatogram Deconvolution"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite & HardIonize & GcSep";
            (ultraToolbarsManager1.Tools["Find by Chromatogram Deconvolution Entire Chromatogram"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite & HardIonize & GcSep";
            (ultraToolbarsManager1.Tools["Find by Chromatogram Deconvolution Range Popup"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite & HardIonize & GcSep";
            (ultraToolbarsManager1.Tools["Find by Maximum Entropy"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite & AnyMs & LcSep & BioConfirmEnabled";
            (ultraToolbarsManager1.Tools["Find by Maximum Entropy Entire Chromatogram"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite & AnyMs & LcSep & BioConfirmEnabled";
            (ultraToolbarsManager1.Tools["Find by Maximum Entropy Range Popup"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite & AnyMs & LcSep & BioConfirmEnabled";
            (ultraToolbarsManager1.Tools["Find by MRM"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite & MsLevel2 & UnitMass";
            (ultraToolbarsManager1.Tools["Find by MRM Entire Chromatogram"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite & MsLevel2 & UnitMass";
            (ultraToolbarsManager1.Tools["Find by MRM Range Popup"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite & MsLevel2 & UnitMass";
            (ultraToolbarsManager1.Tools["Find by Integration"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite & MsLevel1";
            (ultraToolbarsManager1.Tools["Find by Integration Entire Chromatogram"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite & MsLevel1";
            (ultraToolbarsManager1.Tools["Find by Integration Range Popup"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite & MsLevel1";
         }
         catch (Exception E)
         {
            throw;
         }

         // Identification commands and column show/hide toggles on spectrumIdToolbarMgr,
         // compoundIdToolbarMgr and compoundTableToolbarMgr. Each Show entry has a Hide partner
         // with the identical key, and the key depends on the column group. MFG uses '!Lite &
         // AccurateMass & LcOrGc', DB uses '!Lite & AccurateMass & LcSep', Lib uses '!Lite &
         // AnySpec' and Seq uses '!Lite & LcSep & BioConfirmEnabled'. The spectrum id manager has
         // no Seq pair. The same keys appear on the matching Run, Library Search and Match
         // Sequences commands at the top of the block.
         try
         {
            (ultraToolbarsManager1.Tools["Run Compound DB Search"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite & AccurateMass & LcSep";
            (ultraToolbarsManager1.Tools["Run Compound MFG"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite & AccurateMass & LcOrGc";
            (ultraToolbarsManager1.Tools["Library Search Using NIST"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite & AnySpec";
            (ultraToolbarsManager1.Tools["Library Search for Compounds"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite & AnySpec";
            (ultraToolbarsManager1.Tools["Library Search for Spectrum"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite & AnySpec";
            (ultraToolbarsManager1.Tools["Run Spectrum DB Search"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite & AccurateMass & LcSep";
            (ultraToolbarsManager1.Tools["Run Spectrum MFG"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite & AccurateMass & LcOrGc";
            (ultraToolbarsManager1.Tools["Clear Identification Results"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite & AnySpec";
            (ultraToolbarsManager1.Tools["Match Sequences"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite & LcSep & BioConfirmEnabled";
            (ultraToolbarsManager1.Tools["Convert to Centroid and Replace"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite & AnyMs";
            (spectrumIdToolbarMgr.Tools["Show MFG Columns - Spectrum Id"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite & AccurateMass & LcOrGc";
            (spectrumIdToolbarMgr.Tools["Show DB Columns - Spectrum Id"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite & AccurateMass & LcSep";
            (spectrumIdToolbarMgr.Tools["Show Lib Columns - Spectrum Id"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite & AnySpec";
            (spectrumIdToolbarMgr.Tools["Hide MFG Columns - Spectrum Id"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite & AccurateMass & LcOrGc";
            (spectrumIdToolbarMgr.Tools["Hide DB Columns - Spectrum Id"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite & AccurateMass & LcSep";
            (spectrumIdToolbarMgr.Tools["Hide Lib Columns - Spectrum Id"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite & AnySpec";
            (compoundIdToolbarMgr.Tools["Show MFG Columns - Compound Id"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite & AccurateMass & LcOrGc";
            (compoundIdToolbarMgr.Tools["Show DB Columns - Compound Id"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite & AccurateMass & LcSep";
            (compoundIdToolbarMgr.Tools["Show Lib Columns - Compound Id"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite & AnySpec";
            (compoundIdToolbarMgr.Tools["Show Seq Columns - Compound Id"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite & LcSep & BioConfirmEnabled";
            (compoundIdToolbarMgr.Tools["Hide MFG Columns - Compound Id"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite & AccurateMass & LcOrGc";
            (compoundIdToolbarMgr.Tools["Hide DB Columns - Compound Id"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite & AccurateMass & LcSep";
            (compoundIdToolbarMgr.Tools["Hide Lib Columns - Compound Id"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite & AnySpec";
            (compoundIdToolbarMgr.Tools["Hide Seq Columns - Compound Id"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite & LcSep & BioConfirmEnabled";
            (compoundTableToolbarMgr.Tools["Show MFG Columns - Combined Compound"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite & AccurateMass & LcOrGc";
            (compoundTableToolbarMgr.Tools["Show DB Columns - Combined Compound"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite & AccurateMass & LcSep";
            (compoundTableToolbarMgr.Tools["Show Lib Columns - Combined Compound"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite & AnySpec";
            (compoundTableToolbarMgr.Tools["Show Seq Columns - Combined Compound"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite & LcSep & BioConfirmEnabled";
            (compoundTableToolbarMgr.Tools["Hide MFG Columns - Combined Compound"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite & AccurateMass & LcOrGc";
            (compoundTableToolbarMgr.Tools["Hide DB Columns - Combined Compound"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite & AccurateMass & LcSep";
            (compoundTableToolbarMgr.Tools["Hide Lib Columns - Combined Compound"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite & AnySpec";
            (compoundTableToolbarMgr.Tools["Hide Seq Columns - Combined Compound"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite & LcSep & BioConfirmEnabled";
         }
         catch (Exception E)
         {
            throw;
         }

         // Chromatogram processing commands. Most of these keys lack '!Lite'. The smooth,
         // subtract, integrate and signal-to-noise entries use 'AnySep' alone, and the
         // extract-spectra and clear-results entries use 'AnySep & AnySpec'. Only the user-defined
         // extraction and the deconvolute triple include '!Lite'.
         try
         {
            (ultraToolbarsManager1.Tools["Extract User Defined Chroms"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite";
            (ultraToolbarsManager1.Tools["Smooth Chromatogram"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "AnySep";
            (ultraToolbarsManager1.Tools["Subtract Any Chromatogram"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "AnySep";
            (ultraToolbarsManager1.Tools["Integrate Chromatogram"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "AnySep";
            (ultraToolbarsManager1.Tools["Integrate Chromatogram Entire Chromatogram"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "AnySep";
            (ultraToolbarsManager1.Tools["Integrate Chromatogram Range Popup"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "AnySep";
            (ultraToolbarsManager1.Tools["Integrate and Extract Peak Spectra"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "AnySep & AnySpec";
            (ultraToolbarsManager1.Tools["Integrate and Extract Peak Spectra Entire Chromatogram"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "AnySep & AnySpec";
            (ultraToolbarsManager1.Tools["Integrate and Extract Peak Spectra Range Popup"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "AnySep & AnySpec";
            (ultraToolbarsManager1.Tools["Chrom Peak Spectrum Extraction"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "AnySep & AnySpec";
            (ultraToolbarsManager1.Tools["Integrate and Deconvolute Peak Spectra"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite & MSLevel1 & BioConfirmEnabled";
            (ultraToolbarsManager1.Tools["Integrate and Deconvolute Peak Spectra Entire Chromatogram"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite & MSLevel1 & BioConfirmEnabled";
            (ultraToolbarsManager1.Tools["Integrate and Deconvolute Peak Spectra Range Popup"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite & MSLevel1 & BioConfirmEnabled";
            (ultraToolbarsManager1.Tools["Chrom Signal to Noise"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "AnySep";
            (ultraToolbarsManager1.Tools["Chrom Signal to Noise Entire Chromatogram"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "AnySep";
            (ultraToolbarsManager1.Tools["Chrom Signal to Noise Range Popup"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "AnySep";
            (ultraToolbarsManager1.Tools["Clear Chromatogram Results"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "AnySep & AnySpec";
            (ultraToolbarsManager1.Tools["Clear Chromatogram Results Only Chromatograms"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "AnySep & AnySpec";
            (ultraToolbarsManager1.Tools["Clear Chromatogram Results Inclusive Popup"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "AnySep & AnySpec";
         }
         catch (Exception E)
         {
            throw;
         }

         // Export window, chromatogram spectrum extraction and copy-time commands. Extraction from
         // UV peaks combines 'MSLevel1 & UvData', while UV spectrum extraction uses 'UvData'
         // alone, the same key as 'UV Results State' in block b.
         try
         {
            (ultraToolbarsManager1.Tools["Export Window"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite";
            (ultraToolbarsManager1.Tools["Chrom MS Peak Spectrum from UV Peaks Extraction"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "MSLevel1 & UvData";
            (ultraToolbarsManager1.Tools["Chrom Spectrum Extraction"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "AnySep & AnyMs";
            (ultraToolbarsManager1.Tools["Chrom Spectrum Extraction to Background"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "AnySep & AnyMs";
            (ultraToolbarsManager1.Tools["Chrom UV Spectrum Extraction"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "UvData";
            (ultraToolbarsManager1.Tools["Copy Time Range PopupMenu"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite & AnySep";
            (ultraToolbarsManager1.Tools["Copy Time to Noise Region"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite & AnySep";
            (ultraToolbarsManager1.Tools["Copy Time to MFE"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite &\tMSLevel1 & LCSep";
            (ultraToolbarsManager1.Tools["Extract Highlighted Chromatogram PopupMenu"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite";
            (ultraToolbarsManager1.Tools["Extract Highlighted Chromatograms Add to Method"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite";
            (ultraToolbarsManager1.Tools["Extract Highlighted Chromatograms From Files"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite";
         }
         catch (Exception E)
         {
            throw;
         }

         // Spectrum commands. The two copy entries set in an earlier block are reassigned here.
         // 'Copy to Background Spectrum' keeps 'AnyMs', while 'Copy to User Spectra' changes from
         // '!Lite & AnyMs' to 'AnyMs', which is the value its tag holds when the method returns.
         // Moving or removing either assignment changes which key remains.
         try
         {
            (ultraToolbarsManager1.Tools["Close Anchor Spectrum"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "AnyMs";
            (ultraToolbarsManager1.Tools["Anchor Spectrum"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "AnyMs";
            (ultraToolbarsManager1.Tools["Copy to User Spectra"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "AnyMs";
            (ultraToolbarsManager1.Tools["Copy to Background Spectrum"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "AnyMs";
            (ultraToolbarsManager1.Tools["Subtract Any Spectrum"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "AnySpec";
            (ultraToolbarsManager1.Tools["Subtract Any (Deconvoluted) Spectrum"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite & AnyMs & LcSep";
            (ultraToolbarsManager1.Tools["Subtract Background Spectrum"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "MSLevel1";
            (ultraToolbarsManager1.Tools["Add Any Spectrum"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite & AnyMs";
            (ultraToolbarsManager1.Tools["Clear Spectrum Results"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite & AnyMs";
            (ultraToolbarsManager1.Tools["Convert to Centroid"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite & AnyMs";
            (ultraToolbarsManager1.Tools["Create Compound from Spectra"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite & AnyMS & MSLevel1";
         }
         catch (Exception E)
         {
            throw;
         }

         // Spectrum peak, deconvolution, recalibration and copy-mass commands. The two Deconvolute
         // entries differ only in 'BioConfirmEnabled', which ME requires and RI does not. Both
         // recalibrate entries share '!Lite & AccurateMass'.
         try
         {
            (ultraToolbarsManager1.Tools["Find Spectrum Peaks"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite & AnyMs";
            (ultraToolbarsManager1.Tools["Deconvolute ME"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite & MSLevel1 & LcSep & BioConfirmEnabled";
            (ultraToolbarsManager1.Tools["Deconvolute RI"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite & MSLevel1 & LcSep";
            (ultraToolbarsManager1.Tools["Recalibrate"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite & AccurateMass";
            (ultraToolbarsManager1.Tools["Recalibrate Clear"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite & AccurateMass";
            (ultraToolbarsManager1.Tools["Copy Mass Range PopupMenu"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite";
            (ultraToolbarsManager1.Tools["Copy Mass to ExcludeMasses"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite & AnyMs";
            (ultraToolbarsManager1.Tools["Copy Mass to MFE"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite & MSLevel1 & LCSep";
            (ultraToolbarsManager1.Tools["Copy Mass to Deconvolution"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite & BioConfirmEnabled & AnyMS";
         }
         catch (Exception E)
         {
            throw;
         }

         // All three digest and matching-rule commands are keyed '!Lite & LcSep &
         // BioConfirmEnabled'.
         try
         {
            (ultraToolbarsManager1.Tools["Edit Digest Reagents"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite & LcSep & BioConfirmEnabled";
            (ultraToolbarsManager1.Tools["Edit Matching Rules"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite & LcSep & BioConfirmEnabled";
            (ultraToolbarsManager1.Tools["Digest Current Sequence"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite & LcSep & BioConfirmEnabled";
         }
         catch (Exception E)
         {
            throw;
         }

         // Editor and calculator commands. The chemical data dictionary editor reuses the key of
         // 'Sequence Editor State' from block d.
         try
         {
            (ultraToolbarsManager1.Tools["Open Chemical Data Dictionary Editor"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite & OptimizerSupportOrBioConfirm & AnyMS & LcSep";
            (ultraToolbarsManager1.Tools["Open Report Template Editor"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite & AdvancedFeatures";
            (ultraToolbarsManager1.Tools["Calculate Masses"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite";
            (ultraToolbarsManager1.Tools["Calculate Formulas"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite";
         }
         catch (Exception E)
         {
            throw;
         }

         // 'Dump Memory Log' is keyed with the single token 'Debug', and the report designer help
         // shares '!Lite & AdvancedFeatures' with the report template editor above.
         try
         {
            (ultraToolbarsManager1.Tools["Dump Memory Log"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "Debug";
            (ultraToolbarsManager1.Tools["Help Report Designer"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite & AdvancedFeatures";
         }
         catch (Exception E)
         {
            throw;
         }

         // Factory-only menu items
         List<ToolBase> factoryTools = new List<ToolBase>();

         // Factory items use the QualFeatureConfig.Key_FactoryOnly constant rather than a literal
         // string. Each item is passed to EnableGenericMenuItem right after its key is set, inside
         // the same loop.
         try
         {
            // The list holds one tool, so the loop body runs once.
            factoryTools.Add(ultraToolbarsManager1.Tools["Factory Menus"]);

            foreach (ToolBase tb in factoryTools)
            {
               (tb.SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = QualFeatureConfig.Key_FactoryOnly;
               m_PLState.EnableGenericMenuItem(tb);
            }

            factoryTools.Clear();
         }
         catch (Exception E)
         {
            // if anything goes wrong abort the entire process
            // so we don't enter the event listener with incomplete setup
            throw;
         }

         (ultraToolbarsManager1.Tools["Edit Peaks"].SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = "!Lite & AdvancedFeatures";

         // Not-yet-implemented menu items
         List<ToolBase> unimplTools = new List<ToolBase>();

         // This list mixes tools from ultraToolbarsManager1, spectraToolbarMgr and
         // differenceToolbarMgr, each keyed with QualFeatureConfig.Key_NotImplemented. The 'Edit
         // Peaks' assignment just above this block sits outside any try, so a failure there
         // propagates directly and this block does not run.
         try
         {
            unimplTools.Add(ultraToolbarsManager1.Tools["Copy Time to Worklist RT"]);
            unimplTools.Add(ultraToolbarsManager1.Tools["Print All Windows"]);
            unimplTools.Add(ultraToolbarsManager1.Tools["Open This Method"]);
            unimplTools.Add(ultraToolbarsManager1.Tools["Heatmap State"]);
            unimplTools.Add(ultraToolbarsManager1.Tools["Add Compound to Library"]);
            unimplTools.Add(ultraToolbarsManager1.Tools["Show Peaklist Header"]);
            unimplTools.Add(ultraToolbarsManager1.Tools["Clear Manual Identification"]);
            unimplTools.Add(spectraToolbarMgr.Tools["Select Isotope Patterns - Spectra"]);
            unimplTools.Add(differenceToolbarMgr.Tools["Delta Mass Caliper Mouse Tool - Difference"]);
            unimplTools.Add(differenceToolbarMgr.Tools["Annotation Mouse Tool - Difference"]);
            unimplTools.Add(differenceToolbarMgr.Tools["Range Select Mouse Tool - Difference"]);
            unimplTools.Add(ultraToolbarsManager1.Tools["Hide Empty Columns"]);

            // Twelve tools were added, so the loop sets the key and calls EnableGenericMenuItem
            // twelve times, in the order the tools were added.
            foreach (ToolBase tb in unimplTools)
            {
               (tb.SharedProps.Tag as IUIMenuTag).FeatureConfigKeyString = QualFeatureConfig.Key_NotImplemented;
               m_PLState.EnableGenericMenuItem(tb);
            }

            // Empties the list before the method returns.
            unimplTools.Clear();
         }
         catch (Exception E)
         {
            // if anything goes wrong abort the entire process
            // so we don't enter the event listener with incomplete setup
            throw;
         }
      }
   }
}
