using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text;

using Agilent.MassSpectrometry.CommandModel;
using Agilent.MassSpectrometry.CommandModel.Model;

namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// The application manager runs the commands: each command a program or a script executes
    /// comes here, is done, goes on the undo stack when it can be undone and is handed to the
    /// log listeners. Scripts are compiled and run here.
    /// </summary>
    public partial class AppManager : IQualCommandHistory, ICommandInvoker
    {
        #region Fields
        private const int UndoCapacity = 50;

        private readonly object m_commandLock = new object();
        private CommandStack m_undoStack = new CommandStack(UndoCapacity);
        private CommandStack m_redoStack = new CommandStack(UndoCapacity);
        private QualCommandBase m_currentAppCmd;
        private QualCommandBase m_scriptOrginatorCommand;
        private readonly List<LogListener> m_logListeners = new List<LogListener>();
        #endregion

        #region Running commands
        /// <summary>The command running now (the outermost one when commands run others); null when none runs.</summary>
        public QualCommandBase CurrentAppCmd
        {
            get { return m_currentAppCmd; }
        }

        /// <summary>The command that runs a script: the commands the script runs add their actions to it.</summary>
        internal QualCommandBase ScriptOrginatorCommand
        {
            get { return m_scriptOrginatorCommand; }
            set { m_scriptOrginatorCommand = value; }
        }

        /// <summary>
        /// Runs a command: does it, and, when it is the outermost command, puts it on the undo
        /// stack (a command that can't be undone empties the stacks, since what came before can
        /// no longer be undone over it) and hands it to the log listeners. Returns what the
        /// command's Do returned (its actions).
        /// </summary>
        public object Invoke(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }
            IQualCommand qualCommand = command as IQualCommand;
            QualCommandBase outer;
            lock (m_commandLock)
            {
                outer = m_currentAppCmd;
                if (outer == null)
                {
                    m_currentAppCmd = command as QualCommandBase;
                }
            }
            string name = qualCommand != null ? qualCommand.Description : command.GetType().Name;
            m_applicationLog.Append("Executing " + command.GetType().Name + " " + name);
            try
            {
                object result = command.Do();
                if (outer == null)
                {
                    RecordCommand(command);
                    LogCommand(command);
                }
                return result;
            }
            finally
            {
                if (outer == null)
                {
                    lock (m_commandLock)
                    {
                        m_currentAppCmd = null;
                    }
                }
            }
        }

        private void RecordCommand(ICommand command)
        {
            IQualCommand qualCommand = command as IQualCommand;
            if (qualCommand == null)
            {
                return;
            }
            if (command.Reversible)
            {
                m_undoStack.Push(qualCommand);
                m_redoStack.Clear();
            }
            else if (qualCommand.VisibleOnUndoRedoStack)
            {
                ClearUndoStacks();
            }
        }

        private void LogCommand(ICommand command)
        {
            LogListener[] listeners;
            lock (m_logListeners)
            {
                listeners = m_logListeners.ToArray();
            }
            foreach (LogListener listener in listeners)
            {
                listener.Log(command);
            }
        }

        /// <summary>Asks the command running now to stop.</summary>
        public void CancelCurrentlyExecutingCommand()
        {
            QualCommandBase command = m_currentAppCmd;
            if (command != null)
            {
                command.CancelCommand();
            }
        }

        /// <summary>Hands every command run from now on to the listener (the command log).</summary>
        public void RegisterLogListener(LogListener listener)
        {
            lock (m_logListeners)
            {
                if (!m_logListeners.Contains(listener))
                {
                    m_logListeners.Add(listener);
                }
            }
        }

        /// <summary>Stops handing commands to the listener.</summary>
        public void UnRegisterLogListener(LogListener listener)
        {
            lock (m_logListeners)
            {
                m_logListeners.Remove(listener);
            }
        }
        #endregion

        #region Undo and redo
        /// <summary>True when a command shown on the undo list can be undone.</summary>
        public bool CanUndo
        {
            get { return HasVisibleCommand(m_undoStack); }
        }

        /// <summary>True when an undone command shown on the redo list can be done again.</summary>
        public bool CanRedo
        {
            get { return HasVisibleCommand(m_redoStack); }
        }

        private static bool HasVisibleCommand(CommandStack stack)
        {
            foreach (IQualCommand command in stack.Peek(stack.Count))
            {
                if (command.VisibleOnUndoRedoStack)
                {
                    return true;
                }
            }
            return false;
        }

        public void ClearUndoStacks()
        {
            m_undoStack.Clear();
            m_redoStack.Clear();
        }

        /// <summary>The descriptions of the commands that can be undone, the last one first.</summary>
        public List<string> GetUndoDescriptionList()
        {
            return DescriptionList(m_undoStack);
        }

        /// <summary>The descriptions of the commands that can be redone, the last undone first.</summary>
        public List<string> GetRedoDescriptionList()
        {
            return DescriptionList(m_redoStack);
        }

        private static List<string> DescriptionList(CommandStack stack)
        {
            List<string> list = new List<string>();
            foreach (IQualCommand command in stack.Peek(stack.Count))
            {
                if (command.VisibleOnUndoRedoStack)
                {
                    list.Add(command.Description);
                }
            }
            return list;
        }

        /// <summary>
        /// Undoes the last <paramref name="numOfCommands"/> commands shown on the undo list (and
        /// the hidden ones run after them; hidden ones below the last shown one stay); returns
        /// what changed.
        /// </summary>
        public IActionItemCollection Undo(int numOfCommands)
        {
            return Step(m_undoStack, m_redoStack, numOfCommands, true);
        }

        /// <summary>Does the last <paramref name="numOfCommands"/> undone commands again; returns what changed.</summary>
        public IActionItemCollection Redo(int numOfCommands)
        {
            return Step(m_redoStack, m_undoStack, numOfCommands, false);
        }

        private IActionItemCollection Step(CommandStack from, CommandStack to, int numOfCommands, bool undo)
        {
            ActionItemCollection changes = new ActionItemCollection(false);
            lock (m_commandLock)
            {
                int done = 0;
                while (done < numOfCommands && HasVisibleCommand(from))
                {
                    IQualCommand command = from.Pop();
                    m_applicationLog.Append((undo ? "Undo " : "Redo ") + command.Description);
                    ActionItemCollection actions = (undo ? command.Undo() : command.Redo()) as ActionItemCollection;
                    if (actions != null)
                    {
                        changes.AppendActions(actions);
                    }
                    to.Push(command);
                    if (command.VisibleOnUndoRedoStack)
                    {
                        done++;
                    }
                }
            }
            // The caller shows the changes (the window refreshes its panes from them).
            return changes;
        }
        #endregion

        #region Scripts
        /// <summary>Runs a script compiled before (a .dll written by an earlier run of its source).</summary>
        internal void RunScript(string scriptAssemblyPath, QualScriptParameters scriptParameters)
        {
            QualScriptEnvironment environment = new QualScriptEnvironment(this, scriptParameters);
            ScriptEngineParameters engineParameters = new ScriptEngineParameters(environment, this, CommandAssembly, false, QualScriptStore.ScriptLanguage, null);
            try
            {
                new ScriptEngine(engineParameters).Run(scriptAssemblyPath);
            }
            catch (TargetInvocationException e)
            {
                ThrowScriptException(e);
            }
        }

        /// <summary>
        /// Compiles a script's source (statements of the given CodeDom language that call the
        /// commands and the script environment) against the program's assemblies and runs it.
        /// Compile errors are thrown as a user message that lists them. The script has run when
        /// this returns (the result handed back is complete).
        /// </summary>
        public IAsyncResult RunScript(bool debug, string language, TextReader scriptCode, QualScriptParameters scriptParameters)
        {
            RunScriptAdvanced(debug, language, scriptCode, new QualScriptEnvironment(this, scriptParameters), null);
            return System.Threading.Tasks.Task.FromResult(true);
        }

        /// <summary>
        /// Compiles and runs a script in the given environment, with further assemblies to
        /// reference.
        /// </summary>
        internal void RunScriptAdvanced(bool debug, string language, TextReader scriptCode, QualScriptEnvironment environment, AssemblyName[] additionalReferences)
        {
            ScriptEngineParameters engineParameters = new ScriptEngineParameters(environment, this, CommandAssembly, debug, language, scriptCode);
            List<string> references = new List<string>(ScriptReferences);
            if (additionalReferences != null)
            {
                foreach (AssemblyName name in additionalReferences)
                {
                    references.Add(Assembly.Load(name).Location);
                }
            }
            engineParameters.ReferenceAssemblies = references.ToArray();
            engineParameters.Imports = ScriptImports;
            ScriptEngine engine = new ScriptEngine(engineParameters);
            try
            {
                engine.Run();
            }
            catch (TargetInvocationException e)
            {
                ThrowScriptException(e);
            }
            CompilerErrorCollection errors = engine.ScriptErrors;
            if (errors != null && errors.HasErrors)
            {
                StringBuilder text = new StringBuilder();
                foreach (CompilerError error in errors)
                {
                    if (!error.IsWarning)
                    {
                        text.AppendLine(string.Format("({0},{1}) {2}: {3}", error.Line, error.Column, error.ErrorNumber, error.ErrorText));
                    }
                }
                QualUserMessage message = new QualUserMessage(QualMessage.ScriptHasFollowingErrors);
                message.SetDetails(text.ToString());
                throw new MSDAApplicationException(message);
            }
        }

        /// <summary>Throws what the script threw (the script's method is called by reflection, which wraps it).</summary>
        private static void ThrowScriptException(TargetInvocationException e)
        {
            if (e.InnerException == null)
            {
                throw e;
            }
            ExceptionDispatchInfo.Capture(e.InnerException).Throw();
        }

        /// <summary>The assembly that holds the commands a script calls (its display name, which the script engine loads).</summary>
        private static string CommandAssembly
        {
            get { return typeof(AppManager).Assembly.FullName; }
        }

        /// <summary>The assemblies a script is compiled against: the framework's the logic uses, the command model's and the logic's.</summary>
        private static string[] ScriptReferences
        {
            get
            {
                return new string[]
                {
                    "System.dll", "System.Core.dll", "System.Data.dll", "System.Xml.dll", "System.Drawing.dll", "System.Windows.Forms.dll",
                    typeof(CommandBase).Assembly.Location,
                    typeof(IDataAccess).Assembly.Location,
                    typeof(MSLevel).Assembly.Location,
                };
            }
        }

        /// <summary>The namespaces a script uses without naming them.</summary>
        private static readonly string[] ScriptImports = new string[]
        {
            "System", "System.Collections.Generic", "System.IO",
            "Agilent.MassSpectrometry.DataAnalysis", "Agilent.MassSpectrometry.DataAnalysis.Qualitative",
        };
        #endregion
    }
}
