/************************************************************************
 * This command is called to generate formula for selected spectrum(normal spectrum). 
 */

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.CommandModel;
using static Agilent.MassSpectrometry.DataAnalysis.FormulaCalculator;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// Generates molecular formulas for the peaks of the selected spectra.
    /// </summary>
    [CommandClassAttribute("CmdMFGSpectrum")]
    public class CmdMFGSpectrum : QualCommandBase
    {
        private double[] m_massToCharge;
        private PeaksInterpretation m_mzInterpretation;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="appManager"> Command instance is created by app manager so pass this reference to command. </param>
        public CmdMFGSpectrum(AppManager appManager, double[] massToCharge) :
            base(appManager)
        {
            // The default interpretation is Cluster, which accepts exactly one selected spectrum.
            this.m_massToCharge = massToCharge;
            this.m_mzInterpretation = PeaksInterpretation.Cluster;
        }

        public CmdMFGSpectrum(AppManager appManager, double[] massToCharge, PeaksInterpretation mzInterpretation)
            : base(appManager)
        {
            this.m_massToCharge = massToCharge;
            this.m_mzInterpretation = mzInterpretation;
        }

        #region ICommand Members

        /// <summary>
        /// Return own parameters as array. So when command manager constructs this command for redo it knows the parameters
        /// to pass to another class instance. 
        /// </summary>
        /// <returns>m_massToCharge converted to list of objects. </returns>
        public override object[] GetParameters()
        {
            // The m/z values and the interpretation are returned, so a command rebuilt from these
            // parameters uses the same interpretation.
            return new object[] { m_massToCharge, m_mzInterpretation };
        }

        /// <summary>
        /// This is the actual execution of MFG command. 
        /// </summary>
        // internal implies the method is visible to test.dll but not outside.
        override internal void DoSpecialized()
        {
            IUserMessage reasonIfNotAllowed;
            object objIn;

            // Input to this method are IDataItem(s).
            // Then use the info in the IDataItem to call the MFG.
            if (!CmdMFGSpectrum.IsCommandAllowed(this.m_AppManager, out reasonIfNotAllowed, out objIn))
            {
                throw new MSDAApplicationException(reasonIfNotAllowed);
            }

            DataItem[] dts = (DataItem[])objIn;
            Boolean peakListSameAsCluster = false;

            // Cluster mode needs exactly one spectrum. Any other mode with several spectra ignores
            // the given m/z values and uses each spectrum's whole peak list.
            if (dts.Length > 1 && this.m_mzInterpretation == PeaksInterpretation.Cluster)
            {
                throw new MSDAApplicationException(new QualUserMessage(QualMessage.SelectOnlyOneSpectrumIfClusterIsSelected));
            }
            else if (dts.Length > 1)
            {
                peakListSameAsCluster = true;
            }

            IMassSpectrum massSpectrumDataObject;
            IMassSpecDescription massSpectrumDescription;

            IMSDetails massSpectrumMSDetails;
            IonPolarity massSpectrumPolarity;

            IPSetFormulaCalculator formulaCalculator = m_AppManager[QualDAMethod.ParamKeyFormulaCalculator] as IPSetFormulaCalculator;
            // A cloned parameter set is used so that cycling through the charge carriers never
            // changes the shared formula calculator settings.
            IPSetFormulaCalculator clonedValues = formulaCalculator.Clone() as IPSetFormulaCalculator;
            ICoreList<string> positiveChargeCarriers = formulaCalculator.PositiveAssumedChargeCarrierCollection;
            ICoreList<string> negativeChargeCarriers = formulaCalculator.NegativeAssumedChargeCarrierCollection;

            IUserMessage mfgOutsideRangeMessage = null;

            foreach (DataItem dataItem in dts)
            {
                massSpectrumDataObject = dataItem.InnerDataObject as IMassSpectrum;
                massSpectrumDescription = massSpectrumDataObject.Description;
                massSpectrumMSDetails = massSpectrumDescription.MSDetails;
                massSpectrumPolarity = massSpectrumMSDetails.IonPolarity;
                IFormulaCalculatorResults actualResultObj = ((IFXData)massSpectrumDataObject).ResultList.ResultOfType(typeof(IFormulaCalculatorResults))
                                                                 as IFormulaCalculatorResults;
                if (actualResultObj != null)
                {
                    // remove it from ResultList.
                    ((IFXData)massSpectrumDataObject).ResultList.Remove(actualResultObj);
                }
                if (peakListSameAsCluster)
                {
                    // use all the peaks.
                    IPeakList pl = ((IFXData)massSpectrumDataObject).PeakList;
                    int count = pl.Count;
                    // The array is rebuilt for each spectrum from its peak centroids; for example,
                    // three peaks give three m/z values.
                    m_massToCharge = new double[count];
                    for (int i = 0; i < count; i++)
                    {
                        m_massToCharge[i] = pl[i].CenterX;
                    }
                }

                IUserMessage tempUserMessage = null;

                if (massSpectrumPolarity == IonPolarity.Positive)
                {
                    // One generation pass runs for each assumed positive charge carrier. A
                    // spectrum whose polarity is neither positive nor negative gets no formulas.
                    for (int i = 0; i < positiveChargeCarriers.Count; i++)
                    {
                        clonedValues.PositiveAssumedChargeCarrier = positiveChargeCarriers[i];
                        this.GenerateMolecularFormulaForSpectrumPeaks(dataItem, clonedValues, this.m_massToCharge, this.m_mzInterpretation, GeneratedActions, false, out tempUserMessage);
                    }
                }
                else if (massSpectrumPolarity == IonPolarity.Negative)
                {
                    for (int i = 0; i < negativeChargeCarriers.Count; i++)
                    {
                        clonedValues.NegativeAssumedChargeCarrier = negativeChargeCarriers[i];
                        this.GenerateMolecularFormulaForSpectrumPeaks(dataItem, clonedValues, this.m_massToCharge, this.m_mzInterpretation, GeneratedActions, false, out tempUserMessage);
                    }
                }
                // assign out of limits message only if one has previously not been assigned
                if (mfgOutsideRangeMessage == null && tempUserMessage != null)
                {
                    mfgOutsideRangeMessage = tempUserMessage;
                }
            }

            if (mfgOutsideRangeMessage != null)
            {
                GeneratedActions.AddUserMessage(mfgOutsideRangeMessage);
            }
            // Update spectral label
            string keyPkLabel = QualAppSettingsMethod.ParamKeyMsPeakLabel;
            IPSetPeakLabel msPeakLabel = this.m_App.GetParameterSet(keyPkLabel) as IPSetPeakLabel;
            this.m_AppManager.ChangePkLabelForHighLightedMSSpectrum(msPeakLabel, GeneratedActions);
        }

        public override bool IsIdentificationCommand { get { return true; } }

        /// <summary>
        /// Checks whether the MFG Selected Cluster or Peak spectrum Command is allowed
        /// </summary>
        /// <param name="appState"></param>
        /// <param name="reasonIfNotAllowed"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException">Thrown when dataHierarchy is null on AppManager.</exception>
        public static bool IsCommandAllowed(AppManager appState, out IUserMessage reasonIfNotAllowed, out object data)
        {
            // must have one or more selected spectra
            DataItemQueryBuilder queryBuilder = new DataItemQueryBuilder();
            queryBuilder.AddCondition(DataItemXMLAttrs.Selected, CompareOptions.EqualTo, true);
            queryBuilder.AddCondition(DataItemXMLAttrs.ItemType, CompareOptions.EqualTo, ItemType.Spectrum);
            // UV spectra, which have no m/z to give formulas for, are excluded. A second query then
            // adds the condition that removes compound spectra, so each rejection reason gets its own message.
            queryBuilder.AddCondition(DataItemXMLAttrs.SpecType, CompareOptions.NotEqualTo, SpecType.UV);

            DataItem[] dts = appState.DataHeirarchy.QueryForDataItems(queryBuilder);

            reasonIfNotAllowed = null;
            data = null;

            if (dts.Length <= 0)
            {
                reasonIfNotAllowed = new QualUserMessage(QualMessage.NoSpectraSelectedSelectOneOrMoreSpectra);
                return false;
            }

            queryBuilder.AddCondition(DataItemXMLAttrs.ItemGroup, CompareOptions.NotEqualTo, ItemGroup.CompoundSpectrum);
            dts = appState.DataHeirarchy.QueryForDataItems(queryBuilder);
            if (dts.Length <= 0)
            {
                reasonIfNotAllowed = new QualUserMessage(QualMessage.NotAllowedOnCompoundSpectra);
                return false;
            }

            data = dts;
            return true;
        }

        #endregion

    }
}
