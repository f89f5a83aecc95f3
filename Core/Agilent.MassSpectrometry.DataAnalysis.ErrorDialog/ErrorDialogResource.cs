/*
 * Gives typed, lazily loaded access to the three message strings the error dialog formats. One
 * ResourceManager is created on first use for the resource set named after this class in its own
 * assembly. Each string property looks up its key through that manager, using the Culture
 * override.
 */
using System.Resources;
using System.Reflection;
using System.Globalization;

namespace Agilent.MassSpectrometry.DataAnalysis.ErrorDialog {
    #region Strongly typed name accessors
    /// <summary>
    /// Strongly typed resources class.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    internal class ErrorDialogResource {
        /// <summary>
        /// Stays null until ResourceManager is first read; after that the same instance serves
        /// every lookup.
        /// </summary>
        static System.Resources.ResourceManager resourceMan;
        /// <summary>
        /// When left null, lookups use the current thread's UI culture, as
        /// ResourceManager.GetString does for a null culture.
        /// </summary>
        static System.Globalization.CultureInfo resourceCulture;

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ErrorDialogResource() {
        }
        
        /// <summary>
        /// Retrieves the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    System.Resources.ResourceManager temp = new System.Resources.ResourceManager("Agilent.MassSpectrometry.DataAnalysis.ErrorDialog.ErrorDialogResource", typeof(ErrorDialogResource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        /// Overrides the current thread's CurrentUICulture property for all
        /// resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        /// <summary>
        /// Each property passes its key and the Culture override to GetString, which returns null
        /// if the key is absent. Callers format this one with three arguments: product name,
        /// company name and log folder.
        /// </summary>
        internal static string AppTerminationMsg {
            get {
                return ResourceManager.GetString("AppTerminationMsg", resourceCulture);
            }
        }

        /// <summary>
        /// Callers format this with the product name and a log folder path; LogFileCreationFailMesg
        /// takes the same two arguments.
        /// </summary>
        internal static string ErrorMsg {
            get {
                return ResourceManager.GetString("ErrorMsg", resourceCulture);
            }
        }

        internal static string LogFileCreationFailMesg {
            get {
                return ResourceManager.GetString("LogFileCreationFailMesg", resourceCulture);
            }
        }
    }
    #endregion
}
