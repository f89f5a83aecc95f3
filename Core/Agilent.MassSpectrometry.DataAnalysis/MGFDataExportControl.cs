using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Agilent.MassSpectrometry;
using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis
{
/// <summary>
/// User control a particular exporter type that supports both profile and centroided data.
/// The control indicates to the user whether centroiding is allowed or not and 
/// whether the user is about to overwrite the profile spectra with the centroided
/// versions.
/// </summary>
  public class MGFDataExportControl : BaseUIParamControl, IParamControl
  {
    #region member variables
    /// <summary>
    /// Require the trace switch
    /// </summary>
    static TraceSwitch ts = new TraceSwitch("MGFDataExportControl", "MGFDataExportControl debugging");

    /// <summary>
    /// The original set is the baseline for change marking; the current set receives the user's
    /// edits.
    /// </summary>
    private PSetMzDataExportOptions m_OriginalParamSet;
    private PSetMzDataExportOptions m_CurrentParamSet;
    
    /// <summary>
    /// Cleared whenever new parameter sets are loaded.
    /// </summary>
    private bool m_EventRaised = false;
    private ParamControlPartialDataEventHandler m_PartialDataChangeEvent;

    protected System.Windows.Forms.CheckBox m_ChkBoxDeisotope;
    private System.Windows.Forms.GroupBox groupBox1;

    private bool m_ShowErrorProviderIcons = true;

    #endregion

    //
    // Constructors
    //

    #region constructor
    //<summary>
    // Constructor for a control that supports MGF type centroiding.
    //</summary>
    public MGFDataExportControl()
    {
      InitializeComponent();
      AssociateControlsWithParameters();
      m_Timer.Tick += new EventHandler(m_Timer_Tick);
      // A single slot; the ParameterSets setter writes to index 0. The element type's defaults
      // determine whether that slot can be written before a set is assigned.
      m_PSets = new PSetReferences[1];
    }
    #endregion
    //
    // Commands
    //

    #region interface commands

    /// <summary>
    /// Class that implements the IParamControl Interface
    /// Informs control to force validation in case of save or export.
    /// </summary>
    void IParamControl.ForceValidation()
    {
      DoForcedValidation();
    }


    /// <summary>
    /// Class that implements the IParamControl Interface
    /// Informs control to test equality of parameters under its control.
    /// </summary>
    bool IParamControl.AreParameterSetsEqual()
    {
      Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
      return AreAllParameterSetsEqual();
    }


    /// <summary>
    /// Class that implements the IParamControl Interface
    /// Informs the control that it should go to default values.
    /// </summary>
    void IParamControl.Default()
    {
      Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
      // Changing data so revalidate
      if (SetParameterSetsToDefault())
      {
        // The UI is filled before change marking and validation, because both read the checkbox
        // state.
        PopulateUIControl(m_CurrentParamSet);
        CheckForChangesAndSetIcon();
        // The error state is cleared before validating so stale error marks do not survive the
        // reset.
        ResetErrorState();
        ValidateCurrentParameterSet();
      }
    }


    /// <summary>
    /// Class that implements the IParamControl Interface
    /// If there is an error this is the string that indicates what happened.
    /// </summary>
    ///  <returns>String from the user instructing them on how to fix what is wrong.</returns>
    string IParamControl.ErrorMessage
    {
      get
      {
        return m_ErrorInfo;
      }
    }


    /// <summary>
    /// Class that implements the IParamControl Interface
    /// Tests the current set to verify that it is valid for possibly running
    /// one or ore analysis types.
    /// </summary>
    ///  <returns>true is the set is valid for some type of analysis, false otherwise</returns>
    bool IParamControl.IsCurrentSetValid()
    {
      Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
      return AreCurrentSetsValid();
    }


    /// <summary>
    /// Class that implements the IParamControl Interface
    /// Informs the control that it should be reset to its default condition.
    /// </summary>
    void IParamControl.Reset()
    {
      Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
      if (ResetUIControl())
      {
        PopulateUIControl(m_CurrentParamSet);
        CheckForChangesAndSetIcon();
        ResetErrorState();
        ValidateCurrentParameterSet();
      }
    }

    #endregion

    #region interface member variables

    /// <summary>
    /// Class that implements the IParamControl Interface
    /// Sets the current parameter set.
    /// NOTE - Not supported, throws exception.
    /// </summary>
    IParameterSet IParamControl.CurrentParameterSet
    {
      get
      {
        throw new NotSupportedException();
      }
      set
      {
        throw new NotSupportedException();
      }
    }


    /// <summary>
    /// Class that implements the IParamControl Interface
    /// Gets/Sets the original parameter set.
    /// NOTE - Not supported, throws exception.
    /// </summary>
    IParameterSet IParamControl.OriginalParameterSet
    {
      get
      {
        throw new NotSupportedException();
      }
      set
      {
        throw new NotSupportedException();
      }
    }

    /// <summary>
    /// Class that implements the IParamControl Interface.
    /// Gets/Sets the parameter set array associated with this control.
    /// </summary>
    ///  <returns>Array of parameter set objects associated with this control</returns>
    PSetReferences[] IParamControl.ParameterSets
    {
      get
      {
        return m_PSets;
      }
      set
      {
        // Very Important, people set the data to reset buttons and scenarios
        // like that, you will loose everything because your fresh in memory
        // copy will be trashed.
        if (value != null)
        {
          // The first reference whose original and current sets are both of the MzData export type
          // is used and the rest are ignored; a null or non-matching array leaves the old sets in
          // place.
          PSetMzDataExportOptions origSet = null;
          PSetMzDataExportOptions currSet = null;
          foreach (PSetReferences psetRef in value)
          {
            origSet = psetRef.OriginalPSet as PSetMzDataExportOptions;
            if (origSet != null)
            {
              currSet = psetRef.CurrentPSet as PSetMzDataExportOptions;
              if (currSet != null)
              {
                m_OriginalParamSet = origSet;
                m_CurrentParamSet = currSet;

                m_PSets[0].OriginalPSet = m_OriginalParamSet;
                m_PSets[0].CurrentPSet = m_CurrentParamSet;

                DisplayLabels();
                PopulateUIControl(m_CurrentParamSet);
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
                // The event flag is reset only after the UI has been repopulated from the new
                // sets.
                m_EventRaised = false;
                break;
              }
            }
          }
        }
      }
    }


    /// <summary>
    /// Class that implements the IParamControl Interface
    /// Gets/Sets whether icons are shown for validation failures.  NOT 
    /// IMPLEMENTED PROPERLY CURRENTLY.  THIS IS A SUCCESSFUL FAILURE IN THAT
    /// THE STATEMENTS NEED TO BE HERE FOR PROPER BEHAVIOR, HOWEVER THE 
    /// VALIDATION CURRENTLY LOGIC IS NOT PROPERLY IMPLEMENTED TO TAKE THE
    /// PROPERTY INTO ACCOUNT.
    /// </summary>
    ///  <returns>Whether icons are shown or not</returns>
    bool IParamControl.ShowErrorProviderIcons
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
    #endregion

    #region public events
    /// <summary>
    /// Partial Change events are fired by a user control whenever 
    /// a control loses focus.  The point here is that partial change 
    /// events are fired that contain subsets of information that have 
    /// changed on the user control.  This method shouldn't block, it should
    /// spawn a thread to handle these events - do that at your peril.
    /// </summary>
    public event ParamControlPartialDataEventHandler PartialDataChangeEvent
    {
      add 
      {
        m_PartialDataChangeEvent += value;
      }
      remove
      {
        m_PartialDataChangeEvent -= value;
      }
    }
    #endregion


    //
    // Private Methods
    //
    #region private methods

    /// <summary>
    /// Attaches parameter instances to individual controls and does other
    /// su control instance sepcific work, makes each control is associated 
    /// with the parameter it is to handle.
    /// </summary>
    private void AssociateControlsWithParameters()
    {
      m_ChkBoxDeisotope.Tag = PSetMzDataExportOptions.KeyComputeDeisotope;
    }

    /// <summary>
    /// Place the localized texts in the group box and the check box.
    /// </summary>
    private void DisplayLabels()
    {
      groupBox1.Text = Properties.Resources.m_grpBoxProcessing;
      m_ChkBoxDeisotope.Text = Properties.Resources.MGFDataExportControl_ComputeDeiso;
    }
    #region Event Handlers

    /// <summary>
    /// Enable event handlers
    /// </summary>
    private void EnableEventHandlers()
    {
      m_ChkBoxDeisotope.Click += new System.EventHandler(m_ChkBoxDeisotope_Click);
      groupBox1.MouseDown += new MouseEventHandler(OnMouseDownOnGroupBox);
    }


    /// <summary>
    /// Disable event handlers
    /// </summary>
    private void DisableEventHandlers()
    {
      m_ChkBoxDeisotope.Click -= new System.EventHandler(m_ChkBoxDeisotope_Click);
      groupBox1.MouseDown -= new MouseEventHandler(OnMouseDownOnGroupBox);
    }
    #endregion

    /// <summary>
    /// Set the individual controls on the form to the correct initial state
    /// based on the initial set of parameters - this resets user UI control
    /// set in this routine, basically saying here is what things are so reset
    /// them.
    /// </summary>
    /// <param name="paramSet">The parameter set to be displayed.</param>
    private void PopulateUIControl(PSetMzDataExportOptions paramSet)
    {
      // Handlers are detached while the checkbox is set in code, so setting it does not count as a
      // user click that writes back to the set.
      DisableEventHandlers();
      if (paramSet != null)
      {
        m_ChkBoxDeisotope.Checked = paramSet.ComputeDeisotope;
      }
      EnableEventHandlers();
    }


    /// <summary>
    /// Need this so that he base behavior gets fired correctly, i.e. the cliccking on
    /// the group box will set off the mouse down event properly
    /// </summary>
    /// <param name="sender">Who sent this event.</param>
    /// <param name="e">Arguments associated with the event.</param>
    private void OnMouseDownOnGroupBox(object sender, MouseEventArgs e)
    {
      base.OnMouseDown(e);
    }


    /// <summary>
    /// Check to see if anything should have gone wrong, if so, set up the user 
    ///indicators properly.
    /// </summary>
    private void ValidateCurrentParameterSet()
    {
      // The ParameterSets setter must have supplied a set before this runs; m_CurrentParamSet has
      // no null check.
      if (m_CurrentParamSet.Validate()) // It's ok no need for an error boarder
      {
        ResetErrorState();
      }
      else
      {
        UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet,
                                          m_ChkBoxDeisotope, 
                                          m_ErrorProvider,
                                          m_ChangeProvider,
                                          m_WarningProvider,
                                          ref m_ErrorInfo, m_ToolTip);
      }
    }

    /// <summary>
    /// Clear all indicators, there isn't any error
    /// </summary>
    private void ResetErrorState()
    {
      UIControlUtilities.ResetErrorState(new Control[] { m_ChkBoxDeisotope }, m_ErrorProvider);
    }

    /// <summary>
    /// Check whether the parameter has changed and set the indicator accordingly
    /// </summary>
    private void CheckForChangesAndSetIcon()
    {
      // A disabled checkbox gets no change mark.
      if (m_ChkBoxDeisotope.Enabled == true)
      {
        // Entering this event indicates something has been changed so it is a good place
        // to display a changed highlight if that is warrented.
        string testValue;
        // The original value is passed as localized text so the change tooltip can show what it
        // was before.
        if (m_OriginalParamSet.ComputeDeisotope == true)
        {
          testValue = Properties.Resources.Checked;
        }
        else
        {
          testValue = Properties.Resources.Unchecked;
        }
        UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet,
                                        m_OriginalParamSet,
                                        m_ChkBoxDeisotope,
                                        m_ErrorProvider,
                                        m_ChangeProvider, m_WarningProvider, testValue, m_ToolTip);
      }
    }

    #endregion

    #region Event Handlers

    private void m_Timer_Tick(object sender, EventArgs e)
    {
      UIControlUtilities.HandleTimerEvent(m_Timer);
    }


    /// <summary>
    /// Clear all icons associated with this control
    /// </summary>
    /// <param name="control">Control to have its icon cleared.</param>
    void ClearIcons(Control control)
    {
      UIControlUtilities.ClearIcons(control, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
    }

    private void m_ChkBoxDeisotope_Click(object sender, EventArgs e)
    {
      // Click fires after Checked has toggled, so the new state is written to the current set
      // before change marking and validation read it.
      m_CurrentParamSet.ComputeDeisotope = m_ChkBoxDeisotope.Checked;
      CheckForChangesAndSetIcon();
      ValidateCurrentParameterSet();
    }
    
    #endregion

    #region Component Designer generated code

    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MGFDataExportControl));
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.m_ChkBoxDeisotope = new System.Windows.Forms.CheckBox();
      ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
      this.groupBox1.SuspendLayout();
      this.SuspendLayout();
      // 
      // groupBox1
      // 
      this.groupBox1.Controls.Add(this.m_ChkBoxDeisotope);
      resources.ApplyResources(this.groupBox1, "groupBox1");
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.TabStop = false;
      // 
      // m_ChkBoxDeisotope
      // 
      resources.ApplyResources(this.m_ChkBoxDeisotope, "m_ChkBoxDeisotope");
      this.m_ChkBoxDeisotope.Name = "m_ChkBoxDeisotope";
      this.m_ChkBoxDeisotope.UseVisualStyleBackColor = true;
      // 
      // MGFDataExportControl
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.groupBox1);
      this.Name = "MGFDataExportControl";
      this.Controls.SetChildIndex(this.groupBox1, 0);
      ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
      this.groupBox1.ResumeLayout(false);
      this.groupBox1.PerformLayout();
      this.ResumeLayout(false);
    }

    #endregion
  }
}
