// Stand-in for the outside command library: the attributes that mark command classes and the
// constructor a script calls.
using System;

namespace Agilent.MassSpectrometry.CommandModel
{
    /// <summary>
    /// Marks a class as a command; Name is the name scripts and the command log call it by.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public class CommandClassAttribute : Attribute
    {
        private readonly string m_name;

        public CommandClassAttribute(string name)
        {
            m_name = name;
        }

        public string Name
        {
            get { return m_name; }
        }
    }

    /// <summary>
    /// Marks the constructor that scripts and the command log use when a command has several.
    /// </summary>
    [AttributeUsage(AttributeTargets.Constructor, AllowMultiple = false, Inherited = false)]
    public class CommandEntryAttribute : Attribute
    {
    }
}
