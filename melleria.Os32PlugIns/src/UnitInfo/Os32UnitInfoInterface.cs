/*
 * Shows one Os32UnitInfoPlugin. The view creates its own plugin and registers itself as that
 * plugin's Interface, so the plugin calls UpdateView whenever its data or group name changes.
 * UpdateView rebuilds the unit text and the register list from the plugin's UnitInfos, and the
 * export button writes the registers to a CSV file.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using melleria.PlugIn;

namespace melleria.Os32PlugIns.UnitInfo
{
    /// <summary>
    /// The view of the unit information plug-in: the unit's text and group, its registers, and
    /// the CSV export of them.
    /// </summary>
    public class Os32UnitInfoInterface : UserControl
    {
        /// <summary>
        /// Each view creates and owns its plugin, and the property below hands it out.
        /// </summary>
        private Os32UnitInfoPlugin _Plugin = new Os32UnitInfoPlugin();
        private Label _HeadLine = new Label();
        private Label _UnitText = new Label();
        private ListView _List = new ListView();
        private Button _Export = new Button();

        public Os32UnitInfoPlugin Os32UnitInfoPlugin
        {
            get { return _Plugin; }
        }

        public Os32UnitInfoInterface()
        {
            _HeadLine.Text = "Unit information";
            _HeadLine.Dock = DockStyle.Top;
            _HeadLine.Height = 22;
            _HeadLine.TextAlign = ContentAlignment.MiddleLeft;
            _HeadLine.Font = new Font(Font, FontStyle.Bold);
            _HeadLine.ForeColor = SystemColors.ControlLightLight;
            _HeadLine.BackColor = Color.RoyalBlue;

            _UnitText.Dock = DockStyle.Top;
            _UnitText.Height = 36;

            _List.Dock = DockStyle.Fill;
            _List.View = View.Details;
            _List.FullRowSelect = true;
            _List.Columns.Add("Name", 110);
            _List.Columns.Add("Code", 45);
            _List.Columns.Add("Value", 110);

            _Export.Text = "Export CSV ...";
            _Export.Dock = DockStyle.Bottom;
            _Export.Click += Export_Click;

            // Docked controls are laid out from the last added backwards. The headline, added
            // last, sits topmost with the unit text below it and the button at the bottom, and the
            // list, added first, fills the rest.
            Controls.Add(_List);
            Controls.Add(_Export);
            Controls.Add(_UnitText);
            Controls.Add(_HeadLine);
            // With this link the plugin's Init, SetGroupName and Clear refresh this view.
            _Plugin.Interface = this;
            UpdateView(_Plugin);
        }

        /// <summary>
        /// Shows the visible registers that are read from the unit.
        /// </summary>
        public void UpdateView(Os32UnitInfoPlugin Plugin)
        {
            // A call from another thread is queued onto the UI thread, and the method returns at
            // once without waiting for it.
            if (InvokeRequired)
            {
                BeginInvoke(new Action<Os32UnitInfoPlugin>(UpdateView), Plugin);
                return;
            }
            UnitInfos Infos = Plugin.UnitInfos;
            // Only a fully read unit (eState_full) counts. Otherwise the text says "No unit" and
            // export is disabled, though the list still shows any visible registers.
            bool HasUnit = Infos.State == eChildState.eState_full;
            _UnitText.Text = HasUnit ? Infos.ToString() + "\n" + Plugin.GroupName : "No unit";
            _List.BeginUpdate();
            _List.Items.Clear();
            foreach (UnitInfo Item in Infos.Children.Values)
            {
                // Locked registers, which GetCvsFormat also skips, are left out, and so are hidden
                // ones.
                if (!Item.IsLocked && Item.IsVisible)
                    _List.Items.Add(new ListViewItem(new string[] { Item.Text, Item.Code.Value, Item.Value }));
            }
            _List.EndUpdate();
            _Export.Enabled = HasUnit;
        }

        private void Export_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog Dialog = new SaveFileDialog())
            {
                Dialog.Filter = "CSV files (*.csv)|*.csv";
                // The suggested name comes from UnitInfos.Unit, so a unit "X" gives "X.csv".
                Dialog.FileName = _Plugin.UnitInfos.Unit + ".csv";
                if (Dialog.ShowDialog(this) == DialogResult.OK)
                    File.WriteAllText(Dialog.FileName, _Plugin.UnitInfos.GetCvsFormat(";"));
            }
        }
    }
}
