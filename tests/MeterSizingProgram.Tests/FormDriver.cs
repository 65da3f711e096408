using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using MeterSizingProgram;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MeterSizingProgram.Tests
{
    /// <summary>
    /// Drives FormSmartCone as a user would, through its private controls and handlers. Message
    /// boxes and dialogs would block a test, so Run closes every one that opens and keeps its text.
    /// </summary>
    internal static class FormDriver
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>
        /// Creates and shows the main window as Program does, and waits for timer1 to close the
        /// splash.
        /// </summary>
        public static FormSmartCone Start()
        {
            FormSmartCone form = new FormSmartCone();
            form.Show();
            Form splash = Get<Form>(form, "Splash");
            DateTime end = DateTime.Now.AddSeconds(10);
            while (!splash.IsDisposed && DateTime.Now < end)
                Application.DoEvents();
            return form;
        }

        public static T Get<T>(object target, string name)
        {
            return (T)target.GetType().GetField(name, Any).GetValue(target);
        }

        public static void Set(object target, string name, object value)
        {
            target.GetType().GetField(name, Any).SetValue(target, value);
        }

        public static object Call(object target, string name, params object[] args)
        {
            return target.GetType().GetMethod(name, Any, null, args.Select(a => a.GetType()).ToArray(), null).Invoke(target, args);
        }

        public static void Text(Form form, string box, string text)
        {
            Get<TextBox>(form, box).Text = text;
        }

        public static string Text(Form form, string box)
        {
            return Get<TextBox>(form, box).Text;
        }

        public static void Index(Form form, string combo, int index)
        {
            Get<ComboBox>(form, combo).SelectedIndex = index;
        }

        public static void Click(Form form, string item)
        {
            object control = Get<object>(form, item);
            if (control is Button) ((Button)control).PerformClick();
            else ((ToolStripItem)control).PerformClick();
        }

        /// <summary>
        /// Runs action and closes each message box or dialog it opens, after handing a dialog to
        /// inspect. Returns the texts of the message boxes.
        /// </summary>
        public static List<string> Run(Action action, Action<Form> inspect = null)
        {
            List<string> messages = new List<string>();
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                foreach (Form open in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (open.GetType().Name == "MessageBoxForm")
                        messages.Add(Get<string>(open, "msgbox_text"));
                    else if (open.Modal && inspect != null)
                        inspect(open);
                    else
                        continue;
                    open.Close();
                }
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                timer.Dispose();
            }
            return messages;
        }

        /// <summary>
        /// Presses Calculate and returns the messages it showed.
        /// </summary>
        public static List<string> Calculate(Form form)
        {
            return Run(() => Click(form, "buttonCalculate"));
        }

        public static double Number(Form form, string box)
        {
            return double.Parse(Text(form, box));
        }
    }
}
