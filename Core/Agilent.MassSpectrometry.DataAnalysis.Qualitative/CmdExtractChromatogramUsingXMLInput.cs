/*
 * Extracts a user chromatogram from settings supplied as an XML string. DoSpecialized deserializes
 * a new PSetExtractChrom from the string and passes it, as a one-element array with the analysis
 * ids, to ExtractAndAddUserChromatograms. It then sets Description from the parameter set.
 */
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.CommandModel;
using System.Xml;
using System.IO;
using Agilent.MassSpectrometry.DataAnalysis.CoreTypes;
using QualAppLogic;
using Agilent.MassSpectrometry.DataAnalysis.BaseCommon;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    [CommandClass("CmdExtractChromatogramUsingXMLInput")]
    public class CmdExtractChromatogramUsingXMLInput : QualCommandBase
    {
        #region Fields

        /// <summary>
        /// Kept as text and parsed only when the command runs; GetParameters returns this same
        /// string.
        /// </summary>
        private string m_xmlString = null;

        private int[] m_analysisIds = null;

        #endregion

        /// <summary>
        /// constructor.
        /// </summary>
        /// <param name="appManager"></param>
        /// <param name="analysisItemIds"></param>
        public CmdExtractChromatogramUsingXMLInput(AppManager appManager,
            int[] analysisItemIds, string xmlString)
            : base(appManager)
        {
            m_xmlString = xmlString;
            m_analysisIds = analysisItemIds;
        }

        #region Virtual Function overrides

        public override object[] GetParameters()
        {
            return new object[] { m_analysisIds, m_xmlString };
        }

        internal override void DoSpecialized()
        {
            PSetExtractChrom paramSet;

            // A null m_xmlString makes the StringReader constructor throw ArgumentNullException
            // before any extraction.
            using (XmlTextReader myReader = new XmlTextReader(new StringReader(m_xmlString)))
            {
                // With DtdProcessing.Prohibit, a DOCTYPE in the input makes the reader throw
                // XmlException, and the null XmlResolver stops it from fetching any external
                // resource.
                myReader.DtdProcessing = DtdProcessing.Prohibit;
                myReader.XmlResolver = null;
                paramSet = new PSetExtractChrom();
                paramSet.ReadXml(myReader);
            }

            bool firstChromatogram = true;

            ExtractAndAddUserChromatograms(new IPSetExtractChrom[] { paramSet }, m_analysisIds, ref firstChromatogram, GeneratedActions);

            // Set only after extraction, so a parse or extraction error leaves Description
            // unchanged.
            Description = string.Format(AppLogic.Resources.CommandDescriptions.ExtractChromatogram_0, paramSet.Description);
        }

        #endregion
    }
}
