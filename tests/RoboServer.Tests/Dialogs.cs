/*
 * Answers modal dialogs on the UI thread through a Windows Forms timer, whose ticks also run
 * inside a modal dialog's message loop. Each answer pairs a test for the form with an action, and
 * answers are used strictly in queue order. A form that has been answered or closed is noted in
 * seen, so it is never handled twice. Modal forms that no answer fits are closed once 60 seconds
 * pass without an answer and are recorded in Unexpected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace RoboServer.Tests
{
    /// <summary>
    /// Answers the modal dialogs that a job opens on this thread, in the order given; a modal
    /// dialog that no answer fits is closed after a while and noted in Unexpected.
    /// </summary>
    public sealed class Dialogs : IDisposable
    {
        private readonly Timer timer = new Timer { Interval = 50 };
        private readonly Queue<KeyValuePair<Func<Form, bool>, Action<Form>>> answers = new Queue<KeyValuePair<Func<Form, bool>, Action<Form>>>();
        private readonly List<Form> seen = new List<Form>();
        /// <summary>
        /// Starting at construction means the 60-second wait also counts from when the helper was
        /// made.
        /// </summary>
        private DateTime lastAnswer = DateTime.Now;

        public readonly List<string> Unexpected = new List<string>();

        public Dialogs()
        {
            timer.Tick += Tick;
            timer.Start();
        }

        public int Left
        {
            // Counts answers not yet used; 0 means every expected dialog appeared.
            get { return answers.Count; }
        }

        public Dialogs Then<T>(Action<T> answer) where T : Form
        {
            // The match uses "is", so Then<Form> fits any modal form.
            answers.Enqueue(new KeyValuePair<Func<Form, bool>, Action<Form>>(form => form is T, form => answer((T)form)));
            return this;
        }

        public Dialogs ThenMessage(Action<string> read)
        {
            answers.Enqueue(new KeyValuePair<Func<Form, bool>, Action<Form>>(form => form.GetType().Name == "MessageBoxForm",
                form =>
                {
                    FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    // The box's text is read from its private field when the type has one, and
                    // otherwise from all the texts in the form.
                    read(text != null ? (string)text.GetValue(form) : string.Join(" ", Texts(form)));
                    form.Close();
                }));
            return this;
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            // Searches all descendants and takes the first match; a missing name throws
            // IndexOutOfRangeException.
            return (T)parent.Controls.Find(name, true)[0];
        }

        private static IEnumerable<string> Texts(Control control)
        {
            yield return control.Text;
            foreach (Control child in control.Controls)
            {
                foreach (string text in Texts(child))
                {
                    yield return text;
                }
            }
        }

        private void Tick(object sender, EventArgs e)
        {
            // The list is copied because closing forms changes OpenForms during the loop.
            foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.Modal && !seen.Contains(f)).ToList())
            {
                // Only the head of the queue is tried, so a form that fits a later answer waits.
                if (answers.Count > 0 && answers.Peek().Key(form))
                {
                    Action<Form> answer = answers.Dequeue().Value;
                    seen.Add(form);
                    lastAnswer = DateTime.Now;
                    // BeginInvoke runs the answer after Tick returns, inside the dialog's own
                    // loop; at most one form is answered per tick.
                    form.BeginInvoke(new Action(() => answer(form)));
                    return;
                }
                if (DateTime.Now - lastAnswer > TimeSpan.FromSeconds(60))
                {
                    Unexpected.Add(form.GetType().Name + ": " + string.Join(" ", Texts(form)));
                    seen.Add(form);
                    form.Close();
                }
            }
        }

        public void Dispose()
        {
            timer.Dispose();
        }
    }
}
