using System;
using System.Runtime.Serialization;
using System.Reflection;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// Custom Serialize for enum E_MATCH_MASS_SETS.
    /// Disable the ability to serialize any value that does
    /// not want to use in this version of Mass Profiler
    /// </summary>
    internal sealed class MatchSetsSurrograte : ISerializationSurrogate
    {
        /// <summary>
        /// Serialize an instance of EnumParameter<E_MATCH_MASS_SETS>.
        /// </summary>
        /// <param name="obj">Instance of EnumParameter<E_MATCH_MASS_SETS></param>
        /// <param name="info">SerializationInfo for serialize.</param>
        /// <param name="context">StreamingContext for serialize.</param>
        public void GetObjectData(object obj, SerializationInfo info,
                StreamingContext context)
        {
            /// Now, use reflection to serialize the EnumParameter object's fields.
            Type t = typeof(EnumParameter<E_MATCH_MASS_SETS>);
            MemberInfo[] members = FormatterServices.GetSerializableMembers(t, context);
            for (int i = 0; i < members.Length; i++)
                info.AddValue(members[i].Name, ((FieldInfo)members[i]).GetValue(obj));
        }

        /// <summary>
        /// Deserialize an instance of EnumParameter<E_MATCH_MASS_SETS>.
        /// </summary>
        /// <param name="obj">EnumParameter<E_MATCH_MASS_SETS> Instance to fill in 
        /// deserialize data.</param>
        /// <param name="info">SerializationInfo for Deserialize.</param>
        /// <param name="context">StreamingContext for Deserialize.</param>
        /// <param name="selector">The ISurrogateSelector where the search for a compatible surrogate 
        /// should begin.</param>
        /// <returns>The deserialized instance. A value relative to a corresponding background or to a
        /// background class is upgraded to
        /// E_MATCH_MASS_SETS.CONSIDER_HITS_RELATIVE_TO_AN_ARBITRARY_REFERENCE_SAMPLE_MASS_SETS</returns>
        public object SetObjectData(object obj, SerializationInfo info,
                StreamingContext context, ISurrogateSelector selector)
        {
            // The cast result is used without a null check, so obj must be an
            // EnumParameter<E_MATCH_MASS_SETS>.
            EnumParameter<E_MATCH_MASS_SETS> enumMatchSets = 
                obj as EnumParameter<E_MATCH_MASS_SETS>;

            /// Normal deserialize procedure
            Type t = enumMatchSets.GetType();
            MemberInfo[] members = FormatterServices.GetSerializableMembers(t, context);
            for (int i = 0; i < members.Length; i++)
            {
                FieldInfo fi = (FieldInfo)members[i];
                // Every serializable field must be present in the stream. A missing name throws
                // SerializationException.
                fi.SetValue(obj, info.GetValue(fi.Name, fi.FieldType));
            }

            /// if value is CONSIDER_HITS_RELATIVE_TO_CORRESPONDING_BACKGROUND or
            /// CONSIDER_HITS_RELATIVE_TO_BACKGROUND_CLASS, upgrade the enum to 
            /// CONSIDER_HITS_RELATIVE_TO_AN_ARBITRARY_REFERENCE_SAMPLE_MASS_SETS
            if (enumMatchSets.Value == E_MATCH_MASS_SETS.CONSIDER_HITS_RELATIVE_TO_CORRESPONDING_BACKGROUND ||
                enumMatchSets.Value == E_MATCH_MASS_SETS.CONSIDER_HITS_RELATIVE_TO_BACKGROUND_CLASS)
            {
                // The new value is appended to the stored choices so that it is a valid choice.
                // The choices are not checked for duplicates.
                E_MATCH_MASS_SETS[] combineChoices = enumMatchSets.ValueChoices;
                int count = combineChoices.Length + 1;
                E_MATCH_MASS_SETS[] newCombineChoices = new E_MATCH_MASS_SETS[count];

                combineChoices.CopyTo(newCombineChoices, 0);
                newCombineChoices[count - 1] = E_MATCH_MASS_SETS.CONSIDER_HITS_RELATIVE_TO_AN_ARBITRARY_REFERENCE_SAMPLE_MASS_SETS;
                enumMatchSets.ValueChoices = newCombineChoices;
                // The value is set after the choices are extended, so that it is already among
                // them.
                enumMatchSets.Value = E_MATCH_MASS_SETS.CONSIDER_HITS_RELATIVE_TO_AN_ARBITRARY_REFERENCE_SAMPLE_MASS_SETS;
            }

            return enumMatchSets;
        }
    }
}
