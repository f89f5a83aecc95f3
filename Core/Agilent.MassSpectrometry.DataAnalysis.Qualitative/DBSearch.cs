using System;
using System.Windows.Forms;
using System.Collections.Generic;

using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// Identifies the selected compounds with the DB Search algorithm.
    /// If a selected compound has already been searched this command can optionally re-search the data.
    /// </summary>
    [CommandClass("CmdDBSearchCompound")]
    public class CmdDBSearchCompound : QualCommandBase
    {
        #region construction and destruction

        public CmdDBSearchCompound(AppManager appManager)
            : base(appManager)
        {
        }
        #endregion


        #region OVERLOADED METHODS


        /// <summary>
        /// Returns a set of parameters describing this command...used for command logging
        /// </summary>
        /// <returns></returns>
        public override object[] GetParameters()
        {

            return new object[] { };
        }

        public override bool IsIdentificationCommand
        {
            get { return true; }
        }


        /// <summary>
        /// Implementation of the Command execute.  Called by base.Execute.
        /// </summary>
        internal override void DoSpecialized()
        {
            IUserMessage reason;
            object data;
            if (!IsCommandAllowed(m_AppManager, out reason, out data))
                throw new MSDAApplicationException(reason);
            DataItem[] dataItems = (DataItem[])data;
            LimitProgressTracker progressLimiter = new LimitProgressTracker(m_AppManager, null, ProgressCategory.CommandCalculateAndUpdate, 0, 100);
            DBSearchCompound(dataItems, progressLimiter, GeneratedActions);

        }


        #endregion


        #region SPECIFIC METHODS

        /// <summary>
        /// Is the command currently allowable?
        /// </summary>
        public static bool IsCommandAllowed(AppManager appState, out IUserMessage reasonIfNotAllowed, out object data)
        {
            DataItemQueryBuilder qb = new DataItemQueryBuilder();
            qb.AddCondition(DataItemXMLAttrs.Selected, CompareOptions.IsEqual, true);
            qb.AddCondition(DataItemXMLAttrs.ItemType, CompareOptions.IsEqual, ItemType.Compound);
            DataItem[] dataItems = appState.DataHeirarchy.QueryForDataItems(qb);

            //if there still some compounds remaining, filter out the non-qualified compounds
            //those compounds which were created by Manual Spectra derived....
            List<DataItem> qualifiedCpds = new List<DataItem>();
            int cpdsFromUser = 0;
            foreach (DataItem dataitem in dataItems)
            {
                ICompound cpd = dataitem.InnerDataObject as ICompound;
                // Compounds created by hand from compound spectra or chromatograms cannot be
                // database searched; a non-compound inner object is also counted here.
                if (cpd != null && (cpd.CpdMiningAlgorithm != CpdMiningAlgorithm.CreateCompoundFromCompoundSpec) &&
                    (cpd.CpdMiningAlgorithm != CpdMiningAlgorithm.CreateCompoundFromChromatogram))
                {
                    qualifiedCpds.Add(dataitem);
                }else
                {
                    cpdsFromUser++;
                }
            }
            data = qualifiedCpds.ToArray();
            reasonIfNotAllowed = null;
            if (qualifiedCpds.Count > 0)
                return true;

            else if (((dataItems.Length > 0) && (qualifiedCpds.Count <= 0)) &&
                      cpdsFromUser == dataItems.Length)
            {
                //Examples of qualified (allowed to be identified) compounds: Find By Form, Find By Spectrum, whatever
                //Another name for qualitfiedCpds: Algorithm Derived Cpds
                reasonIfNotAllowed = new QualUserMessage(QualMessage.NoQualifiedCpdsForDBSearch);
                return false;
            }
            else if (dataItems.Length <= 0)
            {
                reasonIfNotAllowed = new QualUserMessage(QualMessage.NoCompoundsSelected);
                return false;

            }
            else
            {
                // Unreachable by the counts above, since every item is either qualified or counted
                // as user created; the reason stays null if it is ever hit.
                return false;

            }
        }

        #endregion

    }


    /// <summary>
    /// Identifies a selected spectrum (MSD, MSTS)
    /// </summary>
    [CommandClass("CmdDBSearchSpectrum")]
    public class CmdDBSearchSpectrum : QualCommandBase
    {
        double[] m_massToCharge;

        #region construction and destruction

        public CmdDBSearchSpectrum(AppManager appManager, double[] massToChange)
            : base(appManager)
        {
            m_massToCharge = massToChange;
        }
        #endregion

        #region INotifyableCmd members

        /// <summary>
        /// Returns a set of parameters describing this command...used for command logging
        /// </summary>
        /// <returns></returns>
        public override object[] GetParameters()
        {
            return new object[] { m_massToCharge };
        }


        /// <summary>
        /// Implementation of the Command execute.  Called by base.Execute.
        /// </summary>
        internal override void DoSpecialized()
        {
            IUserMessage reason;
            object data;
            if (!IsCommandAllowed(m_AppManager, out reason, out data))
                throw new MSDAApplicationException(reason);
            DataItem[] dataItems = (DataItem[])data;
            // Each selected spectrum is searched separately with the same m/z values passed to the
            // constructor.
            for (int i = 0; i < dataItems.Length; i++)
            {
                SearchMassInCpdDatabase(dataItems[i], m_massToCharge,
                    QualDAMethod.ParamKeyCpdDBSearch, GeneratedActions);
            }
        }


        #endregion

        #region SPECIFIC METHODS

        /// <summary>
        /// Is the command currently allowable?
        /// </summary>
        public static bool IsCommandAllowed(AppManager appState, out IUserMessage reasonIfNotAllowed, out object data)
        {
            DataItemQueryBuilder qb = new DataItemQueryBuilder();
            qb.AddCondition(DataItemXMLAttrs.Selected, CompareOptions.IsEqual, true);
            qb.AddCondition(DataItemXMLAttrs.ItemType, CompareOptions.IsEqual, ItemType.Spectrum);
            // currently only queries MSD and MSTS spectra
            qb.AddCondition(DataItemXMLAttrs.SpecType, CompareOptions.Equal | CompareOptions.Or, SpecType.MSDSpec);
            qb.AddCondition(DataItemXMLAttrs.SpecType, CompareOptions.Equal | CompareOptions.Or, SpecType.MSTSSpec);


            DataItem[] dataItems = appState.DataHeirarchy.QueryForDataItems(qb);
            reasonIfNotAllowed = null;
            data = null;
            // The query is run twice so the two failures give different messages: nothing suitable
            // selected, versus only compound spectra selected.
            if (dataItems.Length <= 0)
            {
                reasonIfNotAllowed = new QualUserMessage(QualMessage.NoSpectraSelectedSelectOneOrMoreSpectra);
                return false;
            }
            // Adds to the same builder, so the second query keeps the earlier conditions and also
            // excludes compound spectra.
            qb.AddCondition(DataItemXMLAttrs.ItemGroup, CompareOptions.IsNotEqual, ItemGroup.CompoundSpectra);
            dataItems = appState.DataHeirarchy.QueryForDataItems(qb);
            if (dataItems.Length <= 0)
            {
                reasonIfNotAllowed = new QualUserMessage(QualMessage.NotAllowedOnCompoundSpectra);
                return false;
            }
            data = dataItems;
            return true;
        }

        #endregion

        public override bool IsIdentificationCommand
        {
            get { return true; }
        }
    }
}
