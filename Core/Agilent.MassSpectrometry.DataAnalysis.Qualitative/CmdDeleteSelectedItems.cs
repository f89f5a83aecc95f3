using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// A command to allow removal of a selected data node.
    /// In particular, this command doesn't isn't delegated the
    /// uids that were selected by the user... rather, the command
    /// queries for all selected uids and prunes out the acceptable
    /// ones.
    /// </summary>
    [CommandClass("CmdDeleteSelectedItems")]
    public class CmdDeleteSelectedItems : QualCommandBase
    {
        /// <summary>
        /// Build a new instance of this command
        /// </summary>
        /// <param name="appManager"></param>
        public CmdDeleteSelectedItems(AppManager appManager)
            : base(appManager)
        {
        }


        /// <summary>
        /// Return the parameters used to create this command instance.
        /// </summary>
        /// <returns></returns>
        public override object[] GetParameters()
        {
            return new object[0];
        }


        /// <summary>
        /// This is the actual routine to run.
        /// Note the base class has another place for autheticating and doing other
        /// prep work.
        /// </summary>
        internal override void DoSpecialized()
        {
            IUserMessage reason;
            object dataAuth;

            if (IsCommandAllowed(m_App, m_DataHierarchy, out reason, out dataAuth) == false)
            {
                throw new MSDAApplicationException(reason);
            }

            // The check hands back the query itself rather than the items, so the items are looked
            // up again on each pass.
            DataItemQueryBuilder builder = dataAuth as DataItemQueryBuilder;

            bool doImpact = false;
            DataItem[] items;
            
            // Deleting can make further selected, deletable items match the query, so querying
            // repeats until it returns nothing. The final empty pass also runs the label and
            // delete calls on an empty array.
            do
            {
                items = m_DataHierarchy.QueryForDataItems(builder);
                RemoveCpdLabelFromChrom(items, GeneratedActions);
                DeleteNodes(items, GeneratedActions, doImpact);
            }
            while (items.Length>0);
        }


        /// <summary>
        /// This is conceptually a static function, but the design of the Command Framework
        /// foils the idea of static functions.
        /// </summary>
        /// <param name="appState"></param>
        /// <returns></returns>
        /// <remarks>
        /// IsCommandAllowed has to be implimented in each command to get the
        /// context specific information about the command as well as provide a higher
        /// level check that the command would succeed.
        /// </remarks>
        public static bool IsCommandAllowed(IAppState appState, DataHierarchy dataHierarchy, 
            out IUserMessage reasonIfNotAllowed, out object data)
        {
            data = null;
            //
            // Any checks that indicate the command isn't completable.
            //
            DataItemQueryBuilder query = new DataItemQueryBuilder();
            // Selected, deletable items are accepted, except compounds, groups and compound peak
            // spectra, which stay in the tree.
            query.AddCondition(DataItemXMLAttrs.FlagStateIsSelected, CompareOptions.Equal, true);
            query.AddCondition(DataItemXMLAttrs.FlagStateCanBeDeleted, CompareOptions.Equal, true);
            query.AddCondition(DataItemXMLAttrs.ObjType, CompareOptions.NotEqual, ItemType.Compound);
            query.AddCondition(DataItemXMLAttrs.ObjType, CompareOptions.NotEqual, ItemType.Group);
            query.AddCondition(DataItemXMLAttrs.ObjType, CompareOptions.NotEqual, ItemType.CompoundPkSpectra);
            DataItem[] res;
            res = dataHierarchy.QueryForDataItems(query);
            
            if (res.Length >0)
            {
                data = query;
                reasonIfNotAllowed = null;
                return true;
            }

            query = new DataItemQueryBuilder();
            query.AddCondition(DataItemXMLAttrs.FlagStateIsSelected, CompareOptions.Equal, true);

            res = dataHierarchy.QueryForDataItems(query);

            
            // The nothing-selected message is the default; the loop below replaces it with a more
            // specific reason.
            reasonIfNotAllowed = new QualUserMessage(QualMessage.CantDeleteNothingSelected);
            if (res.Length <= 0)
            {
                return false;
            }

            for (int ii = 0; ii < res.Length; ii++ )
            {
                DataItem item = res[ii];
                if (item.ItemType == ItemType.Compound ||
                    item.ItemType == ItemType.CompoundPkSpectra ||
                    item.ItemType == ItemType.Group)
                {
                    // Candidate and target formula library result groups get no application-node
                    // message, but the method still returns false for them.
                    if (item.ItemGroup != ItemGroup.CompoundCandidateFormulaLibraryResults &&
                        item.ItemGroup != ItemGroup.TargetFormulaLibraryResults)
                    {
                        reasonIfNotAllowed = new QualUserMessage(
                            QualMessage.CantDeleteApplicationDefinedNode_0, new object[] { item.Description });
                        return false;
                    }
                }
                else
                {
                    // Any other selected item that failed the first query is reported as having
                    // child nodes.
                    reasonIfNotAllowed = new QualUserMessage(
                        QualMessage.CantDelete_0_HasChildNodes, new object[] { item.Description });
                    return false;
                }
            }

            // Reaching here means every selection was refused, with the last message set or kept.
            return false;
        }
    }
}
