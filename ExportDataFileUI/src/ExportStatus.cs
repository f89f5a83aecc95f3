/*
 * Holds the progress and outcome of exporting one data file: its state, percent complete, file
 * name, elapsed time and error text. Each is a plain get/set property with no checks, so the
 * percent is stored as given with no 0 to 100 limit. ExportStateString turns the state into one of
 * the display strings declared at the top.
 */
using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    public class ExportStatus
    {
        /// <summary>
        /// These are the display strings returned by ExportStateString. Several enum states share
        /// one string, so a string cannot be mapped back to an exact state.
        /// </summary>
        public const string STATE_NOTSTARTED = "Not Started";
        public const string STATE_COMPLETED = "Completed";
        public const string STATE_FAILED = "Failed";
        public const string STATE_INPROGRESS = "In Progress";
        public const string STATE_STOPPED = "Stopped";
        
        private int m_PerOfCompletion;
        /// <summary>
        /// Starts as the enum's zero value until ExportState is set.
        /// </summary>
        private FileExportState m_TransState;
        private string m_FileName = string.Empty;
        /// <summary>
        /// Stays zero until the caller sets it, because this class does no timing of its own.
        /// </summary>
        private TimeSpan m_TransTime = TimeSpan.Zero;
        /// <summary>
        /// Defaults to empty rather than null, so it can be compared without a null check unless a
        /// caller assigns null.
        /// </summary>
        private string m_ErrMesg = string.Empty;
        private string m_ErrDetails=string.Empty;

        /// <summary>
        /// Maps the state to display text. COMPLETEDWITHINFO and COMPLETEDWITHWARNING both show as
        /// Completed, and any value not listed in the switch falls back to the Not Started default
        /// set before it.
        /// </summary>
        public string ExportStateString
        {
            get
            {
                string strState = STATE_NOTSTARTED;
                switch (m_TransState)
                {
                    case FileExportState.NOTSTARTED:
                        strState = STATE_NOTSTARTED;
                        break;
                    case FileExportState.INPROGRESS:
                        strState = STATE_INPROGRESS;
                        break;
                    case FileExportState.COMPLETED:
                        strState = STATE_COMPLETED;
                        break;
                    case FileExportState.FAILED:
                        strState = STATE_FAILED;
                        break;
                    case FileExportState.COMPLETEDWITHINFO :
                        strState = STATE_COMPLETED ;
                        break ;
                    case FileExportState.COMPLETEDWITHWARNING:
                        strState = STATE_COMPLETED;
                        break;
                    case FileExportState.STOPPED :
                        strState = STATE_STOPPED ;
                        break ; 

                }
                return strState;
            }
        }
        public string FileName
        {
            get
            {
                return m_FileName;
            }
            set
            {
                m_FileName = value;
            }
        }

        public int PerOfExportCompleted
        {
            get
            {
                return m_PerOfCompletion;
            }
            set
            {
                m_PerOfCompletion = value;
            }
        }
        public TimeSpan ExportTime
        {
            get
            {
                return m_TransTime;
            }
            set
            {
                m_TransTime = value;

            }
        }
        public string ErrMessage
        {
            get
            {
                return m_ErrMesg ;
            }
            set
            {
                m_ErrMesg = value ;
            }
        }
        public string ErrDetails
        {
            get
            {
                return m_ErrDetails;
            }
            set
            {
                m_ErrDetails = value;
            }
        }
        public FileExportState ExportState
        {
            get
            {
                return m_TransState;
            }
            set
            {               
                    m_TransState = value;


                
            }
        }

        public ExportStatus()
        {

        }



    }
}
