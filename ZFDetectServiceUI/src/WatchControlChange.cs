using System;
using System.Windows.Forms;

namespace ZFDetectServiceUI
{
    /// <summary>
    /// Simple utility class to check state of controls.
    /// </summary>
    class WatchControlChange
    {
        /// <summary>
        /// Initialise changed state.
        /// </summary>
        public WatchControlChange()
        {
            IsChanged = false;
        }

        /// <summary>
        /// Flag if any control changed state.
        /// </summary>
        public bool IsChanged { get; set; }

        /// <summary>
        /// Sets no any control they state changed flag.
        /// </summary>
        public void Nochanges()
        {
            IsChanged = false;
        }

        /// <summary>
        /// Returns flag if any control changed his state. 
        /// </summary>
        /// <returns>True, controls changed state.</returns>
        public bool AreChanges()
        {
            return IsChanged;
        }

        /// <summary>
        /// Register control for watching.
        /// </summary>
        /// <param name="ctrl"></param>
        public void AddControl(Control ctrl)
        {
            // Types not listed here, including DataGridView, get no handler and never set the
            // flag. Registering a control twice adds a second handler with the same effect.
            if (ctrl is TextBox)
            {
                (ctrl as TextBox).TextChanged += WatchControlChange_TextChanged;
            }
            else if (ctrl is NumericUpDown)
            {
                (ctrl as NumericUpDown).ValueChanged += WatchControlChange_ValueChanged;
            }
            else if (ctrl is CheckBox)
            {
                (ctrl as CheckBox).CheckedChanged += WatchControlChange_CheckedChanged;
            }
            else if (ctrl is ComboBox)
            {
                (ctrl as ComboBox).SelectedIndexChanged += WatchControlChange_SelectedIndexChanged;
            }
            else if (ctrl is RadioButton)
            {
                (ctrl as RadioButton).CheckedChanged += WatchControlChange_CheckedChanged;
            }
            else if (ctrl is DataGridView)
            {
            }
        }

        private void WatchControlChange_SelectedIndexChanged(object sender, EventArgs e)
        {
            IsChanged = true;
        }

        private void WatchControlChange_CheckedChanged(object sender, EventArgs e)
        {
            IsChanged = true;
        }

        private void WatchControlChange_ValueChanged(object sender, EventArgs e)
        {
            IsChanged = true;
        }

        private void WatchControlChange_TextChanged(object sender, EventArgs e)
        {
            IsChanged = true;
        }
    }
}
