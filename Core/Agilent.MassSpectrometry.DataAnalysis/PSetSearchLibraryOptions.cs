namespace Agilent.MassSpectrometry.DataAnalysis
{
    using System; 

    /// <summary>
    ///  numeric PSetSearchLibraryOptions set
    /// </summary>
    [Serializable]
    public class PSetSearchLibraryOptions : ParameterSet, IPSetSearchLibraryOptions, IParameterSet, IParameter, ICollectionElement, ICloneable, System.Collections.IEnumerable
    {
        #region Parameter Set

        #region subkeys
        /// <summary>
        /// Whether or not to perform a unit mass library search as well.
        /// </summary>
        public readonly static string KeyPerformUnitMassLibrarySearch = "PerformUnitMassLibrarySearch";
        #endregion

        #region Construction
        /// <summary>
        /// The version number of this object.
        /// </summary>
        private readonly int m_version;

        /// <summary>
        /// Constructor.
        /// </summary>
        public PSetSearchLibraryOptions() : base()
        {
            // A new set always holds the PerformUnitMassLibrarySearch parameter, starting at
            // false.
            CreatePerformUnitMassLibrarySearch(null);
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="source">specifies what to copy</param>
        public PSetSearchLibraryOptions(PSetSearchLibraryOptions source)
            : base(source)
        {

        }
        #endregion // Construction

        #region Properties
        /// <summary>
        /// Gets or sets the value for the "PerformUnitMassLibrarySearch" key, which
        /// specifies whether or not to perform a unit mass library search as well.
        /// </summary>
        public bool PerformUnitMassLibrarySearch
        {
            get
            {
                IBoolParameter parm = this[KeyPerformUnitMassLibrarySearch ] as IBoolParameter;
                // Assumes the parameter exists and is an IBoolParameter; otherwise this throws
                // NullReferenceException.
                return parm.Value;
            }

            set
            {
                IBoolParameter parm = this[KeyPerformUnitMassLibrarySearch ] as IBoolParameter;

                parm.Value = value;
            }
        }

        #endregion // Properties

        #region Object Management

        /// <summary>
        /// Allocates and populates the PerformUnitMassLibrarySearch parameter.
        /// </summary>
        private void CreatePerformUnitMassLibrarySearch(BoolParameter performUnitMassSearch)
        {
            // With null a new parameter is made, stored, and read back from the set so the stored
            // instance gets the value; an existing one only has its default reset.
            if (performUnitMassSearch == null)
            {
                performUnitMassSearch = new BoolParameter();
                SetParameter(KeyPerformUnitMassLibrarySearch, performUnitMassSearch);

                performUnitMassSearch = GetParameter(KeyPerformUnitMassLibrarySearch) as BoolParameter;
                performUnitMassSearch.Value = false;
            }

            // The default is false in both cases, so SetToDefault-style resets clear the option.
            performUnitMassSearch.DefaultValue = false;

        }

        /// <summary>
        /// Creates a new copy of this object.
        /// </summary>
        /// <returns>new copy</returns>
        protected override IParameter MakeClone()
        {
            return (new PSetSearchLibraryOptions(this));
        }

        /// <summary>
        /// See base class method notes. Overridden to provide usage keys for optional parameters when cloning this set.
        /// </summary>
        /// <param name="key">field to extract</param>
        /// <returns>result</returns>
        protected override IParameter VGetParameter(string key)
        {
            // Makes sure the parameter exists with a default of false before the base lookup, so
            // reading this key never returns a missing parameter.
            if (key == KeyPerformUnitMassLibrarySearch)
            {
                if (ContainsKey(KeyPerformUnitMassLibrarySearch))
                {
                    BoolParameter performUnitMassSearch = GetParameter(KeyPerformUnitMassLibrarySearch) as BoolParameter;
                    CreatePerformUnitMassLibrarySearch(performUnitMassSearch);
                }
                else
                {
                    CreatePerformUnitMassLibrarySearch(null);
                }
            }

            return (base.VGetParameter(key));
        }

        #endregion // Object Management

        #endregion Parameter Set

        #region IPSetSearchLibraryOptions

        /// <summary>
        /// IPSetSearchLibraryOptions -  Creates and returns a strongly typed clone
        /// of the psetSearchLibraryOptions object.</summary>
        /// <returns>(cloned psetSearchLibraryOptions)</returns>
        public IPSetSearchLibraryOptions Clone()
        {
            return (this.MakeClone() as IPSetSearchLibraryOptions);
        }

        /// <summary>
        /// IPSetSearchLibraryOptions - Determines whether this parameter
        /// is equal to all properties of the specified PSetSearchLibraryOptions
        /// </summary>
        public bool Equals(IPSetSearchLibraryOptions other)
        {
            // Compares through the general parameter-set equality, which covers all parameters in
            // the set.
            return (this.Equals(other as IParameterSet));
        }

        #endregion IPSetSearchLibraryOptions
    }
}
