/*
 * A WinForms control for one monitored channel. DataSourceChanged fills the drop-down list with
 * variables, and choosing one passes it to the attached Channel. The Start/Stop button starts or
 * stops that channel. While it runs, the Channel's LastEntryChanged event sends minimum, maximum
 * and last value through the Update methods, which move each write onto the UI thread. A new data
 * source first calls Stopping, so the control always returns to its stopped, empty state before
 * the list is rebuilt.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using melleria.motProtocol;

namespace melleria.Os32PlugIns.Monitor
{
    public partial class ChannelControl : UserControl
    {
        private string _Name = "Channel 0";
        /// <summary>
        /// Hides the inherited Control.Name; setting it also writes the group box caption.
        /// </summary>
        public string Name
        {
            get { return _Name; }
            set
            {
                _Name = value;
                gBoxMain.Text = _Name;
            }
        }

        private Os32MonitorDS230MinMaxPlugIn.Channel _Channel = null;
        /// <summary>
        /// Assigning a non-null channel subscribes this control to its LastEntryChanged event;
        /// assigning null only clears the reference.
        /// </summary>
        public Os32MonitorDS230MinMaxPlugIn.Channel ChannelData
        {
            get { return _Channel; }
            set
            {
                _Channel = value;
                if (_Channel == null) return;
                _Channel.LastEntryChanged += Channel_LastEntryChanged;
            }
        }

        private Color _TextColor = Color.Black;
        public Color TextColor
        {
            get { return _TextColor; }
            set
            {
                // An equal colour returns early, so the label and combo box are not touched.
                if (_TextColor.Equals(value)) return;
                _TextColor = value;
                lblVariableName.ForeColor = value;
                cboxData.ForeColor = value;
            }
        }

        public ChannelControl()
        {
            InitializeComponent();
            cboxData.SelectedIndexChanged += CboxData_SelectedIndexChanged;
        }

        /// <summary>
        /// May run on the channel's thread. Values come from the sender's history, not from
        /// _Channel, and each is passed through an Update method that switches to the UI thread if
        /// needed.
        /// </summary>
        private void Channel_LastEntryChanged(object sender, EventArgs e)
        {
            if (sender == null) return;
            Os32MonitorDS230MinMaxPlugIn.Channel data =
                (Os32MonitorDS230MinMaxPlugIn.Channel)sender;
            UpdateMinimum(data.History.Minimum.ToString());
            UpdateMaximum(data.History.Maximum.ToString());
            UpdateValue(data.History.LastEntry.ValueString);
        }

        /// <summary>
        /// Unchanged text returns before any Invoke or repaint. Off the UI thread the method calls
        /// itself again through Invoke and returns. Refresh repaints at once rather than waiting
        /// for the message loop.
        /// </summary>
        private void UpdateMinimum(string Minimum)
        {
            if(tbxMinimum.Text.Equals(Minimum)) return;
            if (tbxMinimum.InvokeRequired)
            {
                tbxMinimum.Invoke(new Action<string>(UpdateMinimum),
                    new object[] { Minimum });
                return;
            }
            tbxMinimum.Text = Minimum;
            tbxMinimum.Refresh();
        }

        private void UpdateMaximum(string Maximum)
        {
            if (tbxMaximum.Text.Equals(Maximum)) return;
            if (tbxMaximum.InvokeRequired)
            {
                tbxMaximum.Invoke(new Action<string>(UpdateMaximum),
                    new object[] {Maximum});
                return;
            }
            tbxMaximum.Text = Maximum;
            tbxMaximum.Refresh();
        }

        private void UpdateValue(string Value)
        {
            if(tbxValue.Text.Equals(Value)) return;
            if (tbxValue.InvokeRequired)
            {
                tbxValue.Invoke(new Action<string>(UpdateValue),
                    new object[] {Value});
                return;
            }
            tbxValue.Text = Value;
            tbxValue.Refresh();
        }

        /// <summary>
        /// Clone of the current data source; CboxData_SelectedIndexChanged looks up the chosen
        /// variable here by its id.
        /// </summary>
        VariablenBase _Data = null;
        public void DataSourceChanged(object sender, Os32MonitorDS230MinMaxPlugIn.EventArgsDataSourceChanged NewData)
        {
            if (NewData == null) return;
            if (cboxData.InvokeRequired)
            {
                cboxData.Invoke(new Action<Object, Os32MonitorDS230MinMaxPlugIn.EventArgsDataSourceChanged>(DataSourceChanged), 
                    new Object[] { sender, NewData });
                return;
            }
            // Stopping writes to controls directly, so it must run after the thread switch above.
            Stopping();
            _Data = (VariablenBase) NewData.DataSource.Clone();
            cboxData.Items.Clear();
            foreach (VariableBase child in _Data.Children.Values)
            {
                // Item text is "Id: Text", e.g. "12: Speed"; the selection handler parses the part
                // before the first colon back into the id 12.
                string sErg = child.Id + ": " + child.Text;
                int iaErg = cboxData.Items.Add(sErg);
            }
            // Setting index 0 raises SelectedIndexChanged, so the first variable is handed to the
            // channel at once. An empty list leaves the selection unset.
            if (cboxData.Items.Count > 0)
                cboxData.SelectedIndex = 0;
        }

        private void btnStartStop_Click(object sender, EventArgs e)
        {
            // The button text doubles as the run state. Starting clears the history first, so
            // minimum and maximum cover only this run. The list is locked while running, so the
            // variable cannot change mid-run.
            if (btnStartStop.Text == "Start")
            {
                btnStartStop.Text = "Stop";
                cboxData.Enabled = false;
                if (_Channel != null)
                {
                    _Channel.ClearHistory();
                    _Channel.Start();
                }
            }
            else
            {
                btnStartStop.Text = "Start";
                cboxData.Enabled = true;
                if (_Channel != null)
                {
                    _Channel.Stop();
                }
            }
        }

        private void CboxData_SelectedIndexChanged(object sender, EventArgs e)
        {

            lblVariableName.Text = (string)cboxData.SelectedItem;
            string[] sNeu = lblVariableName.Text.Split(':');
            int iID = 0;
            // Text without a numeric id before the colon leaves the channel's variable unchanged.
            if (!int.TryParse(sNeu[0], out iID)) return;
            VariableBase choosenVariable = _Data.Children[iID];
            if (_Channel != null)
            {
                _Channel.NewSelectVariable(choosenVariable);
            }
        }

        /// <summary>
        /// Public reset that stops the channel, re-enables selection and blanks all three value
        /// boxes. It must be called on the UI thread, and it returns true on every path.
        /// </summary>
        public bool Stopping()
        {
            if (_Channel != null)
            {
                _Channel.Stop();
            }
            btnStartStop.Text = "Start";
            cboxData.Enabled = true;
            tbxValue.Text = "";
            tbxMinimum.Text = "";
            tbxMaximum.Text = "";
            return true;
        }

     }
}
