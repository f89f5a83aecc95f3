/*
 * Redirects type lookups during deserialization so that data saved under old type names or
 * assemblies resolves to current types. Three renamed compound-detail types get their new names.
 * ProteinCpdInfo and IonSet keep their names but take the assembly that now holds them. Any
 * generic List type name mentioning IonSet is replaced by the full name of List<IonSet>. Other
 * names pass through unchanged.
 */
using System;
using System.Collections.Generic;

using System.Runtime.Serialization;
using Agilent.MassSpectrometry.DataAnalysis;
using System.Reflection;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    internal class ChangedNameTypeSerializationBinder : SerializationBinder
    {

        // Methods
        public override Type BindToType(string assemblyName, string typeName)
        {
            if (typeName == "Agilent.MassSpectrometry.DataAnalysis.AutoMsMsCpdDetails")
            {
                typeName = "Agilent.MassSpectrometry.DataAnalysis.CpdDetailsAutoMsMs";
            }
            else if (typeName == "Agilent.MassSpectrometry.DataAnalysis.FindCpdsManualMsMs+TargetedMsMsCpdDetails")
            {
                typeName = "Agilent.MassSpectrometry.DataAnalysis.FindCpdsManualMsMs+CpdDetailsTargetedMsMs";
            }
            else if (typeName == "Agilent.MassSpectrometry.DataAnalysis.FindCpdsByFormulaCpdDetails")
            {
                typeName = "Agilent.MassSpectrometry.DataAnalysis.CpdDetailsFindByFormula";
            }
            else if (typeName == "Agilent.MassSpectrometry.DataAnalysis.ProteinCpdInfo")
            {
                // Uses the assembly now loaded for ProteinCpdInfo, whatever assembly name was
                // stored.
                Assembly assembly = Assembly.GetAssembly(typeof(ProteinCpdInfo));
                assemblyName = assembly.FullName;
            }
            else if ((typeName.Contains("System.Collections.Generic.List")) && (typeName.Contains("Agilent.MassSpectrometry.DataAnalysis.IonSet")))
            {
                typeName = typeof(List<IonSet>).AssemblyQualifiedName;
            }
            else if (typeName == "Agilent.MassSpectrometry.DataAnalysis.IonSet")
            {
                Assembly assembly = Assembly.GetAssembly(typeof(IonSet));
                assemblyName = assembly.FullName;
            }
            // Type.GetType with a single string returns null, rather than throwing, when the
            // combined name cannot be resolved.
            return Type.GetType(string.Format("{0}, {1}", typeName, assemblyName));
        }

    }
}
