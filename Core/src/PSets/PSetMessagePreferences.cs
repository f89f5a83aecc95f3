/*
 * Keeps the main window's "do not ask again" choices as five boolean parameters in a parameter
 * set. All start false, so every question is asked until the user opts out. Each property reads or
 * writes its keyed parameter through the shared PSetParameters helpers, and copies are made by
 * MakeClone through the copy constructor.
 */
using System;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Which questions the main window no longer asks (the user ticked "do not show again") and
    /// the answer it then takes: save a changed method, save changed results, confirm a delete.
    /// </summary>
    [Serializable]
    public class PSetMessagePreferences : ParameterSet
    {
        public static readonly string KeyMethodSuppressMessage = "MethodSuppressMessage";
        public static readonly string KeyMethodSaveAsNeeded = "MethodSaveAsNeeded";
        public static readonly string KeyResultsSuppressMessage = "ResultsSuppressMessage";
        public static readonly string KeyResultsSaveAsNeeded = "ResultsSaveAsNeeded";
        public static readonly string KeyDeleteSuppressMessage = "DeleteSuppressMessage";

        /// <summary>
        /// Each suppress flag pairs with a SaveAsNeeded answer, except the delete question, which
        /// has only its suppress flag.
        /// </summary>
        public PSetMessagePreferences()
        {
            PSetParameters.Put(this, KeyMethodSuppressMessage, PSetParameters.Bool(false), "Do not ask to save a changed method");
            PSetParameters.Put(this, KeyMethodSaveAsNeeded, PSetParameters.Bool(false), "Save a changed method");
            PSetParameters.Put(this, KeyResultsSuppressMessage, PSetParameters.Bool(false), "Do not ask to save changed results");
            PSetParameters.Put(this, KeyResultsSaveAsNeeded, PSetParameters.Bool(false), "Save changed results");
            PSetParameters.Put(this, KeyDeleteSuppressMessage, PSetParameters.Bool(false), "Do not ask to confirm a delete");
        }

        /// <summary>
        /// Builds the copy from source's parameters through the base copy constructor; MakeClone
        /// relies on it.
        /// </summary>
        public PSetMessagePreferences(PSetMessagePreferences source)
            : base(source)
        {
        }

        protected override IParameter MakeClone()
        {
            return new PSetMessagePreferences(this);
        }

        /// <summary>
        /// Get and Set look up the parameter by key on every access, so these key constants must
        /// match the ones registered in the constructor.
        /// </summary>
        public bool MethodSuppressMessage
        {
            get { return PSetParameters.Get<bool>(this, KeyMethodSuppressMessage); }
            set { PSetParameters.Set<bool>(this, KeyMethodSuppressMessage, value); }
        }

        public bool MethodSaveAsNeeded
        {
            get { return PSetParameters.Get<bool>(this, KeyMethodSaveAsNeeded); }
            set { PSetParameters.Set<bool>(this, KeyMethodSaveAsNeeded, value); }
        }

        public bool ResultsSuppressMessage
        {
            get { return PSetParameters.Get<bool>(this, KeyResultsSuppressMessage); }
            set { PSetParameters.Set<bool>(this, KeyResultsSuppressMessage, value); }
        }

        public bool ResultsSaveAsNeeded
        {
            get { return PSetParameters.Get<bool>(this, KeyResultsSaveAsNeeded); }
            set { PSetParameters.Set<bool>(this, KeyResultsSaveAsNeeded, value); }
        }

        public bool DeleteSuppressMessage
        {
            get { return PSetParameters.Get<bool>(this, KeyDeleteSuppressMessage); }
            set { PSetParameters.Set<bool>(this, KeyDeleteSuppressMessage, value); }
        }
    }
}
