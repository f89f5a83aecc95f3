namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative.Properties
{
	
	
	[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
	internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
	{
		
		private static object m_SyncObject = new object();
		
		private static Settings m_Value = null;
		
		public static Settings Value
		{
			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
			get
			{
				if ((m_Value == null))
				{
					global::System.Threading.Monitor.Enter(m_SyncObject);
					if ((m_Value == null))
					{
						try
						{
							m_Value = new Settings();
						}
						finally
						{
							global::System.Threading.Monitor.Exit(m_SyncObject);
						}
					}
				}
				return m_Value;
			}
		}
		
		private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
		
		public static Settings Default
		{
			get
			{
				return defaultInstance;
			}
		}
	}
}
