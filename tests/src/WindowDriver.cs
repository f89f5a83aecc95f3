using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

namespace Tests
{
    /// <summary>
    /// Drives a program's window from a test: reads its private controls and answers the message
    /// boxes an action opens (their texts are collected, each is closed).
    /// </summary>
    static class WindowDriver
    {
        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        /// <summary>Runs the action and returns the text of every dialog it opened.</summary>
        public static List<string> Dialogs(Form main, Action action)
        {
            List<string> texts = new List<string>();
            Timer closer = new Timer { Interval = 200 };
            closer.Tick += delegate
            {
                foreach (Form open in Application.OpenForms)
                {
                    if (open != main)
                    {
                        // Mono's message box keeps its text in this field.
                        FieldInfo text = open.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                        texts.Add(text != null ? (string)text.GetValue(open) : open.Text);
                        open.Close();
                        break;
                    }
                }
            };
            closer.Start();
            try
            {
                action();
                Application.DoEvents();
            }
            finally
            {
                closer.Stop();
                closer.Dispose();
            }
            return texts;
        }
    }
}
