using System;
using System.Collections;
using System.IO;
using System.Diagnostics;
using System.Security;
using Agilent.MSAcquisition.CustomizeFolder;

namespace Agilent.MSAcquisition.CustomizeFolderUtility
{
    /// <summary>
    /// Applies the data folder icon to folders ending in ".d", found from a switch, all fixed
    /// drives or the registry home.
    /// </summary>
    public class CustomizeFolderUtility
    {
        StreamWriter m_streamWriter = null;
        
        public CustomizeFolderUtility()
        {
            // Logging is optional: if the log file cannot be opened the writer stays null and
            // every log call is skipped.
            try
            {
                m_streamWriter = new System.IO.StreamWriter(Globals.LOG_FILE);
            }
            catch (Exception)
            {
            }
        }

        public void ExecuteUtility(string[] args)
        {            
            // GetUpperBound is one less than the count, so with no arguments it is -1 and the loop
            // does not run.
            Int32 arrayUpperBound = args.GetUpperBound(0);
            Int32 i = 0;
            string folderPath = "";
            Int64 argsFlags = 0;

            try
            {
                for (i = 0; i <= arrayUpperBound; i++)
                {
                    switch (args[i].ToLower())
                    {
                        case Globals.SWITCH_FOLDERPATH:
                            // Any switch after another throws, since a second one always finds
                            // argsFlags non-zero.
                            if ((argsFlags & Globals.ARG_FOLDERPATH) == Globals.ARG_FOLDERPATH)
                                throw new ArgumentException(Properties.Resource.MANY_PARAMETERS);
                            if (argsFlags != 0)
                                throw new ArgumentException(Properties.Resource.MANY_PARAMETERS);
                            argsFlags |= Globals.ARG_FOLDERPATH;
                            // The value must follow the switch and contain no '/', so "/f /all"
                            // reports a missing value rather than taking "/all" as a path.
                            if (arrayUpperBound > i && !args[i + 1].Contains("/"))
                            {
                                folderPath = args[i + 1];
                                // Skips the consumed value so it is not parsed as a switch.
                                i++;
                            }
                            else
                            {
                                throw new ArgumentException(Properties.Resource.REQ_PARAM_VAL);
                            }
                            break;
                        case Globals.SWITCH_LOCALDRIVESEARCH:
                            if ((argsFlags & Globals.ARG_LOCALDRIVE_SEARCH) == Globals.ARG_LOCALDRIVE_SEARCH)
                                throw new ArgumentException(Properties.Resource.MANY_PARAMETERS);
                            if (argsFlags != 0)
                                throw new ArgumentException(Properties.Resource.MANY_PARAMETERS);
                            argsFlags |= Globals.ARG_LOCALDRIVE_SEARCH;
                            // The switch text doubles as a marker that SetMassHunterDataFileIcon
                            // checks for a drive search.
                            folderPath = Globals.SWITCH_LOCALDRIVESEARCH;
                            break;
                        case Globals.SWITCH_HELP:
                            if ((argsFlags & Globals.ARG_HELP) == Globals.ARG_HELP)
                                throw new ArgumentException(Properties.Resource.MANY_PARAMETERS);
                            if (argsFlags != 0)
                                throw new ArgumentException(Properties.Resource.MANY_PARAMETERS);
                            argsFlags |= Globals.ARG_HELP;
                            break;
                        default:
                            throw new ArgumentException(Properties.Resource.INVALID_PARAM);
                    }
                }

                folderPath = folderPath.Trim();

                // Help prints usage but does not stop the run: with no path switch the registry
                // folder is still processed.
                if (Globals.ARG_HELP == argsFlags)
                {
                    PrintHelpInfo();
                }

                // With no arguments, or only "/?", the folder comes from the registry.
                if ((argsFlags & (Globals.ARG_FOLDERPATH | Globals.ARG_LOCALDRIVE_SEARCH)) == 0)
                {
                    folderPath = GetCustomerHomeFromReg();
                }
                // An empty path, such as when the registry read fails, skips the icon step.
                if (folderPath.Length > 0)
                {
                    SetMassHunterDataFileIcon(folderPath);
                }

                // The log is closed only on success; if an exception is caught here it is not
                // closed.
                if (m_streamWriter != null)
                    m_streamWriter.Close();
            }
            catch (DirectoryNotFoundException directoryNotFoundException)
            {
                Console.WriteLine("Error : " + directoryNotFoundException.Message);
            }
            catch (IndexOutOfRangeException indexOutOfRangeException)
            {
                Console.WriteLine("Error : " + indexOutOfRangeException.Message);
            }
            catch (ArgumentException argumentException)
            {
                Console.WriteLine("Error : " + argumentException.Message);
            }
            catch (Exception exception)
            {
                Console.WriteLine("Error : " + exception.Message);
            }    
        }

        /// <summary>
        /// "/all" searches fixed drives; any other value lists only direct children of that folder,
        /// not deeper ones.
        /// </summary>
        void SetMassHunterDataFileIcon(string folderPath)
        {
            ArrayList   directoryArrayList = new ArrayList();
            
            try
            {
                IAgtCustomizeFolder dataFileCustomization = new AgtCustomizeFolder();                
                
                //Check if search is to be done in all the local drives 
                if (folderPath.CompareTo(Globals.SWITCH_LOCALDRIVESEARCH) == 0)
                {
                    directoryArrayList = SearchLocalDrives(Globals.DATAFILE_EXTENSION );
                }
                else
                {
                    // The "*.d" pattern matches names ending in ".d" and does not recurse.
                    directoryArrayList.AddRange(Directory.GetDirectories(folderPath, "*"+Globals.DATAFILE_EXTENSION ));
                }

                //set icons
                foreach (string directoryName in directoryArrayList)
                {
                    dataFileCustomization.SetMassHunterDataFolderIcon(directoryName);
                }
            }
            catch (DirectoryNotFoundException)
            {
                throw;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Returns matches from every fixed drive; a drive that denies access is logged and
        /// skipped.
        /// </summary>
        ArrayList SearchLocalDrives(string endWith)
        {
            ArrayList directoryArrayList = new ArrayList();

            try
            {
                //Get all the drives of local system
                DriveInfo[] driveInfos = DriveInfo.GetDrives();

                //Iterate thru all the drives 
                foreach (DriveInfo driveInfo in driveInfos)
                {
                    try
                    {
                        //if the drive is local hard disk
                        if (driveInfo.DriveType == DriveType.Fixed)
                        {
                            //search the folders that match the extension
                            ArrayList arrList = SearchDirs(driveInfo.Name, endWith);
                            directoryArrayList.AddRange(arrList);
                        }//if
                    }
                    catch (UnauthorizedAccessException )
                    {
                        if (m_streamWriter != null)
                        {
                            m_streamWriter.WriteLine(Properties.Resource.ACCESS_DENIED + " - " + driveInfo.Name);
                        }
                        continue;
                    }
                }//foreach
            }
            catch (Exception)
            {
                // Failure to list the drives yields the matches gathered so far, or an empty list.
                Console.WriteLine(Properties.Resource.ACCESS_DENIED);
            }
            return directoryArrayList;
        }

        /// <summary>
        /// Recursively collects folders under dirPath whose name ends with endWith, ignoring case.
        /// </summary>
        ArrayList SearchDirs(string dirPath, string endWith)
        {
            string[] subDirectories = null;
            ArrayList directoryArrayList = new ArrayList();

            try
            {
                //Get the sub directories
                subDirectories = Directory.GetDirectories(dirPath);

                foreach (string dir in subDirectories)
                {
                    try
                    {
                        //Invoke the method for all the sub directories of the found ones
                        ArrayList arrList = SearchDirs(dir, endWith);
                        directoryArrayList.AddRange(arrList);

                        if (dir.EndsWith(endWith, StringComparison.CurrentCultureIgnoreCase))
                        {
                            directoryArrayList.Add(dir);
                        }

                    }
                    catch (UnauthorizedAccessException)
                    {
                        if (m_streamWriter != null)
                        {
                            m_streamWriter.WriteLine(Properties.Resource.ACCESS_DENIED + " - " + dir);
                        }
                        continue;
                    }
                    catch (PathTooLongException)
                    {
                        if (m_streamWriter != null)
                        {
                            m_streamWriter.WriteLine(Properties.Resource.LONG_PATH + " - " + dir);
                        }
                        continue;
                    }               
                 }//foreach
            }
            catch (Exception)
            {
                // Errors listing dirPath itself go to the caller; for a subfolder the caller logs
                // and skips it if it is an access or path-length error.
                throw;                
            }
            return directoryArrayList;
        }
                
        /// <summary>
        /// Returns CustomerHome with "Data" appended, or "" if the key or value cannot be read.
        /// </summary>
        string GetCustomerHomeFromReg()
        {
            string dataFolderPath = "";
           
            try
            {
                // An empty machine name opens the local machine's hive.
                Microsoft.Win32.RegistryKey localMachine = Microsoft.Win32.RegistryKey.OpenRemoteBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, "");
                Microsoft.Win32.RegistryKey agtMassHunterKey = localMachine.OpenSubKey(Globals.AGTPIC_CUST_HOME_REGISTRY_SUBKEY);
                // "Data" is appended with no separator, so CustomerHome must end with a backslash:
                // "D:\Home\" gives "D:\Home\Data".
                dataFolderPath = (string)agtMassHunterKey.GetValue("CustomerHome") + "Data";
            }
            catch (SecurityException securityException)
            {
                Console.WriteLine("Error : " + securityException.Message);
            }
            catch (Exception exception)
            {
                Console.WriteLine("Error : " + exception.Message);
            }
            return dataFolderPath;
        }
         
        void PrintHelpInfo()
        {
            // message
            Console.WriteLine("");
            Console.WriteLine("agtCustomizeFolderUtility [/f folderpath] | [/all]");            
            Console.WriteLine("");
            Console.WriteLine("     "+Globals.SWITCH_FOLDERPATH +"           Switch to specify folderpath");
            Console.WriteLine("     folderpath   full path of the folder");
            Console.WriteLine("     "+Globals.SWITCH_LOCALDRIVESEARCH+"         specifies all local drives to be searched out for required type of folders( e.g. "+Globals.DATAFILE_EXTENSION +" folders)");
        }
       
    }
}
