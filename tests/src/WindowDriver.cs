using System;
using System.Collections.Generic;
using System.Drawing;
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

        /// <summary>Clicks the middle of a cell of a grid's view as the mouse does (the view finds the cell a click ends on at the pointer).</summary>
        public static void ClickCell(DataGridView view, int column, int row)
        {
            Rectangle box = view.GetCellDisplayRectangle(column, row, false);
            Point center = new Point(box.X + box.Width / 2, box.Y + box.Height / 2);
            Cursor.Position = view.PointToScreen(center);
            MouseEventArgs click = new MouseEventArgs(MouseButtons.Left, 1, center.X, center.Y, 0);
            foreach (string name in new[] { "OnMouseDown", "OnMouseUp", "OnMouseClick" })
                typeof(DataGridView).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(view, new object[] { click });
            Application.DoEvents();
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
