using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Resources;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;

namespace Agilent.MassSpectrometry.DataAnalysis
{

   /// <summary>
   /// This class is a UI parameter control that
   /// contains a group of radio buttons used
   /// to edit the storage options for Chromatogram data. Mainly it contains ChromatogramExtractionMode.
   /// </summary>
   [DesignTimeVisible(false)]
   public class ChromExtractionFormatControl : BaseUIParamControl, IParamControl
   {
      // Declare and instantiate a static TraceSwitch.
      private static TraceSwitch ts = new TraceSwitch("ChromExtractionFormatControl",
                                                      "ChromExtractionFormatControl debugging");
      /// <summary>
      /// Holds the pair taken from ParameterSets. Both stay null until that setter finds a matching
      /// pair, and most methods below dereference them without a null check.
      /// </summary>
      private PSetStoredDataOptions m_OriginalParamSet;
      private PSetStoredDataOptions m_CurrentParamSet;
      private bool m_ShowErrorProviderIcons = true;
      private List<string> m_ListOfKeys = new List<string>();
      private List<Control> m_ListOfControls = new List<Control>();

      private IContainer components;
      private GroupBox groupBox2;
      private RadioButton m_RdChromProfile;
      private RadioButton m_RdChromPeak;
      private RadioButton m_RdChromProfileElsePeak;
      private RadioButton m_RdChromPeakElseProfile;

      /// <summary>
      /// This event signals that a single parameter is changed.
      /// </summary>
      public event ParamControlPartialDataEventHandler PartialDataChangeEvent;

      #region constructor

      /// <summary>
      /// Constructor.
      /// </summary>
      public ChromExtractionFormatControl()
      {
         InitializeComponent();

         // Tags and lists must be filled before the handlers and the later validation use them.
         AssociateControlsWithParameters();
         EnableEventHandlers();
         m_Timer.Tick += new EventHandler(m_Timer_Tick);

         // Exactly one slot is created, because the control edits a single pair of sets. The
         // ParameterSets setter writes into slot 0.
         m_PSets = new PSetReferences[1];
      }

      #endregion

      #region IParamControl Members

      void IParamControl.ForceValidation()
      {
         DoForcedValidation();
      }

      bool IParamControl.AreParameterSetsEqual()
      {
         Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

         return AreAllParameterSetsEqual();
      }

      void IParamControl.Default()
      {
         Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

         // The UI is refreshed only when the base class reports that the sets were changed.
         if (SetParameterSetsToDefault() == true)
         {
            PopulateUIControl(m_CurrentParamSet);
            CheckForChangesAndSetIcon();

            // Default clears old errors before revalidating, so errors from the replaced values do
            // not remain.
            ResetErrorState();
            ValidateCurrentParameterSet();
         }
      }
      string IParamControl.ErrorMessage
      {
         get { return m_ErrorInfo; }
      }
      bool IParamControl.IsCurrentSetValid()
      {
         Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

         return AreCurrentSetsValid();
      }
      void IParamControl.Reset()
      {
         Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

         // The UI is refreshed only when the base class reports that the reset took place.
         if (ResetUIControl() == true)
         {
            PopulateUIControl(m_CurrentParamSet);
            CheckForChangesAndSetIcon();
            // Reset clears old errors before revalidating, so errors from the discarded edits do
            // not remain.
            ResetErrorState();
            ValidateCurrentParameterSet();
         }
      }
      /// <summary>
      /// Callers must go through ParameterSets. Both the getter and the setter here always throw.
      /// </summary>
      IParameterSet IParamControl.CurrentParameterSet
      {
         get
         {
            // this should not get called for this class
            throw new NotSupportedException();
         }
         set
         {
            // this should not get called for this class
            throw new NotSupportedException();
         }
      }
      /// <summary>
      /// Callers must go through ParameterSets. Both the getter and the setter here always throw.
      /// </summary>
      IParameterSet IParamControl.OriginalParameterSet
      {
         get
         {
            // this should not get called for this class
            throw new NotSupportedException();
         }
         set
         {
            // this should not get called for this class
            throw new NotSupportedException();
         }
      }
      PSetReferences[] IParamControl.ParameterSets
      {
         get { return m_PSets; }
         set
         {
            // A null array is ignored, and the current state is kept.
            if (value != null)
            {
         PSetStoredDataOptions origPSet = null;
         PSetStoredDataOptions currPSet = null;

         foreach (PSetReferences refs in value)
                  {
            origPSet = refs.OriginalPSet as PSetStoredDataOptions;

            if (origPSet != null)
                      {
               currPSet = refs.CurrentPSet as PSetStoredDataOptions;

               if (currPSet != null)
                  {
                  // Only the first entry whose original and current sets are both
                  // PSetStoredDataOptions is used, and the loop stops there. Entries of other
                  // types are skipped. If no entry matches, the sets and the UI from the last call
                  // stay as they were.
                  m_OriginalParamSet = origPSet;
                  m_CurrentParamSet  = currPSet;

                  m_PSets[0].OriginalPSet = m_OriginalParamSet;
                  m_PSets[0].CurrentPSet  = m_CurrentParamSet;

                  // The order matters. Labels and checked state must be in place before the change
                  // check, because that check reads radio.Checked. Validation runs last so its
                  // error icons are not wiped by the ClearIcons call inside the change check.
                  DisplayLabels();
                  PopulateUIControl(m_CurrentParamSet);
                  CheckForChangesAndSetIcon();
                  ValidateCurrentParameterSet();

                  break;
                        }
                    }
                }
            }
        }
      }

      bool IParamControl.ShowErrorProviderIcons
      {
         get { return m_ShowErrorProviderIcons; }
         set { m_ShowErrorProviderIcons = value; }
      }

      #endregion

      #region Private Methods

      /// <summary>
      /// This method associates each control with a key - which will serve
      /// as the property grid label for this control.
      /// </summary>
      private void AssociateControlsWithParameters()
      {
         // All four buttons share one key, because together they edit a single value.
         m_RdChromPeakElseProfile.Tag      = PSetStoredDataOptions.KeyChromExtractionMode;
         m_RdChromProfileElsePeak.Tag      = PSetStoredDataOptions.KeyChromExtractionMode;
         m_RdChromPeak.Tag                 = PSetStoredDataOptions.KeyChromExtractionMode;
         m_RdChromProfile.Tag              = PSetStoredDataOptions.KeyChromExtractionMode;

       // list of keys for which this control is returns an error and will be highlighted in red emanating
       // from the Default Data Properties control
       m_ListOfKeys.Add(PSetStoredDataOptions.KeyExtractionMode);
       // Both the chromatogram key and the spectrum key are listed. An error reported under either
       // key is therefore shown on these buttons.
       m_ListOfKeys.Add(PSetStoredDataOptions.KeyChromExtractionMode);

       // list of controls for which this control is returns an error and will be highlighted in red
       m_ListOfControls.Add(m_RdChromPeakElseProfile);
       // The change check, validation and icon clearing all walk this list, so a new button must
       // be added here too.
       m_ListOfControls.Add(m_RdChromProfileElsePeak);
       m_ListOfControls.Add(m_RdChromPeak);
       m_ListOfControls.Add(m_RdChromProfile);
      }

      /// <summary>
      /// This method enables the UI event handlers.
      /// </summary>
      private void EnableEventHandlers()
      {
         m_RdChromPeakElseProfile.Click += OnRadioButtonClick;
         m_RdChromProfileElsePeak.Click += OnRadioButtonClick;
         m_RdChromPeak.Click            += OnRadioButtonClick;
         m_RdChromProfile.Click         += OnRadioButtonClick;

         // MouseDown is detached and reattached together with the Click handlers in the disable
         // and enable pair.
         groupBox2.MouseDown += OnMouseDownOnGroupBox;
      }
      /// <summary>
      /// This method disables the UI event handlers.
      /// </summary>
      private void DisableEventHandlers()
      {
         m_RdChromPeakElseProfile.Click -= OnRadioButtonClick;
         m_RdChromProfileElsePeak.Click -= OnRadioButtonClick;
         m_RdChromPeak.Click            -= OnRadioButtonClick;
         m_RdChromProfile.Click         -= OnRadioButtonClick;

         groupBox2.MouseDown -= OnMouseDownOnGroupBox;
      }
      /// <summary>
      /// This method displays string resources to let the user
      /// know what parameter type the various controls represent.
      /// </summary>
      private void DisplayLabels()
      {
         m_RdChromPeakElseProfile.Text     = BaseUtilities.GetEnumString(DesiredMSStorageType.PeakElseProfile, true);
         m_RdChromProfileElsePeak.Text     = BaseUtilities.GetEnumString(DesiredMSStorageType.ProfileElsePeak, true);
         m_RdChromPeak.Text                = BaseUtilities.GetEnumString(DesiredMSStorageType.Peak, true);
         m_RdChromProfile.Text             = BaseUtilities.GetEnumString(DesiredMSStorageType.Profile, true);

         // This panel edits ChromExtractionMode. The spectrum panel edits ExtractionMode with the
         // same four choices.
         groupBox2.Text = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.StoredDataControl_ChromDataFormat;
      }
      /// <summary>
      /// This method populates the UI control using the parameter set passed in.
      /// </summary>
      /// <param name="paramSet"></param>
      private void PopulateUIControl(PSetStoredDataOptions paramSet)
      {
         // Click handlers are detached while the buttons are set from the parameter set, so
         // loading values is never written back as a user choice. They are reattached below
         // whether or not paramSet is null.
         DisableEventHandlers();

         if (paramSet != null)
         {
            // A mode with no matching case leaves the previous radio selection unchanged.
            switch (paramSet.ChromExtractionMode)
            {
               case DesiredMSStorageType.Profile:
                  m_RdChromProfile.Checked = true;
                  break;

               case DesiredMSStorageType.Peak:
                  m_RdChromPeak.Checked = true;
                  break;

               case DesiredMSStorageType.ProfileElsePeak:
                  m_RdChromProfileElsePeak.Checked = true;
                  break;

               case DesiredMSStorageType.PeakElseProfile:
                  m_RdChromPeakElseProfile.Checked = true;
                  break;
            }
         }

         EnableEventHandlers();
      }

      /// <summary>
      /// This method asks the current parameter set to go validate itself.
      /// </summary>
      private void ValidateCurrentParameterSet()
      {
         // This requires m_CurrentParamSet to be assigned. On success, the shared helper updates
         // the providers for both mode keys across all four buttons. On failure, each button is
         // processed in turn, and m_ErrorInfo is passed by ref so the helper can write the message
         // into it.
         if (m_CurrentParamSet.Validate() == true)
         {
            UIControlUtilities.SetErrorAndWarningProviderForControls(m_ListOfKeys, m_ListOfControls, m_ErrorProvider, m_WarningProvider);
            return;
         }

         // Process the invalid parameter for each control
         foreach (RadioButton rdBtn in m_ListOfControls.OfType<RadioButton>())
            UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, rdBtn, m_ErrorProvider, m_ChangeProvider,
                                                       m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
      }
      /// <summary>
      /// This method resets the error state on the control.
      /// </summary>
      private void ResetErrorState()
      {
       Control[] resetControls = new Control[] {
          m_RdChromPeakElseProfile,
          m_RdChromProfileElsePeak,
          m_RdChromPeak,
          m_RdChromProfile,
       };

       UIControlUtilities.ResetErrorState(resetControls, m_ErrorProvider);
      }
      /// <summary>
      /// This method checks to see if the current parameter value
      /// matches the original parameter value.
      /// If the values are different, the warning provider is set to show
      /// a warning icon next to the control.
      /// </summary>
      private void CheckForChangesAndSetIcon()
      {
         // The original set's mode is turned into the same display string used for the labels and
         // passed along as the original value. This requires m_OriginalParamSet to be assigned.
         string originalValue = BaseUtilities.GetEnumString(m_OriginalParamSet.ChromExtractionMode, true);

         // Iterrate through the controls and check for changes and set the icon
         foreach (RadioButton radio in m_ListOfControls.OfType<RadioButton>())
         {
            // Every button is cleared, but only the checked one gets a new icon. Moving the
            // selection therefore leaves no stale icon on the button that was checked before.
            ClearIcons(radio);

            if (radio.Checked)
               UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, radio,
                                                                 m_ErrorProvider, m_ChangeProvider,
                                                                 m_WarningProvider, originalValue, m_ToolTip);
         }
      }
      /// <summary>
      /// This method is called when the timer's interval is up.
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private void m_Timer_Tick(object sender, EventArgs e)
      {
         UIControlUtilities.HandleTimerEvent(m_Timer);
      }

      /// <summary>
      /// This method clears the icons being displayed.
      /// </summary>
      /// <param name="control"></param>
      private void ClearIcons(Control control)
      {
         UIControlUtilities.ClearIcons(control, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
      }

      #endregion

      #region Control Event Handlers

      /// <summary>
      /// Stores the extraction mode that belongs to the clicked radio button
      /// in the current parameter set.
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private void OnRadioButtonClick(object sender, EventArgs e)
      {
         // Clicks that arrive before ParameterSets has supplied a set are ignored.
         if (m_CurrentParamSet != null)
         {
            RadioButton radio = sender as RadioButton;

            if (radio == m_RdChromPeakElseProfile)
               m_CurrentParamSet.ChromExtractionMode = DesiredMSStorageType.PeakElseProfile;
            else if (radio == m_RdChromProfileElsePeak)
               m_CurrentParamSet.ChromExtractionMode = DesiredMSStorageType.ProfileElsePeak;
            else if (radio == m_RdChromPeak)
               m_CurrentParamSet.ChromExtractionMode = DesiredMSStorageType.Peak;
            else if (radio == m_RdChromProfile)
               m_CurrentParamSet.ChromExtractionMode = DesiredMSStorageType.Profile;

            // The change icons are refreshed before validation, because ClearIcons clears the
            // error provider as well. If validation ran first, its icons would be removed.
            CheckForChangesAndSetIcon();
            ValidateCurrentParameterSet();
         }
      }

      /// <summary>
      /// This handles the mouse down.  this allows the control to be
      /// dragged by clicking on blank area in the control
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private void OnMouseDownOnGroupBox(object sender, MouseEventArgs e)
      {
         // A mouse-down on the group box is forwarded to this control's own mouse-down handling.
         // Otherwise the group box would swallow it.
         base.OnMouseDown(e);
      }

      #endregion

      #region Component Designer generated code

      /// <summary>
      /// Clean up any resources being used.
      /// </summary>
      /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
      protected override void Dispose(bool disposing)
      {
         if (disposing && (components != null))
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      private void InitializeComponent()
      {
         ComponentResourceManager resources = new ComponentResourceManager(typeof(StoredDataControl));
         this.groupBox2 = new GroupBox();
         this.m_RdChromProfile = new RadioButton();
         this.m_RdChromPeak = new RadioButton();
         this.m_RdChromProfileElsePeak = new RadioButton();
         this.m_RdChromPeakElseProfile = new RadioButton();
         ((ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
         ((ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
         ((ISupportInitialize)(this.m_WarningProvider)).BeginInit();
         this.groupBox2.SuspendLayout();
         this.SuspendLayout();
         // 
         // groupBox2
         // 
         this.groupBox2.Controls.Add(this.m_RdChromProfile);
         this.groupBox2.Controls.Add(this.m_RdChromPeak);
         this.groupBox2.Controls.Add(this.m_RdChromProfileElsePeak);
         this.groupBox2.Controls.Add(this.m_RdChromPeakElseProfile);
         resources.ApplyResources(this.groupBox2, "groupBox2");
         this.groupBox2.Name = "groupBox2";
         this.groupBox2.TabStop = false;
         // 
         // m_RdChromProfile
         // 
         resources.ApplyResources(this.m_RdChromProfile, "m_RdChromProfile");
         this.m_RdChromProfile.Name = "m_RdChromProfile";
         this.m_RdChromProfile.TabStop = true;
         this.m_RdChromProfile.UseVisualStyleBackColor = true;
         // 
         // m_RdChromPeak
         // 
         resources.ApplyResources(this.m_RdChromPeak, "m_RdChromPeak");
         this.m_RdChromPeak.Name = "m_RdChromPeak";
         this.m_RdChromPeak.TabStop = true;
         this.m_RdChromPeak.UseVisualStyleBackColor = true;
         // 
         // m_RdChromProfileElsePeak
         // 
         resources.ApplyResources(this.m_RdChromProfileElsePeak, "m_RdChromProfileElsePeak");
         this.m_RdChromProfileElsePeak.Name = "m_RdChromProfileElsePeak";
         this.m_RdChromProfileElsePeak.TabStop = true;
         this.m_RdChromProfileElsePeak.UseVisualStyleBackColor = true;
         // 
         // m_RdChromPeakElseProfile
         // 
         resources.ApplyResources(this.m_RdChromPeakElseProfile, "m_RdChromPeakElseProfile");
         this.m_RdChromPeakElseProfile.Name = "m_RdChromPeakElseProfile";
         this.m_RdChromPeakElseProfile.TabStop = true;
         this.m_RdChromPeakElseProfile.UseVisualStyleBackColor = true;
         // 
         // StoredDataControl
         // 
         this.AutoScaleMode = AutoScaleMode.Inherit;
         this.BorderStyle = BorderStyle.FixedSingle;
         this.Controls.Add(this.groupBox2);
         this.Name = "StoredDataControl";
         resources.ApplyResources(this, "$this");
         this.Controls.SetChildIndex(this.groupBox2, 0);
         ((ISupportInitialize)(this.m_ChangeProvider)).EndInit();
         ((ISupportInitialize)(this.m_ErrorProvider)).EndInit();
         ((ISupportInitialize)(this.m_WarningProvider)).EndInit();
         this.groupBox2.ResumeLayout(false);
         this.groupBox2.PerformLayout();
         this.ResumeLayout(false);
      }

      #endregion
   }

   /// <summary>
   /// This class is a UI parameter control that
   /// contains a group of radio buttons used
   /// to edit the storage options such as Default data extraction mode is
   /// Profile or Peak or Profile but if not Peak or vice versa.
   /// </summary>
   [DesignTimeVisible(false)]
   public class SpectrumExtractionFormatControl : BaseUIParamControl, IParamControl
    {
      // Declare and instantiate a static TraceSwitch.
      private static TraceSwitch ts = new TraceSwitch("SpectrumExtractionFormatControl",
                                                      "SpectrumExtractionFormatControl debugging");
      /// <summary>
      /// Holds the pair taken from ParameterSets. Both stay null until that setter finds a matching
      /// pair, and most methods below dereference them without a null check.
      /// </summary>
      private PSetStoredDataOptions m_OriginalParamSet;
      private PSetStoredDataOptions m_CurrentParamSet;
      private bool m_ShowErrorProviderIcons            = true;
      private List<string> m_ListOfKeys                = new List<string>();
      private List<Control> m_ListOfControls           = new List<Control>();

      private IContainer components;
      private GroupBox groupBox1;
      private RadioButton m_RdProfile;
      private RadioButton m_RdPeak;
      private RadioButton m_RdProfileElsePeak;
      private RadioButton m_RdPeakElseProfile;

        #region constructor

      /// <summary>
      /// Constructor.
      /// </summary>
        public SpectrumExtractionFormatControl()
      {
         InitializeComponent();

         // Tags and lists must be filled before the handlers and the later validation use them.
         AssociateControlsWithParameters();
         EnableEventHandlers();
         m_Timer.Tick += new EventHandler(m_Timer_Tick);

         // Exactly one slot is created, because the control edits a single pair of sets. The
         // ParameterSets setter writes into slot 0.
         m_PSets = new PSetReferences[1];
      }
      #endregion

      /// <summary>
      /// This event signals that a single parameter is changed.
      /// </summary>
      public event ParamControlPartialDataEventHandler PartialDataChangeEvent;

        #region IParamControl Members

        void IParamControl.ForceValidation()
        {
            DoForcedValidation();
        }

        bool IParamControl.AreParameterSetsEqual()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            return AreAllParameterSetsEqual();
        }

        void IParamControl.Default()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            // The UI is refreshed only when the base class reports that the sets were changed.
            if (SetParameterSetsToDefault() == true)
            {
                PopulateUIControl(m_CurrentParamSet);
                CheckForChangesAndSetIcon();

                // Default clears old errors before revalidating, so errors from the replaced
                // values do not remain.
                ResetErrorState();
                ValidateCurrentParameterSet();
            }
        }
        string IParamControl.ErrorMessage
        {
            get { return m_ErrorInfo; }
        }
        bool IParamControl.IsCurrentSetValid()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            return AreCurrentSetsValid();
        }
        void IParamControl.Reset()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);

            // The UI is refreshed only when the base class reports that the reset took place.
            if (ResetUIControl() == true)
            {
                PopulateUIControl(m_CurrentParamSet);
                CheckForChangesAndSetIcon();
                // Reset clears old errors before revalidating, so errors from the discarded edits
                // do not remain.
                ResetErrorState();
                ValidateCurrentParameterSet();
            }
        }
        /// <summary>
        /// Callers must go through ParameterSets. Both the getter and the setter here always throw.
        /// </summary>
        IParameterSet IParamControl.CurrentParameterSet
        {
            get
            {
                // this should not get called for this class
                throw new NotSupportedException();
            }
            set
            {
                // this should not get called for this class
                throw new NotSupportedException();
            }
        }
        /// <summary>
        /// Callers must go through ParameterSets. Both the getter and the setter here always throw.
        /// </summary>
        IParameterSet IParamControl.OriginalParameterSet
        {
            get
            {
                // this should not get called for this class
                throw new NotSupportedException();
            }
            set
            {
                // this should not get called for this class
                throw new NotSupportedException();
            }
        }
        PSetReferences[] IParamControl.ParameterSets
        {
            get { return m_PSets; }
            set
            {
                // A null array is ignored, and the current state is kept.
                if (value != null)
                {
               PSetStoredDataOptions origPSet = null;
               PSetStoredDataOptions currPSet = null;

               foreach (PSetReferences refs in value)
                  {
               origPSet = refs.OriginalPSet as PSetStoredDataOptions;

               if (origPSet != null)
                     {
                  currPSet = refs.CurrentPSet as PSetStoredDataOptions;

                  if (currPSet != null)
                     {
                     // Only the first entry whose original and current sets are both
                     // PSetStoredDataOptions is used, and the loop stops there. Entries of other
                     // types are skipped. If no entry matches, the sets and the UI from the last
                     // call stay as they were.
                     m_OriginalParamSet = origPSet;
                     m_CurrentParamSet = currPSet;

                     m_PSets[0].OriginalPSet = m_OriginalParamSet;
                     m_PSets[0].CurrentPSet  = m_CurrentParamSet;

                     // The order matters. Labels and checked state must be in place before the
                     // change check, because that check reads radio.Checked. Validation runs last
                     // so its error icons are not wiped by the ClearIcons call inside the change
                     // check.
                     DisplayLabels();

                     PopulateUIControl(m_CurrentParamSet);
                     CheckForChangesAndSetIcon();
                     ValidateCurrentParameterSet();

                     break;
                        }
                    }
                }
            }
        }
      }

        bool IParamControl.ShowErrorProviderIcons
        {
            get { return m_ShowErrorProviderIcons; }
            set { m_ShowErrorProviderIcons = value; }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// This method associates each control with a key - which will serve
        /// as the property grid label for this control.
        /// </summary>
        private void AssociateControlsWithParameters()
        {
            // All four buttons share one key, because together they edit a single value.
            m_RdPeakElseProfile.Tag      = PSetStoredDataOptions.KeyExtractionMode;
            m_RdProfileElsePeak.Tag      = PSetStoredDataOptions.KeyExtractionMode;
            m_RdPeak.Tag                 = PSetStoredDataOptions.KeyExtractionMode;
            m_RdProfile.Tag              = PSetStoredDataOptions.KeyExtractionMode;

         // list of keys for which this control is returns an error and will be highlighted in red emanating
         // from the Default Data Properties control
         m_ListOfKeys.Add(PSetStoredDataOptions.KeyExtractionMode);
         // Both the chromatogram key and the spectrum key are listed. An error reported under
         // either key is therefore shown on these buttons.
         m_ListOfKeys.Add(PSetStoredDataOptions.KeyChromExtractionMode);

         // list of controls for which this control is returns an error and will be highlighted in red
         m_ListOfControls.Add(m_RdPeakElseProfile);
         // The change check, validation and icon clearing all walk this list, so a new button must
         // be added here too.
         m_ListOfControls.Add(m_RdProfileElsePeak);
         m_ListOfControls.Add(m_RdPeak);
         m_ListOfControls.Add(m_RdProfile);
      }

      /// <summary>
      /// This method enables the UI event handlers.
      /// </summary>
        private void EnableEventHandlers()
        {
         m_RdPeakElseProfile.Click += OnRadioButtonClick;
         m_RdProfileElsePeak.Click += OnRadioButtonClick;
         m_RdPeak.Click            += OnRadioButtonClick;
         m_RdProfile.Click         += OnRadioButtonClick;

         // MouseDown is detached and reattached together with the Click handlers in the disable
         // and enable pair.
         groupBox1.MouseDown += OnMouseDownOnGroupBox;
        }
      /// <summary>
      /// This method disables the UI event handlers.
      /// </summary>
        private void DisableEventHandlers()
        {
         m_RdPeakElseProfile.Click -= OnRadioButtonClick;
         m_RdProfileElsePeak.Click -= OnRadioButtonClick;
         m_RdPeak.Click            -= OnRadioButtonClick;
         m_RdProfile.Click         -= OnRadioButtonClick;

         groupBox1.MouseDown -= OnMouseDownOnGroupBox;
        }
      /// <summary>
      /// This method displays string resources to let the user
      /// know what parameter type the various controls represent.
      /// </summary>
        private void DisplayLabels()
        {
         m_RdPeakElseProfile.Text     = BaseUtilities.GetEnumString(DesiredMSStorageType.PeakElseProfile, true);
         m_RdProfileElsePeak.Text     = BaseUtilities.GetEnumString(DesiredMSStorageType.ProfileElsePeak, true);
         m_RdPeak.Text                = BaseUtilities.GetEnumString(DesiredMSStorageType.Peak, true);
         m_RdProfile.Text             = BaseUtilities.GetEnumString(DesiredMSStorageType.Profile, true);

         // This panel edits ExtractionMode. The chromatogram panel edits ChromExtractionMode with
         // the same four choices.
         groupBox1.Text = Agilent.MassSpectrometry.DataAnalysis.Properties.Resources.StoredDataControl_MassSpecDataFormat;
      }
      /// <summary>
      /// This method populates the UI control using the parameter set passed in.
      /// </summary>
      /// <param name="paramSet"></param>
      private void PopulateUIControl(PSetStoredDataOptions paramSet)
      {
         // Click handlers are detached while the buttons are set from the parameter set, so
         // loading values is never written back as a user choice. They are reattached below
         // whether or not paramSet is null.
         DisableEventHandlers();

         if (paramSet != null)
         {
            // A mode with no matching case leaves the previous radio selection unchanged.
            switch (paramSet.ExtractionMode)
            {
               case DesiredMSStorageType.Profile:
                  m_RdProfile.Checked = true;
                  break;

               case DesiredMSStorageType.Peak:
                  m_RdPeak.Checked = true;
                  break;

               case DesiredMSStorageType.ProfileElsePeak:
                  m_RdProfileElsePeak.Checked = true;
                  break;

               case DesiredMSStorageType.PeakElseProfile:
                  m_RdPeakElseProfile.Checked = true;
                  break;
            }
         }

         EnableEventHandlers();
      }

      /// <summary>
      /// This method asks the current parameter set to go validate itself.
      /// </summary>
       private void ValidateCurrentParameterSet()
       {
          // This requires m_CurrentParamSet to be assigned. On success, the shared helper updates
          // the providers for both mode keys across all four buttons. On failure, each button is
          // processed in turn, and m_ErrorInfo is passed by ref so the helper can write the
          // message into it.
          if (m_CurrentParamSet.Validate() == true)
          {
             UIControlUtilities.SetErrorAndWarningProviderForControls(m_ListOfKeys, m_ListOfControls, m_ErrorProvider, m_WarningProvider);
             return;
          }

          // Process the invalid parameter for each control
          foreach (RadioButton rdBtn in m_ListOfControls.OfType<RadioButton>())
             UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, rdBtn, m_ErrorProvider, m_ChangeProvider,
                                                        m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
        }
      /// <summary>
      /// This method resets the error state on the control.
      /// </summary>
       private void ResetErrorState()
       {
          // The reset covers the same four buttons as the validation and change checks.
          UIControlUtilities.ResetErrorState(m_ListOfControls.ToArray(), m_ErrorProvider);
       }
      /// <summary>
      /// This method checks to see if the current parameter value
      /// matches the original parameter value.
      /// If the values are different, the warning provider is set to show
      /// a warning icon next to the control.
      /// </summary>
       private void CheckForChangesAndSetIcon()
       {
          // The original set's mode is turned into the same display string used for the labels and
          // passed along as the original value. This requires m_OriginalParamSet to be assigned.
          string originalValue = BaseUtilities.GetEnumString(m_OriginalParamSet.ExtractionMode, true);

          // Iterrate through the controls and check for changes and set the icon
          foreach (RadioButton radio in m_ListOfControls.OfType<RadioButton>())
          {
             // Every button is cleared, but only the checked one gets a new icon. Moving the
             // selection therefore leaves no stale icon on the button that was checked before.
             ClearIcons(radio);

             if (radio.Checked)
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, radio,
                                                                  m_ErrorProvider, m_ChangeProvider, 
                                                                  m_WarningProvider, originalValue, m_ToolTip);
          }
       }
      /// <summary>
      /// This method is called when the timer's interval is up.
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
       private void m_Timer_Tick(object sender, EventArgs e)
       {
          UIControlUtilities.HandleTimerEvent(m_Timer);
       }

      /// <summary>
      /// This method clears the icons being displayed.
      /// </summary>
      /// <param name="control"></param>
       private void ClearIcons(Control control)
       {
          UIControlUtilities.ClearIcons(control, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
       }

        #endregion

        #region Control Event Handlers

      /// <summary>
      /// Stores the extraction mode that belongs to the clicked radio button
      /// in the current parameter set.
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
       private void OnRadioButtonClick(object sender, EventArgs e)
       {
          // Clicks that arrive before ParameterSets has supplied a set are ignored.
          if (m_CurrentParamSet != null)
          {
             RadioButton radio = sender as RadioButton;

             if (radio == m_RdPeakElseProfile)
                m_CurrentParamSet.ExtractionMode = DesiredMSStorageType.PeakElseProfile;
             else if (radio == m_RdProfileElsePeak)
                m_CurrentParamSet.ExtractionMode = DesiredMSStorageType.ProfileElsePeak;
             else if (radio == m_RdPeak)
                m_CurrentParamSet.ExtractionMode = DesiredMSStorageType.Peak;
             else if (radio == m_RdProfile)
                m_CurrentParamSet.ExtractionMode = DesiredMSStorageType.Profile;

             // The change icons are refreshed before validation, because ClearIcons clears the
             // error provider as well. If validation ran first, its icons would be removed.
             CheckForChangesAndSetIcon();
             ValidateCurrentParameterSet();
          }
       }

      /// <summary>
      /// This handles the mouse down.  this allows the control to be
      /// dragged by clicking on blank area in the control
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
       private void OnMouseDownOnGroupBox(object sender, MouseEventArgs e)
       {
          // A mouse-down on the group box is forwarded to this control's own mouse-down handling.
          // Otherwise the group box would swallow it.
          base.OnMouseDown(e);
       }

        #endregion

        #region Component Designer generated code

      /// <summary>
      /// Clean up any resources being used.
      /// </summary>
      /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
       protected override void Dispose(bool disposing)
       {
          if (disposing && (components != null))
          {
             components.Dispose();
          }
          base.Dispose(disposing);
       }

       private void InitializeComponent()
       {
          ComponentResourceManager resources = new ComponentResourceManager(typeof(SpectrumExtractionFormatControl));
          this.groupBox1 = new GroupBox();
          this.m_RdProfile = new RadioButton();
          this.m_RdPeak = new RadioButton();
          this.m_RdProfileElsePeak = new RadioButton();
          this.m_RdPeakElseProfile = new RadioButton();
          ((ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
          ((ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
          ((ISupportInitialize)(this.m_WarningProvider)).BeginInit();
          this.groupBox1.SuspendLayout();
          this.SuspendLayout();
          // 
          // groupBox1
          // 
          this.groupBox1.Controls.Add(this.m_RdProfile);
          this.groupBox1.Controls.Add(this.m_RdPeak);
          this.groupBox1.Controls.Add(this.m_RdProfileElsePeak);
          this.groupBox1.Controls.Add(this.m_RdPeakElseProfile);
          resources.ApplyResources(this.groupBox1, "groupBox1");
          this.groupBox1.Name = "groupBox1";
          this.groupBox1.TabStop = false;
          // 
          // m_RdProfile
          // 
          resources.ApplyResources(this.m_RdProfile, "m_RdProfile");
          this.m_RdProfile.Name = "m_RdProfile";
          this.m_RdProfile.TabStop = true;
          this.m_RdProfile.UseVisualStyleBackColor = true;
          // 
          // m_RdPeak
          // 
          resources.ApplyResources(this.m_RdPeak, "m_RdPeak");
          this.m_RdPeak.Name = "m_RdPeak";
          this.m_RdPeak.TabStop = true;
          this.m_RdPeak.UseVisualStyleBackColor = true;
          // 
          // m_RdProfileElsePeak
          // 
          resources.ApplyResources(this.m_RdProfileElsePeak, "m_RdProfileElsePeak");
          this.m_RdProfileElsePeak.Name = "m_RdProfileElsePeak";
          this.m_RdProfileElsePeak.TabStop = true;
          this.m_RdProfileElsePeak.UseVisualStyleBackColor = true;
          // 
          // m_RdPeakElseProfile
          // 
          resources.ApplyResources(this.m_RdPeakElseProfile, "m_RdPeakElseProfile");
          this.m_RdPeakElseProfile.Name = "m_RdPeakElseProfile";
          this.m_RdPeakElseProfile.TabStop = true;
          this.m_RdPeakElseProfile.UseVisualStyleBackColor = true;
          // 
          // SpectrumExtractionFormatControl
          // 
          this.AutoScaleMode = AutoScaleMode.Inherit;
          this.BorderStyle = BorderStyle.FixedSingle;
          this.Controls.Add(this.groupBox1);
          this.Name = "SpectrumExtractionFormatControl";
          resources.ApplyResources(this, "$this");
          this.Controls.SetChildIndex(this.groupBox1, 0);
          ((ISupportInitialize)(this.m_ChangeProvider)).EndInit();
          ((ISupportInitialize)(this.m_ErrorProvider)).EndInit();
          ((ISupportInitialize)(this.m_WarningProvider)).EndInit();
          this.groupBox1.ResumeLayout(false);
          this.groupBox1.PerformLayout();
          this.ResumeLayout(false);
       }

        #endregion
    }
}
