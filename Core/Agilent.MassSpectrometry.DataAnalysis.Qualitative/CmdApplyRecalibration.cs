using System.Diagnostics;
using System.Text;
using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// Command to apply TOF calibration coefficiencts (the calibration is a Mass Calibration algorithm with m*z adjustment)
    /// to the the RawTOF data stored in the data store.  
    /// </summary>
    [CommandClass("CmdApplyRecalibration")]
    public class CmdApplyRecalibration : QualCommandBase
    {
        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        public CmdApplyRecalibration(AppManager appManager, IPSetTofCalibration tofCalibration)
            : base(appManager)
        {
            // save the calibrate parameters
            m_tofCalibration = tofCalibration;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Return the command parameters.
        /// </summary>
        public override object[] GetParameters()
        {
            return new object[] { m_tofCalibration };
        }

        /// <summary>
        /// Execute the command.
        /// </summary>
        internal override void DoSpecialized()
        {
            object data;
            IUserMessage reasonIfNotAllowed;
            if (!CmdApplyRecalibration.IsCommandAllowed(m_AppManager, out reasonIfNotAllowed, out data))
            {
                throw new MSDAApplicationException(reasonIfNotAllowed);
            }

            DataItem[] selectedNodes = (DataItem[])data;
            // The allow check sets data to the query result, so a null here would come only from
            // the hierarchy query itself.
            if (selectedNodes == null)
            {
                Trace.WriteLineIf(Ts.TraceError, "selectedNodes null");
                return;
            }
            StringBuilder details = new StringBuilder();
            // A spectrum is skipped and its description recorded when it is not TOF or its ion
            // polarity differs from the calibration's polarity.
            for (int i = selectedNodes.GetLowerBound(0); i <= selectedNodes.GetUpperBound(0); i++)
            {
                DataItem TOFSpecResultNode = selectedNodes[i];
                ITofSpectrum clonedSpec = TOFSpecResultNode.InnerDataObject as ITofSpectrum;
                if (clonedSpec == null)
                {
                    details.AppendLine(TOFSpecResultNode.Description);
                }
                else
                {
                    if (clonedSpec.Description.MSDetails.IonPolarity != m_tofCalibration.IonPolarity)
                    {
                        details.AppendLine(TOFSpecResultNode.Description);
                    }
                    else
                    {
                        // modify the spec
                        ITofSpectrum recalSpec = clonedSpec.Clone();
                        recalSpec.Recalibrate(m_tofCalibration);
                        Analysis analysis = this.GetAnalysis( TOFSpecResultNode.DataSourceID );

                        // A peak-finding failure is turned into user messages and does not stop
                        // the loop, so the result item is still created.
                        try
                        {
                            // perform an automatic peak find and report the peaks in a new plot
                            analysis.DataBusinessManager.FindPeaksInPlot(recalSpec, null);
                        }
                        catch (MSDAApplicationException e)
                        {
                            // pass the user messages on
                            foreach (IUserMessage msg in e.UserMessages)
                            {
                                GeneratedActions.AddUserMessage(msg);
                            }
                        }

                        // create the result node object
                        this.CreateResultDataItem(TOFSpecResultNode, recalSpec, false, GeneratedActions);
                    }
                }
            }

            string dets = details.ToString();
            // The exception is thrown only after every spectrum has been handled, so the spectra
            // that did recalibrate keep their results and the exception lists the skipped ones.
            if (dets.Length > 0)
            {
                // report the spectra that were not recalibrated
                QualUserMessage msg = new QualUserMessage(QualMessage.OneOrMoreSpectraWereNotRecalibrated);
                msg.SetDetails(details.ToString());
                throw new MSDAApplicationException(msg);
            }
        }

        /// <summary>
        /// Determine if the command is allowed or not.
        /// </summary>
        public static bool IsCommandAllowed(AppManager appState, out IUserMessage reasonIfNotAllowed, out object data)
        {
            DataItemQueryBuilder query = new DataItemQueryBuilder();
            // Any enabled TOF item outside the external analysis result group qualifies, whatever
            // its item type. Items that are not TOF spectra fail in the loop above.
            query.AddCondition(DataItemXMLAttrs.ATTR_ES_IS_TOF_DATA, CompareOptions.EQUALS, true);
            query.AddCondition(DataItemXMLAttrs.ATTR_ITEM_GRP, CompareOptions.NOT_EQUALS, ItemGroup.ANALYSIS_RESULT_EXT);
            query.AddCondition(DataItemXMLAttrs.ATTR_ENABLED, CompareOptions.EQUALS, true);
            DataItem[] selectedNodes = appState.DataHeirarchy.QueryForDataItems(query);
            data = selectedNodes;
            reasonIfNotAllowed = null;
            // allow if any TOF data is selected.
            if (selectedNodes.Length <= 0)
            {
                reasonIfNotAllowed = new QualUserMessage(QualMessage.OnlyTOFSpectraCanbeRecalibrated);
                return false;
            }
            return true;
        }
        #endregion

        #region Private Members
        /// <summary>
        /// store a reference to the arguments
        /// </summary>
        private IPSetTofCalibration m_tofCalibration;
        #endregion
    }
}
