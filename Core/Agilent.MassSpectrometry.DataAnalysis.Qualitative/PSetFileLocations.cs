using System;
using System.IO;
using System.Xml;
using System.Collections.Generic;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// Parameter set containing methods and custom components file locations.
    /// These are used to set the files to display in the open method, open custom,
	/// save as method, and save as custom form.
    /// </summary>
    [Serializable]
    public class PSetFileLocations : ParameterSet, IPSetFileLocations
    {
        #region Fields

        private readonly int m_version;
		//Key value used to serialize/deserialize the AnalysisFileLocation member
        /// <summary>Key value used to serialize/deserialize the AnalysisFileLocation member</summary>
        public static readonly string KeyAnalysisFileLocation = "AnalysisFileLocation";
        //Key value used to serialize/deserialize the MethodFileLocation member
        /// <summary>Key value used to serialize/deserialize the MethodFileLocation member</summary>
        public static readonly string KeyMethodFileLocation = "MethodFileLocation";
        //Key value used to serialize/deserialize the LoadMethodWithAnalysis member
        /// <summary>Key value used to serialize/deserialize the LoadMethodWithAnalysis member</summary>
        public static readonly string KeyLoadMethodWithAnalysis = "LoadMethodWithAnalysis";
        //Key value used to serialize/deserialize the LoadResultsWithAnalysis member
        /// <summary>Key value used to serialize/deserialize the LoadResultsWithAnalysis member</summary>
        public static readonly string KeyLoadResultsWithAnalysis = "LoadResultsWithAnalysis";
        // Key value used to serialize/deserialize the SelectedFiles member
        /// <summary>Key value used to serialize/deserialize the SelectedFiles member</summary>
        public static readonly string KeySelectedFiles = "SelectedFiles";
        //Key value used to serialize/deserialize the MethodFileMax member
        /// <summary>Key value used to serialize/deserialize the MethodFileMax member</summary>
        public static readonly string KeyMethodFileMax = "MethodFileMax";
        //Key value used to serialize/deserialize the AnalysisFileMax member
        /// <summary>Key value used to serialize/deserialize the AnalysisFileMax member</summary>
        public static readonly string KeyAnalysisFileMax = "AnalysisFileMax";
        //Key value used to serialize/deserialize the RunScriptForAnalysis member
        /// <summary>Key value used to serialize/deserialize the RunScriptForAnalysis member</summary>
        public static readonly string KeyRunScriptForAnalysis = "RunScriptForAnalysis";
        //Key value used to serialize/deserialize the LastLoadedMethod member
        /// <summary>Key value used to serialize/deserialize the LastLoadedMethod member</summary>
        public static readonly string KeyLastLoadedMethod = "LastLoadedMethod";
		//Key value used to serialize/deserialize the WindowLayoutDirectory member
        /// <summary>Key value used to serialize/deserialize the WindowLayoutDirectory member</summary>
        public static readonly string KeyWindowLayoutDirectory = "WindowLayoutDirectory";
        //Key value used to serialize/deserialize the WindowLayoutFilename member
        /// <summary>Key value used to serialize/deserialize the WindowLayoutFilename member</summary>
        public static readonly string KeyWindowLayoutFilename = "WindowLayoutFilename";
		//Key value used to serialize/deserialize the SaveOnlyQual member
		/// <summary>Key value used to serialize/deserialize the SaveOnlyQual member</summary>
		public static readonly string KeySaveOnlyQual = "SaveOnlyQual";
        //Key value used to serialize/deserialize the MethodSaveAllEnabled member
        /// <summary>Key value used to serialize/deserialize the MethodSaveAllEnabled member</summary>
        public static readonly string KeyMethodSaveAllEnabled = "MethodSaveAllEnabled";

        private bool m_bMethodSaveAllEnabled = false;
        private static readonly string m_AnalysisFileLocationDisp = "Analysis filename:";
        private static readonly string m_MethodFileLocationDisp = "Method filename:";
        private static readonly string m_LoadMethodWithAnalysisDisp = "Load method with analysis";
        private static readonly string m_LoadResultsWithAnalysisDisp = "Load results with analysis";
		private static readonly string m_SaveOnlyQualDisp = "Save only Qualitative analysis method parameters";

        #endregion

		#region Construction

        /// <summary>
        /// Default constructor creates member parameters and sets initial values.
        /// </summary>
        public PSetFileLocations()
        {
		    //Create StringCollectionParameter for the list of analysis file paths
            StringCollectionParameter innerStringParam = new StringCollectionParameter();
            // The parameter is stored first and then fetched back, so the defaults below are set
            // on whatever instance the set actually holds under this key.
            this.SetParameter(PSetFileLocations.KeyAnalysisFileLocation, innerStringParam);
            innerStringParam = GetParameter(PSetFileLocations.KeyAnalysisFileLocation) as StringCollectionParameter;
            // Trailing separator marks the entry as a directory, e.g. a data path ending in "Data"
            // becomes "Data\" on Windows.
            string tempStr = string.Concat(CoreUtilities.GetDADefaultDataPath(), Path.DirectorySeparatorChar);
            var tempStrCol = new CoreList<string> { tempStr };
            innerStringParam.Value = tempStrCol;
            // Value and DefaultValue share one list instance, so an MRU insert into Value also
            // shows up in DefaultValue.
            innerStringParam.DefaultValue = tempStrCol;
            innerStringParam.DisplayName = m_AnalysisFileLocationDisp;

            //Create StringCollectionParameter for the list of method file paths
            innerStringParam = new StringCollectionParameter();
            this.SetParameter(PSetFileLocations.KeyMethodFileLocation, innerStringParam);
            innerStringParam = GetParameter(PSetFileLocations.KeyMethodFileLocation) as StringCollectionParameter;
            // Method files default to a per-version subfolder: method directory, then the Qual
            // version, then a trailing separator.
            string methodFileLocation = CoreUtilities.GetMethodDirectoryPath() + Path.DirectorySeparatorChar
                                            + QualUtilities.GetQualVersion() + Path.DirectorySeparatorChar;
            ICoreList<string> tempStrCol2 = new CoreList<string>();
            tempStrCol2.Add(methodFileLocation);
            innerStringParam.Value = tempStrCol2;
            // As with the analysis list, Value and DefaultValue point at the same list object.
            innerStringParam.DefaultValue = tempStrCol2;
            innerStringParam.DisplayName = PSetFileLocations.m_MethodFileLocationDisp;

            //Create Enum parameter for load method option
            var enumParam = new EnumParameter<AnalysisMethodLoadOptions>();
            this.SetParameter(PSetFileLocations.KeyLoadMethodWithAnalysis, enumParam);
            enumParam = GetParameter(PSetFileLocations.KeyLoadMethodWithAnalysis) as EnumParameter<AnalysisMethodLoadOptions>;
            enumParam.Value = AnalysisMethodLoadOptions.AutomaticallyMatchingMethod;
            enumParam.DefaultValue = AnalysisMethodLoadOptions.AutomaticallyMatchingMethod;
            enumParam.DisplayName = PSetFileLocations.m_LoadMethodWithAnalysisDisp;

            //Create BoolParameter for Load Results with analysis option
            var boolParam = new BoolParameter();
            this.SetParameter(PSetFileLocations.KeyLoadResultsWithAnalysis, boolParam);
            boolParam = GetParameter(PSetFileLocations.KeyLoadResultsWithAnalysis) as BoolParameter;
            boolParam.Value = true;
            boolParam.DefaultValue = true;
            boolParam.DisplayName = PSetFileLocations.m_LoadResultsWithAnalysisDisp;

            //Create StringCollectionParameter for the list of selected files
            innerStringParam = new StringCollectionParameter();
            this.SetParameter(PSetFileLocations.KeySelectedFiles, innerStringParam);
            innerStringParam = GetParameter(PSetFileLocations.KeySelectedFiles) as StringCollectionParameter;
            ICoreList<string> tempStrCol3 = new CoreList<string>();
            innerStringParam.Value = tempStrCol3;
            // Selected files start empty; Value and DefaultValue share this one empty list.
            innerStringParam.DefaultValue = tempStrCol3;

            //Create LongParameter for analysis file locations list max
            var longParam = new LongParameter();
            this.SetParameter(KeyAnalysisFileMax, longParam);
            longParam = GetParameter(KeyAnalysisFileMax) as LongParameter;
            // One limit object, 1 to 25 inclusive at both ends, is shared by both list maximums
            // below.
            var limit = new LongParameterLimit(1, 25, LimitType.Inclusive, LimitType.Inclusive);
            // Value is set before the limits are applied; 16 is inside 1..25.
            longParam.Value = 16;
            longParam.SetLimits(limit);
            longParam.DefaultValue = 16;

            //Create LongParameter for method file locations list max
            longParam = new LongParameter();
            this.SetParameter(KeyMethodFileMax, longParam);
            longParam = GetParameter(KeyMethodFileMax) as LongParameter;
            // 8 also lies within the shared 1..25 limit.
            longParam.Value = 8;
            longParam.SetLimits(limit);
            longParam.DefaultValue = 8;

            //Create BoolParameter for run load time script option
            boolParam = new BoolParameter();
            this.SetParameter(KeyRunScriptForAnalysis, boolParam);
            boolParam = GetParameter(KeyRunScriptForAnalysis) as BoolParameter;
            boolParam.Value = false;
            boolParam.DefaultValue = false;

            //Create StringParameter for the last loaded method name
            StringParameter stringParam = new StringParameter();
            // Last loaded method starts as the empty string, not null.
            this.SetParameter(KeyLastLoadedMethod, stringParam);
            stringParam = GetParameter(KeyLastLoadedMethod) as StringParameter;
            stringParam.Value = string.Empty;
            stringParam.DefaultValue = string.Empty;

			//Create StringParameter for the window layout directory
            stringParam = new StringParameter();
            this.SetParameter(KeyWindowLayoutDirectory, stringParam);
            stringParam = GetParameter(KeyWindowLayoutDirectory) as StringParameter;
			// The layout path is fetched separately for Value and DefaultValue, so both hold the
			// helper's result at construction time.
			stringParam.Value = QualUtilities.GetWindowLayoutPath();
            stringParam.DefaultValue = QualUtilities.GetWindowLayoutPath();
            
			//Create StringParameter for the window layout name
            stringParam = new StringParameter();
            this.SetParameter(KeyWindowLayoutFilename, stringParam);
            stringParam = GetParameter(KeyWindowLayoutFilename) as StringParameter;
			stringParam.Value = QualUtilities.GetWindowLayoutFilename();
            stringParam.DefaultValue = QualUtilities.GetWindowLayoutFilename();

			//Create BoolParameter for save only Qual method parameters in Workspace Results file
			boolParam = new BoolParameter();
			// Save-only-Qual defaults to true, so only the Qualitative method parameters are saved
			// unless changed.
			this.SetParameter(PSetFileLocations.KeySaveOnlyQual, boolParam);
			boolParam = GetParameter(PSetFileLocations.KeySaveOnlyQual) as BoolParameter;
			boolParam.Value = true;
			boolParam.DefaultValue = true;
			boolParam.DisplayName = PSetFileLocations.m_SaveOnlyQualDisp;
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="source">designate what parameterset to copy from</param>
        public PSetFileLocations(PSetFileLocations source)
            : base(source)
        {
        }

		/// <summary>
        /// Serializes the sub class attributes to stream into the name-value XML writer
        /// </summary>
        protected override void WriteSubClassXml(XmlWriter writer)
        {
            // The base content is written first; MethodSaveAllEnabled is a plain field, not a
            // parameter, so it needs its own element.
            base.WriteSubClassXml(writer);
            writer.WriteElementString(PSetFileLocations.KeyMethodSaveAllEnabled, XmlConvert.ToString(m_bMethodSaveAllEnabled));
        }

        /// <summary>
        /// Deserializes the sub class attribute from stream into the name-value XML reader
        /// </summary>
        protected override void ReadSubClassXml(XmlReader reader)
        {
            base.ReadSubClassXml(reader);
            // Reads only when the reader is positioned on a start element; otherwise the field
            // keeps its current value.
            if (reader.NodeType == XmlNodeType.Element && reader.IsStartElement())
            {
                // Only this one element name is recognised here; any other element is left unread.
                if (reader.LocalName == PSetFileLocations.KeyMethodSaveAllEnabled)
                {
                    // XmlConvert accepts "true", "false", "1" or "0" and throws on other text.
                    m_bMethodSaveAllEnabled = XmlConvert.ToBoolean(reader.ReadString());
                }
            }
        }

        /// <summary>
        /// Called by Clone method, returns a copy
        /// </summary>
        /// <returns>cloned object</returns>
        protected override IParameter MakeClone()
        {
            // MakeClone goes through the copy constructor, which leaves m_bMethodSaveAllEnabled at
            // false.
            return new PSetFileLocations(this);
        }

        /// <summary>
        /// Copies the content from a source parameterset into this parameterset
        /// </summary>
        /// <param name="source">copy from</param>
        /// <param name="fireChangedEvent">OnParameterChanged is prevented from firing by setting this to false</param>
        protected override void VCopyFrom(IParameterSet source, bool fireChangedEvent)
        {
            // A source of another type is ignored entirely, including the base copy.
            PSetFileLocations copyFrom = source as PSetFileLocations;
            if (copyFrom != null)
            {
                // Specific case
                m_bMethodSaveAllEnabled = copyFrom.m_bMethodSaveAllEnabled;

                // Invoke base class processing
                base.VCopyFrom(source, fireChangedEvent);
            }
        }

		/// <summary>
        /// Checks the ParameterSet contents for validity
        /// </summary>
        /// <returns>True if parameterset consists of valid objects; false otherwise</returns>
        public override bool Validate()
        {
            // Validation and the IsValid update happen under one lock, so other code that locks
            // this instance sees them together.
            lock (this)
            {
                bool result = base.Validate();
                base.IsValid = result;
                return result;
            }
        }

        #endregion

        #region IPSetFileLocations Members

        /// <summary>
        /// Returns a clone of this parameter set
        /// </summary>
        /// <returns>a non-deep clone</returns>
        public IPSetFileLocations Clone()
        {
            return MakeClone() as IPSetFileLocations;
        }
       
		/// <summary>
        /// Checks to see if another file locations param is equal to this one
        /// </summary>
        /// <param name="other">compared file locations param</param>
        /// <returns>true if other is equal to this one</returns>
        public bool Equals(IPSetFileLocations other)
        {
            // The cast is not checked; other must be a PSetFileLocations, else the cast yields
            // null and this throws.
            if (m_bMethodSaveAllEnabled != (other as PSetFileLocations).m_bMethodSaveAllEnabled)
            {
                return false;
            }

            return base.Equals(other);
        }
    
		/// <summary>
        /// Property to get or set Analysis filename
        /// </summary>
        public ICoreList<string> AnalysisFileLocation
        {
            get
            {
                var param = this[KeyAnalysisFileLocation] as IStringCollectionParameter;
                return param.Value;
            }
            set
            {
                // Need to do this one by one if we are going to respect the MRU list
                var param = this[KeyAnalysisFileLocation] as IStringCollectionParameter;
                // Entries are inserted at the front in turn, so the last item of value ends up
                // first; e.g. setting [a, b] gives b, a, then the older entries.
                for (int i = 0; i < value.Count; ++i)
                {
                    AddFileToMRUList(param, value[i], AnalysisFileMax);
                }
            }
        }

        /// <summary>
        /// Property to get or set load method option
        /// </summary>
        public AnalysisMethodLoadOptions LoadMethodWithAnalysis
        {
            get
            {
                var param = this[KeyLoadMethodWithAnalysis] as IEnumParameter<AnalysisMethodLoadOptions>;
                return param.Value;
            }
            set
            {
                var param = this[KeyLoadMethodWithAnalysis] as IEnumParameter<AnalysisMethodLoadOptions>;
                param.Value = value;
            }
        }

        /// <summary>
        /// Property to get or set load results option
        /// </summary>
        public bool LoadResultsWithAnalysis
        {
            get
            {
                var param = this[KeyLoadResultsWithAnalysis] as BoolParameter;
                return param.Value;
            }
            set
            {
                var param = this[KeyLoadResultsWithAnalysis] as IBoolParameter;
                param.Value = value;
            }
        }

        /// <summary>
        /// Property to get or set Run load time script option
        /// </summary>
        public bool RunLoadTimeScript
        {
            get
            {
                var param = this[KeyRunScriptForAnalysis] as BoolParameter;
                return param.Value;
            }
            set
            {
                var param = this[KeyRunScriptForAnalysis] as BoolParameter;
                param.Value = value;
            }
        }

        /// <summary>
        /// Property to get or set Method filename
        /// </summary>
        public ICoreList<string> MethodFileLocation
        {
            get
            {
                var param = this[KeyMethodFileLocation] as IStringCollectionParameter;
                return param.Value;
            }
            set
            {
                // Need to do this one by one if we are going to respect the MRU list
                var param = this[KeyMethodFileLocation] as IStringCollectionParameter;
                for (int i = 0; i < value.Count; ++i)
                {
                    AddFileToMRUList(param, value[i], MethodFileMax);
                }
            }
        }

        /// <summary>
        /// Property to get and set List of selected files
        /// </summary>
        public ICoreList<string> SelectedFiles
        {
            get
            {
                var param = this[KeySelectedFiles] as IStringCollectionParameter;
                return param.Value;
            }
            set
            {
                var param = this[KeySelectedFiles] as IStringCollectionParameter;
                param.Value = value;
            }
        }

        /// <summary>
        /// Property to get and set Analysis file list max
        /// </summary>
        public int AnalysisFileMax
        {
            get
            {
                var param = this[KeyAnalysisFileMax] as ILongParameter;
                // The stored value is a long limited to 1..25, so the int cast cannot overflow.
                return (int)param.Value;
            }
            set
            {
                var param = this[KeyAnalysisFileMax] as ILongParameter;
                param.Value = value;
            }
        }

        /// <summary>
        /// Property to get and set Method file list max
        /// </summary>
        public int MethodFileMax
        {
            get
            {
                var param = this[KeyMethodFileMax] as ILongParameter;
                return (int)param.Value;
            }
            set
            {
                var param = this[KeyMethodFileMax] as ILongParameter;
                param.Value = value;
            }
        }

        /// <summary>
        /// Property to get or set the last loaded method
        /// </summary>
        public string LastLoadedMethod
        {
            get
            {
                var param = this[KeyLastLoadedMethod] as IStringParameter;
                return param.Value;
            }
            set
            {
                var param = this[KeyLastLoadedMethod] as IStringParameter;
                param.Value = value;
            }
        }
        #endregion

		#region Properties

        /// <summary>
        /// Property to get or set the Window Layout directory
        /// </summary>
        public string WindowLayoutDirectory
        {
            get
            {
                var param = this[KeyWindowLayoutDirectory] as IStringParameter;
                return param.Value;
            }
            set
            {
                var param = this[KeyWindowLayoutDirectory] as IStringParameter;
				// An empty string restores the default layout path; null is stored as given.
				if (value == string.Empty)
				{
					param.Value = QualUtilities.GetWindowLayoutPath();
				}
				else 
				{
					param.Value = value;
				}
            }
        }

        /// <summary>
        /// Property to get and set the Window Layout filename
        /// </summary>
        public string WindowLayoutFilename
        {
            get
            {
                var param = this[KeyWindowLayoutFilename] as IStringParameter;
                return param.Value;
            }
            set
            {
                var param = this[KeyWindowLayoutFilename] as IStringParameter;
				// An empty string restores the default layout filename; null is stored as given.
				if (value == string.Empty)
				{
					param.Value = QualUtilities.GetWindowLayoutFilename();
				}
				else 
				{
					param.Value = value;
				}
            }
        }
		/// <summary>
        /// Property to get and set the SaveOnlyQual field
        /// </summary>
        public bool SaveOnlyQual
        {
            get
            {
                var param = this[KeySaveOnlyQual] as IBoolParameter;
                return param.Value;
            }
            set
            {
                var param = this[KeySaveOnlyQual] as IBoolParameter;
                param.Value = value;
            }
        }
		/// <summary>
        /// MethodSaveAllEnabled property
        /// </summary>
        public bool MethodSaveAllEnabled
        {
            get
            {
                return m_bMethodSaveAllEnabled;
            }
            set
            {
                m_bMethodSaveAllEnabled = value;
            }
        }
         
        #endregion

		#region Private_Methods

	    // Moves, inserts or removes files contained in the provided MRU param as neccesary
	    // @param param parameter containing a list of files
	    // @param fileName filename to add/move/remove in the param
	    // @param MaxLimit maximum number of files kept in the list
	    private void AddFileToMRUList(IStringCollectionParameter param, string fileName, int MaxLimit)
	    {
		    if (!param.Value.Contains(fileName))
		    {
                // Only an exact count of MaxLimit drops the last entry, so a list already longer
                // than MaxLimit (for example after the maximum is lowered) is never trimmed here;
                // with MaxLimit 3 and [a, b, c], adding d gives [d, a, b].
                if (param.Value.Count == MaxLimit)
				{
					//bump the last element off the list
					param.Value.RemoveAt(MaxLimit - 1);
					//insert the new element in the beginning
					param.Value.Insert(0, fileName);
				}
				else
				{
					//insert the new element in the beginning
					param.Value.Insert(0, fileName);
				}
			}
		    else
		    {
				//remove the filename and the insert it in the beginning
				param.Value.Remove(fileName);
				//insert the new element in the beginning
				param.Value.Insert(0, fileName);
			}
			return;
	    }
		#endregion
    }
}
