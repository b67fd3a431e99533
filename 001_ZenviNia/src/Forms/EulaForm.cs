/*
 * Shows a modal license dialog whose result is true only when Accept is pressed, and false on
 * Cancel or any other close. The license text is read from a text file in the same directory as
 * the executing assembly. If reading fails, a fallback message stays in place. Accept starts
 * disabled, and checking the acceptance checkbox enables it.
 */
using System;
using System.Linq;
using Eto.Forms;
using Eto.Drawing;
using System.IO;
using System.Reflection;

namespace ZenviNia.Forms
{
    internal class EulaForm : Dialog<bool>
    {
        public EulaForm() : base()
        {
            this.Padding = new Eto.Drawing.Padding(5);
            // Set before anything else so that closing the window without pressing a button yields
            // false.
            this.Result = false;
            this.Title = "ZenviNia EULA";
            this.Height = 600; this.Width = 1000;
            WindowStyle = Eto.Forms.WindowStyle.Default;
            Eto.Drawing.Padding sq = new Padding() { Bottom = 5, Left = 5, Right = 5, Top = 10 };
            Eto.Drawing.Size s = new Size(5, 5);
            DefaultButton = new Button() { Text = "Accept" };
            DefaultButton.Click += (object sender, EventArgs e) => { Close(true); };
            // Stays disabled until the checkbox handler enables it, so Accept cannot be chosen
            // before the terms are ticked.
            DefaultButton.Enabled = false;
            AbortButton = new Button() { Text = "Cancel" };
            AbortButton.Click += (object sender, EventArgs e) => { Close(false); };
            TextArea ta = new TextArea() { ReadOnly = true, Text = "EULA not found, please review from https://licensing.example/eula" };
            // Any exception, such as a missing or unreadable file, is swallowed and the fallback
            // text is kept.
            try
            {
                string locn = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                locn = Path.Combine(locn, "ZenviNia Pty Ltd EULA.txt");
                ta.Text = File.ReadAllText(locn);
            }
            catch (Exception) { }
            var tc = new TableLayout() { Padding = sq, Spacing = s };
            tc.Rows.Add(new TableRow(ta));
            CheckBox cb = new CheckBox() { Text = "I accept the terms in the License Agreement", Checked = false };
            cb.CheckedChanged += new EventHandler<EventArgs>(Cb_CheckedChanged);
            var tc2 = new TableLayout() { Padding = sq, Spacing = s };
            // The buttons and checkbox share one row, which the outer layout places above the text
            // area.
            tc2.Rows.Add(new TableRow(DefaultButton, AbortButton, cb));
            base.Content = new TableLayout()
            {
                Padding = new Padding(5),
                Spacing = new Size(5, 5),
                Rows = { new TableRow(tc2), new TableRow(tc) }
            };
        }
        private void Cb_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            if(cb != null)
            {
                if (cb.Checked.Value)
                    DefaultButton.Enabled = true;
            }
        }
        private void OkButton_Click(object sender, EventArgs e)
        {
            Close(true);
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            Close(false);
        }
    }
}
