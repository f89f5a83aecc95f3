/*
 * Edits where a multiple-file export goes. A pair of radio buttons chooses between one export per
 * data file and a single combined file, and a text box with a browse button names that combined
 * file. Assigning ParameterSets picks the original and current PSetExportDestination, fills the
 * controls, marks changes and validates. After that, user edits write straight into the current
 * set and re-run change marking and validation. Event handlers are detached while controls are
 * filled, so programmatic changes are not read back as edits; the error, warning and change
 * providers, tooltip and timer come from BaseExportUI.
 */
namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
   #region Using Directives
   using System;
   using System.Collections.Generic;
   using System.ComponentModel;
   using System.Diagnostics;
   using System.IO;
   using System.Windows.Forms;

   using Agilent.MassSpectrometry.DataAnalysis;
   #endregion Using Directives

   /// <summary>
   /// Declares PopulateUIControl, ValidateCurrentParameterSet, CheckForChangesAndSetIcon,
   /// ResetErrorState and ParameterSets without override, so they hide the base members. A call
   /// through a BaseExportUI reference runs the base version. Each setter or method here calls its
   /// base version first and then handles the combined-file controls added by this class.
   /// </summary>
   public class MultipleFilesExportUI : BaseExportUI, IParamControl
   {
      #region Protected Member Variables

      /// <summary>
      /// Variable which will store the reference of the orginal parameter set.
      /// </summary>
      private PSetExportDestination m_OriginalParamSet;
      
      /// <summary>
      /// Variable which will store the reference of the current parameter set.
      /// </summary>
      private PSetExportDestination m_CurrentParamSet;

      /// <summary>
      /// Variable to control the partial data change event frequency
      /// </summary>
      private bool m_EventRaised; 

      /// <summary>
      /// Required designer variable.
      /// </summary>
      private IContainer components;

      protected Button m_BtnFileBrowse;
      /// <summary>
      /// Holds the combined export file name; it is enabled only while the combine-files choice is
      /// selected.
      /// </summary>
      protected TextBox m_TxtSpecFile;
      /// <summary>
      /// Checked means all data files go into one export file, and its partner
      /// m_OptBtnOneExportFile means one file per data file. Both lie in panel2, so checking one
      /// unchecks the other.
      /// </summary>
      protected RadioButton m_OptBtnCombineFiles;
      protected RadioButton m_OptBtnOneExportFile;
      /// <summary>
      /// Enabled and disabled together with the file name text box.
      /// </summary>
      protected Label m_LblExtension;

      #endregion Protected Member Variables

      #region Private Member Variables

      /// <summary>
      /// A list of keys which identify the parameters associated with controls on this form.
      /// </summary>
      private List<string> m_ListOfKeys = new List<string>();

      /// <summary>
      /// A list of controls which have a 1-to-1 association with parameters.
      /// </summary>
      private List<Control> m_ListOfControls = new List<Control>();

      /// <summary>
      /// control icon displayed or not
      /// </summary>
      private bool m_ShowErrorProviderIcons = true;

      /// <summary>
      /// Default and Reset write a trace line when this switch is at Info level or above;
      /// configuration must use the switch name exactly as spelled here.
      /// </summary>
      private static TraceSwitch ts = new TraceSwitch("MutipleFilesExportUI", "MutipleFilesExportUI debugging");

      #endregion Private Member Variables

      #region Constructors

      public MultipleFilesExportUI()
      {
         // Controls must exist before they are tagged and wired, so InitializeComponent runs
         // first.
         InitializeComponent();
         AssociateControlsWithParameters();
         EnableEventHandlers();
         // Single slot that the ParameterSets setter fills with the chosen original and current
         // sets.
         m_PSets = new PSetReferences[1];
      }

      #endregion Constructors

      #region Private Member Functions

      /// <summary>
      /// Builds two index-aligned lists for the validation helper, where entry i of m_ListOfKeys
      /// names the parameter behind entry i of m_ListOfControls. Both radio buttons map to the same
      /// boolean key because one SeparateExportPerDataFile value drives the pair. The key is also
      /// copied into each control's Tag.
      /// </summary>
      private void AssociateControlsWithParameters()
      {
         m_ListOfControls.Add(m_OptBtnCombineFiles);
         m_ListOfControls.Add(m_OptBtnOneExportFile);
         m_ListOfControls.Add(m_TxtSpecFile);

         m_ListOfKeys.Add(PSetExportDestination.m_KeySeparateExportPerDataFile);
         m_ListOfKeys.Add(PSetExportDestination.m_KeySeparateExportPerDataFile);
         m_ListOfKeys.Add(PSetExportDestination.m_KeySpecifiedExportFileName);

         m_OptBtnCombineFiles.Tag = PSetExportDestination.m_KeySeparateExportPerDataFile;
         m_OptBtnOneExportFile.Tag = PSetExportDestination.m_KeySeparateExportPerDataFile;
         m_TxtSpecFile.Tag = PSetExportDestination.m_KeySpecifiedExportFileName;
      }

      /// <summary>
      /// Only the combine-files button gets a CheckedChanged handler; since checking either radio
      /// button flips the other, that one event covers both choices. Each call adds one more
      /// subscription, so calls must alternate with DisableEventHandlers.
      /// </summary>
      private void EnableEventHandlers()
      {
         m_OptBtnCombineFiles.CheckedChanged += new EventHandler(m_OptBtnCombineFiles_CheckedChanged);
        
         m_TxtSpecFile.Validating += new CancelEventHandler(m_TxtSpecFile_Validating);
         m_TxtSpecFile.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
               
         m_BtnFileBrowse.Click += new EventHandler(OnFileBrowseBtnClicked);

         m_Timer.Tick += new EventHandler(OnTimerTick);
      }

      /// <summary>
      /// A fresh delegate for the same method and instance compares equal, so each -= removes the
      /// subscription EnableEventHandlers added.
      /// </summary>
      private void DisableEventHandlers()
      {
         m_OptBtnCombineFiles.CheckedChanged -= new EventHandler(m_OptBtnCombineFiles_CheckedChanged);
         m_TxtSpecFile.Validating -= new CancelEventHandler(m_TxtSpecFile_Validating);
         m_TxtSpecFile.KeyPress -= new KeyPressEventHandler(ThrowPartialDataChangeEvent);
         m_BtnFileBrowse.Click -= new EventHandler(OnFileBrowseBtnClicked);
         m_Timer.Tick -= new EventHandler(OnTimerTick);
      }

      /// <summary>
      /// common method to update export file path
      /// </summary>
      /// <param name="inputPath">the path string</param>
      /// <param name="e">CancelEventArgs which is null if it's called by the browse button</param>
      private void SetExportFilePath(string inputPath, CancelEventArgs e)
      {
         // There is nothing to write into before ParameterSets has supplied a set.
         if (m_CurrentParamSet == null)
         {
            return;
         }

         // Kept so the text box can be put back if any step below throws.
         string oldpath = string.Empty;
         try
         {
            oldpath = m_CurrentParamSet.SpecifiedExportFileName;

            m_CurrentParamSet.SpecifiedExportFileName = inputPath;

            // Shows the value the parameter set now holds rather than the raw input.
            m_TxtSpecFile.Text = m_CurrentParamSet.SpecifiedExportFileName;

            // If the warning helper returns false during Validating, cancelling keeps focus in the
            // text box and skips change marking and validation. From the browse button e is null,
            // so processing carries on.
            if (! UIControlUtilities.HandleWarnings(m_Timer, m_WarningProvider, (Control)m_TxtSpecFile)
                  && e != null)
            {
               e.Cancel = true;
               return;
            }
            
            CheckForChangesAndSetIcon();
            ValidateCurrentParameterSet();
         }
         catch (Exception exp)
         {
            // Puts the previous name back in the text box.
            m_TxtSpecFile.Text = oldpath;

            // When the set is invalid, normal validation reports its error and the exception
            // message is not shown.
            bool validateResult = m_CurrentParamSet.Validate();
            if (! validateResult)
            {
               ValidateCurrentParameterSet();
               return;
            }

            if (e != null)
            {
               e.Cancel = true;
            }

            m_Timer.Enabled = true;
            m_Timer.Start();

            // Existing icons are cleared first so the exception message replaces them as a warning
            // with a matching tooltip.
            ClearIcons(m_TxtSpecFile);
            m_WarningProvider.SetError(m_TxtSpecFile, exp.Message);
            UIControlUtilities.SetToolTip(m_ToolTip, m_TxtSpecFile, exp.Message);
         }
      }

      /// <summary>
      /// After base validation, a valid set lets the helper refresh error and warning icons for
      /// every control in the key/control lists. An invalid set is reported on the file name text
      /// box, with m_ErrorInfo updated by reference. This requires a current set.
      /// </summary>
      protected void ValidateCurrentParameterSet()
      {
         base.ValidateCurrentParameterSet();

         if (m_CurrentParamSet.Validate())
         {
            UIControlUtilities.SetErrorAndWarningProviderForControls(m_ListOfKeys, 
                                                                     m_ListOfControls, 
                                                                     m_ErrorProvider, 
                                                                     m_WarningProvider);
         }
         else
         {
            UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, 
                                                       m_TxtSpecFile, 
                                                       m_ErrorProvider, 
                                                       m_ChangeProvider, 
                                                       m_WarningProvider, 
                                                       ref m_ErrorInfo,
                                                       m_ToolTip);
         }
      }

      /// <summary>
      /// Does nothing until a current set exists. Combined-file controls are enabled only when
      /// SeparateExportPerDataFile is false, and the base location controls only when it is true.
      /// Example: separate = true with ExportToDataFileLocation = true enables both location radio
      /// buttons but leaves the location text box and its browse button disabled.
      /// </summary>
      protected void PopulateUIControl()
      {
         if (m_CurrentParamSet != null)
         {
            // With handlers off, assigning Checked and Text below does not write back into the set
            // or re-run checks.
            DisableEventHandlers();

            base.PopulateUIControl();

            m_OptBtnOneExportFile.Checked = m_CurrentParamSet.SeparateExportPerDataFile;
            m_OptBtnCombineFiles.Checked = !m_CurrentParamSet.SeparateExportPerDataFile;

            m_TxtSpecFile.Text = m_CurrentParamSet.SpecifiedExportFileName;
            m_TxtSpecFile.Enabled = !m_CurrentParamSet.SeparateExportPerDataFile;
            m_BtnFileBrowse.Enabled = !m_CurrentParamSet.SeparateExportPerDataFile;
            m_LblExtension.Enabled = !m_CurrentParamSet.SeparateExportPerDataFile;

            m_TxtSpecLoc.Enabled = m_CurrentParamSet.SeparateExportPerDataFile 
                                   && !m_CurrentParamSet.ExportToDataFileLocation;
            m_OptBtnAtDataFileLoc.Enabled = m_CurrentParamSet.SeparateExportPerDataFile;
            m_OptBtnAtSpecLoc.Enabled = m_CurrentParamSet.SeparateExportPerDataFile;
            m_BtnBrowse.Enabled = m_CurrentParamSet.SeparateExportPerDataFile &&
                                  !m_CurrentParamSet.ExportToDataFileLocation;
            
            EnableEventHandlers();
         }
      }

      /// <summary>
      /// Requires both the original and current sets; neither is null-checked here.
      /// </summary>
      protected void CheckForChangesAndSetIcon()
      {
         base.CheckForChangesAndSetIcon();

         string key = string.Empty;

         // Radio buttons get a change icon only when the choice differs from the original and both
         // buttons are enabled; otherwise their icons are cleared.
         if (m_CurrentParamSet.SeparateExportPerDataFile != m_OriginalParamSet.SeparateExportPerDataFile
             && m_OptBtnOneExportFile.Enabled && m_OptBtnCombineFiles.Enabled)
         {
            // ClearIcons so that the tooltip can be reset.
            ClearIcons(m_OptBtnOneExportFile);
            ClearIcons(m_OptBtnCombineFiles);

            RadioButton[] radioButtons = { m_OptBtnOneExportFile, m_OptBtnCombineFiles };
            
            // The key passed to the helper is the caption of the button the original set had
            // selected: one-export-file when the original value was true, combine-files when it
            // was false.
            if (m_OriginalParamSet.SeparateExportPerDataFile)
            {
               key = m_OptBtnOneExportFile.Text;
            }
            else
            {
               key = m_OptBtnCombineFiles.Text;
            }

            UIControlUtilities.SetChangeIconForCheckedRadioBtns(radioButtons,
                                                                m_ErrorProvider,
                                                                m_ChangeProvider,
                                                                m_WarningProvider,
                                                                key,
                                                                m_ToolTip);
         }
         else
         {
            ClearIcons(m_OptBtnOneExportFile);
            ClearIcons(m_OptBtnCombineFiles);
         }

         // The file name is compared only while its text box is enabled, that is in combined mode.
         // The original value is passed as key, and the cast assumes that parameter is a
         // StringParameter.
         if (m_TxtSpecFile.Enabled)
         {
            key = (m_OriginalParamSet[PSetExportDestination.m_KeySpecifiedExportFileName] as StringParameter).Value;
            UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, 
                                                              m_OriginalParamSet, 
                                                              m_TxtSpecFile,
                                                              m_ErrorProvider, 
                                                              m_ChangeProvider,
                                                              m_WarningProvider, 
                                                              key,
                                                              m_ToolTip);
         }
         else
         {
            ClearIcons(m_TxtSpecFile);
         }
      }

      protected void ResetErrorState()
      {
         base.ResetErrorState();

         // Clears error-provider icons on both radio buttons and on the base location text box.
         UIControlUtilities.ResetErrorState(new Control[]{m_OptBtnCombineFiles, 
                                                          m_OptBtnOneExportFile,
                                                          m_TxtSpecLoc}, 
                                            m_ErrorProvider);
      }

      #endregion Private Member Functions

      #region Event Handler Routines

      /// <summary>
      /// Reads the text from the text box into the parameter set
      /// </summary>
      /// <param name="sender">The sending object</param>
      /// <param name="e">CancelEvenetArgs</param>
      private void m_TxtSpecFile_Validating(object sender, CancelEventArgs e)
      {
         TextBox tc = sender as TextBox;

         // Other senders are ignored; the text takes the same path as a browsed name, but with e
         // so the focus change can be cancelled.
         if (tc != null)
         {
                 SetExportFilePath(tc.Text, e);
         }
      }

      private void m_OptBtnCombineFiles_CheckedChanged(object sender, EventArgs e)
      {
         RadioButton rb = sender as RadioButton;

         // Checked means one combined file, so SeparateExportPerDataFile is set to the inverse,
         // and the enable rules match PopulateUIControl. Change icons are refreshed, then base
         // validation runs.
         if (rb != null && m_CurrentParamSet != null)
         {
            m_CurrentParamSet.SeparateExportPerDataFile = !rb.Checked;

            m_TxtSpecFile.Enabled = rb.Checked;
            m_BtnFileBrowse.Enabled = rb.Checked;
            m_LblExtension.Enabled = rb.Checked;

            m_TxtSpecLoc.Enabled = !rb.Checked && !m_CurrentParamSet.ExportToDataFileLocation;
            m_OptBtnAtDataFileLoc.Enabled = !rb.Checked;
            m_OptBtnAtSpecLoc.Enabled = !rb.Checked;
            m_BtnBrowse.Enabled = !rb.Checked && !m_CurrentParamSet.ExportToDataFileLocation;

            CheckForChangesAndSetIcon();
            base.ValidateCurrentParameterSet();
         }
      }

      /// <summary>
      /// Throw event when text changed
      /// </summary>
      /// <param name="sender">The sending object</param>
      /// <param name="e">KeyPressEventArgs</param>
      private void ThrowPartialDataChangeEvent(object sender, KeyPressEventArgs e)
      {
         // If the control already shows an error or warning, the icon is cleared and
         // PartialDataChangeEvent fires on every such key press. Otherwise the event fires only
         // once, until assigning ParameterSets clears m_EventRaised again.
         Control tc = sender as Control;

         // they are invalid parameter, so the icons are already set
         if (m_ErrorProvider.GetError(tc) != string.Empty 
             || m_WarningProvider.GetError(tc) != string.Empty)
         {
            ClearIcons(tc);
            EventHelper.FireEventAsynchronously(PartialDataChangeEvent, new object[] { this, EventArgs.Empty });
         }
         else if (!m_EventRaised) // raise the event the first time
         {
            EventHelper.FireEventAsynchronously(PartialDataChangeEvent, new object[] { this, EventArgs.Empty });
            m_EventRaised = true;
         }
      }

      private void OnFileBrowseBtnClicked(object sender, EventArgs e)
      {
         // OverwritePrompt is off because the dialog only picks a name; nothing is written here.
         SaveFileDialog fileBrowse = new SaveFileDialog();
         fileBrowse.Title = Resource1.str_SaveAs;
         fileBrowse.OverwritePrompt = false;

         // The dialog opens in the folder of the current file name. An accepted name goes through
         // SetExportFilePath with a null e, so warnings there cannot cancel anything.
         fileBrowse.InitialDirectory = Path.GetDirectoryName(m_CurrentParamSet.SpecifiedExportFileName);
         if (fileBrowse.ShowDialog() == DialogResult.OK)
         {
            SetExportFilePath(fileBrowse.FileName, null);
         }
      }

      #endregion Event Handler Routines

      #region Public Member Properties

      public PSetReferences[] ParameterSets
      {
         get
         {
            return m_PSets;
         }
         set
         {
            // A null assignment is ignored and the previous sets stay in place.
            if (value != null)
            {
               base.ParameterSets = value;

               PSetExportDestination tempOriginal = null;
               PSetExportDestination tempCurrent = null;

               // Only the first entry whose original and current sets are both
               // PSetExportDestination is used. If none qualifies, this class's sets and controls
               // stay as they were.
               foreach (PSetReferences pSetRef in value)
               {
                  tempOriginal = pSetRef.OriginalPSet as PSetExportDestination;
                  if (tempOriginal == null)
                  {
                     continue;
                  }

                  tempCurrent = pSetRef.CurrentPSet as PSetExportDestination;
                  if (tempCurrent == null)
                  {
                     continue;
                  }

                  m_OriginalParamSet = tempOriginal;
                  m_CurrentParamSet = tempCurrent;                  

                  m_PSets[0].OriginalPSet = m_OriginalParamSet;
                  m_PSets[0].CurrentPSet = m_CurrentParamSet;                  

                  // Order matters: controls are filled first, then change icons compare current
                  // against original, then validation sets error icons.
                  PopulateUIControl();

                  CheckForChangesAndSetIcon();

                  ValidateCurrentParameterSet();

                  // Lets the next key press in the file name box raise PartialDataChangeEvent
                  // again.
                  m_EventRaised = false;

                  break;
               }
            }
         }
      }

      #endregion Public Member Properties

      #region Public Member Functions

      public void Default()
      {
         Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

         // The controls are refilled and checked only when the base reports that defaults were
         // applied. Error state is reset before validation so the icons validation sets are not
         // cleared afterwards.
         if (SetParameterSetsToDefault())
         {
            PopulateUIControl();

            CheckForChangesAndSetIcon();

            ResetErrorState();

            ValidateCurrentParameterSet();
         }
      }

      public void Reset()
      {
         Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

         // Same sequence as Default, run only when ResetUIControl returns true.
         if (ResetUIControl())
         {
            PopulateUIControl();

            CheckForChangesAndSetIcon();

            ResetErrorState();

            ValidateCurrentParameterSet();
         }
      }

      /// <summary>
      /// Raised when the parameter data is partially changed
      /// </summary>
      public event ParamControlPartialDataEventHandler PartialDataChangeEvent;

      /// <summary>
      /// Gets or sets the boolean ShowErrorProviderIcons
      /// </summary>
      /// <value><c>true</c> if [show error provider icons]; otherwise, <c>false</c>.</value>
      public bool ShowErrorProviderIcons
      {
         get
         {
            return m_ShowErrorProviderIcons;
         }
         set
         {
            m_ShowErrorProviderIcons = value;
         }
      }

      #endregion Public Member Functions

      #region Component Designer generated code

      /// <summary>
      /// Clean up any resources being used.
      /// </summary>
      /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
      protected override void Dispose(bool disposing)
      {
         // components holds designer-created components, released only on an explicit Dispose
         // call, when disposing is true.
         if (disposing && components != null)
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      /// <summary>
      /// Required method for Designer support.
      /// </summary>
      private void InitializeComponent()
      {
         ComponentResourceManager resources = new ComponentResourceManager(typeof(MultipleFilesExportUI));
         m_OptBtnOneExportFile = new RadioButton();
         m_OptBtnCombineFiles = new RadioButton();
         m_TxtSpecFile = new TextBox();
         m_BtnFileBrowse = new Button();
         m_LblExtension = new Label();
         m_GrpBoxExportDest.SuspendLayout();
         m_GrpBoxOverwrite.SuspendLayout();
         panel1.SuspendLayout();
         panel2.SuspendLayout();
         ((ISupportInitialize)m_ChangeProvider).BeginInit();
         ((ISupportInitialize)m_ErrorProvider).BeginInit();
         ((ISupportInitialize)m_WarningProvider).BeginInit();
         SuspendLayout();
         // 
         // m_LblOneExportFile
         // 
         resources.ApplyResources(m_LblOneExportFile, "m_LblOneExportFile");
         // 
         // m_GrpBoxExportDest
         // 
         resources.ApplyResources(m_GrpBoxExportDest, "m_GrpBoxExportDest");
         // 
         // m_GrpBoxOverwrite
         // 
         resources.ApplyResources(m_GrpBoxOverwrite, "m_GrpBoxOverwrite");
         // 
         // m_OptBtnAutoGenerate
         // 
         resources.ApplyResources(m_OptBtnAutoGenerate, "m_OptBtnAutoGenerate");
         // 
         // m_OptBtnOverwrite
         // 
         resources.ApplyResources(m_OptBtnOverwrite, "m_OptBtnOverwrite");
         // 
         // m_BtnBrowse
         // 
         resources.ApplyResources(m_BtnBrowse, "m_BtnBrowse");
         // 
         // m_TxtSpecLoc
         // 
         resources.ApplyResources(m_TxtSpecLoc, "m_TxtSpecLoc");
         // 
         // m_OptBtnAtSpecLoc
         // 
         resources.ApplyResources(m_OptBtnAtSpecLoc, "m_OptBtnAtSpecLoc");
         // 
         // m_OptBtnAtDataFileLoc
         // 
         resources.ApplyResources(m_OptBtnAtDataFileLoc, "m_OptBtnAtDataFileLoc");
         // 
         // panel1
         // 
         resources.ApplyResources(panel1, "panel1");
         // 
         // panel2
         // 
         panel2.Controls.Add(m_LblExtension);
         panel2.Controls.Add(m_OptBtnOneExportFile);
         panel2.Controls.Add(m_OptBtnCombineFiles);
         panel2.Controls.Add(m_TxtSpecFile);
         panel2.Controls.Add(m_BtnFileBrowse);
         resources.ApplyResources(panel2, "panel2");
         panel2.Controls.SetChildIndex(m_BtnFileBrowse, 0);
         panel2.Controls.SetChildIndex(m_TxtSpecFile, 0);
         panel2.Controls.SetChildIndex(m_OptBtnCombineFiles, 0);
         panel2.Controls.SetChildIndex(m_OptBtnOneExportFile, 0);
         panel2.Controls.SetChildIndex(m_LblExtension, 0);
         panel2.Controls.SetChildIndex(m_GrpBoxOverwrite, 0);
         panel2.Controls.SetChildIndex(m_LblOneExportFile, 0);
         panel2.Controls.SetChildIndex(panel1, 0);
         // 
         // m_OptBtnOneExportFile
         // 
         resources.ApplyResources(m_OptBtnOneExportFile, "m_OptBtnOneExportFile");
         m_OptBtnOneExportFile.Name = "m_OptBtnOneExportFile";
         m_OptBtnOneExportFile.TabStop = true;
         m_OptBtnOneExportFile.UseVisualStyleBackColor = true;
         // 
         // m_OptBtnCombineFiles
         // 
         resources.ApplyResources(m_OptBtnCombineFiles, "m_OptBtnCombineFiles");
         m_OptBtnCombineFiles.Name = "m_OptBtnCombineFiles";
         m_OptBtnCombineFiles.TabStop = true;
         m_OptBtnCombineFiles.UseVisualStyleBackColor = true;
         // 
         // m_TxtSpecFile
         // 
         resources.ApplyResources(m_TxtSpecFile, "m_TxtSpecFile");
         m_TxtSpecFile.Name = "m_TxtSpecFile";
         // 
         // m_BtnFileBrowse
         // 
         resources.ApplyResources(m_BtnFileBrowse, "m_BtnFileBrowse");
         m_BtnFileBrowse.Name = "m_BtnFileBrowse";
         m_BtnFileBrowse.UseVisualStyleBackColor = true;
         // 
         // m_LblExtension
         // 
         resources.ApplyResources(m_LblExtension, "m_LblExtension");
         m_LblExtension.Name = "m_LblExtension";
         // 
         // MultipleFilesExportUI
         // 
         Name = "MultipleFilesExportUI";
         resources.ApplyResources(this, "$this");
         m_GrpBoxExportDest.ResumeLayout(false);
         m_GrpBoxOverwrite.ResumeLayout(false);
         m_GrpBoxOverwrite.PerformLayout();
         panel1.ResumeLayout(false);
         panel1.PerformLayout();
         panel2.ResumeLayout(false);
         panel2.PerformLayout();
         ((ISupportInitialize)m_ChangeProvider).EndInit();
         ((ISupportInitialize)m_ErrorProvider).EndInit();
         ((ISupportInitialize)m_WarningProvider).EndInit();
         ResumeLayout(false);
      }

      #endregion Component Designer generated code
   }
}
