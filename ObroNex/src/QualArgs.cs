/*
 * Turns command-line arguments into startup options: an argument containing a slash is read as
 * option letters, one ending in ".d" (ignoring trailing separators) as a data folder, and any
 * other as a script file. Parse walks the arguments once, setting flags and paths, and throws on
 * an invalid option string, a path that does not exist, or when both a data folder and a script
 * file are given. The accessors then expose what Parse stored, with defaults kept when no argument
 * changes them.
 */
using System;
using System.IO;
using System.Text;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
	class QualArgs
	{
		#region Member Variables

		private bool m_showHelp;
		/// <summary>
		/// Stays true when Parse is not called or receives no arguments.
		/// </summary>
		private bool m_empty = true;
		private string m_helpText = string.Empty;
		private StringBuilder m_errorText = new StringBuilder(string.Empty);
		/// <summary>
		/// Default when neither M nor W appears.
		/// </summary>
		private AnalysisMethodLoadOptions m_analysisMethodOptions = AnalysisMethodLoadOptions.MethodAndResultParameters;
		private string m_analysisFile = string.Empty;
		private string m_scriptFile = string.Empty;
		private bool m_openResults;
		private bool m_runMethodScripts;

		#endregion


		/// <summary>
		/// Parse the command line arguments
		/// /? = Show Help
		/// /R = Open results from last time so you can resume working. Default will not open results or load method results.
		/// /M = Load the method results. Load method parameters is the default.
		/// /W = Do not load the method results or method parameters. Just open the analysis.d.
		/// /S = Run method scripts.
		/// </summary>
		/// <param name="args"></param>
		public void Parse(string[] args)
		{
			try
			{
				if (args.Length > 0)
				{
					this.m_empty = false;

					int index = 0;
					String cmd = null;
					foreach (string arg in args)
					{
						// Text before the first slash is ignored, so "x/rs" yields the option
						// string "rs".
						if (arg.Contains("/"))
						{
							index = arg.IndexOf("/");
							cmd = arg.Substring(index + 1);
							// Only these three casings count as the word help; anything else is
							// read one character at a time, so "/rs" sets both open results and
							// run scripts.
							if (cmd == "help" || cmd == "Help" || cmd == "HELP")
							{
								this.m_showHelp = true;
							}
							else
							{
								char[] charArray = cmd.ToCharArray();
								foreach (char ch in charArray)
								{
									switch (ch)
									{
										case 'R':
										case 'r':
											this.m_openResults = true;
											break;
										case 'M':
										case 'm':
											// M and W both set this field, so the later letter
											// wins: "/WM" ends with Parameters and "/MW" with
											// None.
											this.m_analysisMethodOptions = AnalysisMethodLoadOptions.Parameters;
											break;
										case 'W':
										case 'w':
											this.m_analysisMethodOptions = AnalysisMethodLoadOptions.None;
											break;
										case 'S':
										case 's':
											this.m_runMethodScripts = true;
											break;
										case '?':
										case 'h':
										case 'H':
											this.m_showHelp = true;
											break;
										default:
											m_errorText.Append("Invalid option character: ");
											m_errorText.Append(ch);
											m_errorText.Append(" in the option string: ");
											m_errorText.Append(arg);
											m_errorText.Append("\r\n");
											break;
									}
								}

								// Every bad character in one option string is listed before
								// throwing, e.g. "/rxz" reports both x and z.
								if (this.m_errorText.Length > 0)
								{
									throw new ArgumentException(this.m_errorText.ToString());
								}
							}
						}
						else if (arg.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar).EndsWith(".d", StringComparison.OrdinalIgnoreCase))
						{
							// The full path is stored before the existence check, so it is already
							// set when the exception is thrown.
							this.m_analysisFile = Path.GetFullPath(arg);
							if (!Directory.Exists(arg))
							{
								m_errorText.Append("The specified Data file does not exist: ");
								m_errorText.Append(arg);
								m_errorText.Append("\r\n");
								throw new System.IO.FileNotFoundException(m_errorText.ToString());
							}
						}
						else
						{
							// A later non-option argument replaces an earlier script file.
							this.m_scriptFile = arg;
							if (!File.Exists(arg))
							{
								m_errorText.Append("The specified Action file does not exist.");
								m_errorText.Append(arg);
								m_errorText.Append("\r\n");
								throw new System.IO.FileNotFoundException(m_errorText.ToString());
							}
						}
					} // End foreach

					// Checked after the loop, so the data folder and script file may come in
					// either order.
					if (this.m_scriptFile.Length > 0 && this.m_analysisFile.Length > 0)
					{
						m_errorText.Append("Specify either datafile.d or actionfile.");
						m_errorText.Append("\r\n");
						throw new System.ArgumentException(this.m_errorText.ToString());
					}
				} // End if (args.Length > 0)
			}
			catch (Exception)
			{
				// Rethrows unchanged; Main appends the help text to the message and exits without
				// opening the form.
				throw;
			}
		}

		#region Accessors

		public bool ShowHelp
		{
			get
			{
				return this.m_showHelp;
			}
		}

		public string HelpText
		{
			get
			{
				// Built once from the usage resource plus a newline, then cached for later calls.
				if (this.m_helpText.Length == 0)
				{
					StringBuilder help = new StringBuilder(Properties.Resources.String_CommandLineUsage);
					help.Append(Environment.NewLine);

					this.m_helpText = help.ToString();
				}

				return this.m_helpText;
			}
		}

		public bool Empty
		{
			get
			{
				return this.m_empty;
			}
		}

		public string AnalysisFile
		{
			get
			{
				return this.m_analysisFile;
			}
		}

		public string ScriptFile
		{
			get
			{
				return this.m_scriptFile;
			}
		}

		public AnalysisMethodLoadOptions MethodLoadOptions
		{
			get
			{
				return this.m_analysisMethodOptions;
			}
		}

		public bool OpenResults
		{
			get
			{
				return this.m_openResults;
			}
		}

		public bool RunMethodScripts
		{
			get
			{
				return this.m_runMethodScripts;
			}
		}
		#endregion
	}
}
