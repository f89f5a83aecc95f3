/*
 * Checks by reflection that the resource-backed code of the loaded assemblies resolves. Unresolved
 * reads every static property of each type that has a static ResourceManager property.
 * FormsThatFail creates and lays out each concrete, parameterless control whose embedded
 * .resources carries its full type name. Both helpers collect one text per fault instead of
 * stopping at the first, so each test asserts an empty list and shows every fault, one per line,
 * as its failure message. Another test walks Core's enums for message texts and display-text keys,
 * and the last runs both helpers over a fixed list of program assemblies.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using Agilent.MassSpectrometry;
using Agilent.MassSpectrometry.DataAnalysis;
using Xunit;

namespace Tests
{
    // The .resx files behind the resource classes: every class finds its resource set and every
    // property returns its text or image.
    public class ResourcesTests
    {
        /// <summary>
        /// Both visibilities are included because resource classes may declare their members
        /// internal; with Public alone, the ResourceManager lookup and the property scan would skip
        /// them.
        /// </summary>
        const BindingFlags Static = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>Each static property of each resource class (a class with a static
        /// ResourceManager) of the assembly that returns null or throws.</summary>
        internal static List<string> Unresolved(Assembly assembly)
        {
            List<string> faults = new List<string>();
            foreach (Type type in assembly.GetTypes())
            {
                PropertyInfo manager = type.GetProperty("ResourceManager", Static);
                // A type qualifies only when the property exists and its declared type is exactly
                // ResourceManager; the equality test rejects any other declared type.
                if (manager == null || manager.PropertyType != typeof(ResourceManager))
                {
                    continue;
                }
                foreach (PropertyInfo property in type.GetProperties(Static))
                {
                    // The manager and the culture are the class's plumbing rather than entries, so
                    // they are skipped and only text and image properties are judged.
                    if (property.PropertyType == typeof(ResourceManager) || property.PropertyType == typeof(CultureInfo))
                    {
                        continue;
                    }
                    try
                    {
                        // Reading the value runs the getter against the ResourceManager, so a
                        // missing key shows up here as null and a missing resource set as an
                        // exception.
                        if (property.GetValue(null, null) == null)
                        {
                            faults.Add(type.FullName + "." + property.Name + " is null");
                        }
                    }
                    catch (Exception e)
                    {
                        // GetBaseException unwraps the TargetInvocationException that reflection
                        // puts around the getter's own exception, so the message names the real
                        // cause.
                        faults.Add(type.FullName + "." + property.Name + ": " + e.GetBaseException().Message);
                    }
                }
            }
            return faults;
        }

        [Fact]
        public void EveryResourceClassOfCoreReturnsItsResources()
        {
            // A failure to load the assembly by its simple name fails the test before any check
            // runs.
            List<string> faults = Unresolved(Assembly.Load("Core"));
            Assert.True(faults.Count == 0, string.Join(Environment.NewLine, faults));
        }

        /// <summary>The message enums (members marked with a MessageType, or of an enum named
        /// ...Messages) whose UserMessage finds no text, and the display texts
        /// (DisplayTextResource) that no resources hold.</summary>
        [Fact]
        public void EveryMessageAndDisplayTextOfCoreResolves()
        {
            List<string> faults = new List<string>();
            Assembly core = Assembly.Load("Core");
            foreach (Type type in core.GetTypes())
            {
                if (!type.IsEnum)
                {
                    continue;
                }
                foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Static))
                {
                    Enum member = (Enum)field.GetValue(null);
                    // A member is checked as a message when its enum's name ends in Messages or
                    // when the member itself carries MessageTypeAttribute; members of other enums
                    // are checked only for display text.
                    if (type.Name.EndsWith("Messages") || field.IsDefined(typeof(MessageTypeAttribute), false))
                    {
                        // The key is the enum name, an underscore and the member's numeric value
                        // (format D), e.g. a member with value 5 in StatusMessages gives
                        // StatusMessages_5; a Message equal to this key is counted as a text that
                        // was not found.
                        string key = type.Name + "_" + member.ToString("D");
                        // Four filler arguments are passed so that texts taking parameters have
                        // values to format with.
                        UserMessage message = new UserMessage(core, ProgramModule.BaseCommon, member, "a", "b", "c", "d");
                        if (message.Message == key)
                        {
                            faults.Add(key + " (" + field.Name + ")");
                        }
                    }
                    // Display texts are checked on every enum field, whether or not it is a
                    // message, and an empty string counts as missing just as null does.
                    DisplayTextResourceAttribute text = (DisplayTextResourceAttribute)Attribute.GetCustomAttribute(field, typeof(DisplayTextResourceAttribute));
                    if (text != null && string.IsNullOrEmpty(BaseUtilities.GetResourceString(text.ResourceKey)))
                    {
                        faults.Add(text.ResourceKey);
                    }
                }
            }
            Assert.True(faults.Count == 0, string.Join(Environment.NewLine, faults));
        }

        /// <summary>Each form and control of the assembly that has its own .resx and can be made
        /// without arguments, created and laid out (under Xvfb).</summary>
        internal static List<string> FormsThatFail(Assembly assembly)
        {
            List<string> faults = new List<string>();
            // The manifest names are gathered into a set once, so the check for each type is a
            // single lookup.
            HashSet<string> manifest = new HashSet<string>(assembly.GetManifestResourceNames());
            foreach (Type type in assembly.GetTypes())
            {
                // Skipped: non-controls, abstract or open generic types, types with no public
                // parameterless constructor, and controls without a resource set named after their
                // full type name.
                if (!typeof(Control).IsAssignableFrom(type) || type.IsAbstract || type.ContainsGenericParameters
                    || type.GetConstructor(Type.EmptyTypes) == null || !manifest.Contains(type.FullName + ".resources"))
                {
                    continue;
                }
                try
                {
                    // The using block disposes the control whether or not CreateControl throws, so
                    // no window is left behind for the next type.
                    using (Control control = (Control)Activator.CreateInstance(type))
                    {
                        // CreateControl forces creation of the handle and the child controls, so
                        // failures that occur only once the control is laid out surface here.
                        control.CreateControl();
                    }
                }
                catch (Exception e)
                {
                    faults.Add(type.FullName + ": " + e.GetBaseException().Message);
                }
            }
            return faults;
        }

        [Fact]
        public void EveryFormAndControlOfCoreWithResourcesOpens()
        {
            List<string> faults = FormsThatFail(Assembly.Load("Core"));
            Assert.True(faults.Count == 0, string.Join(Environment.NewLine, faults));
        }

        /// <summary>The programs built so far: their resource classes and their windows.</summary>
        [Fact]
        public void EveryResourceClassAndFormOfTheProgramsResolves()
        {
            List<string> faults = new List<string>();
            // Each assembly is loaded by its simple name and adds both kinds of fault to one list,
            // so a single run reports every program.
            foreach (string program in new[] { "XSLTemplateTool", "agtCustomizeFolderUtility", "IsotopeDistributionCalculator", "NorvoTra", "ExportDataFileUI" })
            {
                Assembly assembly = Assembly.Load(program);
                faults.AddRange(Unresolved(assembly));
                faults.AddRange(FormsThatFail(assembly));
            }
            Assert.True(faults.Count == 0, string.Join(Environment.NewLine, faults));
        }
    }
}
