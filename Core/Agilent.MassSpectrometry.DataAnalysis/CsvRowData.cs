/*
 * Holds one parsed data line of the compound CSV, with a field for each alias-mapped column plus
 * the radical mode derived from the formula's charge sign. The constructor sets ID to -1, RT to
 * NaN, and most text fields to empty strings. FillDataSet relies on those defaults to leave
 * missing values as DBNull. AddRow fills the fields from the cells and then sets ID to the row's
 * 1-based position.
 */
using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// A plain mutable holder whose setters perform no checks; all parsing and validation happens
    /// in AddRow.
    /// </summary>
    internal class CsvRowData
    {
        // Fields
        private int m_ID;
        /// <summary>
        /// Not set in the constructor, so it holds 0.0 until a mass cell is read, unlike RT, which
        /// starts as NaN.
        /// </summary>
        private double m_Mass;
        private string m_Name;
        /// <summary>
        /// Holds the formula after its '+' or '-' was stripped, and stays empty when the cell
        /// failed validation.
        /// </summary>
        private string m_Formula;
        /// <summary>
        /// NaN means no retention time; ExcludeMismatchingRTEntries and FillDataSet both test for
        /// it.
        /// </summary>
        private double m_RT;
        private string m_Notes;
        private string m_CasId;
        private string m_KeggId;
        private string m_LipidId;
        private string m_HmpId;
        /// <summary>
        /// Not set in the constructor, so it stays null when the file has no Swiss-Prot column.
        /// </summary>
        private string m_SwissProtId;
        private string m_Structure;
        /// <summary>
        /// Set by AddRow to PosRadical, NegRadical or EvenElectron; the searches test it against
        /// their filter with a bitwise AND.
        /// </summary>
        private RadicalSearchMode m_radicalSearchMode;

        // Sequence related fields
        private string m_Location;
        private string m_Sequence;
        private string m_SequenceName;
        private string m_SequenceType;
        private string m_Modifications;
        private string m_Links;
        private string m_digestEnzyme;
        private string m_PredictedModifications;

        public int ID
        {
            get { return m_ID; }
            set { m_ID = value; }
        }

        public double Mass
        {
            get { return m_Mass; }
            set { m_Mass = value; }
        }

        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        public string Formula
        {
            get { return m_Formula; }
            set { m_Formula = value; }
        }

        public double RT
        {
            get { return m_RT; }
            set { m_RT = value; }
        }

        public string Notes
        {
            get { return m_Notes; }
            set { m_Notes = value; }
        }

        public string CasId
        {
            get { return m_CasId; }
            set { m_CasId = value; }
        }

        public string KeggId
        {
            get { return m_KeggId; }
            set { m_KeggId = value; }
        }

        public string LipidId
        {
            get { return m_LipidId; }
            set { m_LipidId = value; }
        }

        public string HmpId
        {
            get { return m_HmpId; }
            set { m_HmpId = value; }
        }

        public string SwissProtId
        {
            get { return m_SwissProtId; }
            set { m_SwissProtId = value; }
        }

        public string Structure
        {
            get { return m_Structure; }
            set { m_Structure = value; }
        }

        public RadicalSearchMode RadicalSearchMode
        {
            get { return m_radicalSearchMode; }
            set { m_radicalSearchMode = value; }
        }

        public string Location
        {
            get { return m_Location; }
            set { m_Location = value; }
        }

        public string Sequence
        {
            get { return m_Sequence; }
            set { m_Sequence = value; }
        }

        public string SequenceName
        {
            get { return m_SequenceName; }
            set { m_SequenceName = value; }
        }

        public string SequenceType
        {
            get { return m_SequenceType; }
            set { m_SequenceType = value; }
        }

        public string Modifications
        {
            get { return m_Modifications; }
            set { m_Modifications = value; }
        }

        public string Links
        {
            get { return m_Links; }
            set { m_Links = value; }
        }

        public string DigestEnzyme
        {
            get { return m_digestEnzyme; }
            set { m_digestEnzyme = value; }
        }

        public string PredictedModifications
        {
            get { return m_PredictedModifications; }
            set { m_PredictedModifications = value; }
        }

        /// <summary>
        /// An ID of -1 marks a row not yet numbered; AddRow replaces it with the row's position.
        /// </summary>
        public CsvRowData()
        {
            m_ID = -1;
            m_Formula = string.Empty;
            m_RT = double.NaN;
            m_Name = string.Empty;
            m_Notes = string.Empty;
            m_CasId = string.Empty;
            m_KeggId = string.Empty;
            m_LipidId = string.Empty;
            m_HmpId = string.Empty;
            m_Structure = string.Empty;
            m_Location = string.Empty;
            m_Sequence = string.Empty;
            m_SequenceName = string.Empty;
            m_SequenceType = string.Empty;
            m_Modifications = string.Empty;
            m_Links = string.Empty;
            m_digestEnzyme = string.Empty;
            m_PredictedModifications = string.Empty;
        }
    }
}
