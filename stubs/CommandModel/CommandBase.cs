// Stand-in for the outside command library: the base class of every command. A command is
// constructed with the application context (the program's app manager); Execute hands the command
// to that context when it runs commands (ICommandInvoker), which records it for undo and logs it,
// and otherwise calls Do. BeginExecute runs Execute on a thread-pool thread through an
// asynchronous delegate call, so the IAsyncResult handed to the callback is the runtime's
// System.Runtime.Remoting.Messaging.AsyncResult, with the given state as its AsyncState.
using System;
using System.Runtime.Remoting.Messaging;
using Agilent.MassSpectrometry.CommandModel.Model;

namespace Agilent.MassSpectrometry.CommandModel
{
    /// <summary>
    /// Base class of the application's commands.
    /// </summary>
    public abstract class CommandBase : ICommand, IDisposable
    {
        private delegate object ExecuteHandler();

        private readonly object m_context;

        /// <summary>
        /// Constructs the command for the given application context.
        /// </summary>
        protected CommandBase(object context)
        {
            m_context = context;
        }

        /// <summary>The application context the command was constructed with.</summary>
        public object Context
        {
            get { return m_context; }
        }

        /// <summary>The kind of the command.</summary>
        public virtual CommandType Type
        {
            get { return CommandType.PlugIn; }
        }

        /// <summary>True when the command can be undone; false unless a command says otherwise.</summary>
        public virtual bool Reversible
        {
            get { return false; }
        }

        /// <summary>Runs the command through its context; returns what Do returned.</summary>
        public object Execute()
        {
            ICommandInvoker invoker = m_context as ICommandInvoker;
            if (invoker != null)
            {
                return invoker.Invoke(this);
            }
            return Do();
        }

        /// <summary>Starts Execute on a thread-pool thread; the callback gets the result with
        /// <paramref name="state"/> as its AsyncState.</summary>
        public IAsyncResult BeginExecute(AsyncCallback callback, object state)
        {
            ExecuteHandler handler = new ExecuteHandler(Execute);
            return handler.BeginInvoke(callback, state);
        }

        /// <summary>Waits for an Execute started by BeginExecute; returns its result or throws its
        /// exception.</summary>
        public object EndExecute(IAsyncResult asyncResult)
        {
            AsyncResult result = (AsyncResult)asyncResult;
            return ((ExecuteHandler)result.AsyncDelegate).EndInvoke(asyncResult);
        }

        /// <summary>Does the command's work.</summary>
        public abstract object Do();

        /// <summary>Undoes the command; a command that is not reversible refuses.</summary>
        public virtual object Undo()
        {
            throw new InvalidOperationException(GetType().Name + " cannot be undone.");
        }

        /// <summary>Does the command again after an undo; a command that is not reversible refuses.</summary>
        public virtual object Redo()
        {
            throw new InvalidOperationException(GetType().Name + " cannot be redone.");
        }

        /// <summary>The values the command was constructed with, after the context.</summary>
        public virtual object[] GetParameters()
        {
            return new object[0];
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }
}
