/*
 * Holds the export options in memory and moves them to and from an XML settings document. The
 * options are output folders, overwrite and destination choices, peak thresholds, profile
 * filtering, retention-time, m/z and MS-level filters, and the text delimiter.
 * LoadExportTransAppSettings walks the direct children of a given node and dispatches on each
 * element name to a private Set helper, which parses the element's text and its first attribute
 * into the backing fields. SaveExportTransAppSettings finds or creates an ExportSettings element
 * under the document root. For each option it finds or creates a child element, adding an
 * explanatory XML comment only when it creates one, then writes the current value and any
 * applicable or absolute flag as 0/1. Anything the load does not find keeps its field-initializer
 * default or the value it already had.
 */
using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
	#region "	Spread sheet and Text data formatting	"

	/// <summary>
	/// This class provides properties to get and set the export settings, such as output locations,
	/// peak thresholds, filters and the text delimiter, and loads/saves them from/to the application settings.
	/// </summary>
	public class ExportAppSettings
	{
		#region	"  Node and Attribute names as per application setttings file  "

		/// <summary>
		/// Element names shared by load and save; changing one changes both the name matched on
		/// load and the name written on save, so settings files already written with the old name
		/// would no longer be read.
		/// </summary>
		private const string NODE_FILELOCATIONS = "FolderList";
		private const string NODE_FILELOCATION = "Folder";
		private const string NODE_OVERWRITE = "AlwaysOverwrite";
		private const string NODE_OUTPUTPATH = "OutputPath";
		private const string NODE_PROFILEDATAExportFOMRAT = "ProfileDataExportFormat";
		private const string NODE_ABSTHRESHOLD = "AbsoluteThreshold";
		private const string NODE_PCTTHRESHOLD = "PercentageThreshold";
		private const string NODE_MAXPKCNT = "MaximumPeakCount";

		/// <summary>
		/// Section element directly under the document root; save builds its XPath as "/" + root
		/// name + "/ExportSettings".
		/// </summary>
		private const string ROOTNODE_EXPORTSETTINGS = "ExportSettings";

		/// <summary>
		/// Save writes "applicable" on threshold and filter elements and "absolute" on OutputPath.
		/// Load does not look these up by name; it reads whichever attribute comes first.
		/// </summary>
		private const string ATTRIBNODE_APPLICABLE = "applicable";
		private const string ATTRIBNODE_ABSOLUTE = "absolute";
		private const string NODE_PROFILEABSTHRESHOLD = "ProfileAbsoluteThreshold";
		private const string NODE_RTFILTER = "RetentionTime";
		private const string NODE_MZFILTER = "MZFilter";
		private const string NODE_MSLEVELFILTER = "MSLevel";
		private const string NODE_TEXTDELIMITER = "TextDelimiter";

		#endregion

		#region	"  Private members  "

		private bool m_Option_OverwriteFile;
		/// <summary>
		/// Backs IsAbsolutePath and is persisted as the absolute attribute of the OutputPath
		/// element.
		/// </summary>
		private bool m_Option_DestinationLoc;
		/// <summary>
		/// Backs IsMaxPeakCountApplicable. Unlike the other applicable flags, which start true, it
		/// defaults to false, so the peak count limit is off until settings turn it on.
		/// </summary>
		private bool m_LimitPeakCount;
		/// <summary>
		/// FileLocations hands out this same list, so changes made by callers and the in-place sort
		/// done during save are visible through the property.
		/// </summary>
		private System.Collections.Generic.List<string> m_OuputFileLocations = new System.Collections.Generic.List<string>();
		private string m_DestinationLocation = string.Empty;
		/// <summary>
		/// Thresholds and counts are kept as text. This class stores and writes them back verbatim
		/// and never parses them. Convert.ToString of a double uses the current culture, so the
		/// percentage default can read "0.01" or "0,01".
		/// </summary>
		private string m_StrAbsThreshold = Convert.ToString(200);
		private string m_StrPerThreshold = Convert.ToString(0.01);
		private string m_StrMaxPkCount = Convert.ToString(100);
		private ProfileExportMode m_ProfileExportMode = ProfileExportMode.Peak;
		private bool m_IsAbsThresholdApplicable = true;
		private bool m_IsPctThresholdApplicable = true;
		private string m_StrProfileAbsThreshold = Convert.ToString(20);
		private bool m_IsProfileAbsThresholdApplicable = true;
		private TextDelimiterTypes m_TextDelimiterType = TextDelimiterTypes.Comma;
		/// <summary>
		/// Filter strings start empty while their applicable flags start true.
		/// </summary>
		private string m_StrRTFilter = string.Empty;
		private bool m_IsRTFilterApplicable = true;
		private string m_StrMZFilter = string.Empty;
		private bool m_IsMZFilterApplicable = true;
		/// <summary>
		/// Persisted as the enum's integer value and restored by casting the integer back.
		/// </summary>
		private MSLevel m_MSLevel = MSLevel.MS;

		#endregion

		#region	"  Constructor  "

		/// <summary>
		/// Constructor, which sets the default values.
		/// </summary>
		public ExportAppSettings()
		{
		} 
		#endregion

		#region	"  Properties  "

        #region File Output Options

		/// <summary>
		/// Gets or sets the current export file overwrite option
		/// </summary>
		public bool Overwrite
		{
			get
			{
				return this.m_Option_OverwriteFile;
			}
			set
			{
				this.m_Option_OverwriteFile = value;
			}
		}

		/// <summary>
		/// Gets or sets the current destination location option
		/// </summary>
		public bool IsAbsolutePath
		{
			get
			{
				return this.m_Option_DestinationLoc;
			}
			set
			{
				this.m_Option_DestinationLoc = value;
			}
		}
		/// <summary>
		/// Gets or sets the destination location to save Exported datafile
		/// </summary>
		public string DestinationPath
		{
			get
			{
				return this.m_DestinationLocation;
			}
			set
			{
				this.m_DestinationLocation = value;
			}
		}

		/// <summary>
		/// Gets or sets the list of export folder locations
		/// </summary>
		public System.Collections.Generic.List<string> FileLocations
		{
			// Returns the live list, not a copy. The setter stores whatever reference it is given;
			// SetExportFileLocations replaces the list wholesale through it.
			get
			{
				return this.m_OuputFileLocations;
			}
			set
			{
				this.m_OuputFileLocations = value;
			}
		} 
	      #endregion

		#region Export specific properties

	#region Peak threshold options

		/// <summary>
		/// Gets or sets value of maximum peak count
		/// </summary>
		public string MaxPeakCountValueString
		{
			get
			{
				return this.m_StrMaxPkCount;
			}
			set
			{
				this.m_StrMaxPkCount = value;
			}
		}
		
		/// <summary>
		/// Gets or sets value of absolute threshold
		/// </summary>
		public string AbsoluteThresholdValueString
		{
			// Text of the AbsoluteThreshold element; whether it is used is carried separately by
			// IsAbsoluteThresholdApplicable.
			get
			{
				return this.m_StrAbsThreshold;
			}
			set
			{
				this.m_StrAbsThreshold = value;
			}
		}

		/// <summary>
		/// Gets or sets value of percentage threshold
		/// </summary>
		public string PercentageThresholdValueString
		{
			get
			{
				return this.m_StrPerThreshold;
			}
			set
			{
				this.m_StrPerThreshold = value;
			}
		}
		/// <summary>
		/// Gets or sets value of IsAbsoluteThreshold option
		/// </summary>
		public bool IsAbsoluteThresholdApplicable
		{
			get
			{
				return this.m_IsAbsThresholdApplicable;
			}
			set
			{
				this.m_IsAbsThresholdApplicable = value;
			}
		}

		/// <summary>
		/// Gets or sets value of IsPercentageThreshold option
		/// </summary>
		public bool IsPercentageThresholdApplicable
		{
			get
			{
				return this.m_IsPctThresholdApplicable;
			}
			set
			{
				this.m_IsPctThresholdApplicable = value;
			}
		}

		/// <summary>
		/// Gets or sets value of IsMaxPeakCount option
		/// </summary>
		public bool IsMaxPeakCountApplicable
		{
			// Maps to m_LimitPeakCount and is saved as the applicable attribute of
			// MaximumPeakCount.
			get
			{
				return this.m_LimitPeakCount;
			}
			set
			{
				this.m_LimitPeakCount = value;
			}
		}

	#endregion

		#region Profile data filtering options
		/// <summary>
		/// Gets or sets absolute threshold value for Profile type data export
		/// </summary>
		public string ProfileAbsoluteThresholdValueString
		{
			get
			{
				return this.m_StrProfileAbsThreshold;
			}
			set
			{
				this.m_StrProfileAbsThreshold = value;
			}
		}

		/// <summary>
		/// Gets or sets value of IsAbsoluteThreshold option, for Profile type data export
		/// </summary>
		public bool IsProfileAbsoluteThresholdApplicable
		{
			get
			{
				return this.m_IsProfileAbsThresholdApplicable;
			}
			set
			{
				this.m_IsProfileAbsThresholdApplicable = value;
			}
		}

	#endregion

		/// <summary>
		/// Gets or sets data export mode for profile type of data
		/// </summary>
		public ProfileExportMode ProfileDataExportMode
		{
			// Saved as 1 for Peak and 0 for any other mode; on load, 0 becomes Profile and any
			// other integer becomes Peak.
			get
			{
				return this.m_ProfileExportMode;
			}
			set
			{
				this.m_ProfileExportMode = value;
			}
		} 
		#endregion

		#region Text Delimiter

		/// <summary>
		/// Gets or sets text field delimiter type
		/// </summary>
		public TextDelimiterTypes TextDelimiter
		{
			// Saved as the integer value of the chosen member and read back through the 0 to 4
			// mapping in SetTextDelimiter.
			get
			{
				return this.m_TextDelimiterType;
			}
			set
			{
				this.m_TextDelimiterType = value;
			}
		} 

		#endregion

		#region Filter overrides

		/// <summary>
		/// Gets or sets value of retention time
		/// </summary>
		public string RTFilterString
		{
			get
			{
				return this.m_StrRTFilter;
			}
			set
			{
				this.m_StrRTFilter = value;
			}
		}
		/// <summary>
		/// Gets or sets status of retention time filter
		/// </summary>
		public bool IsRTFilterApplicable
		{
			get
			{
				return this.m_IsRTFilterApplicable;
			}
			set
			{
				this.m_IsRTFilterApplicable = value;
			}
		}

		/// <summary>
		/// Gets or sets value of M/z range
		/// </summary>
		public string MZFilterString
		{
			get
			{
				return this.m_StrMZFilter;
			}
			set
			{
				this.m_StrMZFilter = value;
			}
		}
		/// <summary>
		/// Gets or sets status of m/z filter
		/// </summary>
		public bool IsMZFilterApplicable
		{
			get
			{
				return this.m_IsMZFilterApplicable;
			}
			set
			{
				this.m_IsMZFilterApplicable = value;
			}
		}

		/// <summary>
		/// Gets or sets Ms level Value
		/// </summary>
		public MSLevel MSLevelValue
		{
			// Saved as an integer without an applicable attribute, unlike the other filters.
			get
			{
				return this.m_MSLevel;
			}
			set
			{
				this.m_MSLevel = value;
			}
		} 
		#endregion

		#endregion

		#region Export transaction application settings

		/// <summary>
		/// Load export transaction settings from application settings file
		/// </summary>
		/// <param name="appSettings_export">Reference <see cref="System.Xml.XmlNode"/> gets loaded with export transaction settings</param>
		/// <param name="errMesg">Output parameter, fills the error message if any issues while loading settings from application settings file.</param>
		public void LoadExportTransAppSettings(System.Xml.XmlNode appSettings_export, out string errMesg)
		{
			// Nothing in the load assigns this again, so it always comes back empty. Unreadable
			// values are skipped inside the helpers, leaving defaults or earlier values in place.
			errMesg = string.Empty;

			// Only direct children are examined, matched by Name. Comment and text nodes carry
			// names beginning with '#' and so fall to default. If an element name appears twice,
			// the later one overwrites what the earlier one set. Options with no element keep
			// their current values.
			foreach (System.Xml.XmlNode childNode in appSettings_export.ChildNodes)
			{
				string strNodeName = childNode.Name;
				switch (strNodeName)
				{
					#region  "  Peak Threshold Options  "

					case NODE_ABSTHRESHOLD:
						SetAbsThreshold(childNode);
						break;
					case NODE_MAXPKCNT:
						SetMaxPeakCount(childNode);
						break;
					#endregion

					#region  "  Export file location options  "
					case NODE_FILELOCATIONS:
						// An empty FolderList is skipped, so the current list survives instead of
						// being replaced by an empty one.
						if (!childNode.HasChildNodes)
							break;
						SetExportFileLocations(childNode);
						break;

					case NODE_OUTPUTPATH:
						SetDestinationPath(childNode);
						break;
					#endregion

					#region  "  Export file format options  "
					case NODE_OVERWRITE:
						// Overwrite, the profile format and the delimiter carry no attributes, so
						// only the element text is passed on.
						SetFileOverwriteOption(childNode.InnerText);
						break;
					case NODE_PCTTHRESHOLD:
						SetPctThreshold(childNode);
						break;
					case NODE_PROFILEDATAExportFOMRAT:
						SetExportDataFormatOption(childNode.InnerText);
						break;
					case NODE_PROFILEABSTHRESHOLD:
						SetProfileAbsThreshold(childNode);
						break;
					#endregion

					#region  "  Filter Options  "
					case NODE_RTFILTER:
						SetRTFilter(childNode);
						break;
					case NODE_MZFILTER:
						SetMZFilter(childNode);
						break;
					// SetMSLevel is the only helper here that does not catch parse errors, so its
					// failure ends the loop early.
					case NODE_MSLEVELFILTER:
						SetMSLevel(childNode);
						break;
					#endregion

					#region  "  Text Delimiter  "
					case NODE_TEXTDELIMITER:
						SetTextDelimiter(childNode.InnerText);
						break;

					// Unrecognised element names are ignored.
					default:
						break;
					#endregion
				}
			}
		}
		/// <summary>
		/// Save export transaction settings to application settings file
		/// </summary>
		/// <param name="appSettingsDOM">Reference <see cref="System.Xml.XmlDocument"/> of Application settings file</param>
		/// <param name="errMesg">Output parameter, fills the error message if any issues while saveing settings to application settings file.</param>
		public void SaveExportTransAppSettings(System.Xml.XmlDocument appSettingsDOM, out string errMesg)
		{
			// Each failing step overwrites this message, so only the most recent failure survives.
			// Only failure to create the section itself stops the save early.
			errMesg = string.Empty;
			string xPathRoot = string.Empty;
			// Absolute path from the document root; for a root named Settings it is
			// "/Settings/ExportSettings". Every later query also starts with "/", so
			// SelectSingleNode on expTransOptionsNode evaluates from the document root and returns
			// the first match in the document.
			xPathRoot = "/" + appSettingsDOM.DocumentElement.Name + "/" + ROOTNODE_EXPORTSETTINGS;
			System.Xml.XmlNode expTransOptionsNode = appSettingsDOM.SelectSingleNode(xPathRoot);

			// A missing section is created as the last child of the document element. Every option
			// element below is then created inside it.
			if (expTransOptionsNode == null)
			{
				try
				{
					System.Xml.XmlElement el = appSettingsDOM.CreateElement(ROOTNODE_EXPORTSETTINGS);
					expTransOptionsNode = appSettingsDOM.DocumentElement.AppendChild(el);
				}
				catch (System.Xml.XmlException)
				{
					errMesg = "Error occured while saving Export application settings.";
					// Without the section node there is nowhere to write the options, so the save
					// stops here.
					return;
				}
			}

			#region  "  Export output file location option  "

			// Each option below follows the same steps: look up its element, create it if missing,
			// then write its value and flag.
			string xPath =  xPathRoot +  "/" + NODE_FILELOCATIONS;
			System.Xml.XmlNode FileLocationsNode = expTransOptionsNode.SelectSingleNode(xPath);
			if (FileLocationsNode == null)
			{
				try
				{
					System.Xml.XmlElement el = appSettingsDOM.CreateElement(NODE_FILELOCATIONS);
					FileLocationsNode = expTransOptionsNode.AppendChild(el);
				}
				catch (System.Xml.XmlException)
				{
					errMesg = "Error occured while saving Export file location(s) in application settings.";
				}

			}

			if (FileLocationsNode!= null)
			{
				// RemoveAll drops the existing children and any attributes, so the folder list is
				// rewritten rather than appended to.
				if (FileLocationsNode.HasChildNodes)
					FileLocationsNode.RemoveAll();
				if (this.FileLocations.Count > 0)
				{
					// Sorts the live list in place with the default string comparer, so the
					// in-memory order changes as well. Duplicates are kept and each one is
					// written.
					this.FileLocations.Sort();
					System.Xml.XmlElement el;
					foreach (string eachLoc in this.FileLocations)
					{
						// One Folder element per location in sorted order; a list of "b" then "a"
						// is written as Folder "a" followed by Folder "b".
						el = appSettingsDOM.CreateElement(NODE_FILELOCATION);
						el.InnerText = eachLoc;
						FileLocationsNode.AppendChild(el);
					}
				}
			}
			#endregion

			#region  "  Export file format options  "

			#region  "  Output - Overwrite option  "
			xPath = xPathRoot + "/" + NODE_OVERWRITE;
			System.Xml.XmlNode OverwriteNode = expTransOptionsNode.SelectSingleNode(xPath);

			if (OverwriteNode == null)
			{
				try
				{
					System.Xml.XmlElement el = appSettingsDOM.CreateElement(NODE_OVERWRITE);
					OverwriteNode = expTransOptionsNode.AppendChild(el);
					// The explanatory comment is inserted just before the new element and only
					// when the element is created here, so repeated saves do not stack copies of
					// it.
					string comment = "0: Prompte before overwrite " +
								"1: Always overwrite without prompting ";
					System.Xml.XmlComment xmlComment = appSettingsDOM.CreateComment(comment);
					expTransOptionsNode.InsertBefore(xmlComment, OverwriteNode); 
				}
				catch (System.Xml.XmlException)
				{
					errMesg = "Error occured while saving overwrite option in Export settings";
				}
			}
			if (OverwriteNode != null)
			{
				// Convert.ToInt32 of a bool gives 1 for true and 0 for false; on load, any nonzero
				// integer turns back into true.
				int val = Convert.ToInt32(this.Overwrite);
				OverwriteNode.InnerText = Convert.ToString(val);
			}
			#endregion

			#region  "  Output - Destination location option  "

			xPath = xPathRoot + "/" + NODE_OUTPUTPATH;
			System.Xml.XmlNode OutputNode = expTransOptionsNode.SelectSingleNode(xPath);

			if (OutputNode == null)
			{
				try
				{
					System.Xml.XmlElement el = appSettingsDOM.CreateElement(NODE_OUTPUTPATH);
					OutputNode = expTransOptionsNode.AppendChild(el);
					string comment = "absolute=1: Destination path is not same as location of source file" + Environment.NewLine  +
											"absolute=0: Destination path is same as location of source file";
					System.Xml.XmlComment xmlComment = appSettingsDOM.CreateComment(comment);
					expTransOptionsNode.InsertBefore(xmlComment, OutputNode); 
				}
				catch (System.Xml.XmlException)
				{
					errMesg = "Error occured while saving Destination path in Export settings";
				}
			}
			if (OutputNode != null)
			{
				// Setting InnerText replaces the element's content but leaves its attributes in
				// place, so an existing absolute attribute is reused below.
				OutputNode.InnerText = this.DestinationPath;
				System.Xml.XmlAttribute outputAttrib;

				outputAttrib = OutputNode.Attributes[ATTRIBNODE_ABSOLUTE];
				if (outputAttrib == null)
				{
					try
					{
						outputAttrib = appSettingsDOM.CreateAttribute(ATTRIBNODE_ABSOLUTE);
						OutputNode.Attributes.Append(outputAttrib); 
					}
					catch (System.Xml.XmlException)
					{
						errMesg = "Error occured while saving Destination path in Export settings";
					}
				}

				// The attribute is reached again by name through the indexer, which resolves to
				// the one found or appended just above.
				if (outputAttrib != null)
				{
					int intVal = Convert.ToInt32(this.IsAbsolutePath);
					OutputNode.Attributes[ATTRIBNODE_ABSOLUTE].Value = Convert.ToString(intVal);
				}
			} 
			#endregion

			#region  "  Output - ProfileData inclusion option  "
			xPath = xPathRoot + "/" + NODE_PROFILEDATAExportFOMRAT;
			System.Xml.XmlNode ProfileDataFormat = expTransOptionsNode.SelectSingleNode(xPath);

			if (ProfileDataFormat == null)
			{
				try
				{
					System.Xml.XmlElement el = appSettingsDOM.CreateElement(NODE_PROFILEDATAExportFOMRAT);
					ProfileDataFormat = expTransOptionsNode.AppendChild(el);
					string comment = "Data Format to Export profile data";
					comment = comment + Environment.NewLine + "0 ... Export in profile format only";
					comment = comment + Environment.NewLine + "1 ... Export in peak detected format only";
					System.Xml.XmlComment xmlComment = appSettingsDOM.CreateComment(comment);
					expTransOptionsNode.InsertBefore(xmlComment, ProfileDataFormat); 
				}
				catch (System.Xml.XmlException)
				{
					errMesg = "Error occured while saving Export data format option in Export settings.";
				}
			}
			if (ProfileDataFormat != null)
			{
				// Only Peak is written as 1; every other mode is written as 0 and will reload as
				// Profile.
				int val = 0;
				if (this.ProfileDataExportMode ==  ProfileExportMode.Peak)
					val = 1;

				ProfileDataFormat.InnerText = Convert.ToString(val);
			}
			#endregion
			#endregion

			#region  "  Peak threshold Options  "
			#region  "  Peak thresholds options - Absolute threshold option  "

			xPath = xPathRoot + "/" + NODE_ABSTHRESHOLD;
			System.Xml.XmlNode AbsThresholdNode = expTransOptionsNode.SelectSingleNode(xPath);

			if (AbsThresholdNode == null)
			{
				try
				{
					System.Xml.XmlElement el = appSettingsDOM.CreateElement(NODE_ABSTHRESHOLD);
					AbsThresholdNode = expTransOptionsNode.AppendChild(el);
					string comment = "Absolute Threshold value used in peak detection on profile data" +
										Environment.NewLine + "applicable=0: Absolute Threshold is not applicable, value will be 0" +
										Environment.NewLine +  "applicable=1: Absolute Threshold value will be considered during Export";
					System.Xml.XmlComment xmlComment = appSettingsDOM.CreateComment(comment);
					expTransOptionsNode.InsertBefore(xmlComment, AbsThresholdNode); 
				}
				catch (System.Xml.XmlException)
				{
					errMesg = "Error occured while saving absolute threshold in Export settings";
				}
			}
			if (AbsThresholdNode != null)
			{
				// The threshold text is written exactly as the property holds it, with no
				// validation, and reappears verbatim on the next load.
				AbsThresholdNode.InnerText = this.AbsoluteThresholdValueString;

				System.Xml.XmlAttribute AbsThresholdAttrib;
				AbsThresholdAttrib = AbsThresholdNode.Attributes[ATTRIBNODE_APPLICABLE];

				if (AbsThresholdAttrib == null)
				{
					try
					{
						AbsThresholdAttrib = appSettingsDOM.CreateAttribute(ATTRIBNODE_APPLICABLE);
						AbsThresholdNode.Attributes.Append(AbsThresholdAttrib);
					}
					catch (System.Xml.XmlException)
					{
						errMesg = "Error occured while saving absolute threshold in Export settings";
					}
				}

				// The flag is stored as "0" or "1" in the applicable attribute, which is found or
				// created just above.
				if (AbsThresholdAttrib != null)
				{
					int intVal = Convert.ToInt32(this.IsAbsoluteThresholdApplicable);
					AbsThresholdNode.Attributes[ATTRIBNODE_APPLICABLE].Value = Convert.ToString(intVal);
				}
			} 
			#endregion

			#region  "  Peak thresholds options - Percentage threshold option  "

			xPath = xPathRoot + "/" + NODE_PCTTHRESHOLD;
			System.Xml.XmlNode PctThresholdNode = expTransOptionsNode.SelectSingleNode(xPath);

			if (PctThresholdNode == null)
			{
				try
				{
					System.Xml.XmlElement el = appSettingsDOM.CreateElement(NODE_PCTTHRESHOLD);
					PctThresholdNode = expTransOptionsNode.AppendChild(el);
					string comment = "Percentage Threshold value used in peak detection on profile data" +
										Environment.NewLine + "applicable=0: Percentage Threshold is not applicable, value will be 0" + 
										Environment.NewLine + "applicable=1: Percentage Threshold value will be considered during Export";
					System.Xml.XmlComment xmlComment = appSettingsDOM.CreateComment(comment);
					expTransOptionsNode.InsertBefore(xmlComment, PctThresholdNode);
				}
				catch (System.Xml.XmlException)
				{
					errMesg = "Error occured while saving Percentage threshold in Export settings";
				}
			}
			if (PctThresholdNode != null)
			{
				// Same pattern as the absolute threshold: verbatim text plus a 0/1 applicable
				// attribute.
				PctThresholdNode.InnerText = this.PercentageThresholdValueString;

				System.Xml.XmlAttribute PctThresholdAttrib;
				PctThresholdAttrib = PctThresholdNode.Attributes[ATTRIBNODE_APPLICABLE];

				if (PctThresholdAttrib == null)
				{
					try
					{
						PctThresholdAttrib = appSettingsDOM.CreateAttribute(ATTRIBNODE_APPLICABLE);
						PctThresholdNode.Attributes.Append(PctThresholdAttrib);
					}
					catch (System.Xml.XmlException)
					{
						errMesg = "Error occured while saving Percentage threshold in Export settings";
					}
				}

				if (PctThresholdAttrib != null)
				{
					int intVal = Convert.ToInt32(this.IsPercentageThresholdApplicable);
					PctThresholdNode.Attributes[ATTRIBNODE_APPLICABLE].Value = Convert.ToString(intVal);
				}
			} 
			#endregion

			#region  "  Peak thresholds options - MaximumPeakCount option  "
			xPath = xPathRoot + "/" + NODE_MAXPKCNT;
			System.Xml.XmlNode MaxPeakCountNode = expTransOptionsNode.SelectSingleNode(xPath);

			if (MaxPeakCountNode == null)
			{
				try
				{
					System.Xml.XmlElement el = appSettingsDOM.CreateElement(NODE_MAXPKCNT);
					MaxPeakCountNode = expTransOptionsNode.AppendChild(el);
					string comment = "Maximum peak count value used in peak detection on profile data" +
										Environment.NewLine + "applicable=0: Maximum peak count is not applicable, value will be 0" +
										Environment.NewLine + "applicable=1: Maximum peak count value will be considered during Export";
					System.Xml.XmlComment xmlComment = appSettingsDOM.CreateComment(comment);
					expTransOptionsNode.InsertBefore(xmlComment, MaxPeakCountNode);
				}
				catch (System.Xml.XmlException)
				{
					errMesg = "Error occured while saving maximum peak count in Export settings";
				}
			}
			if (MaxPeakCountNode != null)
			{
				// Peak count text is written verbatim; its flag comes from
				// IsMaxPeakCountApplicable, which defaults to false.
				MaxPeakCountNode.InnerText = this.MaxPeakCountValueString;

				System.Xml.XmlAttribute MaxPeakCountAttrib;
				MaxPeakCountAttrib = MaxPeakCountNode.Attributes[ATTRIBNODE_APPLICABLE];

				if (MaxPeakCountAttrib == null)
				{
					try
					{
						MaxPeakCountAttrib = appSettingsDOM.CreateAttribute(ATTRIBNODE_APPLICABLE);
						MaxPeakCountNode.Attributes.Append(MaxPeakCountAttrib);
					}
					catch (System.Xml.XmlException)
					{
						errMesg = "Error occured while saving maximum peak count in Export settings";
					}
				}

				if (MaxPeakCountAttrib != null)
				{
					int intVal = Convert.ToInt32(this.IsMaxPeakCountApplicable);
					MaxPeakCountNode.Attributes[ATTRIBNODE_APPLICABLE].Value = Convert.ToString(intVal);
				}
			} 
			#endregion

			#endregion

			#region  "  Profile type data filter options  "

			#region  "  Profile data filtering options  - Absolute threshold option  "

			xPath = xPathRoot + "/" + NODE_PROFILEABSTHRESHOLD;
			System.Xml.XmlNode ProfileAbsThresholdNode = expTransOptionsNode.SelectSingleNode(xPath);

			if (ProfileAbsThresholdNode == null)
			{
				try
				{
					System.Xml.XmlElement el = appSettingsDOM.CreateElement(NODE_PROFILEABSTHRESHOLD);
					ProfileAbsThresholdNode = expTransOptionsNode.AppendChild(el);
					string comment = "Profile Absolute Threshold value used in profile data filtering" +
										Environment.NewLine + "applicable=0: Profile Absolute Threshold is not applicable, value will be 0" +
										Environment.NewLine + "applicable=1: Profile Absolute Threshold value will be considered during Export";
					System.Xml.XmlComment xmlComment = appSettingsDOM.CreateComment(comment);
					expTransOptionsNode.InsertBefore(xmlComment, ProfileAbsThresholdNode); 
				}
				catch (System.Xml.XmlException)
				{
					errMesg = "Error occured while saving absolute threshold in Export settings";
				}
			}
			if (ProfileAbsThresholdNode != null)
			{
				// Same pattern for the profile absolute threshold. Its element name differs from
				// AbsoluteThreshold, so the two values are stored independently.
				ProfileAbsThresholdNode.InnerText = this.ProfileAbsoluteThresholdValueString;

				System.Xml.XmlAttribute ProfileAbsThresholdAttrib;
				ProfileAbsThresholdAttrib = ProfileAbsThresholdNode.Attributes[ATTRIBNODE_APPLICABLE];

				if (ProfileAbsThresholdAttrib == null)
				{
					try
					{
						ProfileAbsThresholdAttrib = appSettingsDOM.CreateAttribute(ATTRIBNODE_APPLICABLE);
						ProfileAbsThresholdNode.Attributes.Append(ProfileAbsThresholdAttrib);
					}
					catch (System.Xml.XmlException)
					{
						errMesg = "Error occured while saving Profile absolute threshold in Export settings";
					}
				}

				if (ProfileAbsThresholdAttrib != null)
				{
					int intVal = Convert.ToInt32(this.IsProfileAbsoluteThresholdApplicable);
					ProfileAbsThresholdNode.Attributes[ATTRIBNODE_APPLICABLE].Value = Convert.ToString(intVal);
				}
			} 
			#endregion
			#endregion

			#region  " Filter options  "
			#region  "  Filter option - Retention time  "

			xPath = xPathRoot + "/" + NODE_RTFILTER;
			System.Xml.XmlNode RetTimeNode = expTransOptionsNode.SelectSingleNode(xPath);

			if (RetTimeNode == null)
			{
				try
				{
					System.Xml.XmlElement el = appSettingsDOM.CreateElement(NODE_RTFILTER);
					RetTimeNode = expTransOptionsNode.AppendChild(el);
					string comment = "Retention Time used in data filtering" + 
										Environment.NewLine + "applicable=0: Retention Time is not applicable, value will be 0" +
										Environment.NewLine + "applicable=1: Retention Time value will be considered during Export";
					System.Xml.XmlComment xmlComment = appSettingsDOM.CreateComment(comment);
					expTransOptionsNode.InsertBefore(xmlComment, RetTimeNode); 
				}
				catch (System.Xml.XmlException)
				{
					errMesg = "Error occured while saving retention time filter details in Export settings";
				}
			}
			if (RetTimeNode != null)
			{
				// The retention-time filter text is written verbatim; the applicable attribute
				// carries IsRTFilterApplicable.
				RetTimeNode.InnerText = this.RTFilterString;

				System.Xml.XmlAttribute RetTimeAttrib;
				RetTimeAttrib = RetTimeNode.Attributes[ATTRIBNODE_APPLICABLE];

				if (RetTimeAttrib == null)
				{
					try
					{
						RetTimeAttrib = appSettingsDOM.CreateAttribute(ATTRIBNODE_APPLICABLE);
						RetTimeNode.Attributes.Append(RetTimeAttrib);
					}
					catch (System.Xml.XmlException)
					{
						errMesg = "Error occured while saving Retention time filter details in Export settings";
					}
				}

				if (RetTimeAttrib != null)
				{
					int intVal = Convert.ToInt32(this.IsRTFilterApplicable);
					RetTimeNode.Attributes[ATTRIBNODE_APPLICABLE].Value = Convert.ToString(intVal);
				}
			} 
			#endregion

			#region  "  Filter option - M/z  "

			xPath = xPathRoot + "/" + NODE_MZFILTER;
			System.Xml.XmlNode MZRangeNode = expTransOptionsNode.SelectSingleNode(xPath);

			if (MZRangeNode == null)
			{
				try
				{
					System.Xml.XmlElement el = appSettingsDOM.CreateElement(NODE_MZFILTER);
					MZRangeNode = expTransOptionsNode.AppendChild(el);
					string comment = "M/z used in data filtering" + 
										Environment.NewLine + "applicable=0: M/z is not applicable, value will be 0" +
										Environment.NewLine + "applicable=1: M/z value will be considered during Export";
					System.Xml.XmlComment xmlComment = appSettingsDOM.CreateComment(comment);
					expTransOptionsNode.InsertBefore(xmlComment, MZRangeNode); 
				}
				catch (System.Xml.XmlException)
				{
					errMesg = "Error occured while saving m/z filter details in Export settings";
				}
			}
			if (MZRangeNode != null)
			{
				// The m/z filter text is written verbatim; the applicable attribute carries
				// IsMZFilterApplicable.
				MZRangeNode.InnerText = this.MZFilterString;

				System.Xml.XmlAttribute MZRangeAttrib;
				MZRangeAttrib = MZRangeNode.Attributes[ATTRIBNODE_APPLICABLE];

				if (MZRangeAttrib == null)
				{
					try
					{
						MZRangeAttrib = appSettingsDOM.CreateAttribute(ATTRIBNODE_APPLICABLE);
						MZRangeNode.Attributes.Append(MZRangeAttrib);
					}
					catch (System.Xml.XmlException)
					{
						errMesg = "Error occured while saving m/z filter details in Export settings";
					}
				}

				if (MZRangeAttrib != null)
				{
					int intVal = Convert.ToInt32(this.IsMZFilterApplicable);
					MZRangeNode.Attributes[ATTRIBNODE_APPLICABLE].Value = Convert.ToString(intVal);
				}
			} 
			#endregion

			#region  "  Filter option - Ms level  "

			xPath = xPathRoot + "/" + NODE_MSLEVELFILTER;
			System.Xml.XmlNode MSLevelNode = expTransOptionsNode.SelectSingleNode(xPath);

			if (MSLevelNode == null)
			{
				try
				{
					System.Xml.XmlElement el = appSettingsDOM.CreateElement(NODE_MSLEVELFILTER);
					MSLevelNode = expTransOptionsNode.AppendChild(el);
					string comment = "MSLevel used in data filtering" +
										Environment.NewLine + "applicable=0: MSLevel is not applicable, value will be 0" +
										Environment.NewLine + "applicable=1: MSLevel value will be considered during Export";
					System.Xml.XmlComment xmlComment = appSettingsDOM.CreateComment(comment);
					expTransOptionsNode.InsertBefore(xmlComment, MSLevelNode); 
				}
				catch (System.Xml.XmlException)
				{
					errMesg = "Error occured while saving MSLevel details in Export settings";
				}
			}
			if (MSLevelNode != null)
			{
                // The enum is stored as its integer; SetMSLevel casts it back on load.
                MSLevelNode.InnerText = ((int)this.m_MSLevel).ToString();
			}
			#endregion 
			#endregion

			#region  "  Text delimiter options  "

			xPath = xPathRoot + "/" + NODE_TEXTDELIMITER;
			System.Xml.XmlNode TxtDelimiterNode = expTransOptionsNode.SelectSingleNode(xPath);

			if (TxtDelimiterNode == null)
			{
				try
				{
					System.Xml.XmlElement el = appSettingsDOM.CreateElement(NODE_TEXTDELIMITER);
					TxtDelimiterNode = expTransOptionsNode.AppendChild(el);
					string comment = "Text delimiter";
					comment = comment + Environment.NewLine + "0 ... Use SPACE as delimiter";
					comment = comment + Environment.NewLine + "1 ... Use TAB as delimiter";
					comment = comment + Environment.NewLine + "2 ... Use COMMA as delimiter";
					comment = comment + Environment.NewLine + "3 ... Use COLON as delimiter";
					comment = comment + Environment.NewLine + "4 ... Use SEMICOLON as delimiter";

					System.Xml.XmlComment xmlComment = appSettingsDOM.CreateComment(comment);
					expTransOptionsNode.InsertBefore(xmlComment, TxtDelimiterNode); 
				}
				catch (System.Xml.XmlException)
				{
					errMesg = "Error occured while saving text delimiter in Export settings.";
				}
			}
			if (TxtDelimiterNode != null)
			{
				// Starts at Comma's value, so a delimiter value matched by none of the cases below
				// is saved as Comma.
				int intVal = (int) TextDelimiterTypes.Comma;
				TextDelimiterTypes type = this.TextDelimiter;
				switch (type)
				{
					case TextDelimiterTypes.Space :
						intVal = (int)TextDelimiterTypes.Space;
						break;

					case TextDelimiterTypes.Tab :
						intVal = (int)TextDelimiterTypes.Tab;
						break;

					case TextDelimiterTypes.Comma :
						intVal = (int)TextDelimiterTypes.Comma;
						break;

					case TextDelimiterTypes.Colon :
						intVal = (int)TextDelimiterTypes.Colon;
						break;

					case TextDelimiterTypes.SemiColon :
						intVal = (int)TextDelimiterTypes.SemiColon;
						break;
				}
				// Load maps 0 to 4 back to Space, Tab, Comma, Colon and SemiColon. The numbers
				// written here are the integer values of those members, so the enum values and
				// that mapping must stay in the same order for a save and load to round-trip.
				TxtDelimiterNode.InnerText = Convert.ToString(intVal);
			} 
			#endregion
		}

		#region  "  Internal methods  "

		/// <summary>
		/// Same pattern as the other attribute-carrying helpers. The first attribute, by position
		/// and whatever its name, is parsed as an integer, and any nonzero value means true:
		/// applicable="0" gives false, while "1" or "2" give true. Empty or non-numeric text raises
		/// a FormatException, which is caught and leaves the flag as it was.
		/// </summary>
		private void SetAbsThreshold(System.Xml.XmlNode node)
		{
			if (node.Attributes.Count > 0)
			{
				try
				{
					int intVal;
					intVal = System.Convert.ToInt32(node.Attributes[0].InnerText);
					bool val = System.Convert.ToBoolean(intVal);
					IsAbsoluteThresholdApplicable = val;
				}
				catch (System.FormatException)
				{
				}
			}
			// The value text is taken even when the attribute is missing or unreadable; an empty
			// element yields an empty string.
			AbsoluteThresholdValueString = node.InnerText;
		}

		/// <summary>
		/// Percentage threshold, read the same way: the first attribute sets the flag, then the
		/// element text becomes the value.
		/// </summary>
		private void SetPctThreshold(System.Xml.XmlNode node)
		{
			if (node.Attributes.Count > 0)
			{
				try
				{
					int intVal;
					intVal = System.Convert.ToInt32(node.Attributes[0].InnerText);
					bool val = System.Convert.ToBoolean(intVal);
					IsPercentageThresholdApplicable = val;
				}
				catch (System.FormatException)
				{
				}
			}
			PercentageThresholdValueString = node.InnerText;
		}

		/// <summary>
		/// Peak count, read the same way: a nonzero first attribute enables the limit, and the text
		/// is kept without parsing.
		/// </summary>
		private void SetMaxPeakCount(System.Xml.XmlNode node)
		{
			if (node.Attributes.Count > 0)
			{
				try
				{
					int intVal;
					intVal = System.Convert.ToInt32(node.Attributes[0].InnerText);
					bool val = System.Convert.ToBoolean(intVal);
					IsMaxPeakCountApplicable = val;
				}
				catch (System.FormatException)
				{
				}
			}
			MaxPeakCountValueString = node.InnerText;
		}

		/// <summary>
		/// Profile absolute threshold, read with the same first-attribute and text steps as the
		/// peak threshold.
		/// </summary>
		private void SetProfileAbsThreshold(System.Xml.XmlNode node)
		{
			if (node.Attributes.Count > 0)
			{
				try
				{
					int intVal;
					intVal = System.Convert.ToInt32(node.Attributes[0].InnerText);
					bool val = System.Convert.ToBoolean(intVal);
					IsProfileAbsoluteThresholdApplicable = val;
				}
				catch (System.FormatException)
				{
				}
			}
			ProfileAbsoluteThresholdValueString = node.InnerText;
		}

		/// <summary>
		/// Retention-time filter: the flag comes from the first attribute and the filter text is
		/// stored as given.
		/// </summary>
		private void SetRTFilter(System.Xml.XmlNode node)
		{
			if (node.Attributes.Count > 0)
			{
				try
				{
					int intVal;
					intVal = System.Convert.ToInt32(node.Attributes[0].InnerText);
					bool val = System.Convert.ToBoolean(intVal);
					IsRTFilterApplicable = val;
				}
				catch (System.FormatException)
				{
				}
			}
			RTFilterString = node.InnerText;
		}

		/// <summary>
		/// m/z filter: the flag comes from the first attribute and the range text is stored as
		/// given.
		/// </summary>
		private void SetMZFilter(System.Xml.XmlNode node)
		{
			if (node.Attributes.Count > 0)
			{
				try
				{
					int intVal;
					intVal = System.Convert.ToInt32(node.Attributes[0].InnerText);
					bool val = System.Convert.ToBoolean(intVal);
					IsMZFilterApplicable = val;
				}
				catch (System.FormatException)
				{
				}
			}
			MZFilterString = node.InnerText;
		}

		private void SetMSLevel(System.Xml.XmlNode node)
		{		
 			// There is no catch here. A non-integer text throws a FormatException out of
 			// LoadExportTransAppSettings, after earlier children were applied and before later
 			// ones. The cast accepts any integer without checking that MSLevel names it.
 			int val = System.Convert.ToInt32(node.InnerText);
			m_MSLevel = (MSLevel) val;
		}

		/// <summary>
		/// Builds a new list from each child's text in document order and assigns it through
		/// FileLocations. The previous list is replaced, not modified.
		/// </summary>
		private void SetExportFileLocations(System.Xml.XmlNode node)
		{
			System.Collections.Generic.List<string> listLocations = new System.Collections.Generic.List<string>();
			foreach (System.Xml.XmlNode childNode in node.ChildNodes)
			{
				listLocations.Add(childNode.InnerText);
			}
			this.FileLocations = listLocations;
		}

		/// <summary>
		/// Reads the first attribute the same way as the threshold helpers to set IsAbsolutePath,
		/// then takes the element text as the destination path.
		/// </summary>
		private void SetDestinationPath(System.Xml.XmlNode node)
		{
			if (node.Attributes.Count > 0)
			{
				try
				{
					int intVal;
					intVal = System.Convert.ToInt32(node.Attributes[0].InnerText);
					bool val = System.Convert.ToBoolean(intVal);
					IsAbsolutePath = val;
				}
				catch (System.FormatException)
				{
				}
			}
			this.DestinationPath = node.InnerText;
		}

		/// <summary>
		/// 0 selects Profile, and any other integer, such as 1 or 5, selects Peak. Non-numeric text
		/// is caught and leaves the mode unchanged.
		/// </summary>
		private void SetExportDataFormatOption(string nodeValue)
		{
			try
			{
				int intVal;
				intVal = System.Convert.ToInt32(nodeValue);
				if (intVal == 0)
				{
					ProfileDataExportMode = ProfileExportMode.Profile;
				}
				else
				{ 
					ProfileDataExportMode = ProfileExportMode.Peak; 
				}
			}
			catch (System.FormatException)
			{
			}
		}
		/// <summary>
		/// "0" gives false, and "1" or any other nonzero integer gives true. Non-numeric text is
		/// caught and leaves the option unchanged.
		/// </summary>
		private void SetFileOverwriteOption(string nodeValue)
		{
			try
			{
				int intVal;
				intVal = System.Convert.ToInt32(nodeValue);
				bool val = System.Convert.ToBoolean(intVal);
				this.Overwrite = val;
			}
			catch (System.FormatException)
			{
			}
		}
		/// <summary>
		/// Integers outside 0 to 4 match no case, so "7" keeps the current delimiter. Non-numeric
		/// text is caught with the same result.
		/// </summary>
		private void SetTextDelimiter(string nodeValue)
		{
			try
			{
				int intVal = Convert.ToInt32(nodeValue);

				switch (intVal)
				{
					case 0:
						TextDelimiter = TextDelimiterTypes.Space;
						break;

					case 1:
						TextDelimiter = TextDelimiterTypes.Tab;
						break;

					case 2:
						TextDelimiter = TextDelimiterTypes.Comma;
						break;

					case 3:
						TextDelimiter = TextDelimiterTypes.Colon;
						break;

					case 4:
						TextDelimiter = TextDelimiterTypes.SemiColon;
						break;
				}
			}
			catch (System.FormatException)
			{
			}
		}
		#endregion
		#endregion
	}
	#endregion
}
