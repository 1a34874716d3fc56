/*
 * Shows one monitored value on a sliding-scale gauge and keeps a small Down/Idle/Start/Run/Stop
 * state machine next to the Os32MonitorPlugin it creates and owns. Construction runs InitData,
 * which builds the designer controls, links the plugin back to this control and then calls
 * Starting, so a new control ends in Run with the plugin active. The plugin's cycle pushes each
 * read Variable into Update, which marshals to the UI thread and writes a scaled value to the
 * gauge. SetupFamilyName classifies the unit family once, and that classification sets the gauge
 * headline, range and shadow and also picks the scaling that Update applies. The menu item and
 * toolbar button reflect the state and raise NewMonitorStarting when clicked.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace melleria.Os32PlugIns.Monitor
{
    public partial class Os32MonitorInterface : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Starts as Down, but InitData sets Idle and Starting then moves it to Run; Stopping
        /// brings it back to Idle.
        /// </summary>
        private MonitorState _State = MonitorState.Down;
                /// <summary>
                /// Created with the control; InitData sets its Interface to this control so the
                /// plugin can cast back to it and call Update, SetToSafetyUnit and SetupFamilyName.
                /// </summary>
                private Os32MonitorPlugin _PlugIn = new Os32MonitorPlugin();

        public string HeadLineText
        {
            get
            {
                return slidingScale31.HeadlineText;
            }
            set
            {
                slidingScale31.HeadlineText = value;
            }
        }
        public MonitorState State
        {
            get
            {
                return _State;
            }
        }

        /// <summary>
        /// Raised only from the click handler, with the control's Name, the current state and Start
        /// as the requested state; the handler changes no state itself.
        /// </summary>
        public event System.EventHandler<ActivityChangingEventArgs> NewMonitorStarting;

        private void OnNewMonitorStarting(object sender, MonitorState CurrentState, MonitorState NewState)
        {
            if (NewMonitorStarting != null)
            {
                 NewMonitorStarting(sender, new ActivityChangingEventArgs(this.Name, CurrentState, NewState));
            }
        }

        /// <summary>
        /// Both the menu item and the toolbar button are wired to this handler; a click on an
        /// already checked item does nothing.
        /// </summary>
        private void toolStripMenuDiffCounter_Click(object sender, EventArgs e)
        {
            if (!toolStripMenuDiffCounter.Checked)
            {
                OnNewMonitorStarting(toolStripMenuDiffCounter, _State, MonitorState.Start);
            }
        }

        /// <summary>
        /// Holds one of "Default", "DiffCounter", "DisplayUnits" or "NonStandard", written by
        /// SetupFamilyName and read by Update to pick the scaling.
        /// </summary>
        private string _DiffCounterType = "Default";

        public Os32MonitorInterface()
        {
            InitData(this.GetType().Name);
        }

        public Os32MonitorInterface(string Name)
        {
            InitData(Name);
        }

        private void InitData(string Name)
        {
            // Must run first, because every following line touches controls that it creates.
            InitializeComponent();

            _PlugIn.Interface = this;

            this.Name = Name;
            // The IsAvailable setter enables and shows the menu item, button and separators; the
            // next lines then disable the menu item and button again.
            IsAvailable = true;
            _PlugIn.IsActive = false;
            _State = MonitorState.Idle;

            toolStripMenuDiffCounter.Tag = "STANDARD";
            toolStripMenuDiffCounter.Enabled = false;
            toolStripButtonDiffCounter.Tag = "STANDARD";
            toolStripButtonDiffCounter.Enabled = false;

            // State was just set to Idle, so this call succeeds and leaves the plugin active, the
            // menu item checked and the state at Run.
            Starting();
        }

        public Os32MonitorPlugin Os32MonitorPlugin
        {
            get
            {
                return _PlugIn;
            }
        }

        public bool Starting()
        {
            // Only an Idle monitor can start; a second call returns false. Start is only an
            // intermediate value that is overwritten with Run before the method returns.
            if (_State != MonitorState.Idle) { return false; }

            _State = MonitorState.Start;

            _PlugIn.IsActive = true;

            toolStripMenuDiffCounter.Checked = true;
            toolStripButtonDiffCounter.Enabled = false; 

            _State = MonitorState.Run;

            UpdateMenu();

            return true;
        }

        public bool Stopping()
        {
            // Refuses from Idle or Stop; from any other state, such as Run, it unchecks the item,
            // re-enables the button, deactivates the plugin and ends at Idle.
            if (_State == MonitorState.Idle) { return false; }
            if (_State == MonitorState.Stop) { return false; }

            _State = MonitorState.Stop;

            toolStripMenuDiffCounter.Checked = false;
            toolStripButtonDiffCounter.Enabled = true; 
            _PlugIn.IsActive = false;

            _State = MonitorState.Idle;

            UpdateMenu();

            return true;
        }

        public void Update(Variable Source)
        {
            // Off the UI thread the call re-enters itself through Invoke, which waits until the UI
            // thread has run it; only then are the gauge properties written.
            if (this.InvokeRequired)
            {
                this.Invoke(new Action<Variable>(Update), Source);
            }
            else
            {
                // Only the DiffCounter type scales, using integer division that truncates toward
                // zero: 12345 becomes 123 and -150 becomes -1. Every other type shows the raw
                // value.
                if (_DiffCounterType == "DiffCounter")
                {
                    slidingScale31.Value = Auswertung_Divider100(Source.Value);
                }
                else if (_DiffCounterType == "DisplayUnits")
                {
                    slidingScale31.Value = Auswertung_OneToOne(Source.Value);
                }
                else if (_DiffCounterType == "NonStandard")
                {
                    slidingScale31.Value = Auswertung_OneToOne(Source.Value);
                }
                else
                {
                    slidingScale31.Value = Auswertung_OneToOne(Source.Value);
                }
            }
        }

        public void SetToSafetyUnit(bool IsSafetyUnit)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Action<bool>(SetToSafetyUnit), IsSafetyUnit);
            }
            else
            {
                // A safety unit gets the Info background and black headline text; a normal unit
                // returns to the Window background.
                if (IsSafetyUnit)
                {
                    slidingScale31.HeadlineTextColor = Color.Black;
                    this.BackColor = SystemColors.Info;
                    slidingScale31.BackColor = SystemColors.Info;
                }
                else
                {
                    slidingScale31.HeadlineTextColor = SystemColors.ControlLightLight;
                    this.BackColor = SystemColors.Window;
                    slidingScale31.BackColor = SystemColors.Window;
                }
            }
        }

        public void SetupFamilyName(string FamilyName)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Action<string>(SetupFamilyName), FamilyName);
            }
            else
            {
                // Example: "ZD340-01" is cut to "ZD340", classed as DiffCounter, and the gauge
                // gets the headline "Output Value [%]", range 200 and no shadow. A family found in
                // no list gets range 100 with the shadow on.
                _DiffCounterType = GetDiffCounterType(FamilyName);

                if (_DiffCounterType == "DiffCounter")
                {
                    this.SetupDiffCounter("Output Value [%]", 200, false);
                }
                else if (_DiffCounterType == "DisplayUnits")
                {
                    this.SetupDiffCounter("Display Value", 100, false);
                }
                else if (_DiffCounterType == "NonStandard")
                {
                    this.SetupDiffCounter("Input Value", 100, false);
                }
                else
                {
                    this.SetupDiffCounter("Differential Counter", 100, true);
                }
            }
        }

        private void SetupDiffCounter(string HeadLine, int Range, bool ShadowEnabled)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Action<string, int, bool>(SetupDiffCounter), HeadLine, Range, ShadowEnabled);
            }
            else
            {
                slidingScale31.HeadlineText = HeadLine;
                slidingScale31.SlidingScaleScaleRange = Range;
                slidingScale31.SlidingScaleShadowEnabled = ShadowEnabled;
            }
        }

        private string GetDiffCounterType(string FamilyName)
        {
            const string DefaultType = "Default";

            string Name = "";

            // Only the first five characters identify the family; a shorter name is compared
            // whole.
            if (FamilyName.Length > 5)
            {
                Name = FamilyName.Substring(0, 5);
            }
            else
            {
                Name = FamilyName;
            }

            string Class_DiffCounter = "DZ260,DZ270,FU251,FU252,IP251,ID330,ID340,IV251,QD340,QD330,SD340,UF251,WD251,ZD340,ZD330,ZR340,ZU251,ZU252,UZ210,ZU210";
            string Class_DisplayUnits = "AX340,DX340,FX340,PX340,QX340,RX340,IX340,SX340,ZX340,DX345,DX346,AX342,AX345,AX346,AX347,AX348,IX342,IX345,IX346";
            string Class_NonStandard = "PR210";

            // Contains does a substring search on the comma-joined text, and the lists are tried
            // in order, so a short name such as "ZD3" that occurs inside an entry is classed by
            // the first list that contains it.
            if (Class_DiffCounter.Contains(Name) == true)
            {
                return "DiffCounter";
            }
            else if (Class_DisplayUnits.Contains(Name))
            {
                return "DisplayUnits";
            }
                else if (Class_NonStandard.Contains(Name))
            {
                return "NonStandard";
            }
            return DefaultType;
        }

        private int Auswertung_Divider100(int Data)
        {
            return Data / 100;
        }

        private int Auswertung_OneToOne(int Data)
        {
            return Data;
        }

        private bool _IsAvailable = false;

        /// <summary>
        /// Setting false also deactivates the plugin and forces Idle without calling UpdateMenu. In
        /// both cases the button and separators are disabled, and only their visibility follows the
        /// value.
        /// </summary>
        public bool IsAvailable
        {
            get
            {
                return _IsAvailable;
            }
            set
            {
                _IsAvailable = value;

                if (!value)
                {
                    _PlugIn.IsActive = false;
                    _State = MonitorState.Idle;
                }

                toolStripMenuDiffCounter.Enabled = _IsAvailable;
                toolStripButtonDiffCounter.Enabled = false;
                toolStripSeparator1.Enabled = false;
                toolStripSeparator2.Enabled = false;

                toolStripMenuDiffCounter.Visible = _IsAvailable;
                toolStripButtonDiffCounter.Visible = _IsAvailable;
                toolStripSeparator1.Visible = _IsAvailable;
                toolStripSeparator2.Visible = _IsAvailable;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public ToolStripMenuItem Menu
        {
            get
            {
                return toolStripMenuDiffCounter;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public StatusStrip StatusStripMain
        {
            get
            {
                return null;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public ToolStrip ToolStripMain
        {
            get
            {
                return toolStripMain;
            }
        }

        /// <summary>
        /// The plugin can be activated only while the menu item is checked; when it is unchecked
        /// the plugin is set inactive whatever Value is.
        /// </summary>
        public void SetActive(bool Value)
        {
            if (toolStripMenuDiffCounter.Checked)
            {
                _PlugIn.IsActive = Value;
            }
            else
            {
                _PlugIn.IsActive = false;
            }

            return;
        }

        public bool IsSelect
        {
            get
            {
                return toolStripMenuDiffCounter.Checked;
            }
            set
            {
                // Setting true only enables the drop-down items and does not activate the plugin;
                // setting false also deactivates the plugin through SetActive.
                toolStripMenuDiffCounter.Checked = value;

                foreach (ToolStripItem Item in toolStripMenuDiffCounter.DropDownItems)
                {
                    Item.Enabled = value;
                }

                if (!value)
                {
                    bool NewState = value;
                    SetActive(NewState);
                }
            }
        }

        /// <summary>
        /// Returns xml data from XmlStructurDocument
        /// </summary>
        public XmlNode GetXml(XmlDocument XmlDoc)
        {
            // A null document yields null, so callers must check the result before appending it.
            if (XmlDoc == null)
            {
                return null;
            }

            // If the plugin data returns no XML, the result is an empty DiffCounter element.
            XmlNode Knoten = XmlDoc.CreateElement("DiffCounter");
            XmlNode Child;

            // Adding binding information if the target is bound
            if ((Child = _PlugIn.Data.GetXml(XmlDoc)) != null)
            {
                Knoten.AppendChild(Child);
            }

            return Knoten;
        }

        public void Update(string Unit, string Firmware)
        {
            // An empty or null unit disables the menu item and button and deactivates the plugin.
            // Any other unit enables the menu item and activates the plugin, but the button stays
            // disabled.
            if (string.IsNullOrEmpty(Unit))
            {
                if (toolStripMenuDiffCounter.Enabled)
                {
                    toolStripMenuDiffCounter.Enabled = false;
                    toolStripButtonDiffCounter.Enabled = false;
                }

                if (_PlugIn.IsActive)
                {
                    _PlugIn.IsActive = false;
                }

                return;
            }

            toolStripMenuDiffCounter.Enabled = true;
            toolStripButtonDiffCounter.Enabled = false; 

            if (!_PlugIn.IsActive)
            {
                _PlugIn.IsActive = true;
            }
        }

        private void UpdateMenu()
        {
            // The "Click for selection" tooltip appears only while the menu item is enabled and
            // unchecked; in every other case both tooltips are cleared.
            if (toolStripMenuDiffCounter.Enabled)
            {
                if (toolStripMenuDiffCounter.Checked)
                {
                    toolStripMenuDiffCounter.ToolTipText = "";
                    toolStripButtonDiffCounter.ToolTipText = "";
                    toolStripButtonDiffCounter.AutoToolTip = false;
                }
                else
                {
                    toolStripMenuDiffCounter.ToolTipText = "Click for selection";
                    toolStripButtonDiffCounter.ToolTipText = "Click for selection";
                    toolStripButtonDiffCounter.AutoToolTip = true;
                }
            }
            else
            {
                toolStripMenuDiffCounter.ToolTipText = "";
                toolStripButtonDiffCounter.ToolTipText = "";
                toolStripButtonDiffCounter.AutoToolTip = false;
            }
        }
    }
}
