// Stand-in for the outside command library (contracts): what a command is, the kind of command,
// the history that undoes and redoes commands, and the object that runs commands for the
// application. Written from the program's callers only.
using System;

namespace Agilent.MassSpectrometry.CommandModel.Model
{
    /// <summary>
    /// The kind of a command.
    /// </summary>
    public enum CommandType
    {
        /// <summary>A command written by the application that plugs into the command model.</summary>
        PlugIn
    }

    /// <summary>
    /// A command: does its work on the model, and undoes or redoes it when it is reversible.
    /// </summary>
    public interface ICommand
    {
        /// <summary>Does the command's work; returns what it changed.</summary>
        object Do();

        /// <summary>Undoes what Do (or Redo) changed; returns what the undo changed.</summary>
        object Undo();

        /// <summary>Does the command's work again after an Undo; returns what it changed.</summary>
        object Redo();

        /// <summary>The values the command was constructed with, after the application context,
        /// in the order of its constructor's parameters.</summary>
        object[] GetParameters();

        /// <summary>The kind of the command.</summary>
        CommandType Type { get; }

        /// <summary>True when the command can be undone.</summary>
        bool Reversible { get; }
    }

    /// <summary>
    /// The history of the commands run, for undo and redo.
    /// </summary>
    public interface ICommandHistory
    {
        /// <summary>True when a command can be undone.</summary>
        bool CanUndo { get; }

        /// <summary>Forgets every command on the undo and redo stacks.</summary>
        void ClearUndoStacks();
    }

    /// <summary>
    /// The application context a command is constructed with runs the command's Execute: it
    /// calls Do, records the command in its history and hands it to its log listeners.
    /// </summary>
    public interface ICommandInvoker
    {
        /// <summary>Runs the command; returns what Do returned.</summary>
        object Invoke(ICommand command);
    }
}
