/*
 * Builds an ion-formula parameter panel that edits positive and negative charge-carrier lists and
 * a "group hits with same formula" flag on top of the inherited formula-generator controls. The
 * constructor creates the designer layout, tags each control with its parameter key and registers
 * the key/control pairs with the base class. PopulateUIControl loads a parameter set into the
 * controls, with the checkbox handler detached so loading does not write back. Checkbox edits flow
 * into m_CurrentParamSet and then refresh the change icon and validation against
 * m_OriginalParamSet.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry;
using Infragistics.Win.UltraWinGrid;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    public class FormulaGeneratorMultipleCarriersControl : FormulaGeneratorParamsControl
    {
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Both species controls are created at field initialization, so they already exist when
        /// InitializeComponent adds them to groupBox1.
        /// </summary>
        private SpeciesDefinitionsControl m_PositiveSpeciesControl = new SpeciesDefinitionsControl();
        private SpeciesDefinitionsControl m_NegativeSpeciesControl = new SpeciesDefinitionsControl();        
        private System.Windows.Forms.CheckBox m_ChkGroupHits;

        public FormulaGeneratorMultipleCarriersControl()
        {
            // Must run first: m_ChkGroupHits is created here, and AssociateControlsWithParameters
            // sets its Tag.
            InitializeComponent();
            
            // Placed after InitializeComponent so these positions are not overwritten by the
            // layout it applies.
            m_PositiveSpeciesControl.Location = new Point(6, 36);
            m_NegativeSpeciesControl.Location = new Point(196, 36);

            AssociateControlsWithParameters();
            EnableEventHandlers();

            AddChildUIParamControl(m_PositiveSpeciesControl);
            AddChildUIParamControl(m_NegativeSpeciesControl);
        }

        private void AssociateControlsWithParameters()
        {
            m_PositiveSpeciesControl.Tag = PSetFormulaCalculator.KeyPositiveChargeCarrier;
            m_NegativeSpeciesControl.Tag = PSetFormulaCalculator.KeyNegativeChargeCarrier;
            m_ChkGroupHits.Tag = PSetFormulaCalculator.KeyGroupHitsWithSameFormula;

            // Keys and controls are added in the same order, so each key sits at the same index as
            // its control in the two lists.
            m_ListOfKeys.Add(PSetFormulaCalculator.KeyPositiveChargeCarrier);
            m_ListOfKeys.Add(PSetFormulaCalculator.KeyNegativeChargeCarrier);
            m_ListOfKeys.Add(PSetFormulaCalculator.KeyGroupHitsWithSameFormula);

            m_ListOfControls.Add(m_PositiveSpeciesControl);
            m_ListOfControls.Add(m_NegativeSpeciesControl);
            m_ListOfControls.Add(m_ChkGroupHits);
        }

        protected override void PopulateUIControl(PSetFormulaCalculator paramSet)
        {
            base.PopulateUIControl(paramSet);

            // Detaching the handler stops the Checked assignment below from copying the value
            // straight back into m_CurrentParamSet and re-running validation; it is re-attached
            // even when paramSet is null.
            DisableEventHandlers();
            if (paramSet != null)
            {
                PopulateChargeCarriers(paramSet);
                m_ChkGroupHits.Checked = paramSet.GroupHitsWithSameFormula;                
                CheckForChangesAndSetIcon();
                ValidateCurrentParameterSet();
            }
            EnableEventHandlers();
        }

        /// <summary>
        /// Each call adds one subscription, so it should only follow a DisableEventHandlers call
        /// (or construction); otherwise one change runs the handler twice.
        /// </summary>
        private void EnableEventHandlers()
        {
            m_ChkGroupHits.CheckedChanged += new EventHandler(m_ChkGroupHits_CheckedChanged);
        }

        private void DisableEventHandlers()
        {
            m_ChkGroupHits.CheckedChanged -= new EventHandler(m_ChkGroupHits_CheckedChanged);
        }

        private void PopulateChargeCarriers(PSetFormulaCalculator paramSet)
        {
            SpeciesDefinitionListParameter[] PositiveSpeciesDefListParameters = new SpeciesDefinitionListParameter[2];

            // Cleared before SetChargeCarier replaces it with the fixed entries for this polarity.
            m_PositiveSpeciesControl.NonRemovableItems = new string[] { };
            SetChargeCarier(IonPolarity.Positive);
            // Slot 0 holds the original list and slot 1 the list being edited, both read by key; a
            // missing or differently typed entry leaves that slot null through the as cast.
            PositiveSpeciesDefListParameters[0] = m_OriginalParamSet[PSetFormulaCalculator.KeyPositiveChargeCarrier] as SpeciesDefinitionListParameter;
            PositiveSpeciesDefListParameters[1] = paramSet[PSetFormulaCalculator.KeyPositiveChargeCarrier] as SpeciesDefinitionListParameter;           
            m_PositiveSpeciesControl.Polarity = IonPolarity.Positive;
            m_PositiveSpeciesControl.SpeciesDefListParameter = PositiveSpeciesDefListParameters;
            m_PositiveSpeciesControl.PositiveIonControl = true;

            SpeciesDefinitionListParameter[] NegativeSpeciesDefListParameters = new SpeciesDefinitionListParameter[2];
            m_NegativeSpeciesControl.NonRemovableItems = new string[] { };
            SetChargeCarier(IonPolarity.Negative);
            NegativeSpeciesDefListParameters[0] = m_OriginalParamSet[PSetFormulaCalculator.KeyNegativeChargeCarrier] as SpeciesDefinitionListParameter;
            NegativeSpeciesDefListParameters[1] = paramSet[PSetFormulaCalculator.KeyNegativeChargeCarrier] as SpeciesDefinitionListParameter;
            m_NegativeSpeciesControl.Polarity = IonPolarity.Negative;
            m_NegativeSpeciesControl.SpeciesDefListParameter = NegativeSpeciesDefListParameters;
            m_NegativeSpeciesControl.PositiveIonControl = false;
        }

        /// <summary>
        /// Picks the fixed, non-removable entries for the given polarity: one for positive, two for
        /// negative. Any other polarity sets nothing.
        /// </summary>
        private void SetChargeCarier(IonPolarity ionPolarity)
        {
            string[] CarrierStringArray = null;

            switch (ionPolarity)
            {
                case IonPolarity.Positive:
                    CarrierStringArray = new string[] { "-electron" };
                    m_PositiveSpeciesControl.NonRemovableItems = CarrierStringArray;
                    break;

                case IonPolarity.Negative:
                    CarrierStringArray = new string[] { "+electron", "-H" };
                    m_NegativeSpeciesControl.NonRemovableItems = CarrierStringArray;
                    break;
            }
        }

        protected override void ValidateCurrentParameterSet()
        {
            base.ValidateCurrentParameterSet();

            // The error is only reported when validation fails, and it is attached to the
            // checkbox.
            if (!(m_CurrentParamSet.Validate()))
            {
                UIControlUtilities.ProcessInvalidParameter(m_CurrentParamSet, m_ChkGroupHits, this.m_ErrorProvider, this.m_ChangeProvider, this.m_WarningProvider, ref this.m_ErrorInfo, this.m_ToolTip);
            }
        }
        
        protected override void ResetErrorState()
        {
        }

        protected override void CheckForChangesAndSetIcon()
        {
            base.CheckForChangesAndSetIcon();

            // The text passed below describes the original set's flag, for example "UnChecked"
            // when GroupHitsWithSameFormula was false when loaded.
            string Checked = string.Empty;
            if (m_OriginalParamSet.GroupHitsWithSameFormula)
            {
                Checked = "Checked";
            }
            else
            {
                Checked = "UnChecked";
            }

            UIControlUtilities.CheckForChangedParamAndSetIcon(m_CurrentParamSet, m_OriginalParamSet, this.m_ChkGroupHits, m_ErrorProvider, m_ChangeProvider, m_WarningProvider, Checked, m_ToolTip);
        }

        private void m_ChkGroupHits_CheckedChanged(object sender, EventArgs e)
        {
            // Writes the edit into the current set first, so the change check and validation below
            // see the new value.
            m_CurrentParamSet.GroupHitsWithSameFormula = m_ChkGroupHits.Checked;
            CheckForChangesAndSetIcon();
            ValidateCurrentParameterSet();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Adds the checkbox and both species controls to groupBox1 and moves each to child index
        /// 0, so the last one moved ends up frontmost; the rest styles the inherited element-limits
        /// grid and applies localized resources.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormulaGeneratorMultipleCarriersControl));
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            this.m_ChkGroupHits = new System.Windows.Forms.CheckBox();
            this.groupBox1.SuspendLayout();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_TableElementLimits)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.m_ChkGroupHits);
            this.groupBox1.Controls.Add(this.m_PositiveSpeciesControl);
            this.groupBox1.Controls.Add(this.m_NegativeSpeciesControl);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.SetChildIndex(this.label3, 0);
            this.groupBox1.Controls.SetChildIndex(this.m_ComboNitrogenRule, 0);
            this.groupBox1.Controls.SetChildIndex(this.label1, 0);
            this.groupBox1.Controls.SetChildIndex(this.label2, 0);
            this.groupBox1.Controls.SetChildIndex(this.m_ChkGroupHits, 0);
            this.groupBox1.Controls.SetChildIndex(this.m_PositiveSpeciesControl, 0);
            this.groupBox1.Controls.SetChildIndex(this.m_NegativeSpeciesControl, 0);
            // 
            // m_ComboNegChargeCarrier
            // 
            resources.ApplyResources(this.m_ComboNegChargeCarrier, "m_ComboNegChargeCarrier");
            // 
            // m_ComboPosChargeCarrier
            // 
            resources.ApplyResources(this.m_ComboPosChargeCarrier, "m_ComboPosChargeCarrier");
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            // 
            // m_ComboNitrogenRule
            // 
            resources.ApplyResources(this.m_ComboNitrogenRule, "m_ComboNitrogenRule");
            // 
            // groupBox3
            // 
            resources.ApplyResources(this.groupBox3, "groupBox3");
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            // 
            // m_TableElementLimits
            // 
            appearance1.BackColor = System.Drawing.SystemColors.Window;
            appearance1.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            this.m_TableElementLimits.DisplayLayout.Appearance = appearance1;
            this.m_TableElementLimits.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            this.m_TableElementLimits.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.m_TableElementLimits.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            this.m_TableElementLimits.DisplayLayout.EmptyRowSettings.ShowEmptyRows = true;
            this.m_TableElementLimits.DisplayLayout.EmptyRowSettings.Style = Infragistics.Win.UltraWinGrid.EmptyRowStyle.ExtendFirstCell;
            appearance2.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance2.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance2.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance2.BorderColor = System.Drawing.SystemColors.Window;
            this.m_TableElementLimits.DisplayLayout.GroupByBox.Appearance = appearance2;
            appearance3.ForeColor = System.Drawing.SystemColors.GrayText;
            this.m_TableElementLimits.DisplayLayout.GroupByBox.BandLabelAppearance = appearance3;
            this.m_TableElementLimits.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.m_TableElementLimits.DisplayLayout.GroupByBox.Hidden = true;
            appearance4.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance4.BackColor2 = System.Drawing.SystemColors.Control;
            appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance4.ForeColor = System.Drawing.SystemColors.GrayText;
            this.m_TableElementLimits.DisplayLayout.GroupByBox.PromptAppearance = appearance4;
            this.m_TableElementLimits.DisplayLayout.MaxColScrollRegions = 1;
            this.m_TableElementLimits.DisplayLayout.MaxRowScrollRegions = 1;
            this.m_TableElementLimits.DisplayLayout.Override.AllowColMoving = Infragistics.Win.UltraWinGrid.AllowColMoving.NotAllowed;
            this.m_TableElementLimits.DisplayLayout.Override.AllowColSizing = Infragistics.Win.UltraWinGrid.AllowColSizing.None;
            this.m_TableElementLimits.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.NotAllowed;
            appearance5.BackColor = System.Drawing.SystemColors.Window;
            this.m_TableElementLimits.DisplayLayout.Override.CardAreaAppearance = appearance5;
            appearance6.BorderColor = System.Drawing.Color.Silver;
            appearance6.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.m_TableElementLimits.DisplayLayout.Override.CellAppearance = appearance6;
            this.m_TableElementLimits.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            this.m_TableElementLimits.DisplayLayout.Override.CellPadding = 0;
            appearance7.BackColor = System.Drawing.SystemColors.Control;
            appearance7.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance7.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance7.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance7.BorderColor = System.Drawing.SystemColors.Window;
            this.m_TableElementLimits.DisplayLayout.Override.GroupByRowAppearance = appearance7;
            resources.ApplyResources(appearance8, "appearance8");
            appearance8.ForceApplyResources = "";
            this.m_TableElementLimits.DisplayLayout.Override.HeaderAppearance = appearance8;
            this.m_TableElementLimits.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            appearance9.BackColor = System.Drawing.SystemColors.Window;
            appearance9.BorderColor = System.Drawing.Color.Silver;
            this.m_TableElementLimits.DisplayLayout.Override.RowAppearance = appearance9;
            this.m_TableElementLimits.DisplayLayout.Override.RowSelectorHeaderStyle = Infragistics.Win.UltraWinGrid.RowSelectorHeaderStyle.SeparateElement;
            this.m_TableElementLimits.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.True;
            this.m_TableElementLimits.DisplayLayout.Override.RowSizing = Infragistics.Win.UltraWinGrid.RowSizing.Fixed;
            appearance10.BackColor = System.Drawing.SystemColors.ControlLight;
            this.m_TableElementLimits.DisplayLayout.Override.TemplateAddRowAppearance = appearance10;
            this.m_TableElementLimits.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.m_TableElementLimits.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.m_TableElementLimits.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
            this.m_ErrorProvider.SetIconAlignment(this.m_TableElementLimits, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("m_TableElementLimits.IconAlignment"))));
            this.m_WarningProvider.SetIconAlignment(this.m_TableElementLimits, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("m_TableElementLimits.IconAlignment1"))));
            this.m_ChangeProvider.SetIconAlignment(this.m_TableElementLimits, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("m_TableElementLimits.IconAlignment2"))));
            resources.ApplyResources(this.m_TableElementLimits, "m_TableElementLimits");
            this.m_TableElementLimits.Name = "m_TableElementLimits";
            this.m_TableElementLimits.Tag = "ElementLimits";
            // 
            // m_ChkGroupHits
            // 
            resources.ApplyResources(this.m_ChkGroupHits, "m_ChkGroupHits");
            this.m_ChkGroupHits.Name = "m_ChkGroupHits";
            this.m_ChkGroupHits.UseVisualStyleBackColor = true;
            // 
            // FormulaGeneratorMultipleCarriersControl
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "FormulaGeneratorMultipleCarriersControl";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_TableElementLimits)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ChangeProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_WarningProvider)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
