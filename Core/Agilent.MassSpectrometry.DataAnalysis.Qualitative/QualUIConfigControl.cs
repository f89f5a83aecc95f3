/*
 * Shows a qualitative-analysis feature configuration as a grid of checkboxes and keeps it in step
 * with a pair of PSetQualFeatureConfiguration parameter sets, one original and one being edited. A
 * caller hands both sets in through ParameterSets. The setter labels the checkboxes, copies each
 * boolean into its checkbox, marks those that differ from the original, and validates. A click on
 * a checkbox writes its new state into the current set through the parameter key stored in the
 * checkbox Tag, then repeats the change and validation steps. Default and Reset ask the base class
 * to change the sets, then refresh the view in the same order.
 */
namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Windows.Forms;
    using Agilent.MassSpectrometry.DataAnalysis;

    /// <summary>
    /// Implements IParamControl on top of BaseUIParamControl. The providers, tooltip, timer,
    /// m_PSets and m_ErrorInfo used below are inherited, since this class does not declare them.
    /// </summary>
    public class QualUIConfigControl : BaseUIParamControl, IParamControl
    {
        /// <summary>
        /// Shared by every instance; the Trace.WriteLineIf calls below write only when this switch
        /// is at Info level or higher.
        /// </summary>
        private static TraceSwitch ts = new TraceSwitch("QualUIConfigControl", "QualUIConfigControl debugging");
        /// <summary>
        /// Baseline set; CheckForChangesAndSetIcon compares every checkbox against it and reads its
        /// values for the tooltip text. It stays null until ParameterSets receives a matching
        /// entry.
        /// </summary>
        private PSetQualFeatureConfiguration m_OriginalParamSet = null;
        /// <summary>
        /// Set that the checkboxes edit; CheckBox_Click writes into it and
        /// ValidateCurrentParameterSet validates it. Both this field and m_PSets[0].CurrentPSet
        /// point to the same object.
        /// </summary>
        private PSetQualFeatureConfiguration m_CurrentParamSet = null;
        /// <summary>
        /// Backing store for ShowErrorProviderIcons; defaults to true.
        /// </summary>
        private bool m_ShowErrorProviderIcons = true;
        /// <summary>
        /// Parallel to m_ListOfControls: the key at index i belongs to the checkbox at index i.
        /// Both lists are filled in the same order in AssociateControlsWithParameters and passed
        /// together to SetErrorAndWarningProviderForControls.
        /// </summary>
        private List<string> m_ListOfKeys = new List<string>();
        /// <summary>
        /// All fifteen checkboxes, in the same order as m_ListOfKeys; ResetErrorState and the
        /// valid-set branch of validation act on this list.
        /// </summary>
        private List<Control> m_ListOfControls = new List<Control>();
        private bool m_EventRaised = false;

        /// <summary>
        /// Designer container, released in Dispose; nothing in InitializeComponent adds to it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox6;
        private System.Windows.Forms.CheckBox m_ChkBoxShowAdvanced;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.CheckBox m_ChkBoxBioConfirm;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.CheckBox m_ChkBoxADC;
        private System.Windows.Forms.CheckBox m_ChkBoxUV;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.CheckBox m_ChkBoxMSMS;
        private System.Windows.Forms.CheckBox m_ChkBoxMS;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.CheckBox m_ChkBoxAccurateMass;
        private System.Windows.Forms.CheckBox m_ChkBoxUnitMass;
        private System.Windows.Forms.GroupBox groupBox7;
        private System.Windows.Forms.CheckBox m_ChkBoxNone;
        private System.Windows.Forms.CheckBox m_ChkBoxOther;
        private System.Windows.Forms.CheckBox m_ChkBoxLC;
        private System.Windows.Forms.Label m_LblMessage;
        private System.Windows.Forms.CheckBox m_checkBoxGC;
        private System.Windows.Forms.GroupBox m_grpBoxIonizationType;
        private System.Windows.Forms.CheckBox m_chkboxSoftIonization;
        private System.Windows.Forms.CheckBox m_chkboxHardIonization;
        private System.Windows.Forms.CheckBox m_chckBoxOptimizer;

        /// <summary>
        /// The order matters. InitializeComponent creates the checkboxes that
        /// AssociateControlsWithParameters tags. The tags must be set before EnableEventHandlers
        /// attaches CheckBox_Click, which reads them. No parameter set exists yet, so the
        /// checkboxes show designer defaults until ParameterSets is assigned.
        /// </summary>
        public QualUIConfigControl()
        {
            this.InitializeComponent();
            this.AssociateControlsWithParameters();
            this.EnableEventHandlers();
            // One slot only; the ParameterSets setter always writes at index 0.
            m_PSets = new PSetReferences[1];
        }

        #region IParamControl methods

        /// <summary>
        /// Delegates to the base class comparison of the sets held in m_PSets.
        /// </summary>
        bool IParamControl.AreParameterSetsEqual()
        {
            // Logs entry when tracing is enabled at Info level.
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            return this.AreAllParameterSetsEqual();
        }

        // Must be added, since this class implements Iparamcontrol
        IParameterSet IParamControl.CurrentParameterSet
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Base SetParameterSetsToDefault decides whether anything changed; on false the view is
        /// left as it is. On true the checkboxes are refilled first so they match the set, then
        /// change icons are recomputed against the original. Old error icons are cleared before
        /// validation so that only current errors show.
        /// </summary>
        public void Default()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            if (this.SetParameterSetsToDefault() == true)
            {
                this.PopulateUIControl(m_CurrentParamSet);
                this.CheckForChangesAndSetIcon();
                this.ResetErrorState();
                this.ValidateCurrentParameterSet();
            }
        }

        // This method is used by caller to access the error message text
        string IParamControl.ErrorMessage
        {
            get
            {
                return m_ErrorInfo;
            }
        }

        /// <summary>
        /// Runs the base class's forced validation; nothing local is refreshed here.
        /// </summary>
        void IParamControl.ForceValidation()
        {
            this.DoForcedValidation();
        }

        /// <summary>
        /// Validity is decided by the base class over m_PSets, not by the checkbox icons.
        /// </summary>
        bool IParamControl.IsCurrentSetValid()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            return AreCurrentSetsValid();
        }
        // Must be added, since this class implements Iparamcontrol
        IParameterSet IParamControl.OriginalParameterSet
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Getter returns the one-slot array, whose entry points at the sets accepted by the last
        /// successful assignment.
        /// </summary>
        public PSetReferences[] ParameterSets
        {
            get
            {
                return m_PSets;
            }
            set
            {
                // A null array is ignored and the previously held sets stay in place.
                if (value != null)
                {
                    // Takes the first entry whose original and current sets are both
                    // PSetQualFeatureConfiguration and returns at once, so later entries are
                    // ignored. If no entry qualifies, nothing changes, including the labels and
                    // icons.
                    foreach (PSetReferences pset in value)
                    {
                        // Try to cast it to specific type
                        PSetQualFeatureConfiguration origParam = pset.OriginalPSet as PSetQualFeatureConfiguration;

                        // Did the cast succeed?
                        if (origParam != null)
                        {
                            PSetQualFeatureConfiguration currParam = pset.CurrentPSet as PSetQualFeatureConfiguration;

                            if (currParam != null)
                            {
                                // Store the pair locally and in m_PSets[0] so the base class
                                // comparison and validation see the same objects as the checkbox
                                // handlers.
                                m_OriginalParamSet = origParam;
                                m_CurrentParamSet = currParam;
                                m_PSets[0].OriginalPSet = m_OriginalParamSet;
                                m_PSets[0].CurrentPSet = m_CurrentParamSet;

                                // Labels come from the DisplayName of each parameter in the
                                // current set, so this must follow the assignment above.
                                this.DisplayLables();

                                // Same refresh order as Default: fill the checkboxes, compare with
                                // the original, then validate. Error icons are not reset first
                                // here.
                                this.PopulateUIControl(m_CurrentParamSet);
                                this.CheckForChangesAndSetIcon();
                                this.ValidateCurrentParameterSet();
                                m_EventRaised = false;
                                return;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Declared for IParamControl; nothing in this class raises it.
        /// </summary>
        public event ParamControlPartialDataEventHandler PartialDataChangeEvent;

        /// <summary>
        /// Base ResetUIControl decides whether the current set was restored; only on true is the
        /// view refreshed, in the same sequence as Default.
        /// </summary>
        public void Reset()
        {
            Trace.WriteLineIf(ts.TraceInfo, Tm.Start);
            if (this.ResetUIControl() == true)
            {
                this.PopulateUIControl(m_CurrentParamSet);
                this.CheckForChangesAndSetIcon();
                this.ResetErrorState();
                this.ValidateCurrentParameterSet();
            }
        }

        /// <summary>
        /// Stored for callers; the icon logic here does not read it.
        /// </summary>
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

        #endregion

        /// <summary>
        /// Links each checkbox to its parameter by storing the parameter key in Tag; CheckBox_Click
        /// reads that key to find the BoolParameter to update. The two lists below are built in
        /// this same order so that key i pairs with control i. A new checkbox must be added in all
        /// three places at matching positions.
        /// </summary>
        private void AssociateControlsWithParameters()
        {
            this.m_checkBoxGC.Tag = PSetQualFeatureConfiguration.KeySeparationGC;
            this.m_ChkBoxLC.Tag = PSetQualFeatureConfiguration.KeySeparationLC;
            this.m_ChkBoxOther.Tag = PSetQualFeatureConfiguration.KeySeparationOther;
            this.m_ChkBoxNone.Tag = PSetQualFeatureConfiguration.KeySeparationNone;
            this.m_ChkBoxUnitMass.Tag = PSetQualFeatureConfiguration.KeyMsUnitMass;
            this.m_ChkBoxAccurateMass.Tag = PSetQualFeatureConfiguration.KeyMsAccurateMass;
            this.m_ChkBoxADC.Tag = PSetQualFeatureConfiguration.KeyAdcData;
            this.m_ChkBoxUV.Tag = PSetQualFeatureConfiguration.KeyUvData;
            this.m_ChkBoxMS.Tag = PSetQualFeatureConfiguration.KeyMsLevel1;
            this.m_ChkBoxMSMS.Tag = PSetQualFeatureConfiguration.KeyMsLevel2;
            this.m_ChkBoxBioConfirm.Tag = PSetQualFeatureConfiguration.KeyBioConfirmEnabled;
            this.m_chckBoxOptimizer.Tag = PSetQualFeatureConfiguration.KeyOptimizerSupport;
            this.m_ChkBoxShowAdvanced.Tag = PSetQualFeatureConfiguration.KeyFeaturesAdvanced;
            this.m_chkboxSoftIonization.Tag = PSetQualFeatureConfiguration.KeyIonizationSoft;
            this.m_chkboxHardIonization.Tag = PSetQualFeatureConfiguration.KeyIonizationHard;

            // Key list, ordered to match the Tag assignments above and m_ListOfControls below.
            m_ListOfKeys.Add(PSetQualFeatureConfiguration.KeySeparationGC);
            m_ListOfKeys.Add(PSetQualFeatureConfiguration.KeySeparationLC);
            m_ListOfKeys.Add(PSetQualFeatureConfiguration.KeySeparationOther);
            m_ListOfKeys.Add(PSetQualFeatureConfiguration.KeySeparationNone);
            m_ListOfKeys.Add(PSetQualFeatureConfiguration.KeyMsUnitMass);
            m_ListOfKeys.Add(PSetQualFeatureConfiguration.KeyMsAccurateMass);
            m_ListOfKeys.Add(PSetQualFeatureConfiguration.KeyAdcData);
            m_ListOfKeys.Add(PSetQualFeatureConfiguration.KeyUvData);
            m_ListOfKeys.Add(PSetQualFeatureConfiguration.KeyMsLevel1);
            m_ListOfKeys.Add(PSetQualFeatureConfiguration.KeyMsLevel2);
            m_ListOfKeys.Add(PSetQualFeatureConfiguration.KeyBioConfirmEnabled);
            m_ListOfKeys.Add(PSetQualFeatureConfiguration.KeyOptimizerSupport);
            m_ListOfKeys.Add(PSetQualFeatureConfiguration.KeyFeaturesAdvanced);
            m_ListOfKeys.Add(PSetQualFeatureConfiguration.KeyIonizationSoft);
            m_ListOfKeys.Add(PSetQualFeatureConfiguration.KeyIonizationHard);


            // Control list in the same order as m_ListOfKeys.
            m_ListOfControls.Add(m_checkBoxGC);
            m_ListOfControls.Add(m_ChkBoxLC);
            m_ListOfControls.Add(m_ChkBoxOther);
            m_ListOfControls.Add(m_ChkBoxNone);
            m_ListOfControls.Add(m_ChkBoxUnitMass);
            m_ListOfControls.Add(m_ChkBoxAccurateMass);
            m_ListOfControls.Add(m_ChkBoxADC);
            m_ListOfControls.Add(m_ChkBoxUV);
            m_ListOfControls.Add(m_ChkBoxMS);
            m_ListOfControls.Add(m_ChkBoxMSMS);
            m_ListOfControls.Add(m_ChkBoxBioConfirm);
            m_ListOfControls.Add(m_chckBoxOptimizer);
            m_ListOfControls.Add(m_ChkBoxShowAdvanced);
            m_ListOfControls.Add(this.m_chkboxSoftIonization);
            m_ListOfControls.Add(this.m_chkboxHardIonization);

        }


        /// <summary>
        /// Each call adds one more subscription, so two calls in a row without DisableEventHandlers
        /// between them would run CheckBox_Click twice per click. The constructor subscribes once
        /// and PopulateUIControl always pairs Disable with Enable, which keeps exactly one
        /// subscription.
        /// </summary>
        private void EnableEventHandlers()
        {
            m_checkBoxGC.Click += new System.EventHandler(this.CheckBox_Click);
            m_ChkBoxLC.Click += new System.EventHandler(this.CheckBox_Click);
            m_ChkBoxOther.Click += new System.EventHandler(this.CheckBox_Click);
            m_ChkBoxNone.Click += new System.EventHandler(this.CheckBox_Click);
            m_ChkBoxUnitMass.Click += new System.EventHandler(this.CheckBox_Click);
            m_ChkBoxAccurateMass.Click += new System.EventHandler(this.CheckBox_Click);
            m_ChkBoxADC.Click += new System.EventHandler(this.CheckBox_Click);
            m_ChkBoxUV.Click += new System.EventHandler(this.CheckBox_Click);
            m_ChkBoxMS.Click += new System.EventHandler(this.CheckBox_Click);
            m_ChkBoxMSMS.Click += new System.EventHandler(this.CheckBox_Click);
            m_ChkBoxBioConfirm.Click += new System.EventHandler(this.CheckBox_Click);
            m_chckBoxOptimizer.Click += new System.EventHandler(this.CheckBox_Click);
            m_ChkBoxShowAdvanced.Click += new System.EventHandler(this.CheckBox_Click);
            m_chkboxSoftIonization.Click += new System.EventHandler(this.CheckBox_Click);
            m_chkboxHardIonization.Click += new System.EventHandler(this.CheckBox_Click);

            // Mouse presses on any group box, including the outer one and the ionization box, are
            // passed to this control's own MouseDown handling.
            groupBox1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDownOnGroupBox);
            groupBox2.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDownOnGroupBox);
            groupBox3.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDownOnGroupBox);
            groupBox4.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDownOnGroupBox);
            groupBox5.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDownOnGroupBox);
            groupBox6.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDownOnGroupBox);
            groupBox7.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDownOnGroupBox);
            m_grpBoxIonizationType.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDownOnGroupBox);
            // The inherited timer is subscribed here too, so it is also detached while
            // PopulateUIControl runs.
            m_Timer.Tick += new System.EventHandler(this.OnTimerTick);
        }

        /// <summary>
        /// Mirrors EnableEventHandlers. Removing a delegate that is not attached does nothing, so
        /// an extra Disable is harmless, while an extra Enable doubles the handlers.
        /// </summary>
        private void DisableEventHandlers()
        {
            m_checkBoxGC.Click -= new System.EventHandler(this.CheckBox_Click);
            m_ChkBoxLC.Click -= new System.EventHandler(this.CheckBox_Click);
            m_ChkBoxOther.Click -= new System.EventHandler(this.CheckBox_Click);
            m_ChkBoxNone.Click -= new System.EventHandler(this.CheckBox_Click);
            m_ChkBoxUnitMass.Click -= new System.EventHandler(this.CheckBox_Click);
            m_ChkBoxAccurateMass.Click -= new System.EventHandler(this.CheckBox_Click);
            m_ChkBoxADC.Click -= new System.EventHandler(this.CheckBox_Click);
            m_ChkBoxUV.Click -= new System.EventHandler(this.CheckBox_Click);
            m_ChkBoxMS.Click -= new System.EventHandler(this.CheckBox_Click);
            m_ChkBoxMSMS.Click -= new System.EventHandler(this.CheckBox_Click);
            m_ChkBoxBioConfirm.Click -= new System.EventHandler(this.CheckBox_Click);
            m_chckBoxOptimizer.Click -= new System.EventHandler(this.CheckBox_Click);
            m_ChkBoxShowAdvanced.Click -= new System.EventHandler(this.CheckBox_Click);
            m_chkboxSoftIonization.Click -= new System.EventHandler(this.CheckBox_Click);
            m_chkboxHardIonization.Click -= new System.EventHandler(this.CheckBox_Click);

            groupBox1.MouseDown -= new System.Windows.Forms.MouseEventHandler(this.OnMouseDownOnGroupBox);
            groupBox2.MouseDown -= new System.Windows.Forms.MouseEventHandler(this.OnMouseDownOnGroupBox);
            groupBox3.MouseDown -= new System.Windows.Forms.MouseEventHandler(this.OnMouseDownOnGroupBox);
            groupBox4.MouseDown -= new System.Windows.Forms.MouseEventHandler(this.OnMouseDownOnGroupBox);
            groupBox5.MouseDown -= new System.Windows.Forms.MouseEventHandler(this.OnMouseDownOnGroupBox);
            groupBox6.MouseDown -= new System.Windows.Forms.MouseEventHandler(this.OnMouseDownOnGroupBox);
            groupBox7.MouseDown -= new System.Windows.Forms.MouseEventHandler(this.OnMouseDownOnGroupBox);
            m_grpBoxIonizationType.MouseDown -= new System.Windows.Forms.MouseEventHandler(this.OnMouseDownOnGroupBox);
            m_Timer.Tick -= new System.EventHandler(this.OnTimerTick);
        }

        /// <summary>
        /// Sets the text of each checkbox from the DisplayName of its parameter in the current set,
        /// and the group titles and message from Resource1 strings. It indexes m_CurrentParamSet by
        /// key, so it needs a current set that holds all fifteen keys.
        /// </summary>
        private void DisplayLables()
        {
            m_checkBoxGC.Text = m_CurrentParamSet[PSetQualFeatureConfiguration.KeySeparationGC].DisplayName;
            m_ChkBoxLC.Text = m_CurrentParamSet[PSetQualFeatureConfiguration.KeySeparationLC].DisplayName;
            m_ChkBoxOther.Text = m_CurrentParamSet[PSetQualFeatureConfiguration.KeySeparationOther].DisplayName;
            m_ChkBoxNone.Text = m_CurrentParamSet[PSetQualFeatureConfiguration.KeySeparationNone].DisplayName;
            m_ChkBoxUnitMass.Text = m_CurrentParamSet[PSetQualFeatureConfiguration.KeyMsUnitMass].DisplayName;
            m_ChkBoxAccurateMass.Text = m_CurrentParamSet[PSetQualFeatureConfiguration.KeyMsAccurateMass].DisplayName;
            m_ChkBoxADC.Text = m_CurrentParamSet[PSetQualFeatureConfiguration.KeyAdcData].DisplayName;
            m_ChkBoxUV.Text = m_CurrentParamSet[PSetQualFeatureConfiguration.KeyUvData].DisplayName;
            m_ChkBoxMS.Text = m_CurrentParamSet[PSetQualFeatureConfiguration.KeyMsLevel1].DisplayName;
            m_ChkBoxMSMS.Text = m_CurrentParamSet[PSetQualFeatureConfiguration.KeyMsLevel2].DisplayName;
            m_ChkBoxBioConfirm.Text = m_CurrentParamSet[PSetQualFeatureConfiguration.KeyBioConfirmEnabled].DisplayName;
            m_chckBoxOptimizer.Text = m_CurrentParamSet[PSetQualFeatureConfiguration.KeyOptimizerSupport].DisplayName;
            m_ChkBoxShowAdvanced.Text = m_CurrentParamSet[PSetQualFeatureConfiguration.KeyFeaturesAdvanced].DisplayName;
            // The message label and group titles come from resources, not from the parameter set.
            m_LblMessage.Text = Resource1.QualUIConfigControl_Message;
            this.groupBox7.Text = Resource1.QualUIConfigControl_SeparationTypes;
            this.groupBox2.Text = Resource1.QualUIConfigControl_MassAccuracy;
            this.groupBox4.Text = Resource1.QualUIConfigControl_NonMSDetectors;
            this.groupBox3.Text = Resource1.QualUIConfigControl_MSLevels;
            this.groupBox5.Text = Resource1.QualUIConfigControl_OptionalSoftwareFeatures;
            this.groupBox6.Text = Resource1.QualUIConfigControl_Other;

            // The ionization group and its two checkboxes follow the same pattern as the other
            // groups.
            this.m_grpBoxIonizationType.Text = Resource1.IonizationType;
            this.m_chkboxHardIonization.Text = m_CurrentParamSet[PSetQualFeatureConfiguration.KeyIonizationHard].DisplayName;
            this.m_chkboxSoftIonization.Text = m_CurrentParamSet[PSetQualFeatureConfiguration.KeyIonizationSoft].DisplayName;
        }

        /// <summary>
        /// Copies each boolean of the given set into its checkbox. A null set leaves the checkboxes
        /// and the handlers untouched. Handlers are detached while Checked is being set and
        /// reattached at the end, so the refresh does not count as user input. Callers then run
        /// CheckForChangesAndSetIcon and validation on their own.
        /// </summary>
        protected void PopulateUIControl(PSetQualFeatureConfiguration paramSet)
        {
            if (paramSet != null)
            {
                DisableEventHandlers();
                // The interface view gives typed boolean properties; the class indexer used
                // elsewhere returns parameter objects by key.
                IPSetQualFeatureConfiguration currParamSet = paramSet;
                if (currParamSet.SeparationGC)
                {
                    m_checkBoxGC.Checked = true;
                }
                else
                {
                    m_checkBoxGC.Checked = false;
                }

                if (currParamSet.SeparationLC)
                {
                    m_ChkBoxLC.Checked = true;
                }
                else
                {
                    m_ChkBoxLC.Checked = false;
                }

                if (currParamSet.SeparationOther)
                {
                    m_ChkBoxOther.Checked = true;
                }
                else
                {
                    m_ChkBoxOther.Checked = false;
                }

                if (currParamSet.SeparationNone)
                {
                    m_ChkBoxNone.Checked = true;
                }
                else
                {
                    m_ChkBoxNone.Checked = false;
                }

                if (currParamSet.MsUnitMass)
                {
                    m_ChkBoxUnitMass.Checked = true;
                }
                else
                {
                    m_ChkBoxUnitMass.Checked = false;
                }

                if (currParamSet.MsAccurateMass)
                {
                    m_ChkBoxAccurateMass.Checked = true;
                }
                else
                {
                    m_ChkBoxAccurateMass.Checked = false;
                }

                if (currParamSet.AdcData)
                {
                    m_ChkBoxADC.Checked = true;
                }
                else
                {
                    m_ChkBoxADC.Checked = false;
                }

                if (currParamSet.UvData)
                {
                    m_ChkBoxUV.Checked = true;
                }
                else
                {
                    m_ChkBoxUV.Checked = false;
                }

                if (currParamSet.MsLevel1)
                {
                    m_ChkBoxMS.Checked = true;
                }
                else
                {
                    m_ChkBoxMS.Checked = false;
                }

                if (currParamSet.MsLevel2)
                {
                    m_ChkBoxMSMS.Checked = true;
                }
                else
                {
                    m_ChkBoxMSMS.Checked = false;
                }

                if (currParamSet.BioConfirmEnabled)
                {
                    m_ChkBoxBioConfirm.Checked = true;
                }
                else
                {
                    m_ChkBoxBioConfirm.Checked = false;
                }

                if (currParamSet.OptimizerSupport)
                {
                    m_chckBoxOptimizer.Checked = true;
                }
                else
                {
                    m_chckBoxOptimizer.Checked = false;
                }

                // Bio confirmation can only be edited when it is installed. When it is not
                // installed, the checkbox still shows the BioConfirmEnabled value but is disabled,
                // and its icons and tooltip are cleared. CheckForChangesAndSetIcon reads this
                // Enabled state, so this step must run before it.
                if (currParamSet.BioConfirmInstalled)
                {
                    m_ChkBoxBioConfirm.Enabled = true;
                }
                else
                {
                    m_ChkBoxBioConfirm.Enabled = false;
                    UIControlUtilities.ClearIcons(m_ChkBoxBioConfirm, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
                }

                if (currParamSet.AdvancedFeatures)
                {
                    m_ChkBoxShowAdvanced.Checked = true;
                }
                else
                {
                    m_ChkBoxShowAdvanced.Checked = false;
                }
                if (currParamSet.IonizationHard)
                {
                    this.m_chkboxHardIonization.Checked = true;
                }
                else
                {
                    this.m_chkboxHardIonization.Checked = false;
                }
                if (currParamSet.IonizationSoft)
                {
                    this.m_chkboxSoftIonization.Checked = true;
                }
                else
                {
                    this.m_chkboxSoftIonization.Checked = false;
                }

                // Reattach the handlers detached at the start so that user clicks write to the set
                // again.
                this.EnableEventHandlers();
            }

        }

        /// <summary>
        /// Raises this control's MouseDown with the event arguments unchanged, so the coordinates
        /// stay relative to the group box that was pressed, not to this control.
        /// </summary>
        private void OnMouseDownOnGroupBox(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            base.OnMouseDown(e);
        }

        /// <summary>
        /// Runs after the checkbox has already toggled, so Checked holds the new state. The Tag key
        /// selects the BoolParameter in the current set, which then receives that state. For
        /// example, ticking an unticked UV box sets the KeyUvData parameter to true; if the
        /// original UvData is false, the change step then flags the box. It needs a current set
        /// assigned, because it indexes m_CurrentParamSet directly.
        /// </summary>
        private void CheckBox_Click(object sender, EventArgs e)
        {
            // The sender is one of the fifteen checkboxes wired in EnableEventHandlers, each
            // tagged with a key string.
            CheckBox cbox = sender as CheckBox;
            String key = cbox.Tag.ToString();

            // Keys are compared with string ==, which compares by value, so the Tag string and the
            // constant only need equal contents.
            if (key == PSetQualFeatureConfiguration.KeySeparationGC)
            {
                (m_CurrentParamSet[PSetQualFeatureConfiguration.KeySeparationGC] as BoolParameter).Value = cbox.Checked;
            }
            if (key == PSetQualFeatureConfiguration.KeySeparationLC)
            {
                (m_CurrentParamSet[PSetQualFeatureConfiguration.KeySeparationLC] as BoolParameter).Value = cbox.Checked;
            }
            else if (key == PSetQualFeatureConfiguration.KeySeparationOther)
            {
                (m_CurrentParamSet[PSetQualFeatureConfiguration.KeySeparationOther] as BoolParameter).Value = cbox.Checked;
            }
            else if (key == PSetQualFeatureConfiguration.KeySeparationNone)
            {
                (m_CurrentParamSet[PSetQualFeatureConfiguration.KeySeparationNone] as BoolParameter).Value = cbox.Checked;
            }
            else if (key == PSetQualFeatureConfiguration.KeyMsUnitMass)
            {
                (m_CurrentParamSet[PSetQualFeatureConfiguration.KeyMsUnitMass] as BoolParameter).Value = cbox.Checked;
            }
            else if (key == PSetQualFeatureConfiguration.KeyMsAccurateMass)
            {
                (m_CurrentParamSet[PSetQualFeatureConfiguration.KeyMsAccurateMass] as BoolParameter).Value = cbox.Checked;
            }
            else if (key == PSetQualFeatureConfiguration.KeyAdcData)
            {
                (m_CurrentParamSet[PSetQualFeatureConfiguration.KeyAdcData] as BoolParameter).Value = cbox.Checked;
            }
            else if (key == PSetQualFeatureConfiguration.KeyUvData)
            {
                (m_CurrentParamSet[PSetQualFeatureConfiguration.KeyUvData] as BoolParameter).Value = cbox.Checked;
            }
            else if (key == PSetQualFeatureConfiguration.KeyMsLevel1)
            {
                (m_CurrentParamSet[PSetQualFeatureConfiguration.KeyMsLevel1] as BoolParameter).Value = cbox.Checked;
            }
            else if (key == PSetQualFeatureConfiguration.KeyMsLevel2)
            {
                (m_CurrentParamSet[PSetQualFeatureConfiguration.KeyMsLevel2] as BoolParameter).Value = cbox.Checked;
            }
            else if (key == PSetQualFeatureConfiguration.KeyBioConfirmEnabled)
            {
                (m_CurrentParamSet[PSetQualFeatureConfiguration.KeyBioConfirmEnabled] as BoolParameter).Value = cbox.Checked;
            }
            else if (key == PSetQualFeatureConfiguration.KeyOptimizerSupport)
            {
                (m_CurrentParamSet[PSetQualFeatureConfiguration.KeyOptimizerSupport] as BoolParameter).Value = cbox.Checked;
            }
            else if (key == PSetQualFeatureConfiguration.KeyFeaturesAdvanced)
            {
                (m_CurrentParamSet[PSetQualFeatureConfiguration.KeyFeaturesAdvanced] as BoolParameter).Value = cbox.Checked;
            }
            else if (key == PSetQualFeatureConfiguration.KeyIonizationHard)
            {
                (m_CurrentParamSet[PSetQualFeatureConfiguration.KeyIonizationHard] as BoolParameter).Value = cbox.Checked;
            }
            else if (key == PSetQualFeatureConfiguration.KeyIonizationSoft)
            {
                (m_CurrentParamSet[PSetQualFeatureConfiguration.KeyIonizationSoft] as BoolParameter).Value = cbox.Checked;
            }

            // Change icons first, then validation, the same order used after every other update.
            this.CheckForChangesAndSetIcon();
            this.ValidateCurrentParameterSet();
        }

        /// <summary>
        /// Timer handling is left to the shared utility, which receives the timer itself.
        /// </summary>
        private void OnTimerTick(object sender, EventArgs e)
        {
            UIControlUtilities.HandleTimerEvent(m_Timer);
        }

        /// <summary>
        /// Clears error-provider state on every checkbox in m_ListOfControls. Only the error
        /// provider is passed; change and warning icons are left for the other steps.
        /// </summary>
        protected void ResetErrorState()
        {
            // The list copy is what reaches the utility; the order matches m_ListOfKeys.
            Control[] controls = new Control[m_ListOfControls.Count];
            controls = m_ListOfControls.ToArray();
            UIControlUtilities.ResetErrorState(controls, m_ErrorProvider);
        }

        /// <summary>
        /// For each checkbox, the original value is turned into the Checked or Unchecked resource
        /// string and passed, with both sets and all providers, to CheckForChangedParamAndSetIcon.
        /// That utility decides from the two sets whether the control is marked as changed. Both
        /// m_OriginalParamSet and m_CurrentParamSet must be assigned, since the original is read
        /// through its interface properties without a null check.
        /// </summary>
        protected void CheckForChangesAndSetIcon()
        {
            // Reused for each checkbox in turn; each block overwrites it before the call that uses
            // it.
            string boolValue = string.Empty;
            IPSetQualFeatureConfiguration origParamSet = m_OriginalParamSet;
            if (origParamSet.SeparationGC)
            {
                boolValue = Resource1.QualUIConfigControl_Checked;
            }
            else
            {
                boolValue = Resource1.QualUIConfigControl_Unchecked;
            }
            UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_checkBoxGC,
            m_ErrorProvider, m_ChangeProvider, m_WarningProvider, boolValue, m_ToolTip);

            if (origParamSet.SeparationLC)
            {
                boolValue = Resource1.QualUIConfigControl_Checked;
            }
            else
            {
                boolValue = Resource1.QualUIConfigControl_Unchecked;
            }
            UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_ChkBoxLC,
            m_ErrorProvider, m_ChangeProvider, m_WarningProvider, boolValue, m_ToolTip);

            if (origParamSet.SeparationOther)
            {
                boolValue = Resource1.QualUIConfigControl_Checked;
            }
            else
            {
                boolValue = Resource1.QualUIConfigControl_Unchecked;
            }
            UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_ChkBoxOther,
            m_ErrorProvider, m_ChangeProvider, m_WarningProvider, boolValue, m_ToolTip);

            if (origParamSet.SeparationNone)
            {
                boolValue = Resource1.QualUIConfigControl_Checked;
            }
            else
            {
                boolValue = Resource1.QualUIConfigControl_Unchecked;
            }
            UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_ChkBoxNone,
            m_ErrorProvider, m_ChangeProvider, m_WarningProvider, boolValue, m_ToolTip);

            if (origParamSet.MsUnitMass)
            {
                boolValue = Resource1.QualUIConfigControl_Checked;
            }
            else
            {
                boolValue = Resource1.QualUIConfigControl_Unchecked;
            }
            UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_ChkBoxUnitMass,
            m_ErrorProvider, m_ChangeProvider, m_WarningProvider, boolValue, m_ToolTip);

            if (origParamSet.MsAccurateMass)
            {
                boolValue = Resource1.QualUIConfigControl_Checked;
            }
            else
            {
                boolValue = Resource1.QualUIConfigControl_Unchecked;
            }
            UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_ChkBoxAccurateMass,
            m_ErrorProvider, m_ChangeProvider, m_WarningProvider, boolValue, m_ToolTip);

            if (origParamSet.AdcData)
            {
                boolValue = Resource1.QualUIConfigControl_Checked;
            }
            else
            {
                boolValue = Resource1.QualUIConfigControl_Unchecked;
            }
            UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_ChkBoxADC,
            m_ErrorProvider, m_ChangeProvider, m_WarningProvider, boolValue, m_ToolTip);

            if (origParamSet.UvData)
            {
                boolValue = Resource1.QualUIConfigControl_Checked;
            }
            else
            {
                boolValue = Resource1.QualUIConfigControl_Unchecked;
            }
            UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_ChkBoxUV,
            m_ErrorProvider, m_ChangeProvider, m_WarningProvider, boolValue, m_ToolTip);

            if (origParamSet.MsLevel1)
            {
                boolValue = Resource1.QualUIConfigControl_Checked;
            }
            else
            {
                boolValue = Resource1.QualUIConfigControl_Unchecked;
            }
            UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_ChkBoxMS,
            m_ErrorProvider, m_ChangeProvider, m_WarningProvider, boolValue, m_ToolTip);

            if (origParamSet.MsLevel2)
            {
                boolValue = Resource1.QualUIConfigControl_Checked;
            }
            else
            {
                boolValue = Resource1.QualUIConfigControl_Unchecked;
            }
            UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_ChkBoxMSMS,
            m_ErrorProvider, m_ChangeProvider, m_WarningProvider, boolValue, m_ToolTip);

            // A disabled bio confirmation checkbox gets no change check and its icons are cleared,
            // matching what PopulateUIControl does when the feature is not installed.
            if (m_ChkBoxBioConfirm.Enabled)
            {
                if (origParamSet.BioConfirmEnabled)
                {
                    boolValue = Resource1.QualUIConfigControl_Checked;
                }
                else
                {
                    boolValue = Resource1.QualUIConfigControl_Unchecked;
                }
                UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_ChkBoxBioConfirm,
                m_ErrorProvider, m_ChangeProvider, m_WarningProvider, boolValue, m_ToolTip);
            }
            else
            {
                UIControlUtilities.ClearIcons(m_ChkBoxBioConfirm, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, m_ToolTip);
            }

            if (origParamSet.OptimizerSupport)
            {
                boolValue = Resource1.QualUIConfigControl_Checked;
            }
            else
            {
                boolValue = Resource1.QualUIConfigControl_Unchecked;
            }
            UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_chckBoxOptimizer,
                            m_ErrorProvider, m_ChangeProvider, m_WarningProvider, boolValue, m_ToolTip);

            if (origParamSet.AdvancedFeatures)
            {
                boolValue = Resource1.QualUIConfigControl_Checked;
            }
            else
            {
                boolValue = Resource1.QualUIConfigControl_Unchecked;
            }
            UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, m_ChkBoxShowAdvanced,
            m_ErrorProvider, m_ChangeProvider, m_WarningProvider, boolValue, m_ToolTip);

            // Soft is checked before hard here, the reverse of PopulateUIControl; each call
            // concerns only its own checkbox, so the order has no effect.
            if (origParamSet.IonizationSoft)
            {
                boolValue = Resource1.QualUIConfigControl_Checked;
            }
            else
            {
                boolValue = Resource1.QualUIConfigControl_Unchecked;
            }
            UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, this.m_chkboxSoftIonization,
                            m_ErrorProvider, m_ChangeProvider, m_WarningProvider, boolValue, m_ToolTip);

            if (origParamSet.IonizationHard)
            {
                boolValue = Resource1.QualUIConfigControl_Checked;
            }
            else
            {
                boolValue = Resource1.QualUIConfigControl_Unchecked;
            }
            UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, this.m_chkboxHardIonization,
                            m_ErrorProvider, m_ChangeProvider, m_WarningProvider, boolValue, m_ToolTip);
        }

        /// <summary>
        /// Validates the whole current set once. When it passes, the two parallel lists let the
        /// utility set the error and warning state for every checkbox by key. When it fails, each
        /// checkbox is processed on its own so that the invalid parameters get error or warning
        /// icons and their text is gathered into m_ErrorInfo.
        /// </summary>
        private void ValidateCurrentParameterSet()
        {
            if (m_CurrentParamSet.Validate() == true)
            {
                // All params are valid and hence, set icons for all controls according to the valid flag.
                UIControlUtilities.SetErrorAndWarningProviderForControls(m_ListOfKeys, m_ListOfControls, m_ErrorProvider, m_WarningProvider);
            }
            else
            {
                //For each parameter, process the error info and set ErrorIcon/WarningIco.
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_checkBoxGC, m_ErrorProvider,
                m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);

                // Each call receives m_ErrorInfo by ref, so the text it holds after the last call
                // reflects every control processed in this order.
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_ChkBoxLC, m_ErrorProvider,
                m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);

                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_ChkBoxOther, m_ErrorProvider,
                m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);

                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_ChkBoxNone, m_ErrorProvider,
                m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);

                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_ChkBoxUnitMass, m_ErrorProvider,
                m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);

                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_ChkBoxAccurateMass, m_ErrorProvider,
                m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);

                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_ChkBoxADC, m_ErrorProvider,
                m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);

                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_ChkBoxUV, m_ErrorProvider,
                m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);

                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_ChkBoxMS, m_ErrorProvider,
                m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);

                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_ChkBoxMSMS, m_ErrorProvider,
                m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);

                // The bio confirmation checkbox is processed even when disabled, unlike in the
                // change-icon step.
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_ChkBoxBioConfirm, m_ErrorProvider,
                m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);

                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_chckBoxOptimizer, m_ErrorProvider,
                m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);

                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_ChkBoxShowAdvanced, m_ErrorProvider,
                m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);

                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, this.m_chkboxSoftIonization, m_ErrorProvider,
                m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);

                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, this.m_chkboxHardIonization, m_ErrorProvider,
                m_ChangeProvider, m_WarningProvider, ref m_ErrorInfo, m_ToolTip);
            }
        }

        /// <summary>
        /// Standard designer dispose: the component container is released only on explicit
        /// disposal, then the base class releases its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. It builds the outer group box holding seven inner groups and the
        /// message label, places the checkboxes in them, and applies sizes, positions and text from
        /// the control's resource file. The inherited providers are wrapped in BeginInit/EndInit
        /// and layout is suspended until every child has been added. The text applied here is later
        /// replaced by DisplayLables once a parameter set arrives.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QualUIConfigControl));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.m_grpBoxIonizationType = new System.Windows.Forms.GroupBox();
            this.m_chkboxSoftIonization = new System.Windows.Forms.CheckBox();
            this.m_chkboxHardIonization = new System.Windows.Forms.CheckBox();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.m_ChkBoxShowAdvanced = new System.Windows.Forms.CheckBox();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.m_ChkBoxADC = new System.Windows.Forms.CheckBox();
            this.m_ChkBoxUV = new System.Windows.Forms.CheckBox();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.m_chckBoxOptimizer = new System.Windows.Forms.CheckBox();
            this.m_ChkBoxBioConfirm = new System.Windows.Forms.CheckBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.m_ChkBoxMSMS = new System.Windows.Forms.CheckBox();
            this.m_ChkBoxMS = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.m_ChkBoxAccurateMass = new System.Windows.Forms.CheckBox();
            this.m_ChkBoxUnitMass = new System.Windows.Forms.CheckBox();
            this.groupBox7 = new System.Windows.Forms.GroupBox();
            this.m_checkBoxGC = new System.Windows.Forms.CheckBox();
            this.m_ChkBoxNone = new System.Windows.Forms.CheckBox();
            this.m_ChkBoxOther = new System.Windows.Forms.CheckBox();
            this.m_ChkBoxLC = new System.Windows.Forms.CheckBox();
            this.m_LblMessage = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.m_grpBoxIonizationType.SuspendLayout();
            this.groupBox6.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox7.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.m_grpBoxIonizationType);
            this.groupBox1.Controls.Add(this.groupBox6);
            this.groupBox1.Controls.Add(this.groupBox4);
            this.groupBox1.Controls.Add(this.groupBox5);
            this.groupBox1.Controls.Add(this.groupBox3);
            this.groupBox1.Controls.Add(this.groupBox2);
            this.groupBox1.Controls.Add(this.groupBox7);
            this.groupBox1.Controls.Add(this.m_LblMessage);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // m_grpBoxIonizationType
            // 
            this.m_grpBoxIonizationType.Controls.Add(this.m_chkboxSoftIonization);
            this.m_grpBoxIonizationType.Controls.Add(this.m_chkboxHardIonization);
            resources.ApplyResources(this.m_grpBoxIonizationType, "m_grpBoxIonizationType");
            this.m_grpBoxIonizationType.Name = "m_grpBoxIonizationType";
            this.m_grpBoxIonizationType.TabStop = false;
            // 
            // m_chkboxSoftIonization
            // 
            resources.ApplyResources(this.m_chkboxSoftIonization, "m_chkboxSoftIonization");
            this.m_chkboxSoftIonization.Name = "m_chkboxSoftIonization";
            this.m_chkboxSoftIonization.UseVisualStyleBackColor = true;
            // 
            // m_chkboxHardIonization
            // 
            resources.ApplyResources(this.m_chkboxHardIonization, "m_chkboxHardIonization");
            this.m_chkboxHardIonization.Name = "m_chkboxHardIonization";
            this.m_chkboxHardIonization.UseVisualStyleBackColor = true;
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this.m_ChkBoxShowAdvanced);
            resources.ApplyResources(this.groupBox6, "groupBox6");
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.TabStop = false;
            // 
            // m_ChkBoxShowAdvanced
            // 
            resources.ApplyResources(this.m_ChkBoxShowAdvanced, "m_ChkBoxShowAdvanced");
            this.m_ChkBoxShowAdvanced.Name = "m_ChkBoxShowAdvanced";
            this.m_ChkBoxShowAdvanced.UseVisualStyleBackColor = true;
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.m_ChkBoxADC);
            this.groupBox4.Controls.Add(this.m_ChkBoxUV);
            resources.ApplyResources(this.groupBox4, "groupBox4");
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.TabStop = false;
            // 
            // m_ChkBoxADC
            // 
            resources.ApplyResources(this.m_ChkBoxADC, "m_ChkBoxADC");
            this.m_ChkBoxADC.Name = "m_ChkBoxADC";
            this.m_ChkBoxADC.UseVisualStyleBackColor = true;
            // 
            // m_ChkBoxUV
            // 
            resources.ApplyResources(this.m_ChkBoxUV, "m_ChkBoxUV");
            this.m_ChkBoxUV.Name = "m_ChkBoxUV";
            this.m_ChkBoxUV.UseVisualStyleBackColor = true;
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.m_chckBoxOptimizer);
            this.groupBox5.Controls.Add(this.m_ChkBoxBioConfirm);
            resources.ApplyResources(this.groupBox5, "groupBox5");
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.TabStop = false;
            // 
            // m_chckBoxOptimizer
            // 
            resources.ApplyResources(this.m_chckBoxOptimizer, "m_chckBoxOptimizer");
            this.m_chckBoxOptimizer.Name = "m_chckBoxOptimizer";
            this.m_chckBoxOptimizer.UseVisualStyleBackColor = true;
            // 
            // m_ChkBoxBioConfirm
            // 
            resources.ApplyResources(this.m_ChkBoxBioConfirm, "m_ChkBoxBioConfirm");
            this.m_ChkBoxBioConfirm.Name = "m_ChkBoxBioConfirm";
            this.m_ChkBoxBioConfirm.UseVisualStyleBackColor = true;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.m_ChkBoxMSMS);
            this.groupBox3.Controls.Add(this.m_ChkBoxMS);
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // m_ChkBoxMSMS
            // 
            resources.ApplyResources(this.m_ChkBoxMSMS, "m_ChkBoxMSMS");
            this.m_ChkBoxMSMS.Name = "m_ChkBoxMSMS";
            this.m_ChkBoxMSMS.UseVisualStyleBackColor = true;
            // 
            // m_ChkBoxMS
            // 
            resources.ApplyResources(this.m_ChkBoxMS, "m_ChkBoxMS");
            this.m_ChkBoxMS.Name = "m_ChkBoxMS";
            this.m_ChkBoxMS.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.m_ChkBoxAccurateMass);
            this.groupBox2.Controls.Add(this.m_ChkBoxUnitMass);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // m_ChkBoxAccurateMass
            // 
            resources.ApplyResources(this.m_ChkBoxAccurateMass, "m_ChkBoxAccurateMass");
            this.m_ChkBoxAccurateMass.Name = "m_ChkBoxAccurateMass";
            this.m_ChkBoxAccurateMass.UseVisualStyleBackColor = true;
            // 
            // m_ChkBoxUnitMass
            // 
            resources.ApplyResources(this.m_ChkBoxUnitMass, "m_ChkBoxUnitMass");
            this.m_ChkBoxUnitMass.Name = "m_ChkBoxUnitMass";
            this.m_ChkBoxUnitMass.UseVisualStyleBackColor = true;
            // 
            // groupBox7
            // 
            this.groupBox7.Controls.Add(this.m_checkBoxGC);
            this.groupBox7.Controls.Add(this.m_ChkBoxNone);
            this.groupBox7.Controls.Add(this.m_ChkBoxOther);
            this.groupBox7.Controls.Add(this.m_ChkBoxLC);
            resources.ApplyResources(this.groupBox7, "groupBox7");
            this.groupBox7.Name = "groupBox7";
            this.groupBox7.TabStop = false;
            // 
            // m_checkBoxGC
            // 
            resources.ApplyResources(this.m_checkBoxGC, "m_checkBoxGC");
            this.m_checkBoxGC.Name = "m_checkBoxGC";
            this.m_checkBoxGC.UseVisualStyleBackColor = true;
            // 
            // m_ChkBoxNone
            // 
            resources.ApplyResources(this.m_ChkBoxNone, "m_ChkBoxNone");
            this.m_ChkBoxNone.Name = "m_ChkBoxNone";
            this.m_ChkBoxNone.UseVisualStyleBackColor = true;
            // 
            // m_ChkBoxOther
            // 
            resources.ApplyResources(this.m_ChkBoxOther, "m_ChkBoxOther");
            this.m_ChkBoxOther.Name = "m_ChkBoxOther";
            this.m_ChkBoxOther.UseVisualStyleBackColor = true;
            // 
            // m_ChkBoxLC
            // 
            resources.ApplyResources(this.m_ChkBoxLC, "m_ChkBoxLC");
            this.m_ChkBoxLC.Name = "m_ChkBoxLC";
            this.m_ChkBoxLC.UseVisualStyleBackColor = true;
            // 
            // m_LblMessage
            // 
            resources.ApplyResources(this.m_LblMessage, "m_LblMessage");
            this.m_LblMessage.Name = "m_LblMessage";
            // 
            // QualUIConfigControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Name = "QualUIConfigControl";
            this.Controls.SetChildIndex(this.groupBox1, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.m_grpBoxIonizationType.ResumeLayout(false);
            this.m_grpBoxIonizationType.PerformLayout();
            this.groupBox6.ResumeLayout(false);
            this.groupBox6.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox7.ResumeLayout(false);
            this.groupBox7.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
