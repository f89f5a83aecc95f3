/*
 * Clears processing results from every compound that is currently left-selected. IsCommandAllowed
 * queries the data hierarchy for left-selected Compound items and returns them through data.
 * DoSpecialized calls ClearProcessingResults on each of them through GeneratedActions. The command
 * is flagged as an identification command.
 */
using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.Core;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    // The CommandClass attribute is required by the framework to persist command parameters
    [CommandClass("CmdClearCpdProcessingResults")]
    public class CmdClearCpdProcessingResults : QualCommandBase
    {
        public CmdClearCpdProcessingResults(AppManager appManager)
            : base(appManager)
        {
        }

        public override object[] GetParameters()
        {
            // The command has no parameters; it acts on whatever compounds are selected when it
            // runs.
            return new object[]{};
        }

        internal override void DoSpecialized()
        {
            IUserMessage reasonIfNotAllowed;
            object data;
            if (!IsCommandAllowed(m_AppManager, out reasonIfNotAllowed, out data))
            {
                throw new MSDAApplicationException(reasonIfNotAllowed);
            }

            DataItem[] allCpds = (DataItem[]) data;
            for (int i = allCpds.GetLowerBound(0); i <= allCpds.GetUpperBound(0); i++)
            {
                DataItem cpdObjData = allCpds[i];

                ClearProcessingResults(cpdObjData, GeneratedActions);
            }
        }

        public static bool IsCommandAllowed(AppManager appManager, out IUserMessage reasonIfNotAllowed, out object data)
        {
            DataItemQueryBuilder queryBuilder = new DataItemQueryBuilder();
            // The conditions on left-selection and compound type together narrow the query to
            // selected compounds.
            queryBuilder.AddCondition(DataItemXMLAttrs.isLeftSelected, CompareOptions.Equal, true);
            queryBuilder.AddCondition(DataItemXMLAttrs.itemType, CompareOptions.Equal, ItemType.Compound);
            DataItem[] includedCompounds = appManager.DataHeirarchy.QueryForDataItems(queryBuilder);

            // data is set even when the array is empty, but the command then fails with
            // NoCompoundsSelected.
            data = includedCompounds;
            reasonIfNotAllowed = null;

            if (includedCompounds.Length <= 0)
            {
                reasonIfNotAllowed = new QualUserMessage(QualMessage.NoCompoundsSelected);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Marks this command as an identification command for the base class.
        /// </summary>
        public override bool IsIdentificationCommand { get { return true; } }
    }
}
