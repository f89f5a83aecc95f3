namespace Agilent.MSAcquisition.CustomizeFolderUtility.Properties {
    using System;

    /// <summary>
    ///   A strongly-typed resource class for the utility's messages (Resource.resx).
    /// </summary>
    internal class Resource {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resource() {
        }

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Agilent.MSAcquisition.CustomizeFolderUtility.Properties.Resource", typeof(Resource).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string ACCESS_DENIED {
            get { return ResourceManager.GetString("ACCESS_DENIED", resourceCulture); }
        }

        internal static string INVALID_PARAM {
            get { return ResourceManager.GetString("INVALID_PARAM", resourceCulture); }
        }

        internal static string LONG_PATH {
            get { return ResourceManager.GetString("LONG_PATH", resourceCulture); }
        }

        internal static string MANY_PARAMETERS {
            get { return ResourceManager.GetString("MANY_PARAMETERS", resourceCulture); }
        }

        internal static string REQ_PARAM_VAL {
            get { return ResourceManager.GetString("REQ_PARAM_VAL", resourceCulture); }
        }
    }
}
