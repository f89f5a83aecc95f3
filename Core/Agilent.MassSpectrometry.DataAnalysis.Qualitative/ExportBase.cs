using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// The common part of the exporters ExportManager runs: the cancel flag and progress, the
    /// selected analyses, the compounds found in an analysis and the output file of an analysis.
    /// </summary>
    public abstract class ExportBase : IExport
    {
        protected readonly IAppState m_AppState;
        protected CancelIndicator m_CancelIndicator = new CancelIndicator();

        protected ExportBase(IAppState appState)
        {
            m_AppState = appState;
        }

        /// <summary>Exports the selected analyses with the settings.</summary>
        public abstract void Export(IExportSettings p);

        public CancelIndicator CancelIndicator
        {
            get { return m_CancelIndicator; }
            set { m_CancelIndicator = value; }
        }

        public event ProgressEventHandler ProgressEvent;

        protected void NotifyProgress(ProgressStage stage, string message, int percentComplete)
        {
            EventHelper.FireEventSynchronously(ProgressEvent, this, new ProgressEventArgs(stage, message, percentComplete));
        }

        /// <summary>The analyses (open data files) among the selected items.</summary>
        protected static List<IAnalysis> GetAnalyses(IExportSettings settings)
        {
            List<IAnalysis> analyses = new List<IAnalysis>();
            if (settings.SelectedAnalysis != null)
            {
                foreach (IDataItem item in settings.SelectedAnalysis)
                {
                    IAnalysis analysis = item == null ? null : item.InnerDataObject as IAnalysis;
                    if (analysis != null)
                    {
                        analyses.Add(analysis);
                    }
                }
            }
            return analyses;
        }

        /// <summary>
        /// The compounds found in an analysis (only the highlighted ones when asked): the compound
        /// items of the application whose ancestor is the analysis.
        /// </summary>
        protected List<ICompound> GetCompounds(IAnalysis analysis, bool highlightedOnly)
        {
            return GetCompoundItems(analysis, highlightedOnly).ConvertAll(item => (ICompound)item.InnerDataObject);
        }

        /// <summary>The data items of the compounds GetCompounds returns.</summary>
        protected List<IDataItem> GetCompoundItems(IAnalysis analysis, bool highlightedOnly)
        {
            DataItemQueryBuilder query = new DataItemQueryBuilder();
            query.ClearConditions();
            query.AddCondition(DataItemXMLAttrs.DI_ATTR_TYPE, CompareOptions.Equal, ItemType.Compound);
            if (highlightedOnly)
            {
                query.AddCondition(DataItemXMLAttrs.DI_ATTR_IS_HIGHLIGHTED, CompareOptions.Equal, true);
            }
            List<IDataItem> compounds = new List<IDataItem>();
            foreach (IDataItem item in m_AppState.QueryForDataItems(query))
            {
                ICompound compound = item.InnerDataObject as ICompound;
                IDataItem cur = item;
                while (cur != null && !(cur.InnerDataObject is IAnalysis))
                {
                    cur = m_AppState.GetDataItem(cur.ParentID);
                }
                IAnalysis owner = cur == null ? null : cur.InnerDataObject as IAnalysis;
                if (compound != null && owner != null
                    && string.Compare(owner.FilePath, analysis.FilePath, StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    compounds.Add(item);
                }
            }
            return compounds;
        }

        /// <summary>
        /// The output file of an analysis: the analysis name with the extension, beside the data
        /// file or in the specified folder; an existing file is kept unless overwriting is asked
        /// for (the name then gets a number: "name.1.ext").
        /// </summary>
        protected static string GetOutputFile(IExportSettings settings, IAnalysis analysis, string extension)
        {
            IPSetExportDestination destination = settings.ExportDestination;
            string dataFile = analysis.FilePath.TrimEnd(Path.DirectorySeparatorChar, '\\');
            string folder = Path.GetDirectoryName(dataFile);
            if (destination != null && !destination.ExportToDataFileLocation && !string.IsNullOrEmpty(destination.SpecifiedExportDirectory))
            {
                folder = destination.SpecifiedExportDirectory;
            }
            string name = Path.GetFileNameWithoutExtension(dataFile);
            string path = Path.Combine(folder, name + extension);
            for (int i = 1; destination != null && !destination.OverwriteExistingData && File.Exists(path); i++)
            {
                path = Path.Combine(folder, name + "." + i.ToString(CultureInfo.InvariantCulture) + extension);
            }
            return path;
        }

        /// <summary>A number as text in the invariant culture.</summary>
        protected static string Text(double value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }
    }
}
