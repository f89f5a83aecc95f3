using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// A group of parameters stored under keys, in the order they were added. A parameter set is a
    /// parameter itself, so sets nest.
    /// </summary>
    public interface IParameterSet : IParameter, IEnumerable
    {
        /// <summary>The parameter stored under the key (subclasses may create one missing from old files).</summary>
        IParameter this[string key] { get; set; }

        /// <summary>The keys in order.</summary>
        ICollection<string> Keys { get; }

        /// <summary>Number of parameters.</summary>
        int Count { get; }

        bool ContainsKey(string key);

        /// <summary>The key of the parameter at a position of the order.</summary>
        string GetKeyForOrderIndex(int orderIndex);

        /// <summary>True when both sets hold equal parameters under the same keys.</summary>
        bool Equals(IParameterSet other);

        /// <summary>Applies the program's feature configuration to the parameters.</summary>
        void InitializeForAppFeatureConfiguration();

        /// <summary>Raises the change event with the set's usage key.</summary>
        void RaiseValueChangeEvent();

        /// <summary>Raised when parameters of the set change, with their keys.</summary>
        event ParameterChangedEventHandler ParameterChangedEvent;
    }

    /// <summary>
    /// The common parameter set. It is written as XML in this form:
    /// <code>
    /// &lt;ParameterSet usagekey="..." displayName="..." assembly="" class="Full.Type.Name"&gt;
    ///   &lt;Parameters&gt; one &lt;Parameter id="key"&gt; (or nested &lt;ParameterSet usagekey="key"&gt;) per parameter &lt;/Parameters&gt;
    ///   elements of the subclass (<see cref="WriteSubClassXml"/>)
    /// &lt;/ParameterSet&gt;
    /// </code>
    /// Reading fills the parameters the set already has; a key the set lacks is created by
    /// <see cref="NewParameterForID"/> or handed to <see cref="VReadObsoleteParameter"/>.
    /// </summary>
    [Serializable]
    public class ParameterSet : Parameter, IParameterSet
    {
        private List<string> m_keys = new List<string>();
        private Dictionary<string, IParameter> m_parameters = new Dictionary<string, IParameter>();

        [NonSerialized]
        private ValueChangeEventHandler m_childChanged;

        /// <summary>Raised when parameters of the set change, with their keys.</summary>
        [field: NonSerialized]
        public event ParameterChangedEventHandler ParameterChangedEvent;

        public ParameterSet()
        {
        }

        /// <summary>Copy constructor: copies of every parameter, under the same keys and in the same order.</summary>
        public ParameterSet(ParameterSet source)
            : base(source)
        {
            foreach (string key in source.m_keys)
            {
                IParameter parameter = source.m_parameters[key];
                Store(key, parameter == null ? null : (IParameter)parameter.Clone());
            }
        }

        protected override IParameter MakeClone()
        {
            if (GetType() == typeof(ParameterSet))
            {
                return new ParameterSet(this);
            }
            // A set of a class that makes no copy of its own is copied as a set of its class.
            ParameterSet copy = (ParameterSet)Activator.CreateInstance(GetType());
            copy.VCopyFrom(this, false);
            return copy;
        }

        #region Store
        private void Store(string key, IParameter parameter)
        {
            IParameter old;
            if (m_parameters.TryGetValue(key, out old))
            {
                if (old != null)
                {
                    old.ValueChangedEvent -= ChildChanged;
                }
            }
            else
            {
                m_keys.Add(key);
            }
            m_parameters[key] = parameter;
            if (parameter != null)
            {
                parameter.UsageKey = key;
                parameter.ValueChangedEvent += ChildChanged;
            }
        }

        private ValueChangeEventHandler ChildChanged
        {
            get
            {
                if (m_childChanged == null)
                {
                    m_childChanged = delegate(object sender, ValueChangeEventArgs args)
                    {
                        ParameterChangedEventHandler handler = ParameterChangedEvent;
                        if (handler != null)
                        {
                            handler(this, new ParameterChangedEventArgs(new string[] { args.UsageKey }));
                        }
                        RaiseValueChangeEvent();
                    };
                }
                return m_childChanged;
            }
        }

        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            foreach (IParameter parameter in m_parameters.Values)
            {
                if (parameter != null)
                {
                    parameter.ValueChangedEvent += ChildChanged;
                }
            }
        }

        /// <summary>The parameter stored under the key, or null.</summary>
        public IParameter GetParameter(string key)
        {
            IParameter parameter;
            if (key != null && m_parameters.TryGetValue(key, out parameter))
            {
                return parameter;
            }
            return null;
        }

        /// <summary>
        /// Stores a copy of the parameter under the key (replacing one stored there) and gives it
        /// the key as usage key. Read the stored parameter back with <see cref="GetParameter"/>.
        /// </summary>
        public void SetParameter(string key, IParameter parameter)
        {
            lock (this)
            {
                Store(key, parameter == null ? null : (IParameter)parameter.Clone());
            }
        }

        /// <summary>
        /// Stores a copy of the parameter under the key (callers set one parameter up and add it
        /// under several keys).
        /// </summary>
        public void Add(string key, IParameter parameter)
        {
            SetParameter(key, parameter);
        }

        /// <summary>The value of the yes/no parameter stored under the key.</summary>
        protected bool GetBool(string key)
        {
            return ((IValueParameter<bool>)this[key]).Value;
        }

        /// <summary>The value of the enum parameter stored under the key, as the enum T.</summary>
        protected T GetInt32EnumValue<T>(string key)
        {
            return (T)Enum.ToObject(typeof(T), Convert.ToInt32(this[key].CurrentValue, System.Globalization.CultureInfo.InvariantCulture));
        }

        /// <summary>Sets the value of the parameter stored under the key.</summary>
        protected void SetObject(string key, object value)
        {
            this[key].CurrentValue = value;
        }

        /// <summary>Stores the parameter itself (not a copy) under the key.</summary>
        public void AddParameter(string key, IParameter parameter)
        {
            lock (this)
            {
                Store(key, parameter);
            }
        }

        /// <summary>Removes the parameter stored under the key.</summary>
        protected bool RemoveParameter(string key)
        {
            lock (this)
            {
                IParameter old;
                if (!m_parameters.TryGetValue(key, out old))
                {
                    return false;
                }
                if (old != null)
                {
                    old.ValueChangedEvent -= ChildChanged;
                }
                m_parameters.Remove(key);
                m_keys.Remove(key);
                return true;
            }
        }

        /// <summary>Removes every parameter.</summary>
        protected void ClearParameters()
        {
            lock (this)
            {
                foreach (IParameter old in m_parameters.Values)
                {
                    if (old != null)
                    {
                        old.ValueChangedEvent -= ChildChanged;
                    }
                }
                m_parameters.Clear();
                m_keys.Clear();
            }
        }

        /// <summary>
        /// The parameter for a key the indexer asks for. Subclasses override it to create a
        /// parameter that a set read from an older file lacks; the base returns the stored one.
        /// </summary>
        protected virtual IParameter VGetParameter(string key)
        {
            return GetParameter(key);
        }

        public IParameter this[string key]
        {
            get { return VGetParameter(key); }
            set { SetParameter(key, value); }
        }

        public ICollection<string> Keys
        {
            get { return m_keys.ToArray(); }
        }

        public int Count
        {
            get { return m_keys.Count; }
        }

        public bool ContainsKey(string key)
        {
            return key != null && m_parameters.ContainsKey(key);
        }

        public string GetKeyForOrderIndex(int orderIndex)
        {
            if (orderIndex < 0 || orderIndex >= m_keys.Count)
            {
                throw new ArgumentOutOfRangeException("orderIndex");
            }
            return m_keys[orderIndex];
        }

        /// <summary>The parameters in order.</summary>
        public IEnumerator GetEnumerator()
        {
            List<IParameter> parameters = new List<IParameter>();
            foreach (string key in m_keys)
            {
                parameters.Add(m_parameters[key]);
            }
            return parameters.GetEnumerator();
        }
        #endregion

        #region Values
        /// <summary>Validates every parameter; the set is valid when all are.</summary>
        public override bool Validate()
        {
            lock (this)
            {
                bool valid = true;
                StringBuilder messages = new StringBuilder();
                foreach (string key in m_keys)
                {
                    IParameter parameter = m_parameters[key];
                    if (parameter != null && !parameter.Validate())
                    {
                        valid = false;
                        if (!string.IsNullOrEmpty(parameter.ValidationMessage))
                        {
                            if (messages.Length > 0)
                            {
                                messages.AppendLine();
                            }
                            messages.Append(parameter.ValidationMessage);
                        }
                    }
                }
                IsValid = valid;
                ValidationMessage = messages.ToString();
                return valid;
            }
        }

        /// <summary>Sets every parameter back to its default, then raises the change event.</summary>
        public override void SetToDefault()
        {
            foreach (string key in m_keys.ToArray())
            {
                IParameter parameter = m_parameters[key];
                if (parameter != null)
                {
                    parameter.SetToDefault();
                }
            }
            RaiseValueChangeEvent();
        }

        /// <summary>Takes the parameters, usage key and name of another set, and raises the change event.</summary>
        public override void CopyFrom(IParameter source)
        {
            IParameterSet set = source as IParameterSet;
            if (set == null)
            {
                throw new ArgumentException("Source parameter is not a parameter set.", "source");
            }
            VCopyFrom(set, true);
        }

        /// <summary>The set itself; setting takes the values of another set.</summary>
        public override object CurrentValue
        {
            get { return this; }
            set { CopyFrom((IParameter)value); }
        }

        /// <summary>
        /// Replaces the parameters by copies of the source's, takes its usage key and display
        /// name, and raises the change event when asked to.
        /// </summary>
        protected virtual void VCopyFrom(IParameterSet source, bool fireChangedEvent)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            if (ReferenceEquals(source, this))
            {
                return;
            }
            lock (this)
            {
                ParameterSet set = source as ParameterSet;
                ClearParameters();
                if (set != null)
                {
                    foreach (string key in set.m_keys)
                    {
                        IParameter parameter = set.m_parameters[key];
                        Store(key, parameter == null ? null : (IParameter)parameter.Clone());
                    }
                }
                else
                {
                    foreach (string key in source.Keys)
                    {
                        IParameter parameter = source[key];
                        Store(key, parameter == null ? null : (IParameter)parameter.Clone());
                    }
                }
                m_usageKey = source.UsageKey;
                m_displayName = source.DisplayName;
                IsReportable = source.IsReportable;
                Applicable = source.Applicable;
                IsValid = source.IsValid;
                ValidationMessage = source.ValidationMessage;
                ConversionSupport = source.ConversionSupport;
            }
            if (fireChangedEvent)
            {
                RaiseValueChangeEvent();
            }
        }

        public override bool Equals(IParameter other)
        {
            ParameterSet set = other as ParameterSet;
            if (set == null || set.GetType() != GetType())
            {
                return false;
            }
            if (ReferenceEquals(set, this))
            {
                return true;
            }
            if (set.m_keys.Count != m_keys.Count)
            {
                return false;
            }
            foreach (string key in m_keys)
            {
                IParameter mine = m_parameters[key];
                IParameter theirs;
                if (!set.m_parameters.TryGetValue(key, out theirs))
                {
                    return false;
                }
                if (mine == null ? theirs != null : !mine.Equals(theirs))
                {
                    return false;
                }
            }
            return true;
        }

        public bool Equals(IParameterSet other)
        {
            return Equals((IParameter)other);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as IParameter);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Applies the feature configuration: a parameter named by a property marked
        /// <see cref="ReadOnlyByAppFeatureConfigurationAttribute"/> whose feature is on is no
        /// longer applicable (read only); then the program's initialization delegate runs.
        /// </summary>
        public void InitializeForAppFeatureConfiguration()
        {
            IAppFeatureConfig config = AppFeatureConfig.Configuration;
            foreach (PropertyInfo property in GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                object[] attributes = property.GetCustomAttributes(typeof(ReadOnlyByAppFeatureConfigurationAttribute), true);
                if (attributes.Length == 0)
                {
                    continue;
                }
                bool readOnly = false;
                foreach (ReadOnlyByAppFeatureConfigurationAttribute attribute in attributes)
                {
                    if (config.Contains(attribute.FeatureKey) && config.IsApplicable(attribute.FeatureKey))
                    {
                        readOnly = true;
                    }
                }
                IParameter parameter = FindParameterForProperty(property.Name);
                if (parameter != null)
                {
                    parameter.Applicable = !readOnly;
                }
            }
            AppFeatureConfigInitializeDelegate initialize = AppFeatureConfig.AppInitializeDelegate;
            if (initialize != null)
            {
                initialize(config, this);
            }
        }

        private IParameter FindParameterForProperty(string propertyName)
        {
            IParameter parameter = GetParameter(propertyName);
            if (parameter != null)
            {
                return parameter;
            }
            FieldInfo keyField = GetType().GetField("Key" + propertyName, BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy);
            string key = keyField == null ? null : keyField.GetValue(null) as string;
            return key == null ? null : GetParameter(key);
        }
        #endregion

        #region XML
        /// <summary>
        /// Creates the parameter set a class name (and assembly name) stands for, searching the
        /// loaded assemblies.
        /// </summary>
        public static IParameterSet InstantiateParameterSet(string className, string assemblyName)
        {
            Type type = FindType(className, assemblyName);
            if (type == null)
            {
                throw new TypeLoadException("Parameter set class " + className + " not found.");
            }
            return (IParameterSet)Activator.CreateInstance(type);
        }

        internal static Type FindType(string className, string assemblyName)
        {
            if (string.IsNullOrEmpty(className))
            {
                return null;
            }
            Type type = Type.GetType(className, false);
            if (type != null)
            {
                return type;
            }
            if (!string.IsNullOrEmpty(assemblyName))
            {
                try
                {
                    type = Assembly.Load(assemblyName).GetType(className, false);
                    if (type != null)
                    {
                        return type;
                    }
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex.Message);
                }
            }
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                type = assembly.GetType(className, false);
                if (type != null)
                {
                    return type;
                }
            }
            return null;
        }

        /// <summary>
        /// Creates a parameter for a key found in a file that the set lacks; null ignores it (the
        /// base). Subclasses that hold a varying number of parameters override it.
        /// </summary>
        protected virtual IParameter NewParameterForID(string internalID)
        {
            return null;
        }

        /// <summary>
        /// Reads a parameter the set no longer has (the reader is on its &lt;Parameter&gt; element);
        /// subclasses carry its value over to the parameters that replaced it. The base ignores it.
        /// </summary>
        protected virtual void VReadObsoleteParameter(string paramUsageKey, XmlReader reader)
        {
        }

        public override void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("ParameterSet");
            writer.WriteAttributeString("usagekey", UsageKey ?? string.Empty);
            writer.WriteAttributeString("displayName", DisplayName ?? string.Empty);
            writer.WriteAttributeString("assembly", "");
            writer.WriteAttributeString("class", GetType().ToString());
            writer.WriteStartElement("Parameters");
            foreach (string key in m_keys)
            {
                IParameter parameter = m_parameters[key];
                if (parameter != null)
                {
                    parameter.WriteXml(writer);
                }
            }
            writer.WriteEndElement();
            WriteSubClassXml(writer);
            writer.WriteEndElement();
        }

        /// <summary>Writes the subclass's own elements after the parameters; the base writes none.</summary>
        protected virtual void WriteSubClassXml(XmlWriter writer)
        {
        }

        /// <summary>
        /// Reads one element of the subclass (the reader is on it) written by
        /// <see cref="WriteSubClassXml"/>; called for each element after the parameters.
        /// </summary>
        protected virtual void ReadSubClassXml(XmlReader reader)
        {
        }

        public override void ReadXml(XmlReader reader)
        {
            lock (this)
            {
                if (reader.ReadState == ReadState.Initial)
                {
                    reader.Read();
                }
                while (!reader.EOF && !(reader.NodeType == XmlNodeType.Element && reader.LocalName == "ParameterSet"))
                {
                    reader.Read();
                }
                if (reader.EOF)
                {
                    return;
                }
                string usageKey = reader.GetAttribute("usagekey");
                if (!string.IsNullOrEmpty(usageKey))
                {
                    m_usageKey = usageKey;
                }
                string displayName = reader.GetAttribute("displayName");
                if (!string.IsNullOrEmpty(displayName))
                {
                    m_displayName = displayName;
                }
                if (reader.IsEmptyElement)
                {
                    reader.Read();
                    return;
                }
                int depth = reader.Depth;
                reader.Read();
                while (!reader.EOF && reader.Depth > depth)
                {
                    if (reader.NodeType != XmlNodeType.Element || reader.Depth != depth + 1)
                    {
                        reader.Read();
                        continue;
                    }
                    if (reader.LocalName == "Parameters")
                    {
                        ReadParameters(reader);
                    }
                    else
                    {
                        using (XmlReader sub = reader.ReadSubtree())
                        {
                            sub.Read();
                            ReadSubClassXml(sub);
                        }
                        reader.Read();
                    }
                }
                if (reader.NodeType == XmlNodeType.EndElement && reader.Depth == depth)
                {
                    reader.Read();
                }
            }
        }

        private void ReadParameters(XmlReader reader)
        {
            if (reader.IsEmptyElement)
            {
                reader.Read();
                return;
            }
            int depth = reader.Depth;
            reader.Read();
            while (!reader.EOF && reader.Depth > depth)
            {
                if (reader.NodeType != XmlNodeType.Element || reader.Depth != depth + 1)
                {
                    reader.Read();
                    continue;
                }
                if (reader.LocalName == "Parameter")
                {
                    string id = reader.GetAttribute("id");
                    IParameter parameter = null;
                    if (!string.IsNullOrEmpty(id))
                    {
                        parameter = GetParameter(id);
                        if (parameter == null)
                        {
                            parameter = NewParameterForID(id);
                            if (parameter != null)
                            {
                                AddParameter(id, parameter);
                            }
                        }
                    }
                    using (XmlReader sub = reader.ReadSubtree())
                    {
                        if (parameter != null)
                        {
                            parameter.ReadXml(sub);
                        }
                        else if (!string.IsNullOrEmpty(id))
                        {
                            sub.Read();
                            VReadObsoleteParameter(id, sub);
                        }
                    }
                    reader.Read();
                }
                else if (reader.LocalName == "ParameterSet")
                {
                    string key = reader.GetAttribute("usagekey");
                    IParameter parameter = GetParameter(key);
                    if (parameter == null && !string.IsNullOrEmpty(key))
                    {
                        parameter = NewParameterForID(key);
                        if (parameter == null)
                        {
                            Type type = FindType(reader.GetAttribute("class"), reader.GetAttribute("assembly"));
                            if (type != null && typeof(IParameterSet).IsAssignableFrom(type))
                            {
                                parameter = (IParameter)Activator.CreateInstance(type);
                            }
                        }
                        if (parameter != null)
                        {
                            AddParameter(key, parameter);
                        }
                    }
                    using (XmlReader sub = reader.ReadSubtree())
                    {
                        if (parameter != null)
                        {
                            parameter.ReadXml(sub);
                        }
                    }
                    if (parameter != null)
                    {
                        parameter.UsageKey = key;
                    }
                    reader.Read();
                }
                else
                {
                    reader.Skip();
                }
            }
            if (reader.NodeType == XmlNodeType.EndElement && reader.Depth == depth)
            {
                reader.Read();
            }
        }

        /// <summary>
        /// Creates the parameter set a &lt;ParameterSet&gt; element names by its class and reads it
        /// from the element.
        /// </summary>
        public static IParameterSet CreateParameterSet(XmlReader reader)
        {
            if (reader.ReadState == ReadState.Initial)
            {
                reader.Read();
            }
            while (!reader.EOF && !(reader.NodeType == XmlNodeType.Element && reader.LocalName == "ParameterSet"))
            {
                reader.Read();
            }
            if (reader.EOF)
            {
                return null;
            }
            IParameterSet set = InstantiateParameterSet(reader.GetAttribute("class"), reader.GetAttribute("assembly"));
            set.ReadXml(reader);
            return set;
        }

        /// <summary>A set has no value of its own to write.</summary>
        protected override void WriteValueXml(XmlWriter writer, bool isDefault)
        {
        }

        protected override void ReadValueXml(XmlReader reader, bool isDefault)
        {
            reader.Skip();
        }
        #endregion
    }
}
