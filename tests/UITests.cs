/*
 * Tests a settings window and a change tracker. The first test snapshots the ZFDetectService
 * registry values, writes known ones, and opens MainForm to check that each control shows them. It
 * then edits some controls, clicks save, checks what reaches the registry, and finally restores
 * the snapshot. The second test checks WatchControlChange against each control type.
 */
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;
using ZFDetectServiceUI;

namespace Tests
{
    public class UITests
    {
        /// <summary>
        /// Index order here is shared by Write, Read and the arrays in the first test; the last two
        /// entries hold "yes"/"no" for the two check boxes.
        /// </summary>
        static readonly string[] Names = { "input-folder", "zugferd-folder", "others-folder", "errors-folder", "subfolders", "structure" };

        /// <summary>Opens the settings' key anew each time: Mono closes a key for every holder once one disposes it.</summary>
        static RegistryKey Settings() => Registry.LocalMachine.CreateSubKey(@"SOFTWARE\ZFDetectService");

        /// <summary>
        /// A null entry deletes its value, passing false so a missing value raises no error, so
        /// writing back a Read snapshot also removes values that were absent before.
        /// </summary>
        static void Write(string[] values)
        {
            using (RegistryKey key = Settings())
                for (int i = 0; i < Names.Length; i++)
                    if (values[i] == null)
                        key.DeleteValue(Names[i], false);
                    else
                        key.SetValue(Names[i], values[i]);
        }

        /// <summary>
        /// Values that are absent come back as null, which Write then turns back into deletions.
        /// </summary>
        static string[] Read()
        {
            using (RegistryKey key = Settings())
                return Names.Select(n => (string)key.GetValue(n)).ToArray();
        }

        [Fact]
        public void TheWindowLoadsTheSettingsAndSaveWritesThemBack()
        {
            // The snapshot is taken before any write, so the finally block can restore the
            // machine's settings even when an assertion fails.
            string[] saved = Read();
            try
            {
                Write(new[] { "/in", "/zf", "/others", "/errors", "yes", "no" });

                using (var form = new MainForm())
                {
                    form.Show();
                    Assert.Equal("/in", form.Controls["textBoxInput"].Text);
                    Assert.Equal("/zf", form.Controls["textBoxZf"].Text);
                    Assert.Equal("/others", form.Controls["textBoxOther"].Text);
                    Assert.Equal("/errors", form.Controls["textBoxErrors"].Text);
                    Assert.True(((CheckBox)form.Controls["checkBoxSubfolders"]).Checked);
                    Assert.False(((CheckBox)form.Controls["checkBoxStructure"]).Checked);

                    // One text box and both check boxes are flipped, so the save must write both
                    // kinds of control, giving "/invoices", "no", "yes".
                    form.Controls["textBoxZf"].Text = "/invoices";
                    ((CheckBox)form.Controls["checkBoxSubfolders"]).Checked = false;
                    ((CheckBox)form.Controls["checkBoxStructure"]).Checked = true;
                    ((ToolStrip)form.Controls["mainToolStrip"]).Items["btnSaveSettings"].PerformClick();
                }

                Assert.Equal(new[] { "/in", "/invoices", "/others", "/errors", "no", "yes" }, Read());
            }
            finally
            {
                Write(saved);
            }
        }

        [Fact]
        public void WatchControlChangeMarksEachWatchedControlTypeAndNochangesClears()
        {
            var wcc = new WatchControlChange();
            // The ComboBox gets an item before it is registered, so index 0 is valid.
            var changes = new System.Action[]
            {
                () => { var c = new TextBox(); wcc.AddControl(c); c.Text = "x"; },
                () => { var c = new NumericUpDown(); wcc.AddControl(c); c.Value = 1; },
                () => { var c = new CheckBox(); wcc.AddControl(c); c.Checked = true; },
                () => { var c = new ComboBox(); c.Items.Add("x"); wcc.AddControl(c); c.SelectedIndex = 0; },
                () => { var c = new RadioButton(); wcc.AddControl(c); c.Checked = true; },
            };
            // Each pass first asserts no change, so Nochanges must clear the previous pass's flag.
            foreach (var change in changes)
            {
                Assert.False(wcc.AreChanges());
                change();
                Assert.True(wcc.AreChanges());
                wcc.Nochanges();
            }

            // A Label's text change must not count as a change.
            var label = new Label();
            wcc.AddControl(label);
            label.Text = "x";
            Assert.False(wcc.AreChanges());
        }
    }
}
