namespace Agilent.MassSpectrometry.DataAnalysis {
  using System;
  using System.IO;
  using System.Windows.Forms;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Diagnostics;
  using System.Globalization;

  public partial class ExportWindowDataControl : BasePrintExportControl, IParamControl {
    #region Member variables

    /// <summary>
    /// Trace switch gating the Tm.Start trace lines written by the interface members below.
    /// </summary>
    private static TraceSwitch ts = new TraceSwitch("ExportWindowDataControl", "ExportWindowDataControl debugging");
    /// <summary>
    /// Valid means the path was accepted unchanged, Fixed means CheckForTypeAndCorrectPath rewrote
    /// it, and Error means it was rejected and returned as typed.
    /// </summary>
    private enum FilenameStatus {Valid, Fixed, Error}; // used to track the intermediate state of our filename validation.

    private string m_DestPathErrorMessage = string.Empty; // what the m_destinationPathErrorProvider should be set to if we have an invalid filename.
    /// <summary>
    /// CheckForTypeAndCorrectPath resets this to Valid at the start of every call, so it reflects
    /// only the most recent path checked; IsCurrentSetValid reports false while it is Error.
    /// </summary>
    private FilenameStatus m_DestPathErrorStatus;  //{Valid, Fixed, Error} // used by the m_destinationPathErrorProvider, but also used in trying to track the intermediate state of our filename validation.
    /// <summary>
    /// Snapshot the current set is compared against when placing change icons; assigned together
    /// with m_CurrentParamSet in the ParameterSets setter.
    /// </summary>
    private IPSetReportCommand m_OriginalParamSet;
    /// <summary>
    /// Working set that every handler writes into; most handlers do nothing while it is null, that
    /// is, before ParameterSets is assigned.
    /// </summary>
    private IPSetReportCommand m_CurrentParamSet;
    /// <summary>
    /// Set after the first keystroke in the path box raises PartialDataChangeEvent; afterwards only
    /// the error-clearing branch of ThrowPartialDataChangeEvent raises it again.
    /// </summary>
    private bool m_EventRaised = false;
    /// <summary>
    /// True only during PopulateUIControl, so the CheckedChanged and SelectedIndexChanged handlers
    /// it triggers do not rewrite the destination path through UpdateReportDestinationPath.
    /// </summary>
    private bool m_PopulatingControls = false;
    private bool m_OverrideDestinationPath_ShowError = false;

    /// <summary>
    /// When false, CheckForChanges, CheckForChangesInFileType and OnValueChange place no change or
    /// error icons; the host sets it through IParamControl.ShowErrorProviderIcons.
    /// </summary>
    private bool m_ShowErrorProviderIcons = true;
    public delegate void OnSingleSelectChange(bool singleSelect);
    /// <summary>
    /// Raised with true only when ASCIIMzML is the destination and the specified-folder option is
    /// chosen; the file-type handler raises false for every other destination.
    /// </summary>
    public OnSingleSelectChange SingleSelectChange;

    #region Members for ResultsPresenterUIControls
    /// <summary>
    /// Chosen by PickDialogFlavor from SelectedContents; it decides layout, radio captions, which
    /// file types are offered and the Title.
    /// </summary>
    private ExportDialogFlavor m_dialogFlavor;
    /// <summary>
    /// Caption of the contents radio button selected at the last population; GetOriginalValueString
    /// returns it as the original value for radio buttons in the contents group box.
    /// </summary>
    private string m_lastSelectedContentsText;
    /// <summary>
    /// Caption of the destination choice at the last population, used the same way for radio
    /// buttons in the destination group box.
    /// </summary>
    private string m_lastSelectedDestinationText;
    #endregion

    /// <summary>
    /// Backing delegate for PartialDataChangeEvent; combined and removed under a lock in the event
    /// accessors.
    /// </summary>
    private ParamControlPartialDataEventHandler m_PartialDataChangeEvent;

    #endregion

    #region CTORs

    /// <summary>
    /// The control is unusable for editing until a host assigns ParameterSets, which fills the
    /// single m_PSets slot and populates the controls.
    /// </summary>
    public ExportWindowDataControl()
      : base() {
      this.InitializeComponent();
      // Tags are assigned here, before any handler can run, because the handlers look up
      // parameters in the set by each control's Tag.
      this.AssignTagsAndEnableEventHandlers();

      // One slot only; the ParameterSets setter writes index 0 and ignores further matching
      // entries.
      this.m_PSets = new PSetReferences[1];
    }

    #endregion

    #region IParamControlMembers

    /// <summary>
    /// Delegates to the base class's forced validation.
    /// </summary>
    void IParamControl.ForceValidation() {
      this.DoForcedValidation();
    }

    /// <summary>
    /// The getter returns the one-element array built in the constructor.
    /// </summary>
    PSetReferences[] IParamControl.ParameterSets {
      get {
        return this.m_PSets;
      }
      set {
        // A null array is ignored and the previously assigned sets stay in place.
        if (value != null) {
          IPSetReportCommand originalParam = null;
          IPSetReportCommand currentParam = null;
          // Entries are tried in order; any entry whose original or current set is not an
          // IPSetReportCommand is skipped, and if no entry matches, the earlier sets remain.
          foreach (PSetReferences param in value) {
            originalParam = param.OriginalPSet as IPSetReportCommand;
            if (originalParam != null) {
              currentParam = param.CurrentPSet as IPSetReportCommand;
              if (currentParam != null) {
                this.m_OriginalParamSet = originalParam;
                this.m_CurrentParamSet = currentParam;
                this.m_PSets[0].OriginalPSet = this.m_OriginalParamSet;



                this.m_PSets[0].CurrentPSet = this.m_CurrentParamSet;

                // Static captions go first because PopulateUIControl and
                // SetupExportDestinationText then overwrite some of them per flavor and
                // destination; CheckForChanges runs last so icons are drawn against the newly
                // assigned original set.
                this.DisplayLables();
                this.PopulateUIControl();
                this.CheckForChanges();
                break;
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Delegates to the base comparison of original and current sets.
    /// </summary>
    bool IParamControl.AreParameterSetsEqual() {
      System.Diagnostics.Trace.WriteLineIf(ExportWindowDataControl.ts.TraceInfo, Tm.Start);
      return this.AreAllParameterSetsEqual();
    }

    void IParamControl.Default() {
      System.Diagnostics.Trace.WriteLineIf(ExportWindowDataControl.ts.TraceInfo,
                                              Tm.Start);
      // The base reset decides whether to proceed; the current set is then set to defaults, the
      // controls refilled, and, because PopulateUIControl has cleared m_PopulatingControls by
      // then, UpdateReportDestinationPath can normalize the default path.
      if (this.SetParameterSetsToDefault()) {
        ((IParameter)this.m_CurrentParamSet).SetToDefault();
        this.PopulateUIControl();

        this.UpdateReportDestinationPath();
        this.ResetErrorState();
        this.CheckForChanges();
      }

    }

    /// <summary>
    /// Text filled by ValidateCurrentParameterSet, either from the path error message or from the
    /// invalid-parameter processing.
    /// </summary>
    string IParamControl.ErrorMessage {
      get {
        return this.m_ErrorInfo;
      }
    }

    bool IParamControl.IsCurrentSetValid() {
      System.Diagnostics.Trace.WriteLineIf(ExportWindowDataControl.ts.TraceInfo, Tm.Start);

      // Both the parameter set's own validation and the last path check must pass; a path flagged
      // Error makes the set invalid even if its parameter accepts the value.
      return this.AreCurrentSetsValid() && !(this.m_DestPathErrorStatus == FilenameStatus.Error);
    }

    /// <summary>
    /// Same refill, path update and icon sequence as Default, gated by the base ResetUIControl.
    /// </summary>
    void IParamControl.Reset() {
      System.Diagnostics.Trace.WriteLineIf(ExportWindowDataControl.ts.TraceInfo, Tm.Start);
      if (this.ResetUIControl()) {
        this.PopulateUIControl();

        this.UpdateReportDestinationPath();
        this.ResetErrorState();
        this.CheckForChanges();
      }
    }

    #region NotImplemtedMethods
    IParameterSet IParamControl.CurrentParameterSet {
      get { throw new NotImplementedException(); }
      set { throw new NotImplementedException(); }
    }

    IParameterSet IParamControl.OriginalParameterSet {
      get { throw new NotImplementedException(); }
      set { throw new NotImplementedException(); }
    }
    #endregion

    /// <summary>
    /// Read by the icon-placing methods; changing it takes effect on their next call.
    /// </summary>
    bool IParamControl.ShowErrorProviderIcons {
      get {
        return this.m_ShowErrorProviderIcons;
      }
      set {
        this.m_ShowErrorProviderIcons = value;
      }
    }

    #endregion

    #region IParamControl Related Events
    /// <summary>
    /// Custom accessors so subscribing and unsubscribing go through a lock on this instance.
    /// </summary>
    public event ParamControlPartialDataEventHandler PartialDataChangeEvent {
      add {
        lock (this) {
          this.m_PartialDataChangeEvent += value;
        }
      }
      remove {
        lock (this) {
          this.m_PartialDataChangeEvent -= value;
        }
      }
    }
    #endregion

    #region BasePrintExportControlOverridableMethods
    protected override bool VContinueOKButtonPress() {
      if (this.CheckForDuplicateFilename()) {
        this.m_CurrentParamSet.OverwriteExistingData = true;
        return true;
      }
      this.m_CurrentParamSet.OverwriteExistingData = false;
      return false;
    }

    /// <summary>
    /// The mzData caption appears only for the ExportMZDataOnly flavor, which PickDialogFlavor
    /// selects for BDE contents.
    /// </summary>
    public string Title {
      get {
        if (this.m_dialogFlavor == ExportDialogFlavor.ExportMZDataOnly) {
          return Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.ExportAsmzData;
        } else {
          return Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.Export;
        }
      }
    }
    #endregion

    public bool CheckForDuplicateFilename() {
      if (!this.m_autogenerateFolder.Checked) {
        if (Directory.Exists(this.m_TextFileName.Text) || File.Exists(this.m_TextFileName.Text)) {
          string message = string.Format(CultureInfo.CurrentUICulture, Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.ExportWindowDataControl_Overwrite, this.m_TextFileName.Text);
          if (Directory.Exists(this.m_TextFileName.Text)) {
            message += Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.ExportWindowDataControl_DelAllFolderContents;
          }
          if (MessageBox.Show(message, Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.ExportWindowDataControl_Warning, MessageBoxButtons.YesNo, MessageBoxIcon.None, MessageBoxDefaultButton.Button1) == DialogResult.Yes) {
            return true;
          } else {
            return false;
          }
        }
      }
      return true;
    }

    #region Methods

    /// <summary>
    /// Maps the selected contents to a flavor; any contents value not listed throws
    /// NotImplementedException carrying its name, which stops PopulateUIControl before it lays out
    /// anything.
    /// </summary>
    private void PickDialogFlavor() {

      switch (this.m_CurrentParamSet.SelectedContents) {
        case ReportContents.XIC:
          this.m_dialogFlavor = ExportDialogFlavor.ExportChromatogramData;
          break;
        case ReportContents.BDE:
          this.m_dialogFlavor = ExportDialogFlavor.ExportMZDataOnly;
          break;
        case ReportContents.Spectrum:
        case ReportContents.Frx:
        case ReportContents.TOF:
        case ReportContents.DataFile:
        case ReportContents.NPTool:
          this.m_dialogFlavor = ExportDialogFlavor.ExportSpectralData;
          break;
        case ReportContents.PeaksView:
        case ReportContents.MolFeatureView:
        case ReportContents.MatchedCompoundsView:
        case ReportContents.Compound:
        case ReportContents.AllCompounds:
        case ReportContents.LibMatchSummary:
        case ReportContents.MSLibMatch:
        case ReportContents.MolFeaturePeaksView:
        case ReportContents.SoftwareDefaultReport: // the contents the window's table exports ask for
          this.m_dialogFlavor = ExportDialogFlavor.ExportTable;
          break;
        case ReportContents.EntireTable:
          this.m_dialogFlavor = ExportDialogFlavor.ExportEntireTable;
          break;
        default:
          throw new NotImplementedException(this.m_CurrentParamSet.SelectedContents.ToString());
      }
    }

    /// <summary>
    /// Sets captions from resources; PopulateUIControl replaces the two result-radio captions per
    /// flavor and SetupExportDestinationText replaces the two destination captions.
    /// </summary>
    private void DisplayLables() {
      // Display Lables
      this.label2.Text = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.ExportWindowDataControl_Filetype;
      this.label4.Text = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.ExportWindowDataControl_WithDelim;
      this.m_RadioButtonHighlightedResults.Text = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.ExportWindowDataControl_HighlightRes;
      this.m_RadioButtonAllResults.Text = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.ExportWindowDataControl_AllRes;
      this.m_RadioButtonEntireFile.Text = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.ExportWindowDataControl_EntireDataFile;
      this.m_autogenerateFolder.Text = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.ExportWindowDataControl_AutoGenFolder;
      this.m_specifiedFolder.Text = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.ExportWindowDataControl_SpecFolder;
      this.m_typeGroupBox.Text = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.ExportWindowDataControl_ExpType;
      this.m_contentsGroupBox.Text = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.ExportWindowDataControl_ExpContents;
      this.m_destinationGroupBox.Text = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.ExportWindowDataControl_ExpDestn;
    }

    /// <summary>
    /// Several controls share a key: both destination radios map to KeyUseDefaultFilename and all
    /// three content radios to KeyResultsToInclude, so the handlers choose the value from which
    /// button fired rather than from the Tag.
    /// </summary>
    private void AssignTagsAndEnableEventHandlers() {
      // Assign tags
      this.m_TextFileName.Tag = PSetReportCommandBase.KeyDestinationPath;
      this.m_autogenerateFolder.Tag = PSetReportCommandBase.KeyUseDefaultFilename;
      this.m_specifiedFolder.Tag = PSetReportCommandBase.KeyUseDefaultFilename;
      this.m_RadioButtonHighlightedResults.Tag = PSetReportCommandBase.KeyResultsToInclude;
      this.m_RadioButtonAllResults.Tag = PSetReportCommandBase.KeyResultsToInclude;
      this.m_RadioButtonEntireFile.Tag = PSetReportCommandBase.KeyResultsToInclude;
      this.m_DelimiterCmbBox.Tag = PSetReportCommandBase.KeyDelimiter;
      this.m_ComboFileType.Tag = PSetReportCommandBase.KeyReportDestination;

      // register events
      this.m_BrowseBtn.Click += new EventHandler(OnBrowseBtn_Click);
      this.m_saveFileDialog.FileOk += new CancelEventHandler(OnSaveFileDialog_FileOk);
      // Only the autogenerate button is hooked here; the designer hooks the specified button to
      // OnSpecifiedFolder_CheckedChanged, so one toggle of the pair runs both handlers.
      this.m_autogenerateFolder.CheckedChanged += new EventHandler(OnAutoGenerateFilenameChange);
      this.m_RadioButtonHighlightedResults.CheckedChanged += new EventHandler(OnContentRadioButtonTypeChange);
      this.m_RadioButtonAllResults.CheckedChanged += new EventHandler(OnContentRadioButtonTypeChange);
      this.m_RadioButtonEntireFile.CheckedChanged += new EventHandler(OnContentRadioButtonTypeChange);

      this.m_TextFileName.Validating += new CancelEventHandler(OnTextFileName_Validating);
      // KeyPress rather than TextChanged, so text written by code does not raise
      // PartialDataChangeEvent.
      this.m_TextFileName.KeyPress += new KeyPressEventHandler(ThrowPartialDataChangeEvent);
      this.m_DelimiterCmbBox.TextChanged += new EventHandler(OnDelimiterValueChangeEvent);
      // The group box's mouse-down is forwarded to the base class handling.
      this.m_typeGroupBox.MouseDown += new MouseEventHandler(OnMouseDownOnGroupBox);
      this.m_ComboFileType.SelectedIndexChanged += new System.EventHandler(this.OnComboFileType_SelectedIndexChanged);

      this.DisplaySettingsChangeEvent += new DisplaySettingsChangedEventHandler(this.ExportWindowDataControl_DisplaySettingsChangeEvent);
      this.VisibleChanged += new EventHandler(this.ExportWindowDataControl_VisibleChanged);
    }

    /// <summary>
    /// Refills every time the control becomes visible, as long as sets have been assigned, so
    /// changes made to the set while hidden are shown.
    /// </summary>
    private void ExportWindowDataControl_VisibleChanged(object sender, EventArgs e) {
      ExportWindowDataControl control = sender as ExportWindowDataControl;
      if (control.Visible) {
        if (this.m_CurrentParamSet != null) {
          this.PopulateUIControl();
        }
      }
    }

    /// <summary>
    /// Runs both on user selection and when PopulateFileTypeCombo sets SelectedItem; it disables
    /// the delimiter and clears its icons first, then re-enables it only for Text.
    /// </summary>
    private void OnComboFileType_SelectedIndexChanged(object sender, System.EventArgs e) {
      this.m_DelimiterCmbBox.Enabled = false;
      UIControlUtilities.ClearIcons(this.m_DelimiterCmbBox, this.m_ErrorProvider, this.m_ChangeProvider, this.m_WarningProvider, this.m_ToolTip);
      ReportDestination[] availableReportDestinations =
          (ReportDestination[])Enum.GetValues(typeof(ReportDestination));

      // Each enum value's display string is compared with the combo text; if none matches,
      // SelectedDestination keeps its previous value.
      foreach (ReportDestination destination in availableReportDestinations) {
        if (this.m_ComboFileType.Text == BaseUtilities.GetEnumString(destination, true)) {
          this.m_CurrentParamSet.SelectedDestination = destination;
        }
      }
      if (this.m_CurrentParamSet.SelectedDestination == ReportDestination.Text) {
        this.m_DelimiterCmbBox.Enabled = true;
      }

      // Only ASCIIMzML allows the entire-file option; SingleSelectChange gets true there only when
      // a specified folder is chosen.
      if (this.m_CurrentParamSet.SelectedDestination == ReportDestination.ASCIIMzML) {
        this.m_RadioButtonEntireFile.Enabled = true;
        if (this.m_autogenerateFolder.Checked) {
          EventHelper.FireEventSynchronously(this.SingleSelectChange, false);
        } else {
          EventHelper.FireEventSynchronously(this.SingleSelectChange, true);
        }
      } else {
        // Moving the check to All results before disabling fires OnContentRadioButtonTypeChange,
        // which writes VisibleTable, so the set never keeps EntireDataFile for a destination that
        // disallows it.
        if (this.m_RadioButtonEntireFile.Checked) {
          this.m_RadioButtonAllResults.Checked = true;
        }
        this.m_RadioButtonEntireFile.Enabled = false;
        EventHelper.FireEventSynchronously(this.SingleSelectChange, false);
      }

      // The path is renormalized last because its extension depends on the destination; for
      // example switching Text to Excel turns C:\out\a.txt into C:\out\a.xls. During population
      // UpdateReportDestinationPath returns at once.
      this.CheckForChangesInFileType();
      this.OnValueChange(this.m_DelimiterCmbBox);
      this.UpdateReportDestinationPath();
    }


    /// <summary>
    /// Icons appear only while the delimiter box is enabled, that is, for a Text destination; the
    /// file-type combo is compared with the display string of the original destination, and
    /// otherwise the delimiter icons are cleared.
    /// </summary>
    private void CheckForChangesInFileType() {
      if (this.m_ShowErrorProviderIcons && this.m_DelimiterCmbBox.Enabled) {
        string originalFileName =
            BaseUtilities.GetEnumString(this.m_OriginalParamSet.SelectedDestination, true);
        UIControlUtilities.ClearIcons(this.m_DelimiterCmbBox, this.m_ErrorProvider, this.m_ChangeProvider, this.m_WarningProvider, this.m_ToolTip);
        UIControlUtilities.CheckForChangedParamAndSetIcon(this.m_CurrentParamSet,
                                                          this.m_OriginalParamSet,
                                                          this.m_ComboFileType, this.m_ErrorProvider, this.m_ChangeProvider, this.m_WarningProvider,
                                  originalFileName, this.m_ToolTip);
      } else {
        UIControlUtilities.ClearIcons(this.m_DelimiterCmbBox, this.m_ErrorProvider, this.m_ChangeProvider, this.m_WarningProvider, this.m_ToolTip);
      }
    }

    /// <summary>
    /// The words SPACE and TAB become the actual characters; any other text, such as ",", is stored
    /// as typed.
    /// </summary>
    private void OnDelimiterValueChangeEvent(object sender, EventArgs e) {
      if (this.m_DelimiterCmbBox.Text == "SPACE") {
        this.m_CurrentParamSet.Delimiter = " ";
      } else if (this.m_DelimiterCmbBox.Text == "TAB") {
        this.m_CurrentParamSet.Delimiter = "\t";
      } else {
        this.m_CurrentParamSet.Delimiter = this.m_DelimiterCmbBox.Text;
      }

      this.CheckForChangesInFileType();
      this.OnValueChange(sender);
      // ExtensionString reads the delimiter text, so after choosing "," C:\out\a.txt is
      // renormalized to C:\out\a.csv.
      this.UpdateReportDestinationPath();
    }

    private void ExportWindowDataControl_DisplaySettingsChangeEvent(object sender, EventArgs e) {
    }

    /// <summary>
    /// Not rebuilt for the mzData flavor, whose type box is hidden. mgf, Excel and Text are always
    /// offered; ASCIIMzML only for spectral data other than DataFile and NPTool contents; ASTM and
    /// CDF for spectral and chromatogram data.
    /// </summary>
    private void PopulateFileTypeCombo() {
      if ((this.m_dialogFlavor == ExportDialogFlavor.ExportMZDataOnly)) {
        return;
      }
      // Cleared first so repeated populations do not duplicate entries.
      m_ComboFileType.Items.Clear();
      m_ComboFileType.Items.Add(BaseUtilities.GetEnumString(ReportDestination.mgf, true));
      m_ComboFileType.Items.Add(BaseUtilities.GetEnumString(ReportDestination.Excel, true));
      m_ComboFileType.Items.Add(BaseUtilities.GetEnumString(ReportDestination.Text, true));

      if (this.m_dialogFlavor == ExportDialogFlavor.ExportSpectralData && this.m_CurrentParamSet.SelectedContents != ReportContents.DataFile && this.m_CurrentParamSet.SelectedContents != ReportContents.NPTool) {
          m_ComboFileType.Items.Add(BaseUtilities.GetEnumString(ReportDestination.ASCIIMzML, true));
      }
      if (this.m_dialogFlavor == ExportDialogFlavor.ExportSpectralData || this.m_dialogFlavor == ExportDialogFlavor.ExportChromatogramData) {
        m_ComboFileType.Items.Add(BaseUtilities.GetEnumString(ReportDestination.ASTM, true));
        m_ComboFileType.Items.Add(BaseUtilities.GetEnumString(ReportDestination.CDF, true));
      }

      string selected = BaseUtilities.GetEnumString(this.m_CurrentParamSet.SelectedDestination, true);
      // Setting SelectedItem fires OnComboFileType_SelectedIndexChanged. If the stored destination
      // is not offered, ASTM (or Text where ASTM is not offered) is selected and also written back to the set.
      if (m_ComboFileType.Items.Contains(selected)) {
        m_ComboFileType.SelectedItem = selected;
      } else {
        ReportDestination fallback = m_ComboFileType.Items.Contains(BaseUtilities.GetEnumString(ReportDestination.ASTM, true)) ? ReportDestination.ASTM : ReportDestination.Text;
        m_ComboFileType.SelectedItem = BaseUtilities.GetEnumString(fallback, true);
        this.m_CurrentParamSet.SelectedDestination = fallback;
      }
    }

    /// <summary>
    /// The flavor is recomputed on every population because the contents can change between calls.
    /// </summary>
    private void PopulateUIControl() {
      this.PickDialogFlavor();
      this.m_PopulatingControls = true;

      // Gap measured before any box is moved, then reused to keep the same spacing after the
      // contents box shrinks.
      int newGroupBoxOffset = this.m_destinationGroupBox.Top - this.m_contentsGroupBox.Bottom;

      if (this.m_CurrentParamSet != null) {
        switch (this.m_dialogFlavor) {
          case ExportDialogFlavor.ExportMZDataOnly:
            this.m_typeGroupBox.Visible = false;
            // move the conetns and destination group boxes up.
            this.m_contentsGroupBox.Top = this.m_typeGroupBox.Top;
            this.m_destinationGroupBox.Top = this.m_contentsGroupBox.Bottom;

            this.m_RadioButtonAllResults.Text = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.AllSpectra;
            this.m_RadioButtonHighlightedResults.Text = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.HighlightedSpectra;
            this.m_RadioButtonEntireFile.Visible = true;
            this.m_RadioButtonEntireFile.Enabled = true;

            // we only support single file in this version, so make that the default too.
            this.m_CurrentParamSet.SelectedDestination = ReportDestination.ASCIIMzML;
            break;

          case ExportDialogFlavor.ExportChromatogramData:
            this.m_typeGroupBox.Visible = true;
            this.m_RadioButtonEntireFile.Visible = false;
            // Height minus (Height minus Top) leaves Height equal to the hidden entire-file
            // button's Top; for example height 100 with that button at 70 becomes 70, and
            // repeating it leaves 70.
            this.m_contentsGroupBox.Height = this.m_contentsGroupBox.Height - (this.m_contentsGroupBox.Height - this.m_RadioButtonEntireFile.Top);
            this.m_destinationGroupBox.Top = this.m_contentsGroupBox.Bottom + newGroupBoxOffset;

            this.m_RadioButtonAllResults.Text = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.AllChromatograms;
            this.m_RadioButtonHighlightedResults.Text = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.HighlightedChromatograms;
            break;
          case ExportDialogFlavor.ExportSpectralData:
            this.m_typeGroupBox.Visible = true;
            this.m_RadioButtonEntireFile.Visible = true;

            this.m_RadioButtonAllResults.Text = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.AllSpectra;
            this.m_RadioButtonHighlightedResults.Text = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.HighlightedSpectra;
            
            break;
          case ExportDialogFlavor.ExportTable:
            this.m_typeGroupBox.Visible = true;
            this.m_RadioButtonEntireFile.Visible = false;
            this.m_contentsGroupBox.Height = this.m_contentsGroupBox.Height - (this.m_contentsGroupBox.Height - this.m_RadioButtonEntireFile.Top);
            this.m_destinationGroupBox.Top = this.m_contentsGroupBox.Bottom + newGroupBoxOffset;

            this.m_RadioButtonAllResults.Text = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.AllRows;
            this.m_RadioButtonHighlightedResults.Text = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.HighlightedRows;

            // Compound contents hide the contents group box entirely.
            if (this.m_CurrentParamSet.SelectedContents == ReportContents.Compound) {
              this.m_contentsGroupBox.Visible = false;
            }
            break;
          // All three content radios are hidden, and the content selection block below is skipped
          // for this flavor.
          case ExportDialogFlavor.ExportEntireTable:
            this.m_typeGroupBox.Visible = true;
            this.m_RadioButtonEntireFile.Visible = false;
            this.m_RadioButtonAllResults.Visible = false;
            this.m_RadioButtonHighlightedResults.Visible = false;
            break;

        }

        // Delimiter, enablement and file-type combo are set up only when the type box is shown.
        if (this.m_dialogFlavor != ExportDialogFlavor.ExportMZDataOnly) {
          this.m_DelimiterCmbBox.Enabled = false;
          if (this.m_CurrentParamSet.SelectedDestination == ReportDestination.Text) {
            this.m_DelimiterCmbBox.Enabled = true;
          }

          // Reverse of OnDelimiterValueChangeEvent: the stored characters are shown as resource
          // captions.
          if (this.m_CurrentParamSet.Delimiter == " ") {
            this.m_DelimiterCmbBox.Text = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.SPACE;
          } else if (this.m_CurrentParamSet.Delimiter == "\t") {
            this.m_DelimiterCmbBox.Text = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.TAB;
          } else {
            this.m_DelimiterCmbBox.Text = this.m_CurrentParamSet.Delimiter;
          }

          this.m_TextFileName.Enabled = !this.m_CurrentParamSet.UseDefaultFilename;

          // The stored path is normalized against the destination held before the combo is filled;
          // on an exception the stored path is kept. If PopulateFileTypeCombo then picks a
          // fallback destination, the handler's path update does nothing while populating.
          try {
            string destinationPath = this.CheckForTypeAndCorrectPath(this.m_CurrentParamSet.DestinationPath);
            if (this.m_CurrentParamSet.DestinationPath != destinationPath) {
              this.m_CurrentParamSet.DestinationPath = destinationPath;
            }
          } catch (Exception) {
          }

          this.PopulateFileTypeCombo();
        }

        // In autogenerate mode the box is emptied and the status reset to Valid so an earlier path
        // error does not make IsCurrentSetValid fail.
        if (this.m_CurrentParamSet.UseDefaultFilename) {
          this.m_TextFileName.Text = string.Empty;
          this.m_DestPathErrorMessage = string.Empty;
          this.m_DestPathErrorStatus = FilenameStatus.Valid;
        } else {
          try {
            // Besides filling the box, the call leaves m_DestPathErrorStatus reflecting the stored
            // path.
            this.m_TextFileName.Text = this.CheckForTypeAndCorrectPath(this.m_CurrentParamSet.DestinationPath);
          } catch (Exception) {
          }
        }

        this.SetupExportDestinationText(this.m_CurrentParamSet.DestinationPath);
        // Both radios are set explicitly; their handlers run, but the path is not rewritten while
        // populating, and the saved caption becomes the baseline for change icons.
        if (this.m_CurrentParamSet.UseDefaultFilename) {
          this.m_autogenerateFolder.Checked = true;
          this.m_lastSelectedDestinationText = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.Autogenerated;
          this.m_BrowseBtn.Enabled = false;
          this.m_TextFileName.Enabled = false;
          this.m_specifiedFolder.Checked = false;
        } else {
          this.m_autogenerateFolder.Checked = false;
          this.m_lastSelectedDestinationText = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.Specified;
          this.m_TextFileName.Enabled = true;
          this.m_specifiedFolder.Checked = true;
          this.m_BrowseBtn.Enabled = true;
        }

        // EntireDataFile is kept only for the mzData and spectral flavors; otherwise it is demoted
        // to VisibleTable.
        if (this.m_CurrentParamSet.ResultsToInclude == ContentToInclude.EntireDataFile

            && this.m_dialogFlavor != ExportDialogFlavor.ExportMZDataOnly
            && this.m_dialogFlavor != ExportDialogFlavor.ExportSpectralData) {
          this.m_CurrentParamSet.ResultsToInclude = ContentToInclude.VisibleTable;
        }

        if (this.m_dialogFlavor != ExportDialogFlavor.ExportEntireTable) {
          // When ShowOnlyHighlightedCheckBox is false All results is forced; otherwise the stored
          // value picks the button. All three Tags hold the same key, so each lookup reads
          // ResultsToInclude, and an unmatched value leaves the radios untouched.
          if (this.ShowOnlyHighlightedCheckBox == false) {
            this.m_RadioButtonAllResults.Checked = true;
            this.m_lastSelectedContentsText = this.m_RadioButtonAllResults.Text;
          } else if (((IEnumParameter<ContentToInclude>)this.m_CurrentParamSet[this.m_RadioButtonAllResults.Tag.ToString()]).Value == ContentToInclude.VisibleTable) {
            this.m_RadioButtonAllResults.Checked = true;
            this.m_lastSelectedContentsText = this.m_RadioButtonAllResults.Text;
          } else if (((IEnumParameter<ContentToInclude>)this.m_CurrentParamSet[this.m_RadioButtonEntireFile.Tag.ToString()]).Value == ContentToInclude.EntireDataFile) {
            this.m_RadioButtonEntireFile.Checked = true;
            this.m_lastSelectedContentsText = this.m_RadioButtonEntireFile.Text;
          } else if (((IEnumParameter<ContentToInclude>)this.m_CurrentParamSet[this.m_RadioButtonHighlightedResults.Tag.ToString()]).Value == ContentToInclude.HighlightedRows) {
            this.m_RadioButtonHighlightedResults.Checked = true;
            this.m_lastSelectedContentsText = this.m_RadioButtonHighlightedResults.Text;
          }
        }
        // Cleared only at the end of the branch that ran with a current set.
        this.m_PopulatingControls = false;
      }
    }

    /// <summary>
    /// Clears status and icons and recomputes the path; e.Cancel is never set, so focus can always
    /// leave the box.
    /// </summary>
    private void OnTextFileName_Validating(object sender, CancelEventArgs e) {
      this.m_DestPathErrorMessage = string.Empty;
      this.m_DestPathErrorStatus = FilenameStatus.Valid;
      UIControlUtilities.ClearIcons(this.m_TextFileName, this.m_ErrorProvider, this.m_ChangeProvider, this.m_WarningProvider, this.m_ToolTip);
      this.UpdateReportDestinationPath();
    }

    /// <summary>
    /// Does nothing while populating or before sets exist. In autogenerate mode the stored path is
    /// normalized and the box left alone; otherwise the typed text is normalized and written to
    /// both the set and the box.
    /// </summary>
    private void UpdateReportDestinationPath() {
      if (!this.m_PopulatingControls && this.m_CurrentParamSet != null) {
        string newPath = string.Empty;
        try {
          if (this.m_autogenerateFolder.Checked) {
            newPath = this.CheckForTypeAndCorrectPath(this.m_CurrentParamSet.DestinationPath);
          } else {
            newPath = this.CheckForTypeAndCorrectPath(this.m_TextFileName.Text);
          }

          if (this.m_CurrentParamSet.DestinationPath != newPath) {
            this.m_CurrentParamSet.DestinationPath = newPath;
          }

          // The box is only updated for a specified destination, so it stays empty in autogenerate
          // mode.
          if (this.m_TextFileName.Text != newPath && !this.m_autogenerateFolder.Checked) {
            this.m_TextFileName.Text = newPath;
          }

          this.SetupExportDestinationText(newPath);
        } catch (Exception) {
          // On an exception the set is left unchanged and focus returns to the path box;
          // CheckForChanges still runs.
          this.m_TextFileName.Focus();
        }

        this.CheckForChanges();
      }
    }

    /// <summary>
    /// ASCIIMzML, CDF and ASTM are folder destinations and get folder captions; every other
    /// destination gets file captions.
    /// </summary>
    private void SetupExportDestinationText(string filename) {
      if ((this.m_CurrentParamSet as PSetReportCommandBase).SelectedDestination == ReportDestination.ASCIIMzML ||
          (this.m_CurrentParamSet as PSetReportCommandBase).SelectedDestination == ReportDestination.CDF ||
          (this.m_CurrentParamSet as PSetReportCommandBase).SelectedDestination == ReportDestination.ASTM) {
        this.m_specifiedFolder.Text = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.SpecifiedFolder;
        this.m_autogenerateFolder.Text = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.AutogeneratedFolder;
      } else {
        this.m_specifiedFolder.Text = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.SpecifiedFile;
        this.m_autogenerateFolder.Text = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.AutogeneratedFile;
      }
    }

    /// <summary>
    /// Returns the path corrected for the current destination, or the input unchanged with status
    /// Error on any rejection. Null, empty, or input with invalid path characters or failing
    /// CoreUtilities.ValidatePath is returned as given with status Valid.
    /// </summary>
    private string CheckForTypeAndCorrectPath(string filename) {
      string path = filename;
      string dirname = string.Empty;
      m_DestPathErrorStatus = FilenameStatus.Valid;
      m_DestPathErrorMessage = string.Empty;
      try {
        if (!string.IsNullOrEmpty(filename)
            && filename.IndexOfAny(Path.GetInvalidPathChars()) == -1
            && CoreUtilities.ValidatePath(filename, out _)) {
          dirname = Path.GetDirectoryName(filename);

          // An empty extension marks a folder destination, handled in the first branch; any other
          // extension is handled as a file in the second.
          var extension = this.ExtensionString(this.m_CurrentParamSet.SelectedDestination);
          // trivial return if we are a folder, and everthing is fine
          if (extension == string.Empty) {
            // remove the trailing "\" if the path is not root.
            try {
              // A trailing separator is removed unless the path has at most three characters,
              // which keeps a drive root such as C:\ intact; D:\out\ becomes D:\out with status
              // Fixed.
              if (filename.EndsWith(Path.DirectorySeparatorChar.ToString()) && filename.Length > 3) {
                filename = filename.Remove(filename.Length - 1);
                this.m_DestPathErrorStatus = FilenameStatus.Fixed;
              }

              // An extension is stripped from a folder name; D:\out\run.mzdata.xml loses both
              // parts and becomes D:\out\run, while D:\out\run.d becomes D:\out\run.
              if (Path.HasExtension(filename)) {
                string fileNoExtension = filename;
                if (filename.EndsWith(".mzdata.xml", StringComparison.OrdinalIgnoreCase)) {
                  fileNoExtension = Path.GetFileNameWithoutExtension(filename);
                }
                fileNoExtension = Path.GetFileNameWithoutExtension(fileNoExtension);

                // If we do not have a file name at this point then it's an
                // error
                if (fileNoExtension.Length == 0) {
                  m_DestPathErrorStatus = FilenameStatus.Error;
                  return filename;
                }

                path = Path.GetDirectoryName(filename);
                // Needed at root level, where GetDirectoryName of C:\a.b already returns C:\ and
                // no second separator must be added.
                if (!path.EndsWith(Path.DirectorySeparatorChar.ToString())) {
                  path += Path.DirectorySeparatorChar;
                }
                path += fileNoExtension;

                this.m_DestPathErrorStatus = FilenameStatus.Fixed;
              } else {
                path = filename;
              }
            } catch (Exception) {
              m_DestPathErrorStatus = FilenameStatus.Error;
              return filename;
            }
          } // end folder processing
          else {
            // file processing
            try {
              // Only the last segment is checked against invalid file-name characters.
              if (Path.GetFileName(filename).IndexOfAny(Path.GetInvalidFileNameChars()) != -1) {
                m_DestPathErrorStatus = FilenameStatus.Error;
                return filename;
              }

              // A trailing dot is dropped, so C:\out\a. becomes C:\out\a and then gets the
              // extension appended below; a lone "." is rejected.
              if (filename.EndsWith(".")) {
                // very special case
                if (filename.Length == 1) {
                  m_DestPathErrorStatus = FilenameStatus.Error;
                  return filename;
                }

                filename = filename.Remove(filename.Length - 1);
                m_DestPathErrorStatus = FilenameStatus.Fixed;
              }

              if (Path.HasExtension(filename)) {
                // A different extension is replaced, case-insensitively compared: C:\out\a.dat
                // with ".xls" becomes C:\out\a.xls. Names like .dat (empty) or .a.dat (leading
                // dot) are rejected.
                if (!filename.EndsWith(extension, StringComparison.OrdinalIgnoreCase)) {
                  string filenameOnly = Path.GetFileNameWithoutExtension(filename);
                  if (filenameOnly.Length == 0) {
                    m_DestPathErrorStatus = FilenameStatus.Error;
                    return filename;
                  } else if (filenameOnly[0] == '.') {
                    m_DestPathErrorStatus = FilenameStatus.Error;
                    return filename;
                  } else {
                    filenameOnly += extension;

                    // dirname is empty for a bare name, so a.dat becomes a.xls with no folder
                    // prefix.
                    if (dirname != string.Empty) {
                      path = dirname;
                      if (!path.EndsWith(Path.DirectorySeparatorChar.ToString())) {
                        path += Path.DirectorySeparatorChar;
                      }
                      path += filenameOnly;
                    } else {
                      path = filenameOnly;
                    }
                  }

                  m_DestPathErrorStatus = FilenameStatus.Fixed;
                }
                else {
                  // ok, so we end with the extension... we still have to make sure the file name doesn't
                  // begin with a '.' because like ".xml" is also an error.

                  string filenameOnly = Path.GetFileNameWithoutExtension(filename);
                  // When the extension already matches, for example A.XLS for ".xls", the name is
                  // only checked and not rewritten.
                  if (filenameOnly.Length == 0) {
                    m_DestPathErrorStatus = FilenameStatus.Error;
                    return filename;
                  } else if (filenameOnly[0] == '.') {
                    m_DestPathErrorStatus = FilenameStatus.Error;
                    return filename;
                  }
                }
              } else {
                // No extension: the name must be non-empty and not start with a dot, then the
                // extension is appended, so C:\out\report becomes C:\out\report.txt.
                string fileNameOnly = Path.GetFileName(filename);
                if (fileNameOnly.Length == 0) {
                  m_DestPathErrorStatus = FilenameStatus.Error;
                  return filename;
                } else if (fileNameOnly[0] == '.') {
                  m_DestPathErrorStatus = FilenameStatus.Error;
                  return filename;
                }
                path = filename + extension;
                m_DestPathErrorStatus = FilenameStatus.Fixed;
              }
            } catch (Exception) {
              m_DestPathErrorStatus = FilenameStatus.Error;
              return filename;
            }
          } // end file processing
        } // end file name validation
      } catch (Exception) {
        m_DestPathErrorStatus = FilenameStatus.Error;
        return filename;
      }

      return path;
    }

    /// <summary>
    /// Empty means a folder destination: CDF, ASTM, ASCIIMzML, mgf with BDE contents, and any
    /// destination not listed. Text reads the delimiter box directly, so the delimiter must be set
    /// before a path is normalized.
    /// </summary>
    private string ExtensionString(ReportDestination dest) {
      string extension = string.Empty;
      switch (dest) {
        case ReportDestination.CDF:
        case ReportDestination.ASTM:
        case ReportDestination.ASCIIMzML:
          extension = string.Empty;   // treat like folder
          break;

        case ReportDestination.mgf:
          if (this.m_CurrentParamSet.SelectedContents == ReportContents.BDE) {
            extension = string.Empty;
          } else {
            extension = ".xml";
          }
          break;

        case ReportDestination.Text:
          if (this.m_DelimiterCmbBox.Text == ",") {
            extension = ".csv";
          } else {
            extension = ".txt";
          }
          break;

        case ReportDestination.Excel: extension = ".xls";
          break;
      }

      return extension;
    }

    /// <summary>
    /// The first keystroke raises PartialDataChangeEvent asynchronously; while the sender shows an
    /// error or warning icon, each keystroke also clears those icons and the path status and raises
    /// it again.
    /// </summary>
    private void ThrowPartialDataChangeEvent(object sender, KeyPressEventArgs e) {
      Control senderControl = sender as Control;
      if ((m_ErrorProvider.GetError(senderControl) != string.Empty) || (m_WarningProvider.GetError(senderControl) != string.Empty)) {
        this.m_DestPathErrorMessage = string.Empty;
        this.m_DestPathErrorStatus = FilenameStatus.Valid;
        UIControlUtilities.ClearIcons(senderControl, this.m_ErrorProvider, this.m_ChangeProvider, this.m_WarningProvider, this.m_ToolTip);
        EventHelper.FireEventAsynchronously(this.m_PartialDataChangeEvent, this, EventArgs.Empty);
      } else if (!this.m_EventRaised) {
        EventHelper.FireEventAsynchronously(this.m_PartialDataChangeEvent, this, EventArgs.Empty);
        this.m_EventRaised = true;
      }

    }

    /// <summary>
    /// Central refresh: path icon, file type and delimiter icons, content radio icons, destination
    /// radio icons, then validation. Icons are drawn only when enabled, but validation always runs
    /// so m_ErrorInfo and the path status stay current.
    /// </summary>
    private void CheckForChanges() {
      if (this.m_CurrentParamSet != null) {
        if (this.m_ShowErrorProviderIcons) {
          if (this.m_TextFileName.Enabled) {
            // A path in error shows the error icon; otherwise the change icon is set by comparing
            // with the original set's destination path.
            if (this.m_DestPathErrorStatus == FilenameStatus.Error) {
              this.m_ErrorProvider.SetError(this.m_TextFileName, this.m_DestPathErrorMessage);
              UIControlUtilities.SetToolTip(this.m_ToolTip, this.m_TextFileName, this.m_DestPathErrorMessage);
            } else {
              string originalDestinationPath = this.m_OriginalParamSet.DestinationPath;

              UIControlUtilities.CheckForChangedParamAndSetIcon(this.m_CurrentParamSet,
                                                                this.m_OriginalParamSet,
                                                                this.m_TextFileName, this.m_ErrorProvider, this.m_ChangeProvider, this.m_WarningProvider,
                                        originalDestinationPath, this.m_ToolTip);
            }
          } else {
            UIControlUtilities.ClearIcons(this.m_TextFileName, this.m_ErrorProvider, this.m_ChangeProvider, this.m_WarningProvider, this.m_ToolTip);
          }

          this.CheckForChangesInFileType();
          this.OnValueChange(this.m_DelimiterCmbBox);

          // The original choice is turned into the caption of its radio button, read from the
          // current captions that PopulateUIControl set for the flavor, so the helper can mark the
          // changed group.
          if (!this.m_CurrentParamSet.ResultsToInclude.Equals(this.m_OriginalParamSet.ResultsToInclude)) {
            string originalSelectedRadiobtnText = string.Empty;
            if (this.m_OriginalParamSet.ResultsToInclude == ContentToInclude.VisibleTable) {
              originalSelectedRadiobtnText = this.m_RadioButtonAllResults.Text;
            } else if (this.m_OriginalParamSet.ResultsToInclude == ContentToInclude.HighlightedRows) {
              originalSelectedRadiobtnText = this.m_RadioButtonHighlightedResults.Text;
            } else if (this.m_OriginalParamSet.ResultsToInclude == ContentToInclude.EntireDataFile) {
              originalSelectedRadiobtnText = this.m_RadioButtonEntireFile.Text;
            }

            UIControlUtilities.ClearIcons(this.m_RadioButtonHighlightedResults, this.m_ErrorProvider, this.m_ChangeProvider, this.m_WarningProvider, this.m_ToolTip);
            UIControlUtilities.ClearIcons(this.m_RadioButtonAllResults, this.m_ErrorProvider, this.m_ChangeProvider, this.m_WarningProvider, this.m_ToolTip);
            UIControlUtilities.ClearIcons(this.m_RadioButtonEntireFile, this.m_ErrorProvider, this.m_ChangeProvider, this.m_WarningProvider, this.m_ToolTip);

            UIControlUtilities.SetChangeIconForCheckedRadioBtns(new RadioButton[] { this.m_RadioButtonHighlightedResults, this.m_RadioButtonAllResults, this.m_RadioButtonEntireFile }, this.m_ErrorProvider, this.m_ChangeProvider, this.m_WarningProvider, originalSelectedRadiobtnText, this.m_ToolTip);
          } else {
            UIControlUtilities.ClearIcons(this.m_RadioButtonHighlightedResults, this.m_ErrorProvider, this.m_ChangeProvider, this.m_WarningProvider, this.m_ToolTip);
            UIControlUtilities.ClearIcons(this.m_RadioButtonAllResults, this.m_ErrorProvider, this.m_ChangeProvider, this.m_WarningProvider, this.m_ToolTip);
            UIControlUtilities.ClearIcons(this.m_RadioButtonEntireFile, this.m_ErrorProvider, this.m_ChangeProvider, this.m_WarningProvider, this.m_ToolTip);
          }

          if (!this.m_CurrentParamSet.UseDefaultFilename.Equals(this.m_OriginalParamSet.UseDefaultFilename)) {
            string originalChoice = string.Empty;
            if (this.m_OriginalParamSet.UseDefaultFilename) {
              originalChoice = this.m_autogenerateFolder.Text;
            } else {
              originalChoice = this.m_specifiedFolder.Text;
              // Remove the ending character of the specified option text
              originalChoice = originalChoice.Substring(0, this.m_specifiedFolder.Text.Length - 1);
            }

            UIControlUtilities.ClearIcons(this.m_autogenerateFolder, this.m_ErrorProvider, this.m_ChangeProvider, this.m_WarningProvider, this.m_ToolTip);
            UIControlUtilities.ClearIcons(this.m_specifiedFolder, this.m_ErrorProvider, this.m_ChangeProvider, this.m_WarningProvider, this.m_ToolTip);

            UIControlUtilities.SetChangeIconForCheckedRadioBtns(new RadioButton[] { this.m_autogenerateFolder, this.m_specifiedFolder }, this.m_ErrorProvider, this.m_ChangeProvider, this.m_WarningProvider, originalChoice, this.m_ToolTip);
          } else {
            UIControlUtilities.ClearIcons(this.m_autogenerateFolder, this.m_ErrorProvider, this.m_ChangeProvider, this.m_WarningProvider, this.m_ToolTip);
            UIControlUtilities.ClearIcons(this.m_specifiedFolder, this.m_ErrorProvider, this.m_ChangeProvider, this.m_WarningProvider, this.m_ToolTip);
          }
        }

        // Runs whether or not icons are shown.
        this.ValidateCurrentParameterSet();

        // Whatever the branches above set, a disabled path box ends with no icons.
        if (!this.m_TextFileName.Enabled) {
          UIControlUtilities.ClearIcons(this.m_TextFileName, this.m_ErrorProvider, this.m_ChangeProvider, this.m_WarningProvider, this.m_ToolTip);
        }
      }
    }

    /// <summary>
    /// File types use the save dialog, whose result is handled in OnSaveFileDialog_FileOk. Folder
    /// types use the folder browser. If the path is in error or empty, the save dialog starts from
    /// the stored path instead of the typed text.
    /// </summary>
    private void OnBrowseBtn_Click(object sender, EventArgs e) {
      if (this.ExtensionString(this.m_CurrentParamSet.SelectedDestination).Length > 0) {
        if (this.m_DestPathErrorStatus != FilenameStatus.Error && this.m_TextFileName.Text.Length > 0) {
          // GetFullPath resolves relative typed text against the process's current directory.
          this.m_saveFileDialog.InitialDirectory = System.IO.Path.GetFullPath(this.m_TextFileName.Text);
        } else {
          this.m_saveFileDialog.InitialDirectory = this.m_CurrentParamSet.DestinationPath;
        }

        if (this.m_CurrentParamSet.SelectedDestination == ReportDestination.Text) {
          // Text offers both .txt and .csv; whichever the user picks, OnSaveFileDialog_FileOk
          // renormalizes the name against the extension the delimiter implies.
          this.m_saveFileDialog.Filter = "Data as Text file (*.txt) |*.txt|Data as CSV file (*.csv)|*.csv";
        } else {
          if (this.m_CurrentParamSet.SelectedDestination == ReportDestination.mgf) {
            this.m_saveFileDialog.Filter = "Data as XML file (*.xml) |*.xml";
          } else {
            if (this.m_CurrentParamSet.SelectedDestination == ReportDestination.Excel) {
              this.m_saveFileDialog.Filter = "Data as Excel file (*.xls) |*.xls";
            }
          }
        }

        // The result is not read here; an accepted file name arrives through the FileOk handler.
        this.m_saveFileDialog.ShowDialog(this);
      } else {
        if (this.m_DestPathErrorStatus != FilenameStatus.Error) {
          this.m_folderBrowserDialog.SelectedPath = this.m_TextFileName.Text;
        } else {
          this.m_folderBrowserDialog.SelectedPath = this.m_CurrentParamSet.DestinationPath;
        }


        // Cancelling the folder browser leaves the set and box unchanged.
        if (this.m_folderBrowserDialog.ShowDialog(this) == DialogResult.OK
            && this.m_CurrentParamSet != null) {
          try {
            // The chosen folder is normalized and stored, then UpdateReportDestinationPath
            // recomputes it from the box and redraws the destination captions.
            this.m_TextFileName.Text = this.CheckForTypeAndCorrectPath(this.m_folderBrowserDialog.SelectedPath);
            this.m_CurrentParamSet.DestinationPath = this.m_TextFileName.Text;
            this.UpdateReportDestinationPath();
          } catch (Exception) {
          }

          this.CheckForChanges();
        }
      }

    }

    /// <summary>
    /// FileOk is raised before the dialog closes; e.Cancel is never set, so the dialog always
    /// closes.
    /// </summary>
    private void OnSaveFileDialog_FileOk(object sender, CancelEventArgs e) {
      if (this.m_CurrentParamSet != null) {
        try {
          this.m_TextFileName.Text = this.CheckForTypeAndCorrectPath(this.m_saveFileDialog.FileName);
          this.m_CurrentParamSet.DestinationPath = this.m_TextFileName.Text;
          this.UpdateReportDestinationPath();
        } catch (Exception) {
        }

        this.CheckForChanges();
      }
    }

    /// <summary>
    /// On success the path error is cleared and then reapplied if the last path check failed, so a
    /// parameter-level pass does not hide it. On failure an invalid path parameter forces status
    /// Error, and per-control icons are added only when icons are enabled.
    /// </summary>
    private void ValidateCurrentParameterSet() {
      if (this.m_CurrentParamSet != null) {
        if (this.m_CurrentParamSet.Validate()) {
          this.ResetErrorState();
          this.m_ErrorInfo = string.Empty;
          if (this.m_TextFileName.Enabled) {
            if (this.m_DestPathErrorStatus == FilenameStatus.Error) {
              this.m_ErrorProvider.SetError(this.m_TextFileName, this.m_DestPathErrorMessage);
              UIControlUtilities.SetToolTip(this.m_ToolTip, this.m_TextFileName, this.m_DestPathErrorMessage);
              this.m_ErrorInfo = this.m_DestPathErrorMessage;
            }
          }
        } else {
          if (!this.m_CurrentParamSet[PSetReportCommandBase.KeyDestinationPath].IsValid) {
            this.m_DestPathErrorStatus = FilenameStatus.Error;
          }

          if (this.m_ShowErrorProviderIcons) {
            if (this.m_TextFileName.Enabled) {
              UIControlUtilities.ProcessInvalidParameter(this.m_CurrentParamSet, this.m_TextFileName, this.m_ErrorProvider, this.m_ChangeProvider, this.m_WarningProvider, ref this.m_ErrorInfo, this.m_ToolTip);
            }

            UIControlUtilities.ProcessInvalidParameter(this.m_CurrentParamSet, this.m_DelimiterCmbBox, this.m_ErrorProvider, this.m_ChangeProvider, this.m_WarningProvider, ref this.m_ErrorInfo, this.m_ToolTip);
          }
        }
      }
    }

    /// <summary>
    /// Clears only the path box's error and tooltip; other controls keep their icons.
    /// </summary>
    private void ResetErrorState() {
      this.m_ErrorProvider.SetError(this.m_TextFileName, string.Empty);
      UIControlUtilities.SetToolTip(this.m_ToolTip, this.m_TextFileName, string.Empty);
    }

    /// <summary>
    /// A switch fires CheckedChanged on both the newly unchecked and the newly checked button; only
    /// the checked one writes the value, so each switch writes once.
    /// </summary>
    private void OnContentRadioButtonTypeChange(object sender, EventArgs e) {
      if (this.m_CurrentParamSet != null) {
        RadioButton radioBtn = sender as RadioButton;
        if (radioBtn != null) {
          if (radioBtn.Checked) {
            if (radioBtn == this.m_RadioButtonHighlightedResults) {
              ((IEnumParameter<ContentToInclude>)this.m_CurrentParamSet[radioBtn.Tag.ToString()]).Value =
                  ContentToInclude.HighlightedRows;
            } else if (radioBtn == this.m_RadioButtonAllResults) {
              ((IEnumParameter<ContentToInclude>)this.m_CurrentParamSet[radioBtn.Tag.ToString()]).Value =
                  ContentToInclude.VisibleTable;
            } else if (radioBtn == this.m_RadioButtonEntireFile) {
              ((IEnumParameter<ContentToInclude>)this.m_CurrentParamSet[radioBtn.Tag.ToString()]).Value =
                  ContentToInclude.EntireDataFile;
            }

            this.CheckForChanges();
          }
        }
      }
    }

    /// <summary>
    /// Hooked only to the autogenerate button, so the value written to UseDefaultFilename is true
    /// exactly when autogenerate is chosen.
    /// </summary>
    private void OnAutoGenerateFilenameChange(object sender, EventArgs e) {

      if (this.m_CurrentParamSet != null) {
        RadioButton radioBtn = sender as RadioButton;
        if (radioBtn != null) {
          ((IBoolParameter)this.m_CurrentParamSet[radioBtn.Tag.ToString()]).Value = radioBtn.Checked;

          if (this.m_autogenerateFolder.Checked) {
            this.m_TextFileName.Enabled = false;
            this.m_DestPathErrorMessage = string.Empty;
            this.m_DestPathErrorStatus = FilenameStatus.Valid;
            UIControlUtilities.ClearIcons(this.m_TextFileName, this.m_ErrorProvider, this.m_ChangeProvider, this.m_WarningProvider, this.m_ToolTip);
          } else {
            // Switching to a specified destination refills the box from the stored path and
            // normalizes it.
            this.m_TextFileName.Text = this.m_CurrentParamSet.DestinationPath;
            this.m_TextFileName.Enabled = true;
            this.UpdateReportDestinationPath();
          }

          this.m_BrowseBtn.Enabled = !this.m_autogenerateFolder.Checked;
          this.CheckForChanges();
          // SingleSelectChange is raised here only for an ASCIIMzML destination.
          if (this.m_CurrentParamSet.SelectedDestination == ReportDestination.ASCIIMzML) {
            EventHelper.FireEventSynchronously(this.SingleSelectChange, !this.m_autogenerateFolder.Checked);
          }
        }
      }
    }

    private void OnOnlyVisibleColumnsChange(object sender, EventArgs e) {
      if (this.m_CurrentParamSet != null) {
        CheckBox checkBox = sender as CheckBox;
        if (checkBox != null) {
          ((IBoolParameter)this.m_CurrentParamSet[checkBox.Tag.ToString()]).Value = checkBox.Checked;
          this.OnValueChange(sender);
        }
      }
    }

    /// <summary>
    /// A change icon is considered only for enabled controls with a non-empty Tag; other controls
    /// have their icons cleared.
    /// </summary>
    private void OnValueChange(object sender) {
      if (this.m_ShowErrorProviderIcons && this.m_CurrentParamSet != null) {
        Control eventControl = sender as Control;
        if (eventControl != null) {
          if (eventControl.Tag != null && eventControl.Tag.ToString() != string.Empty && eventControl.Enabled) {
            string originalValue = this.GetOriginalValueString(eventControl);
            UIControlUtilities.CheckForChangedParamAndSetIcon(this.m_CurrentParamSet,
                                                              this.m_OriginalParamSet,
                                                              eventControl, this.m_ErrorProvider, this.m_ChangeProvider, this.m_WarningProvider,
                                    originalValue, this.m_ToolTip);
          } else {
            UIControlUtilities.ClearIcons(eventControl, this.m_ErrorProvider, this.m_ChangeProvider, this.m_WarningProvider, this.m_ToolTip);
          }
        }
      }
    }

    /// <summary>
    /// Radio buttons in the destination or contents box return the captions saved at population;
    /// other tagged controls return the original set's ValueString for the key in their Tag.
    /// </summary>
    private string GetOriginalValueString(Control eventControl) {
      string originalValue = string.Empty;
      if (eventControl is CheckBox) {
        if (((CheckBox)eventControl).Checked) {
          originalValue = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.Unchecked;
        } else {
          originalValue = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.Checked;
        }
      } else {
        if (eventControl is RadioButton && this.m_destinationGroupBox.Contains(eventControl)) {
          return this.m_lastSelectedDestinationText;
        } else if (eventControl is RadioButton && this.m_contentsGroupBox.Contains(eventControl)) {
          return this.m_lastSelectedContentsText;
        } else {
          IParameter parameter = ((IParameterSet)this.m_OriginalParamSet)[eventControl.Tag.ToString()];
          originalValue = parameter.ValueString;
        }
      }
      return originalValue;
    }

    // This event handler is needed to let the user select a parameter while having the emphasized lable be the one that has an error
    // associated with it ... overriding the image of the white arrow in corner (this.m_errorProviderFocusIndicator)
    //
    // this code could be factored out into another class and added to all UI controls
    //
    // also note that using the OnControl_Click(object sender, EventArgs e)? does not work, it only
    // fires for the title region (TopMost GroupControl) but not on the white arrow (this.m_errorProviderFocusIndicator)
    //
    // we use OnMouseDown, because this is the basic event that the selection of the list and
    // the emphasis of the header on other controls.
    private void OnMouseDownOnGroupBox(object sender, MouseEventArgs e) {
      base.OnMouseDown(e);
    }

    /// <summary>
    /// Hooked by the designer; keeps the browse button and path box following the specified option,
    /// and clears the path status when the box is disabled so a stale error does not block
    /// validation.
    /// </summary>
    private void OnSpecifiedFolder_CheckedChanged(object sender, EventArgs e) {
      this.m_BrowseBtn.Enabled = this.m_specifiedFolder.Checked;
      if (this.m_TextFileName.Enabled != this.m_specifiedFolder.Checked) {
        this.m_TextFileName.Enabled = this.m_specifiedFolder.Checked;
        if (!this.m_TextFileName.Enabled) {
          this.m_DestPathErrorMessage = string.Empty;
          this.m_DestPathErrorStatus = FilenameStatus.Valid;
        }
      }
      this.CheckForChanges();
    }

    #endregion
  }
}
