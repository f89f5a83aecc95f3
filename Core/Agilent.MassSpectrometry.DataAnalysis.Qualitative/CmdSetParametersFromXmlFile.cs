using System.Windows.Forms;
using System.Xml;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative.MSDAApplication;
using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.CommandModel.Utility;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
	/** 
	 * <summary>
	 * Reads the parameter sets stored in an XML file and
	 * applies them to the application</summary> 
	 */
	[CommandClass("CmdSetParametersFromXMLFile")]
	public class CmdSetParametersFromXMLFile : QualCommandBase
	{
		#region private declarations
		/// <summary>
		/// Path is read only when the command runs, so the file must still exist and be valid XML
		/// then.
		/// </summary>
		private string	m_file;
		#endregion
	
		#region constructors
		/// <summary>
		/// Constructor for CmdSetParametersFromXMLFile
		/// </summary>
		/// <param name="appManager">Non-MHQualitative's Application State</param>
		/// <param name="file">Name/Path to the XML File holding the parameter sets</param>
        [CommandEntry]
        public CmdSetParametersFromXMLFile(AppManager appManager, string file) : base(appManager)
		{
			m_file = file;
		}
		#endregion

		#region overrides of CommandBase members
		/// <summary>
		/// overrides the base class's method to return its parameters list
		/// </summary>
		/// <returns>returns an array of objects containing parameters </returns>
		public override object[] GetParameters()
		{
			// File path is the only parameter, so replaying rereads the file and picks up any
			// changes made to it since.
			return new object[] {m_file};
		}
		/// <summary>
		/// Command specific function does the command specific processing 
		/// </summary>
		internal override void DoSpecialized()
		{
			XmlTextReader xmlReader = new XmlTextReader(m_file);
			try
			{
			// No resolver, so external entities and DTD references in the file are not fetched.
			xmlReader.XmlResolver = null;
			// First read moves past the XML declaration or first node before the loop starts.
			xmlReader.Read();
			while (xmlReader.Read())
			{
				xmlReader.MoveToElement();
				if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.IsStartElement())
				{
					// Every ParameterSet element anywhere in the file is applied, in document
					// order; later sets can overwrite earlier ones.
					if (xmlReader.LocalName == "ParameterSet")
					{
						IParameterSet parameterSet = null;
						// ReadSubtree limits parsing to this element, and the outer reader
						// continues after it when the loop resumes.
						parameterSet = ParameterSet.CreateParameterSet(xmlReader.ReadSubtree());
                        m_AppManager.SetParameterSet(parameterSet, true, this, GeneratedActions);
					}
				}
			}
			}
			finally
			{
				xmlReader.Close();
			}
		}
		#endregion
	}
}
