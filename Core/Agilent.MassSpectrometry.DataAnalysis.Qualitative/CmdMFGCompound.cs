/************************************************************************
 * This command is called to generate formula for selected compound. 
 */


using System;
using System.Collections.Generic;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.CommandModel;
using static Agilent.MassSpectrometry.DataAnalysis.FormulaCalculator;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// This class implements the MFG command which works with compounds. 
    /// </summary>
    [CommandClassAttribute("CmdMFGCompound")]
    public class CmdMFGCompound : QualCommandBase
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="appManager"> Command instance is created by app manager so pass this reference to command. </param>
        public CmdMFGCompound(AppManager appManager) :
            base(appManager)
        {
        }

        #region ICommand Members

        /// <summary>
        /// Return own parameters as array. So when command manager constructs this command for redo it knows the parameters
        /// to pass to another class instance. 
        /// </summary>
        /// <returns>An empty array, the command takes no parameters. </returns>
        public override object[] GetParameters()
        {
            return new object[] { };
        }

        /// <summary>
        /// This is the actual execution of MFG command. 
        /// </summary>
        override internal void DoSpecialized()
        {
            IUserMessage reasonIfNotAllowed;
            object objIn;


            // Input to this method are IDataItem(s).
            // Then use the info in the IDataItem to call the MFG.
            if (!CmdMFGCompound.IsCommandAllowed(m_AppManager, out reasonIfNotAllowed, out objIn))
            {
                throw new MSDAApplicationException(reasonIfNotAllowed);
            }
            // The cast is safe because IsCommandAllowed puts a DataItem[] into data, and it
            // returns true only when that array is non-empty.
            DataItem[] dts = (DataItem[])objIn;

            LimitProgressTracker progressTracker = new LimitProgressTracker(m_AppManager, null, ProgressCategory.SingleDataFile, 0, 100);

            MFGCompound(dts, progressTracker, GeneratedActions);
        }

        /// <summary>
        /// returns true if can run, false with a reason if not.
        /// </summary>
        public static bool IsCommandAllowed(AppManager appState, out IUserMessage reasonIfNotAllowed, out object data)
        {
            // must have one or more selected compounds

            // get all selected compounds.
            DataItemQueryBuilder queryBuilder = new DataItemQueryBuilder();
            // Only items that are both selected and of type Compound are queried; those whose
            // inner object is not an ICompound are counted as misses.
            queryBuilder.AddCondition(DataItemXMLAttrs.Selected, CompareOptions.EqualTo, true);
            queryBuilder.AddCondition(DataItemXMLAttrs.ItemType, CompareOptions.EqualTo, ItemType.Compound);
            DataItem[] dts = appState.DataHeirarchy.QueryForDataItems(queryBuilder);

            List<DataItem> cpds = new List<DataItem>();
            int miss = 0;

            foreach (DataItem dt in dts)
            {
                ICompound cpd = dt.InnerDataObject as ICompound;
                if (cpd != null)
                {
                    cpds.Add(dt);
                }
                else
                {
                    miss++;
                }
            }

            data = cpds.ToArray();
            reasonIfNotAllowed = null;// user message.

            if (cpds.Count > 0)
            {
                return true;
            }
            // Every selected item failed the ICompound test, so the user is told that none qualify
            // for formula generation.
            if ((dts.Length > 0) && (cpds.Count <= 0) && (miss == dts.Length))
            {
                reasonIfNotAllowed = new QualUserMessage(QualMessage.NoQualifiedCpdsForMFG);

                return false;
            }
            if (dts.Length <= 0)
            {
                reasonIfNotAllowed = new QualUserMessage(QualMessage.NoCompoundsSelected);
            }
            // Falls through with a null reason only when there are no compounds but the miss count
            // does not equal the number of selected items, which the loop above makes unreachable.
            return false;
        }

        /// <summary>
        /// Tell whether the command is an identification command. 
        /// Used to determine the progress type to be displayed for this command
        /// , so when command manager starts this command it knows 
        /// what kind of progress bar to start. 
        /// </summary>
        public override bool IsIdentificationCommand { get { return true; } }


        #endregion

    }
}
