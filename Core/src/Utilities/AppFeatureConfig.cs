using System;
using System.Collections.Generic;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// The program's feature switches: named keys that are on or off, and OR keys that are on
    /// when any of their member keys is.
    /// </summary>
    public interface IAppFeatureConfig
    {
        /// <summary>
        /// True when the key (or, for an OR key, any member key) is on, or the key is empty; false for an unknown key.
        /// A configuration expression ("!Lite &amp; AnyMs", as dialogs and menus are tagged) holds when each of its
        /// keys joined by &amp; is on, or off where it is negated by !.
        /// </summary>
        bool IsApplicable(string key);

        /// <summary>True when the key is known.</summary>
        bool Contains(string key);

        /// <summary>Adds a key with its state (an existing key takes the state).</summary>
        void AddKey(string key, bool state);

        /// <summary>Adds a key that is on when any of the member keys is on.</summary>
        void AddOrKey(string key, string[] memberKeys);

        /// <summary>Sets a key on or off (adding it when unknown).</summary>
        void SetKeyState(string key, bool state);
    }

    /// <summary>Applies the feature configuration to a parameter set when the set is initialized; true when it changed it.</summary>
    public delegate bool AppFeatureConfigInitializeDelegate(IAppFeatureConfig config, IParameterSet pset);

    /// <summary>Adapts a parameter set after the feature configuration changed; true when it changed it.</summary>
    public delegate bool AppFeatureConfigChangeDelegate(IAppFeatureConfig config, IParameterSet pset);

    /// <summary>
    /// The program's one feature configuration (<see cref="Configuration"/>), the keys every
    /// part knows, and the program's delegates that apply it to parameter sets.
    /// </summary>
    public class AppFeatureConfig : IAppFeatureConfig
    {
        public static readonly string Key_Debug = "Debug";
        public static readonly string Key_Incomplete = "Incomplete";
        public static readonly string Key_PlotTitleHistoryDetail = "PlotTitleHistoryDetail";
        public static readonly string Key_ShowChangeIconInUI = "ShowChangeIconInUI";
        public static readonly string Key_ShowErrorIconInUI = "ShowErrorIconInUI";
        public static readonly string Key_ShowWarningIconInUI = "ShowWarningIconInUI";
        public static readonly string Key_LcMsMassCalRules = "LcMsMassCalRules";
        public static readonly string Key_NewMfeMassDefectFilter = "NewMfeMassDefectFilter";
        public static readonly string Key_AbundanceSaturates = "AbundanceSaturates";
        public static readonly string Key_GcSep = "GcSep";
        public static readonly string Key_GCSep = Key_GcSep;
        public static readonly string Key_LcSep = "LcSep";
        public static readonly string Key_NoSep = "NoSep";
        public static readonly string Key_OtherSep = "OtherSep";
        public static readonly string Key_HardIonization = "HardIonize";
        public static readonly string Key_SoftIonization = "SoftIonization";
        public static readonly string Key_AdcData = "AdcData";
        public static readonly string Key_UvData = "UvData";
        public static readonly string Key_MsLevel1 = "MsLevel1";
        public static readonly string Key_MsLevel2 = "MsLevel2";
        public static readonly string Key_MsLevel3 = "MsLevel3";
        public static readonly string Key_AccurateMass = "AccurateMass";
        public static readonly string Key_UnitMass = "UnitMass";

        private static readonly object s_lock = new object();
        private static AppFeatureConfig s_configuration = new AppFeatureConfig();
        private static AppFeatureConfigInitializeDelegate s_initializeDelegate;
        private static AppFeatureConfigChangeDelegate s_changeDelegate;

        // Callers spell keys in several cases ("AnyMs", "AnyMS", "MsLevel2", "MSLevel2").
        private readonly Dictionary<string, bool> m_keys = new Dictionary<string, bool>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, string[]> m_orKeys = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase);

        /// <summary>The program's configuration.</summary>
        public static IAppFeatureConfig Configuration
        {
            get { return s_configuration; }
        }

        /// <summary>Applied to each parameter set as it is initialized.</summary>
        public static AppFeatureConfigInitializeDelegate AppInitializeDelegate
        {
            get { return s_initializeDelegate; }
            set { s_initializeDelegate = value; }
        }

        /// <summary>Applied to parameter sets after the configuration changed.</summary>
        public static AppFeatureConfigChangeDelegate AppChangeDelegate
        {
            get { return s_changeDelegate; }
            set { s_changeDelegate = value; }
        }

        /// <summary>Forgets every key and the delegates.</summary>
        public static void Clear()
        {
            lock (s_lock)
            {
                s_configuration = new AppFeatureConfig();
                s_initializeDelegate = null;
                s_changeDelegate = null;
            }
        }

        public bool IsApplicable(string key)
        {
            lock (s_lock)
            {
                if (key == null)
                {
                    return false;
                }
                foreach (string term in key.Split('&'))
                {
                    string single = term.Trim();
                    bool negated = single.StartsWith("!", StringComparison.Ordinal);
                    if (negated)
                    {
                        single = single.Substring(1).Trim();
                    }
                    if (single.Length > 0 && IsApplicable(single, 0) == negated)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        private bool IsApplicable(string key, int depth)
        {
            if (key == null || depth > 16)
            {
                return false;
            }
            if (key.Length == 0)
            {
                // No configuration expression (a dialog or tool without a ConfigTag): always offered.
                return true;
            }
            bool state;
            if (m_keys.TryGetValue(key, out state))
            {
                return state;
            }
            string[] members;
            if (m_orKeys.TryGetValue(key, out members))
            {
                foreach (string member in members)
                {
                    if (IsApplicable(member, depth + 1))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public bool Contains(string key)
        {
            lock (s_lock)
            {
                return key != null && (m_keys.ContainsKey(key) || m_orKeys.ContainsKey(key));
            }
        }

        public void AddKey(string key, bool state)
        {
            SetKeyState(key, state);
        }

        public void AddOrKey(string key, string[] memberKeys)
        {
            lock (s_lock)
            {
                m_keys.Remove(key);
                m_orKeys[key] = (string[])memberKeys.Clone();
            }
        }

        public void SetKeyState(string key, bool state)
        {
            lock (s_lock)
            {
                m_orKeys.Remove(key);
                m_keys[key] = state;
            }
        }
    }
}
