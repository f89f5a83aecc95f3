using System;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// PSet which describes how export of data should be done.
    /// </summary>
    [Serializable()]
    public class PSetExportContent : ParameterSet, IPSetExportContent
    {
        /// <summary>
        /// Readonly and never assigned in the constructors shown, so it keeps the int default of 0.
        /// </summary>
        private readonly int m_version;

        /// <summary>
        /// Default constructor
        /// </summary>
        public PSetExportContent()
        {
            // Creates the "export whole data file" flag. It defaults to true, so a new set exports
            // everything.
            BoolParameter exportAll = new BoolParameter();
            SetParameter(m_KeyExportEntireDataFile, exportAll);
            // Fetched back after storing, so that Value, DefaultValue and DisplayName are set on
            // the object the set returns for this key.
            exportAll = GetParameter(m_KeyExportEntireDataFile) as BoolParameter;
            exportAll.Value = true;
            exportAll.DefaultValue = true;
            exportAll.DisplayName = m_dispExportEntireDataFile;

            // Starts false, both as value and default, so by default highlighted-only export is
            // off alongside whole-file export.
            BoolParameter exportOnlyHighlighted = new BoolParameter(false);
            SetParameter(m_KeyExportOnlyHighlighted, exportOnlyHighlighted);
            // Same store-then-refetch order as above.
            exportOnlyHighlighted = GetParameter(m_KeyExportOnlyHighlighted) as BoolParameter;
            exportOnlyHighlighted.Value = false;
            exportOnlyHighlighted.DefaultValue = false;
            exportOnlyHighlighted.DisplayName = m_dispExportOnlyHighlighted;

            // Run after both parameters exist, because it indexes both keys.
            UpdateReportableFlags();
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        public PSetExportContent(PSetExportContent source)
            : base(source)
        {
            // Re-derives the reportable flags from the copied ExportEntireDataFile value rather
            // than relying on what was copied.
            UpdateReportableFlags();
        }

        /// <summary>
        /// Clone this object
        /// </summary>
        /// <returns></returns>
        protected override IParameter MakeClone()
        {
            // Cloning goes through the copy constructor, so a clone also gets its reportable flags
            // recomputed.
            return new PSetExportContent(this);
        }

        #region Validate
        /// <summary>
        /// Validates the method against the default rules for this
        /// PSet. Override to provide additional validation where necessary.
        /// If overriden, remember to call the base method and
        /// update the reportable values after execution.
        /// </summary>
        public override bool Validate()
        {
            // Starts true but is always overwritten by base.Validate().
            bool valid = true; 
            // Only the base validation runs under the lock; IsValid and the reportable flags are
            // set after the lock is released.
            lock (this)
            {
                valid = base.Validate();
            }

            this.IsValid = valid;
            // Refreshed after validation so reportability follows the current ExportEntireDataFile
            // value.
            UpdateReportableFlags();
            return valid;
        }
        #endregion

        /// <summary>
        /// Makes ExportOnlyHighlighted reportable only when ExportEntireDataFile is false;
        /// ExportEntireDataFile is always reportable.
        /// </summary>
        private void UpdateReportableFlags()
        {
            // Sets both flags to true first, then narrows the highlighted flag in the last step.
            base[m_KeyExportOnlyHighlighted].IsReportable = true;
            base[m_KeyExportEntireDataFile].IsReportable = true;

            // Example: ExportEntireDataFile true gives IsReportable false for
            // ExportOnlyHighlighted, and false gives true.
            base[m_KeyExportOnlyHighlighted].IsReportable = !ExportEntireDataFile;
        }

        /// <summary>
        /// Clone this object
        /// </summary>
        /// <returns></returns>
        public IPSetExportContent Clone()
        {
            // Returns null if MakeClone ever yields an object that does not implement
            // IPSetExportContent.
            return this.MakeClone() as IPSetExportContent;
        }

        /// <summary>
        /// Query for equality to another IPSetExportContent
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public bool Equals(IPSetExportContent other)
        {
            // Equality is decided entirely by ParameterSet; this class adds no fields of its own
            // to compare.
            return base.Equals(other);
        }

        /// <summary>
        /// Boolean parameter indicating whether export entire data file.  
        /// True for Yes  
        /// False for No
        /// </summary>
        public bool ExportEntireDataFile
        {
            get
            {
                // The cast throws InvalidCastException if the parameter under this key is not a
                // BoolParameter.
                return ((BoolParameter)this[m_KeyExportEntireDataFile]).Value;
            }
            // Setting this value does not recompute reportable flags; they change on construction,
            // copy or Validate.
            set
            {
                ((BoolParameter)this[m_KeyExportEntireDataFile]).Value = value;
            }
        }

        /// <summary>
        /// Boolean parameter indicating whether export highlighted rows.  
        /// True for Yes  
        /// False for No
        /// Disabled if ExportEntireDataFile is set to true
        /// </summary>
        public bool ExportOnlyHighlighted
        {
            get
            {
                // Same cast rule as ExportEntireDataFile.
                return ((BoolParameter)this[m_KeyExportOnlyHighlighted]).Value;
            }
            set
            {
                ((BoolParameter)this[m_KeyExportOnlyHighlighted]).Value = value;
            }
        }

        #region Private members

        /// <summary>
        /// Public because these keys name the parameters; changing the strings changes which stored
        /// parameters are found.
        /// </summary>
        public static readonly string m_KeyExportEntireDataFile = "ExportEntireDataFile";
        public static readonly string m_KeyExportOnlyHighlighted = "ExportOnlyHighlighted";
        /// <summary>
        /// Display names are resolved once, when the type is first initialized, so they do not
        /// follow a later change of resource culture.
        /// </summary>
        private static readonly string m_dispExportEntireDataFile = BaseUtilities.GetResourceString("ExportEntireDataFile", true);
        private static readonly string m_dispExportOnlyHighlighted = BaseUtilities.GetResourceString("ExportOnlyHighlighted", true);

        #endregion
    }
}
