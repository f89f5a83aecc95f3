/*
 * Adds spectra to a library. IsCommandAllowed permits the command only when the data hierarchy
 * holds at least one enabled created spectrum in the chromatogram-and-mass-spectrum analysis
 * group. DoSpecialized repeats that check and then hands the data set, spectra and parameter set
 * given to the constructor to AddToCDBLibrary.
 */
using System;
using System.Data;
using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.DataAnalysis;


namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    public class CmdAddSpectraToLibrary : QualCommandBase
    {
        public CmdAddSpectraToLibrary(AppManager appManager, QualDataSet ds, ISpectrum[] spec, IPSetAddToLibraryLC pset)
            : base(appManager)
        {
            m_ds = ds;
            m_spectrum = spec;
            m_pset = pset;
        }

        internal override void DoSpecialized()
        {
            object data;
            IUserMessage reasonIfNotAllowed;
            if (!CmdAddSpectraToLibrary.IsCommandAllowed(m_AppManager, out reasonIfNotAllowed, out data))
            {
                throw new MSDAApplicationException(reasonIfNotAllowed);
            }
            // The spectra found by the query in IsCommandAllowed are not used here; only the ones
            // passed to the constructor are added.
            AddToCDBLibrary lib = new AddToCDBLibrary();
            lib.AddToLibrary(m_ds, m_spectrum, m_pset);
        }

        public override object[] GetParameters()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public static bool IsCommandAllowed(AppManager appState, out IUserMessage reasonIfNotAllowed, out object data)
        {
            DataItemQueryBuilder query = new DataItemQueryBuilder();
            query.AddCondition(DataItemXMLAttrs.ATTR_ENABLED, CompareOptions.EQUALS, true);
            query.AddCondition(DataItemXMLAttrs.ATTR_ITEM_TYPE, CompareOptions.EQUALS, ItemType.CREATED_SPEC);
            query.AddCondition(DataItemXMLAttrs.ATTR_ITEM_GRP, CompareOptions.EQUALS, ItemGroup.CHROM_AND_MASS_SPEC_ANALYSIS);
            
            DataItem[] enabledSpecs = appState.DataHeirarchy.QueryForDataItems(query);

            reasonIfNotAllowed = null;
            data = null;

            // An empty result means no matching spectrum is enabled, so the user is asked to
            // select one or more before the command can run.
            if (enabledSpecs.Length <= 0)
            {
                reasonIfNotAllowed = new QualUserMessage(QualMessage.NoSpectraSelectedSelectOneOrMoreSpectra);
                return false;
            }
            // The matching items are returned through data, though DoSpecialized ignores them.
            data = enabledSpecs;
            return true;
        }
        
        // member variables
        private DataSet m_ds;
        private ISpectrum[] m_spectrum;
        private IPSetAddToLibraryLC m_pset;
    }
}
