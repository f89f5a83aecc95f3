// Stand-in for the outside command library: the command log. A LogListener is handed each
// command the application runs and writes it through its LogFormatter; CodeDomLogFormatter
// writes a command as a statement of the given CodeDom language (e.g. "CSharp") that runs the
// command again from a script: "this.CmdName(arg1, arg2, ...);", the method name being the
// command's CommandClass name (prefixed "Cmd" when it lacks it) and the arguments the values of
// GetParameters, cast to the types of the command's constructor. Primitive values, strings, enum
// values and arrays of them are written as literals; any other serializable value is written as a
// call to LogFormatter.Restore on its serialized form; a value that can't be written makes the
// statement a comment.
using System;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using Agilent.MassSpectrometry.CommandModel.Model;

namespace Agilent.MassSpectrometry.CommandModel
{
    /// <summary>
    /// Receives the commands the application runs and writes each one through its formatter.
    /// </summary>
    public abstract class LogListener : IDisposable
    {
        private LogFormatter m_formatter;

        protected LogListener(LogFormatter formatter)
        {
            m_formatter = formatter;
        }

        public LogFormatter Formatter
        {
            get { return m_formatter; }
        }

        /// <summary>Writes the command as the formatter formats it.</summary>
        public virtual void Log(ICommand cmd)
        {
            WriteLog(m_formatter.Format(cmd));
        }

        /// <summary>Writes formatted log text.</summary>
        protected abstract void WriteLog(string text);

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }

    /// <summary>
    /// Turns a command into log text.
    /// </summary>
    public abstract class LogFormatter
    {
        /// <summary>The text that logs the command (ends with a line break).</summary>
        public abstract string Format(ICommand cmd);

        /// <summary>
        /// The value a log wrote with <see cref="Serialize"/>; a log that runs again as a script
        /// calls this to get the command's parameter back.
        /// </summary>
        public static object Restore(string serialized)
        {
            using (MemoryStream stream = new MemoryStream(Convert.FromBase64String(serialized)))
            {
                return new BinaryFormatter().Deserialize(stream);
            }
        }

        /// <summary>The serialized form of a value, for <see cref="Restore"/>.</summary>
        public static string Serialize(object value)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                new BinaryFormatter().Serialize(stream, value);
                return Convert.ToBase64String(stream.ToArray());
            }
        }
    }

    /// <summary>
    /// Writes each command as a statement of a CodeDom language that runs it again from a script.
    /// </summary>
    public class CodeDomLogFormatter : LogFormatter
    {
        private readonly CodeDomProvider m_provider;

        public CodeDomLogFormatter(string language)
        {
            m_provider = CodeDomProvider.CreateProvider(language);
        }

        public override string Format(ICommand cmd)
        {
            Type type = cmd.GetType();
            object[] attrs = type.GetCustomAttributes(typeof(CommandClassAttribute), false);
            object[] values = cmd.GetParameters() ?? new object[0];
            ConstructorInfo ctor = attrs.Length == 1 ? FindConstructor(cmd, values) : null;
            CodeStatement statement;
            if (ctor == null)
            {
                statement = new CodeCommentStatement(type.FullName + ": no script method takes its parameters");
            }
            else
            {
                string name = ((CommandClassAttribute)attrs[0]).Name ?? type.Name;
                if (!name.StartsWith("Cmd", StringComparison.CurrentCulture))
                {
                    name = "Cmd" + name;
                }
                CodeMethodInvokeExpression call = new CodeMethodInvokeExpression(new CodeThisReferenceExpression(), name);
                ParameterInfo[] parameters = ScriptParameters(cmd, ctor);
                string failed = null;
                for (int i = 0; i < values.Length; i++)
                {
                    CodeExpression arg = Write(values[i], parameters[i].ParameterType);
                    if (arg == null)
                    {
                        failed = parameters[i].Name;
                        break;
                    }
                    bool literal = values[i] != null && values[i].GetType() == parameters[i].ParameterType && !(arg is CodeMethodInvokeExpression);
                    call.Parameters.Add(literal ? arg : new CodeCastExpression(parameters[i].ParameterType, arg));
                }
                statement = failed == null
                    ? (CodeStatement)new CodeExpressionStatement(call)
                    : new CodeCommentStatement(type.FullName + ": parameter " + failed + " can't be written");
            }
            using (StringWriter writer = new StringWriter(CultureInfo.InvariantCulture))
            {
                m_provider.GenerateCodeFromStatement(statement, writer, new CodeGeneratorOptions());
                return writer.ToString();
            }
        }

        /// <summary>
        /// The constructor a script calls for the command (the marked one when there are several)
        /// whose parameters after the application context take the values.
        /// </summary>
        private static ConstructorInfo FindConstructor(ICommand cmd, object[] values)
        {
            ConstructorInfo[] ctors = cmd.GetType().GetConstructors();
            foreach (ConstructorInfo ctor in ctors)
            {
                if (ctors.Length > 1 && !ctor.IsDefined(typeof(CommandEntryAttribute), false))
                {
                    continue;
                }
                ParameterInfo[] parameters = ScriptParameters(cmd, ctor);
                if (parameters.Length != values.Length)
                {
                    continue;
                }
                bool fits = true;
                for (int i = 0; i < values.Length && fits; i++)
                {
                    Type t = parameters[i].ParameterType;
                    fits = values[i] == null ? !t.IsValueType : t.IsInstanceOfType(values[i]);
                }
                if (fits)
                {
                    return ctor;
                }
            }
            return null;
        }

        /// <summary>The constructor's parameters without the application context.</summary>
        private static ParameterInfo[] ScriptParameters(ICommand cmd, ConstructorInfo ctor)
        {
            CommandBase command = cmd as CommandBase;
            object context = command != null ? command.Context : null;
            return Array.FindAll(ctor.GetParameters(), p =>
                !(context != null && p.ParameterType.IsInstanceOfType(context)) &&
                !typeof(ICommandInvoker).IsAssignableFrom(p.ParameterType));
        }

        /// <summary>The expression that gives the value back; null when it can't be written.</summary>
        private static CodeExpression Write(object value, Type declared)
        {
            if (value == null || value is string || (value.GetType().IsPrimitive && !(value is IntPtr) && !(value is UIntPtr)) || value is decimal)
            {
                return new CodePrimitiveExpression(value);
            }
            Type type = value.GetType();
            if (type.IsEnum)
            {
                if (Enum.IsDefined(type, value))
                {
                    return new CodeFieldReferenceExpression(new CodeTypeReferenceExpression(type), value.ToString());
                }
                return new CodeCastExpression(type, new CodePrimitiveExpression(Convert.ChangeType(value, Enum.GetUnderlyingType(type), CultureInfo.InvariantCulture)));
            }
            if (type.IsArray && type.GetArrayRank() == 1)
            {
                Type element = type.GetElementType();
                Array array = (Array)value;
                CodeArrayCreateExpression create = new CodeArrayCreateExpression(element);
                foreach (object item in array)
                {
                    CodeExpression itemExpression = Write(item, element);
                    if (itemExpression == null)
                    {
                        return null;
                    }
                    create.Initializers.Add(item != null && item.GetType() != element ? new CodeCastExpression(element, itemExpression) : itemExpression);
                }
                if (array.Length == 0)
                {
                    create.Size = 0;
                }
                return create;
            }
            if (type.IsSerializable)
            {
                try
                {
                    return new CodeMethodInvokeExpression(new CodeTypeReferenceExpression(typeof(LogFormatter)), "Restore",
                                                          new CodePrimitiveExpression(Serialize(value)));
                }
                catch (System.Runtime.Serialization.SerializationException)
                {
                    return null;
                }
            }
            return null;
        }
    }
}
