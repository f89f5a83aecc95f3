/*
 * Writes errors, user messages and progress text for the command-line run to standard output. An
 * MSDAApplicationException is shown as one quoted ERROR line per user message it carries. Any
 * other exception is printed as a quoted ERROR START line, an ERROR END line and its stack trace,
 * followed by its chain of inner exceptions.
 */
using System;
using Agilent.MassSpectrometry.DataAnalysis;


namespace NorvoTra
{
    class ConsoleMessageReporter : IMessageReporter
    {
        #region IMessageReporter Members

        public void ReportException(System.Exception exception)
        {
            MSDAApplicationException msdaException = exception as MSDAApplicationException;
            if (msdaException != null)
            {
                foreach (IUserMessage message in msdaException.UserMessages)
                {
                    ReportUserMessage(message);
                }
            }
            else
            {
                Console.WriteLine("ERROR START" + "\"" + exception.Message + "\"");
                Console.WriteLine("ERROR END");
                Console.WriteLine(exception.StackTrace);
                // Walks the inner chain. The first inner MSDAApplicationException has its message
                // printed but not its stack trace, and the walk ends there.
                while (exception.InnerException != null)
                {
                    exception = exception.InnerException;
                    Console.WriteLine(exception.Message);

                    // Stop dumping information once we reach
                    // MSDAApplicationException
                    if (exception is MSDAApplicationException)
                    {
                        break;
                    }

                    Console.WriteLine();
                    Console.WriteLine(exception.StackTrace);
                }
            }
        }

        public void ReportUserMessage(IUserMessage message)
        {
            Console.WriteLine("ERROR " + "\"" + message.Message + "\"");
        }

        public void ReportMessage(string message)
        {
            Console.WriteLine(message);
        }

        #endregion
    }
}
