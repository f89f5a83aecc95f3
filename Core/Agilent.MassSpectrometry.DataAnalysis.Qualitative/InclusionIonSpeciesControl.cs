/*
 * A WinForms user control that edits the positive and negative ion species lists of an export
 * inclusion list parameter set. It shows them in two SpeciesDefinitionsControl children inside
 * group boxes. Callers pass parameter references through ParameterSets, which picks the
 * inclusion-list pair and stores it in the single-slot m_PSets array. It then fills, validates and
 * refreshes the UI. Default and Reset defer to the base class and repeat the same
 * populate-and-validate sequence only when the base reports success.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;

using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
  public class InclusionIonSpeciesControl : BaseUIParamControl, IParamControl
  {
    public InclusionIonSpeciesControl() 
    {

      InitializeComponent();

      AssociateControlsWithParameters();
      
      // Removing the handler first keeps the later += from subscribing OnTimerTick twice if it was
      // already attached; removing a handler that is not attached does nothing.
      m_Timer.Tick -= this.OnTimerTick;

      // One slot only: just the inclusion-list pair is tracked, and the ParameterSets setter
      // writes into index 0.
      m_PSets = new PSetReferences[1];

      // Mouse presses on either group box are forwarded so they raise this control's own MouseDown
      // event.
      m_grpBoxPositiveIons.MouseDown += new MouseEventHandler(OnMouseDownOnGroupBox);
      m_grpBoxNegativeIons.MouseDown += new MouseEventHandler(OnMouseDownOnGroupBox);

      m_Timer.Tick += this.OnTimerTick;
      // Registers both species editors as child parameter controls with the base class.
      base.AddChildUIParamControl(m_PositiveIons);
      base.AddChildUIParamControl(m_NegativeIons);
    }

    #region IParamControl Members

    bool IParamControl.AreParameterSetsEqual()
    {
      Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
      return base.AreAllParameterSetsEqual();
    }

    IParameterSet IParamControl.CurrentParameterSet
    {
      get
      {
        // Always null, and the setter discards its value; this control receives its sets through
        // ParameterSets instead.
        return null;
      }
      set
      {
      }
    }

    public void Default()
    {
      Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
      // The UI is rebuilt only when the base reports that the sets were set to defaults; error
      // marks are cleared before validation so only errors of the new values show.
      if(base.SetParameterSetsToDefault())
      {
        PopulateUIControl(m_CurrentPSetExportInclusionList);
        CheckForChangesAndSetIcon();
        ResetErrorState();
        ValidateCurrentParameterSet();
      }
    }

    string IParamControl.ErrorMessage
    {
      get
      {
        // Filled through a ref argument by ProcessInvalidParameter during
        // ValidateCurrentParameterSet.
        return this.m_ErrorInfo;
      }
    }

    void IParamControl.ForceValidation()
    {
      base.DoForcedValidation();
    }

    bool IParamControl.IsCurrentSetValid()
    {
      Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
      return base.AreCurrentSetsValid();
    }

    IParameterSet IParamControl.OriginalParameterSet
    {
      get
      {
        return null;
      }
      set
      {
      }
    }

    public PSetReferences[] ParameterSets
    {
      get
      {
        return m_PSets;
      }
      set
      {
        // A null array is ignored and leaves the held sets and the UI untouched.
        if(value != null)
        {
          PSetExportInclusionList origPSet = null;
          PSetExportInclusionList currPSet = null;

          // Entries whose original or current set is not an inclusion list are skipped. If several
          // qualify, the last one wins because each overwrites the fields and m_PSets[0]. If none
          // qualify, the previously held sets stay in place.
          foreach(PSetReferences pset in value)
          {
            origPSet = pset.OriginalPSet as PSetExportInclusionList;

            if(origPSet == null)
            {
              continue;
            }

            currPSet = pset.CurrentPSet as PSetExportInclusionList;

            if(currPSet == null)
            {
              continue;
            }

            m_OriginalPSetExportInclusionList = origPSet;
            m_CurrentPSetExportInclusionList = currPSet;

            m_PSets[0].OriginalPSet = m_OriginalPSetExportInclusionList;
            m_PSets[0].CurrentPSet = m_CurrentPSetExportInclusionList;
          }

          PopulateUIControl(m_CurrentPSetExportInclusionList);
          CheckForChangesAndSetIcon();
          ValidateCurrentParameterSet();
          m_EventRaised = false;
        }
      }
    }
    
    public event ParamControlPartialDataEventHandler PartialDataChangeEvent;
      
    public void Reset()
    {
      Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
      // As in Default, the UI is repopulated and revalidated only when the base reset reports
      // success.
      if(base.ResetUIControl())
      {
        PopulateUIControl(m_CurrentPSetExportInclusionList);
        CheckForChangesAndSetIcon();
        ResetErrorState();
        ValidateCurrentParameterSet();
      }
    }

    #endregion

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

    private void AssociateControlsWithParameters()
    {
      // Each species editor is tagged with the key of the parameter it shows.
      this.m_PositiveIons.Tag = PSetExportInclusionList.KeyPositiveIons;
      this.m_NegativeIons.Tag = PSetExportInclusionList.KeyNegativeIons;

      // Ten keys are listed but only the two species editors are added as controls; both lists are
      // passed together to the provider setup in ValidateCurrentParameterSet.
      this.m_ListOfKeys.Add(PSetExportInclusionList.KeyRetentionTimePercent);
      this.m_ListOfKeys.Add(PSetExportInclusionList.KeyRetentionTimeMin);
      this.m_ListOfKeys.Add(PSetExportInclusionList.KeyPrecursorIonLimit);
      this.m_ListOfKeys.Add(PSetExportInclusionList.KeyLimitPrecursorIons);
      this.m_ListOfKeys.Add(PSetExportInclusionList.KeyMinimunIonAbundance);
      this.m_ListOfKeys.Add(PSetExportInclusionList.KeyUseMinIonAbundance);
      this.m_ListOfKeys.Add(PSetExportInclusionList.KeyExportMonoisotopicMz);
      this.m_ListOfKeys.Add(PSetExportInclusionList.KeySpecifyChargeStates);
      this.m_ListOfKeys.Add(PSetExportInclusionList.KeyPositiveIons);
      this.m_ListOfKeys.Add(PSetExportInclusionList.KeyNegativeIons);
      
      this.m_ListOfControls.Add(this.m_PositiveIons);
      this.m_ListOfControls.Add(this.m_NegativeIons);
    }

    private void PopulateUIControl(PSetExportInclusionList paramSetExportInclusionList)
    {
      if(paramSetExportInclusionList != null)
      {
        SpeciesDefinitionListParameter[] specList = null;

        // Index 0 holds the original set's list and index 1 the given set's list, for example the
        // unedited and the edited positive-ion species.
        specList = new SpeciesDefinitionListParameter[2] ;

        specList[0] = m_OriginalPSetExportInclusionList[PSetExportInclusionList.KeyPositiveIons] as SpeciesDefinitionListParameter;
        specList[1] = paramSetExportInclusionList[PSetExportInclusionList.KeyPositiveIons] as SpeciesDefinitionListParameter;

        // Polarity is set here because the designer leaves both editors at Unspecified.
        this.m_PositiveIons.Polarity = IonPolarity.Positive;
        this.m_PositiveIons.SpeciesDefListParameter = specList;

        specList = null;
        
        this.m_PositiveIons.AllowAllItemsUncheck = true;
        // This overrides the true value set in InitializeComponent, so isotopes are off for both
        // editors whenever the UI is populated.
        this.m_PositiveIons.AllowIsotopes = false;
       
        specList = new SpeciesDefinitionListParameter[2] ;

        specList[0] = m_OriginalPSetExportInclusionList[PSetExportInclusionList.KeyNegativeIons] as SpeciesDefinitionListParameter;
        specList[1] = paramSetExportInclusionList[PSetExportInclusionList.KeyNegativeIons] as SpeciesDefinitionListParameter;

        this.m_NegativeIons.Polarity = IonPolarity.Negative;
        this.m_NegativeIons.SpeciesDefListParameter = specList;
        this.m_NegativeIons.AllowAllItemsUncheck = true;
        this.m_NegativeIons.AllowIsotopes = false;
        
      }
    }

    private void ValidateCurrentParameterSet()
    {
      // The error and warning providers are cleared after Validate runs, and on false each
      // control whose parameter is invalid shows its error.
      if(this.m_CurrentPSetExportInclusionList != null)
      {
        bool isValid = (this.m_CurrentPSetExportInclusionList as Parameter).Validate();
        UIControlUtilities.SetErrorAndWarningProviderForControls(this.m_ListOfKeys , this.m_ListOfControls, m_ErrorProvider, m_WarningProvider);
        if(!isValid)
        {
          foreach(Control control in this.m_ListOfControls)
          {
            UIControlUtilities.ProcessInvalidParameter(this.m_CurrentPSetExportInclusionList, control, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, ref this.m_ErrorInfo, m_ToolTip);
          }
        }
      }
    }


    private void ResetErrorState()
    {
      // Clears the error icons of both species editors.
      UIControlUtilities.ResetErrorState(this.m_ListOfControls.ToArray(),m_ErrorProvider);
    }

    #region Private Event Handlers

    private void CheckForChangesAndSetIcon()
    {
    }
      
    private void OnTimerTick(object sender, System.EventArgs e)
    {
      Agilent.MassSpectrometry.DataAnalysis.UIControlUtilities.HandleTimerEvent(this.m_Timer);
    }

    private void ClearIcons(Control control)
    {
      // Removes the error, change and warning marks and the tooltip from one control.
      UIControlUtilities.ClearIcons(control, m_ErrorProvider, m_ChangeProvider, m_WarningProvider,m_ToolTip);
    }

    private void OnMouseDownOnGroupBox(object sender, MouseEventArgs e)
    {
      this.OnMouseDown(e);  
    }

    #endregion



    #region Component Designer generated code

    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.GroupBox m_grpBoxPositiveIons;
    private System.Windows.Forms.GroupBox m_grpBoxNegativeIons;

    private SpeciesDefinitionsControl m_PositiveIons;
    private SpeciesDefinitionsControl m_NegativeIons;

    #endregion
    

    #region Disposal

    protected override void Dispose( bool disposing )
    {
      // Designer components are disposed only on an explicit Dispose call, not when disposing is
      // false.
      if(disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #endregion


    #region InitializeComponent
    
    /// <summary>
    /// The three providers are not created in this method; only their initialization is bracketed
    /// here. Setting child index 0 twice leaves the negative-ion box first in the child order.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InclusionIonSpeciesControl));
      this.m_grpBoxPositiveIons = new System.Windows.Forms.GroupBox();
      this.m_PositiveIons = new Agilent.MassSpectrometry.DataAnalysis.SpeciesDefinitionsControl();
      this.m_grpBoxNegativeIons = new System.Windows.Forms.GroupBox();
      this.m_NegativeIons = new Agilent.MassSpectrometry.DataAnalysis.SpeciesDefinitionsControl();
      ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
      this.m_grpBoxPositiveIons.SuspendLayout();
      this.m_grpBoxNegativeIons.SuspendLayout();
      this.SuspendLayout();
      // 
      // m_grpBoxPositiveIons
      // 
      this.m_grpBoxPositiveIons.Controls.Add(this.m_PositiveIons);
      resources.ApplyResources(this.m_grpBoxPositiveIons, "m_grpBoxPositiveIons");
      this.m_grpBoxPositiveIons.Name = "m_grpBoxPositiveIons";
      this.m_grpBoxPositiveIons.TabStop = false;
      // 
      // m_PositiveIons
      // 
      this.m_PositiveIons.AllowAllItemsUncheck = true;
      this.m_PositiveIons.AllowIsotopes = true;
      resources.ApplyResources(this.m_PositiveIons, "m_PositiveIons");
      this.m_PositiveIons.Name = "m_PositiveIons";
      this.m_PositiveIons.NonDeselectableItems = new string[0];
      this.m_PositiveIons.NonRemovableItems = new string[0];
      this.m_PositiveIons.Polarity = Agilent.MassSpectrometry.DataAnalysis.IonPolarity.Unspecified;
      this.m_PositiveIons.PositiveIonControl = false;
      this.m_PositiveIons.ShowIndicatorIcons = true;
      this.m_PositiveIons.SupportsNeutralLoss = false;
      // 
      // m_grpBoxNegativeIons
      // 
      this.m_grpBoxNegativeIons.Controls.Add(this.m_NegativeIons);
      resources.ApplyResources(this.m_grpBoxNegativeIons, "m_grpBoxNegativeIons");
      this.m_grpBoxNegativeIons.Name = "m_grpBoxNegativeIons";
      this.m_grpBoxNegativeIons.TabStop = false;
      // 
      // m_NegativeIons
      // 
      this.m_NegativeIons.AllowAllItemsUncheck = true;
      this.m_NegativeIons.AllowIsotopes = true;
      resources.ApplyResources(this.m_NegativeIons, "m_NegativeIons");
      this.m_NegativeIons.Name = "m_NegativeIons";
      this.m_NegativeIons.NonDeselectableItems = new string[0];
      this.m_NegativeIons.NonRemovableItems = new string[0];
      this.m_NegativeIons.Polarity = Agilent.MassSpectrometry.DataAnalysis.IonPolarity.Unspecified;
      this.m_NegativeIons.PositiveIonControl = false;
      this.m_NegativeIons.ShowIndicatorIcons = true;
      this.m_NegativeIons.SupportsNeutralLoss = false;
      // 
      // InclusionIonSpeciesControl
      // 
      this.Controls.Add(this.m_grpBoxNegativeIons);
      this.Controls.Add(this.m_grpBoxPositiveIons);
      this.Name = "InclusionIonSpeciesControl";
      resources.ApplyResources(this, "$this");
      this.Controls.SetChildIndex(this.m_grpBoxPositiveIons, 0);
      this.Controls.SetChildIndex(this.m_grpBoxNegativeIons, 0);
      ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
      this.m_grpBoxPositiveIons.ResumeLayout(false);
      this.m_grpBoxNegativeIons.ResumeLayout(false);
      this.ResumeLayout(false);

    }    
    #endregion

    #region Private Data

    /// <summary>
    /// Trace output from Default, Reset and the validity checks is written only when this switch is
    /// at Info level or higher.
    /// </summary>
    private static TraceSwitch ts = new TraceSwitch("ExportInclusionListUIControl", "ExportInclusionListUIControl debugging");

    private List<string> m_ListOfKeys = new List<string>();
    private List<Control> m_ListOfControls = new List<Control>();

    private bool m_ShowErrorProviderIcons = true;

    /// <summary>
    /// PopulateUIControl reads the original set for index 0 of each species array, while the
    /// current set is the one edited and validated.
    /// </summary>
    private PSetExportInclusionList m_OriginalPSetExportInclusionList = null;
    private PSetExportInclusionList m_CurrentPSetExportInclusionList = null;

    private bool m_EventRaised = false;

    #endregion
  }
}
