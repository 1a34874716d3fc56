/*
 * Provides a WinForms control for watching device variables: a pages tree lists the variable
 * groups of the plugin's current unit, a second tree lists the variables of the selected group,
 * and a list view shows the used variables with live values pushed in through Update. Every menu,
 * toolbar and tree action becomes an eEventList event passed to StateMashine, which acts according
 * to _CurrentState (Init, Unloaded, ShowOverView, EditCurrent) and reconfigures the menus and
 * _PlugIn.IsActive. Separately, Starting and Stopping move the public _State between Idle and Run.
 * The logging interval is read from and written to an XML file under Os100\Configs in the user's
 * Personal folder.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Drawing;
using System.Xml;
using System.Windows.Forms;

using melleria.controls;

using melleria.PlugIn;

namespace melleria.Os32PlugIns.Monitor
{
    /// <summary>
    /// Nur zur Erinnerung an die Programmier-Regeln:
    /// 
    /// 1. Methode StateMashine ist die einzige Methode in der Änderungen von 
    /// _CurrentState und _State stattfinden.
    /// 
    /// 2. Die Änderung vom _CurrentState nur noch in der Methode StateMashine.
    /// 
    /// 3. Die Änderung vom _State (Variable vom Typ MonitorState) nur noch in den Methoden:
    ///    Stopping(), Starting() , StateMashine()
    ///    
    /// 4. In der StateMashine die Messages an die Methode Update(Variable Source, string Message) senden.
    ///     
    /// Der Monitor wird am Anfang immer gestoppt,
    /// z.B. bei Start(....) wird er auf IDEL gesetzt.
    /// </summary>
    public class Os32MonitorPN350Interface : UserControl
    {
        #region definition der internen Variablen
        /// <summary>
        /// Name der Monitor-Konfigurationsdatei im Ordner Os100\Monitoring\Monitor.
        /// </summary>
        private const string _Os100MonitorFileName = "Os100MonitorStandard2.xml";
        /// <summary>
        /// Zusätzliche Eigenschaften für Anzeige des Monitors:
        /// Entweder bei p-Sicheren Lage zuständig oder nur Standarddaten anzeigen.
        /// </summary>
        private static Os60Colors _Os60Colors = new Os60Colors();//Zusätzliche Eigenschaften für die Anzeige des Monitors, p-sichere oder normal Standart

        private string _FamilyName = "";
        private string _SoftwareVersion = "";

        /// <summary>
        /// Gibt an, in welcher Zustand sich die Anwendung befindet
        /// (z.B.: FrequencyChecking Gestartet oder DiffCounterMonitor Unloaded.
        /// </summary>
        private eInterfaceStates _CurrentState = eInterfaceStates.Init;
        /// <summary>
        /// Overall monitor state exposed through State and kept apart from the UI state
        /// _CurrentState. InitData sets it to Idle, Starting passes from Idle through Start to Run,
        /// Stopping passes through Stop back to Idle, and setting IsAvailable to false forces Idle.
        /// Starting refuses any state but Idle and Stopping refuses Idle or Stop, so a second call
        /// of either in a row returns false.
        /// </summary>
        private MonitorState _State = MonitorState.Down;
        /// <summary>
        /// Plugin that owns the variable data; InitData hands it this control as its Interface and
        /// loads the monitor file into it. Its IsActive flag is the running flag of the monitor:
        /// the start/stop handlers, lvwMain_MouseDown and
        /// HandleChanging_activateLoggingToolStripMenuItem all branch on it, and StartingMonitor is
        /// the only method here that sets it to true.
        /// </summary>
        private Os32MonitorPN350Plugin _PlugIn = new Os32MonitorPN350Plugin();

        /// <summary>
        /// Root-Node vom Treeview
        /// </summary>
        private TreeNode _RootNode = null;
        /// <summary>
        /// Objekt für das Fileobjekt von Os100.
        /// </summary>
        private DirectoryInfo _os100Directory = null;
        /// <summary>
        /// Objekt für das Fileobjekt Os100\Monitoring\Monitor.
        /// </summary>
        private DirectoryInfo _os100MonitorDirectory = null;
        /// <summary>
        /// Objekt für das Fileobjekt Os100MonitorStandard2.xml im Ordner Os100\Monitoring\Monitor.
        /// </summary>
        private FileInfo _Os100MonitorFile = null;
        /// <summary>
        /// Length: Ueberprüfung nach der startbarkeit des Monitor.
        /// </summary>
        private bool _IsAvailable = false;
        /// <summary>
        /// Ueberprüfung ob die ausgewählte Gruppe (Standard1 oder Standard2)
        /// ist p-sicher zuständig.
        /// </summary>
        private bool _IsSafety = false;

        /// <summary>
        /// Steuerung des Loging
        /// </summary>
        private bool _ChangeInIntervals = false;
        /// <summary>
        /// Name der Konfigurationsdatei.
        /// </summary>
        private string _FileName = "OsMonitorPlugin.xml";
        /// <summary>
        /// Objekt vom Typ FileInfo für den Konfigurationsdateinamen.
        /// </summary>
        private FileInfo _FileInfo = null;
        /// <summary>
        /// Objekt vom Typ XmlDocument für das Abspeichern der Konfigurationsdaten.
        /// </summary>
        private XmlDocument _xmlDoc = new XmlDocument();
        /// <summary>
        /// Context-menu entry built in code rather than in InitializeComponent; InitLoggingMenuItem
        /// appends it to contextMenu. Its Tag carries the tree node last clicked or reached by key
        /// in treeViewMain, which activateLoggingToolStripMenuItem_Click reads as its target.
        /// ChangeMenuItem clears that Tag, so every state change that passes this entry through
        /// ChangeMenuItem drops the target until the next click in the tree.
        /// </summary>
        private ToolStripMenuItem activateLoggingToolStripMenuItem = new ToolStripMenuItem();

        #endregion

        /// <summary>
        /// Ereignisse der Zustandsmaschine.
        /// </summary>
        private enum eEventList : int
        {
            /// <summary>
            /// Handled in ShowOverView and EditCurrent, where it clears the variable tree and the
            /// list and moves to Unloaded. While _CurrentState is Init, StateMashine ignores which
            /// event arrives and only runs StateMashineInit, which is how InitData's call with this
            /// event brings the control to Unloaded.
            /// </summary>
            Unloading = -1,
            /// <summary>
            /// The only event accepted in Unloaded; Starting resets _CurrentState to Unloaded and
            /// sends it, which runs Loading and enters ShowOverView.
            /// </summary>
            Loading = 0,
            /// <summary>
            /// Accepted in ShowOverView and EditCurrent; its Data must be a Variablen because
            /// ChangesState_execute_of_ChangingSerialPage casts it, and the handling always ends in
            /// ShowOverView.
            /// </summary>
            ChangingSerialPage = 1,
            /// <summary>
            /// StartingMonitor and StoppingMonitor are accepted only in ShowOverView; the
            /// start/stop handlers pick one of the two from _PlugIn.IsActive.
            /// </summary>
            StartingMonitor = 2,
            StoppingMonitor = 3,
            /// <summary>
            /// ShowingOverview and SaveAndClose lead from EditCurrent back to ShowOverView, Editing
            /// leads the other way; SaveAndClose is the only one of them that calls _PlugIn.Save.
            /// </summary>
            ShowingOverview = 4,
            Editing = 5,
            SaveAndClose = 6,
            /// <summary>
            /// SaveLogging carries a single Variable as Data and is accepted in both working
            /// states; SaveAllLogging saves every used variable of the current group and is
            /// accepted only in ShowOverView.
            /// </summary>
            SaveLogging = 7,
            SaveAllLogging = 8,
            /// <summary>
            /// The configuration view is opened and closed without leaving ShowOverView;
            /// configureLoggingToolStripMenuItem_Click chooses which of the two to send from
            /// lvwMain.Visible.
            /// </summary>
            OpenConfiguration = 9,
            CloseConfiguration = 10,
            /// <summary>
            /// Sent by a double-click or the Enter key in the pages tree with the selected TreeNode
            /// as Data; accepted only in ShowOverView.
            /// </summary>
            SelectedVariablenGroupChanged = 11,
        }

        /// <summary>
        /// Zustände der Oberfläche.
        /// </summary>
        private enum eInterfaceStates : int
        {
            /// <summary>
            /// Starting value of _CurrentState; the first event of any kind leaves it for Unloaded.
            /// </summary>
            Init = 0,
            /// <summary>
            /// The variable tree and the list are empty; only Loading is acted upon.
            /// </summary>
            Unloaded = 1,
            /// <summary>
            /// Main working state: overview tree without checkboxes and the list of used variables,
            /// with the monitor running or stopped as _PlugIn.IsActive says.
            /// </summary>
            ShowOverView = 2,
            /// <summary>
            /// The variable tree shows checkboxes and each check immediately changes IsUsed and the
            /// list; the monitor is held inactive.
            /// </summary>
            EditCurrent = 3,
        }

        /// <summary>
        /// InitializeComponent has to run first because every following step touches the controls
        /// it creates. InitData loads the plugin and drives the state machine from Init to
        /// Unloaded, InitConfigFile then pushes the saved log interval into the text boxes and the
        /// plugin, and InitListViewAnzeige sets up the four list columns whose order Update and
        /// lvwMain_MouseDown depend on. This overload names the control after its type.
        /// </summary>
        public Os32MonitorPN350Interface()
        {
            InitializeComponent();
            InitLoggingMenuItem();
            InitData(this.GetType().Name);
            InitConfigFile();
            InitControlForPages();
            InitListViewAnzeige();
        }
        /// <summary>
        /// Same start-up sequence as the parameterless constructor, except that InitData names the
        /// control after the argument; that name is what NewMonitorStarting reports through
        /// ActivityChangingEventArgs.
        /// </summary>
        public Os32MonitorPN350Interface(string Name)
        {
            InitializeComponent();
            InitLoggingMenuItem();
            InitData(Name);
            InitConfigFile();
            InitControlForPages();
            InitListViewAnzeige();
        }

        #region Eigenschaften und Ereignisse

        /// <summary>
        /// Top headline of the control; SetGroupName changes its text and SetToSafetyUnit its
        /// colors.
        /// </summary>
        public melleria.controls.HeadLine HeadLine
        {
            get { return headLine; }
        }

        public string HeadLineText
        {
            get { return headLine.HeadLineText; }
            set { headLine.HeadLineText = value; }
        }

        /// <summary>
        /// Read-only view of _State; Starting and Stopping are the public ways to change it.
        /// </summary>
        public MonitorState State
        {
            get { return _State; }
        }

        /// <summary>
        /// Raised when the user clicks the monitor menu entry or toolbar button while the entry is
        /// unchecked. The click itself changes no state; the monitor only loads when a subscriber
        /// calls Starting, which checks the entry so further clicks stay silent until Stopping
        /// unchecks it.
        /// </summary>
        public event EventHandler<ActivityChangingEventArgs> NewMonitorStarting;

        /// <summary>
        /// Reports this control's Name together with the current _State and the requested state;
        /// nothing happens when no handler is attached.
        /// </summary>
        private void OnNewMonitorStarting(object sender, MonitorState CurrentState, MonitorState NewState)
        {
            if (NewMonitorStarting != null)
            {
                NewMonitorStarting(sender, new ActivityChangingEventArgs(this.Name, CurrentState, NewState));
            }
        }

        /// <summary>
        /// Shared by toolStripMenuPN350Monitor and toolStripButtonPN350Monitor, both wired to it in
        /// InitializeComponent. The request always names MonitorState.Start as target, whatever
        /// _State currently is.
        /// </summary>
        private void toolStripMenuPN350Monitor_Click(object sender, EventArgs e)
        {
            if (toolStripMenuPN350Monitor.Checked == false)
            {
                OnNewMonitorStarting(sender, _State, MonitorState.Start);
            }
        }

        /// <summary>
        /// Menu entry handed to the host; menuStripMain itself is not added to this control's
        /// Controls, so the entry appears only where the host places it.
        /// </summary>
        [Browsable(false)]
        public ToolStripMenuItem Menu
        {
            get { return toolStripMenuPN350Monitor; }
        }

        /// <summary>
        /// Always null: the control has no status strip, so callers must cope with a null value.
        /// </summary>
        [Browsable(false)]
        public StatusStrip StatusStripMain
        {
            get { return null; }
        }

        /// <summary>
        /// toolStripMain is likewise kept out of this control's Controls and is exposed for the
        /// host to show.
        /// </summary>
        [Browsable(false)]
        public ToolStrip ToolStripMain
        {
            get { return toolStripMain; }
        }

        /// <summary>
        /// Gives the host access to the same plugin instance whose IsActive flag and data this
        /// control drives.
        /// </summary>
        public Os32MonitorPN350Plugin Os32MonitorPlugin
        {
            get { return _PlugIn; }
        }

        #endregion

        /// <summary>
        /// Wires the plugin, styles the headlines and loads the monitor file, then brings the state
        /// machine to its resting point. The whole body sits in one try block whose catch only
        /// keeps the message in a local, so an exception stops the remaining steps without any
        /// notice.
        /// </summary>
        private void InitData(string Name)
        {
            try
            {
                _PlugIn.Interface = this;

                headLine.TextColor = SystemColors.ControlLightLight;
                headLinePageList.TextColor = SystemColors.ControlLightLight;
                headLineCurrentPage.TextColor = SystemColors.ControlLightLight;
                headLineCurrentPage.HeadLineText = "Current Page:";
                headLinePages.TextColor = SystemColors.ControlLightLight;
                headLinePages.HeadLineText = "Pages";

                // Fills the path fields for the monitor file; _PlugIn.Load then receives that
                // FileInfo whether or not the file exists.
                GetOs100MonitorFile();
                if (_PlugIn.Load(_Os100MonitorFile, "PN350"))
                {
                }
                headLinePageList.HeadLineText = "Page List";
                this.Name = Name;
                // lvwMain_MouseDown lets the user cycle a variable's display format, but only
                // while the monitor is active.
                lvwMain.MouseDown += new MouseEventHandler(lvwMain_MouseDown);
                lvwMain.BackColor = SystemColors.Info;
                treeViewMain.BackColor = SystemColors.Info;

                // The plugin is kept inactive and _State set to Idle before the state machine
                // runs, so Starting will accept the first start request.
                _PlugIn.IsActive = false;
                _State = MonitorState.Idle;

                // Subscribes the check, key and click handlers of treeViewMain; they are added
                // once here, and a second call would subscribe them twice.
                inittreeviewCheckevents();
                lvwMain.Items.Clear();
                // _CurrentState is still Init, so this call ignores the Unloading event, runs
                // StateMashineInit and leaves the control in Unloaded.
                StateMashine(eEventList.Unloading, null);
                // Hides the monitor entry, its button and every secondary toolbar item until a
                // caller sets IsAvailable to true.
                IsAvailable = false;

                // The tags are set after the state-machine call because ChangeMenuItem and
                // ChangeButton reset Tag to null; any later transition that passes one of these
                // items through those helpers clears its tag again.
                toolStripButtonPN350Monitor.Tag = "PN350";
                toolStripSeparator5.Tag = "PN350";
                toolStripButtonStartStop.Tag = "PN350";
                toolStripSeparator6.Tag = "PN350";
                toolStripButtonEditing.Tag = "PN350";
                toolStripButtonSaveAndClose.Tag = "PN350";
                toolStripSeparator1.Tag = "PN350";
                toolStripSeparator2.Tag = "PN350";
                toolStripMenuPN350Monitor.Tag = "PN350";
                startstopToolStripMenuItem.Tag = "PN350";
                toolStripSeparator3.Tag = "PN350";
                editingToolStripMenuItem.Tag = "PN350";
                saveandcloseToolStripMenuItem.Tag = "PN350";
                treeViewMain.ShowNodeToolTips = true;
            }
            catch (Exception ex)
            {
                string Message = ex.Message;
            }
        }
        /// <summary>
        /// Rebuilds treeViewMain as the overview of the current group: one root node for the group
        /// and one child per variable, without checkboxes. Off the UI thread it re-enters itself
        /// through Invoke.
        /// </summary>
        private void InitPageList()
        {
            if (treeViewMain.InvokeRequired == true)
            {
                treeViewMain.Invoke(new Action(InitPageList));
                return;
            }

            try
            {
                // Clearing comes before the null checks, so a missing family, unit or group leaves
                // an empty tree rather than the previous one.
                treeViewMain.Nodes.Clear();
                string Color = "gruen";
                // CheckBoxes is switched off here because StartEditing turns it on; the paths back
                // to the overview in this class all rebuild the tree through this method.
                treeViewMain.CheckBoxes = false;
                OsMonitorUnitFamilyStandard2 CurrentFamily = _PlugIn.OsMonitorUnitFamilyList.CurrentFamily;
                if(CurrentFamily == null){
                    return;
                }

                OsMonitorUnitStandard2 CurrentUnit = CurrentFamily.CurrentUnit;
                if(CurrentUnit == null){
                    return;
                }

                VariablenStandard2 CurrentVariablen = CurrentUnit.CurrentVariablen;
                if(CurrentVariablen == null){
                    return;
                }
            
                /// Hinzufügen vom Root-Node für die Baumlisten-Anzeige.
                /// Name wird als .Text für die Anzeiges des Strings für den Root Node
                /// und als .Index für das entsprechende Id für den Root Node.
                TreeNode RootNode = treeViewMain.Nodes.Add("Root", CurrentVariablen.Name, "");
                // The group object is stored in the root's Tag so that treeViewMain_AfterCheck and
                // the logging handlers can tell the group node from variable nodes by the Tag's
                // type.
                RootNode.Tag = CurrentVariablen;//gruppennamen für jede pseite
                // The root has no children yet, so only the root itself gets the "gruen" image;
                // each child receives its own key when it is added below.
                ChangeIcon(RootNode, Color, true);
                
                foreach (Variable Variable in CurrentVariablen.Children.Values)
                {
                    /// Hinzufügen von VariableName für die Baumlisten-Anzeige.
                    /// Name wird als .Text für die Anzeiges des Strings für das entsprechende TreeNote
                    ///und als .Index für das entsprechende Id für den RootNode.
                    string Text = Variable.Text;
                
                    // "h" marks a variable that is used and therefore listed in lvwMain, "x" one
                    // that is not; both keys exist in imageList.
                    if (Variable.IsUsed == true) Color = "h"; else Color = "x";
                    ///TreeNode ist ein zeichnbare Objekt im TreeViewMain, dass akzeptiert eigene icon-Image.
                    ///TreeNode nimmt Text und der Image-Index.
                    TreeNode TreenodeVariable = RootNode.Nodes.Add("Root@" + Text, Text, Color, Color);
                    TreenodeVariable.Tag = Variable;
                
                    // TreeView is only set once the node is attached; the check keeps the font
                    // lookup from failing on a detached node.
                    TreeView TV = TreenodeVariable.TreeView;
                
                    if (TV != null)
                    {
                        Font font = TV.Font;
                
                        // Italic and underlined text marks a variable whose logging is active, the
                        // same style lvwMain and activateLoggingToolStripMenuItem_Click use.
                        if (Variable.LoggingActive == true)
                        {
                            TreenodeVariable.NodeFont = new Font(font, FontStyle.Italic | FontStyle.Underline);
                        }
                        else
                        {
                            TreenodeVariable.NodeFont = new Font(font, FontStyle.Regular);
                        }
                    }
                }
                treeViewMain.ExpandAll();
            }
            catch (Exception) { };
        }
        /// <summary>
        /// Metode für Ändernderung der Hintergrund Session
        /// </summary>
        /// <param name="IsSafetyUnit"></param>
        public void SetToSafetyUnit(bool IsSafetyUnit)
        {
            ///Ueberprüfung ob diese Aktion zu eigene Thread gehört.
            ///Wenn nicht , so wird sie invoziert zum eigenen Thread gesendet.
            if (this.InvokeRequired == true)
            {
                // Invoke is synchronous, so a caller on another thread waits until the colors are
                // applied.
                this.Invoke(new Action<bool>(SetToSafetyUnit), new object[] { IsSafetyUnit });
                return;
            }

            /// Wenn in der Device Manager 1E wurde die Safety Unit entdeckt.
            /// So wird dafür sorgen, dass die Hintergrund Session
            /// für den p-sicheren Regime davon entsprechend wird auf orange gesetzt.
            if (IsSafetyUnit == true)
            {
                ///SetColor ist wirklich für die Hintergrund Session für die Safety Unit
                ///von den Device wie Os100 verantwortlich zu stellen.
                _Os60Colors.SetColor(true);                
            }
            else
            {
                // _Os60Colors is static, so SetColor here changes the colors that every instance
                // of this control reads.
                _Os60Colors.SetColor(false);
            }
            ///Setting der Hinergrund Farben auf die Objekten des Monitors.
            headLine.TextColor = _Os60Colors.TextColor;
            // Only the listed controls take the new colors; headLineCurrentPage receives the text
            // color but keeps its gradient.
            headLine.GradientColorBegin = _Os60Colors.GradientColorBegin;
            headLinePageList.TextColor = _Os60Colors.TextColor;
            headLinePageList.GradientColorBegin = _Os60Colors.GradientColorBegin;
            headLineCurrentPage.TextColor = _Os60Colors.TextColor;
            lvwMain.BackColor = _Os60Colors.BackColor;
            treeViewMain.BackColor = _Os60Colors.BackColor;
            btnSave.BackColor = _Os60Colors.BackColor;
            textBoxIntHour.BackColor = _Os60Colors.BackColor;
            textBoxIntMinute.BackColor = _Os60Colors.BackColor;
            textBoxIntSecond.BackColor = _Os60Colors.BackColor;
            tbxintMilliSecond.BackColor = _Os60Colors.BackColor;
            label4.BackColor = _Os60Colors.BackColor;
            label3.BackColor = _Os60Colors.BackColor;
            label2.BackColor = _Os60Colors.BackColor;
            label1.BackColor = _Os60Colors.BackColor;
            grbLogInterval.BackColor = _Os60Colors.BackColor;
            cboxLoggingIntervals.BackColor = _Os60Colors.BackColor;
            grbLogConfiuration.BackColor = _Os60Colors.BackColor;
        }
        /// <summary>
        /// Composes &lt;Personal&gt;\Os100\Monitoring\Monitor\Os100MonitorStandard2.xml, keeping
        /// the two directories and the file in fields. Nothing is created on disk; the result only
        /// reports whether the file already exists.
        /// </summary>
        private bool GetOs100MonitorFile()
        {
            string RootPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            _os100Directory = new DirectoryInfo(RootPath + "\\Os100");
            _os100MonitorDirectory = new DirectoryInfo(_os100Directory.ToString() + "\\Monitoring\\Monitor");
            string MonitorFileConfiguration = _os100MonitorDirectory.ToString()+ "\\"+ _Os100MonitorFileName;
            _Os100MonitorFile = new FileInfo(MonitorFileConfiguration);
            return _Os100MonitorFile.Exists;
        }
        /// <summary>
        /// Refreshes all three views from the plugin's current family, unit and group: first the
        /// pages tree, then the variable tree, then the list of used variables. The FamilyName
        /// argument is only forwarded when the call is marshalled to the UI thread.
        /// </summary>
        public void SetupFamilyName(string FamilyName)
        {
            if (this.InvokeRequired == true)
            {
                this.Invoke(new Action<string>(SetupFamilyName), new object[] { FamilyName });
                return;
            }

            
            InitListOfPages();///Dadurch dass jede Seite ähnlich wie p_Safety oder p_Standard sind.
            InitPageList();
            UpdateLvwMain();
        }
        /// <summary>
        /// Both a double-click and the Enter key on the pages tree send
        /// SelectedVariablenGroupChanged.
        /// </summary>
        private void InitControlForPages()
        {
            treeViewPages.KeyUp += new KeyEventHandler(TreeViewPages_KeyUp);
            treeViewPages.MouseDoubleClick += new MouseEventHandler(TreeViewPages_MouseDoubleClick);
        }
        /// <summary>
        /// Rebuilds treeViewPages: the root shows the unit's software version and carries the unit
        /// in its Tag, each child is one group of the unit's VariablenList with a tooltip showing
        /// its CodeStructure and CodeValues values. Nothing is checked for null; any exception ends
        /// in the catch with the tree as far as it got.
        /// </summary>
        private void InitListOfPages()
        {
            if (treeViewPages.InvokeRequired == true)
            { treeViewPages.Invoke(new Action(InitListOfPages));
              return;
            }

            try
            { treeViewPages.Nodes.Clear();
              treeViewPages.CheckBoxes = false;
              OsMonitorUnitFamilyStandard2 CurrentFamily = _PlugIn.CurrentFamily;
              OsMonitorUnitStandard2 CurrentUnit = CurrentFamily.CurrentUnit;
              VariablenListStandard2 VariablenList = CurrentUnit.VariablenList;
              string Color = "gruen";

              TreeNode RootNode = treeViewPages.Nodes.Add("Root", CurrentUnit.SoftwareVersion, "");
              RootNode.Tag = CurrentUnit;

              int Count = VariablenList.Entries.Count;

              // With no groups the root stays without its "gruen" image and the method ends.
              if (Count==0) { return; }

              // Called before any child exists, so again only the root's image changes here.
              ChangeIcon(RootNode, Color, true);

              int Select = VariablenList.Select;
              for(int i = 0; i < Count; i++)
              { VariablenStandard2 Variable = VariablenList.Entries[i];
                // The child key "Root@" plus the group name is how ChangeSelectedGruppe later
                // finds the previously selected node.
                string Text = "Root@" + Variable.Name;

                TreeNode TreenodeVariable = RootNode.Nodes.Add(Text, Variable.Name, "");
                TreenodeVariable.Tag = Variable;
                TreenodeVariable.ToolTipText = "CodeStructure=" + Variable.CodeStructure.Value + " -  CodeValues=" + Variable.CodeValues.Value;

                ///Diese Funktion kann in der Verlauf von der Programm
                /// entsprechende Änderungen stattfinden.
                if (Select <= Count)
                { if (Select == i) { Color = "h"; } else { Color = "x"; }
                }
                else
                {
                    if (i == 0) { Color = "h"; } else { Color = "x"; }
                }

                // The node whose index equals Select gets "h" and the others "x"; when Select
                // exceeds Count the first node is marked instead. With three groups, Select 1
                // marks the second node and Select 5 the first; Select 3 equals Count, passes the
                // first test and matches no index, so all three show "x".
                ChangeIcon(TreenodeVariable, Color, true);
              }
              treeViewPages.ExpandAll();
            }
            catch (Exception ex) { string Message = ex.Message; };
        }

        /// <summary>
        /// SelectedNode may be the root, whose Tag is the unit; ChangeSelectedGruppe then returns
        /// false and nothing changes.
        /// </summary>
        private void TreeViewPages_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (treeViewPages.SelectedNode == null) return;
            TreeNode selectedTreeNode = treeViewPages.SelectedNode;
            StateMashine(eEventList.SelectedVariablenGroupChanged, selectedTreeNode);
        }
        /// <summary>
        /// Only the Enter key triggers a change, and only once a node is selected; every other key
        /// is ignored.
        /// </summary>
        private void TreeViewPages_KeyUp(object sender, KeyEventArgs e)
        {
            if (treeViewPages.SelectedNode == null) return;
            if (e.KeyCode == Keys.Return)
            { TreeNode selectedTreeNode = treeViewPages.SelectedNode;
              StateMashine(eEventList.SelectedVariablenGroupChanged, selectedTreeNode);
            }
        }
        /// <summary>
        /// Makes the picked group the current one of the unit's VariablenList and moves the "h"
        /// image to its node. It returns true only for a node carrying a VariablenStandard2 whose
        /// Id differs from the current Select; a null node, a null or other Tag, the same group
        /// again or any exception give false, and StateMashine then skips all refreshing.
        /// </summary>
        private bool ChangeSelectedGruppe(TreeNode SelectedNode)
        {
            try
            {
                if (SelectedNode == null) return false;
                if (SelectedNode.Tag == null) return false;

                if (SelectedNode.Tag is VariablenStandard2)
                { VariablenStandard2 Variable = (VariablenStandard2)SelectedNode.Tag;
                    OsMonitorUnitFamilyStandard2 CurrentFamily = _PlugIn.CurrentFamily;
                    OsMonitorUnitStandard2 CurrentUnit = CurrentFamily.CurrentUnit;
                    VariablenListStandard2 VariablenList = CurrentUnit.VariablenList;

                    int Select = VariablenList.Select;
                    //Ueberprüft ob die gleiche ausgewählte Seite 
                    //zurück gekommen wurde.
                    if (Variable.Id == Select) return false;

                    // Select serves both as the Id compared above and as the index into Entries,
                    // so the old node is located through Entries[Select]. Example: Select is 0 and
                    // the user picks the group with Id 2; the node of Entries[0] gets "x",
                    // SetCurrent(2) is called and the picked node gets "h".
                    VariablenStandard2 OldVariable = VariablenList.Entries[Select];
                    TreeNode RootNode = treeViewPages.Nodes["Root"];
                    string Text = "Root@" + OldVariable.Name;
                    TreeNode TreenodeOldVariable = RootNode.Nodes[Text] as TreeNode;

                    // IsRoot is false because only the node itself changes, not any children.
                    ChangeIcon(TreenodeOldVariable, "x", false);
                    VariablenList.SetCurrent(Variable.Id);
                    ChangeIcon(SelectedNode, "h", false);

                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception) { return false; }
        }

        #region Zustandsmaschine

        /// <summary>
        /// Verarbeitet ein Ereignis abhängig vom aktuellen Zustand der Oberfläche.
        /// </summary>
        /// <param name="ChangingEvent">Das eingetretene Ereignis.</param>
        /// <param name="Data">Zusätzliche Daten zum Ereignis.</param>
        private void StateMashine(eEventList ChangingEvent, object Data)
        {
            // Dispatch is first on _CurrentState and then on the event; an event not listed for
            // the current state is dropped without notice. Only the Init branch runs regardless of
            // the event.
            switch (_CurrentState)
            {
                case eInterfaceStates.Init:
                    StateMashineInit();
                    _CurrentState = eInterfaceStates.Unloaded;
                    break;
                case eInterfaceStates.ShowOverView:
                    switch (ChangingEvent)
                    {
                        case eEventList.SelectedVariablenGroupChanged:
                            if (Data is TreeNode)
                            {
                                TreeNode SelectedNode = (TreeNode)Data;
                                // After a real change of group the variable tree is rebuilt, the
                                // menus are reset, the list is refilled from the new group's used
                                // variables and the monitor is stopped, so switching to another
                                // group ends with the monitor offline. ShowingOverview rebuilds
                                // the variable tree a second time through
                                // ShowOverViewOntheTreeView.
                                if (ChangeSelectedGruppe(SelectedNode) == true)
                                {
                                    InitPageList();
                                    ShowingOverview();
                                    UpdateLvwMain();
                                    // StoppingMonitor runs after the list is refilled, so its
                                    // SetOfflineText writes "Offline" into the new rows.
                                    StoppingMonitor();
                                    _PlugIn.IsActive = false;
                                }
                            }
                            break;
                        case eEventList.StartingMonitor:
                            // _CurrentState stays ShowOverView while the monitor runs; running
                            // shows only in _PlugIn.IsActive.
                            StartingMonitor();
                            break;
                        case eEventList.StoppingMonitor:
                            StoppingMonitor();
                            break;
                        case eEventList.Editing:
                            StartEditing();
                            _CurrentState = eInterfaceStates.EditCurrent;
                            break;
                        case eEventList.ChangingSerialPage:
                            // The called method sets _CurrentState to ShowOverView itself, so in
                            // EditCurrent this event also ends editing, without calling
                            // _PlugIn.Save.
                            ChangesState_execute_of_ChangingSerialPage(Data);
                            break;
                        case eEventList.Unloading:
                            Unloading();
                            _CurrentState = eInterfaceStates.Unloaded;
                            break;
                        case eEventList.SaveLogging:
                            SaveLogging(Data);
                            break;
                        case eEventList.SaveAllLogging:
                            {
                                //Logs in Os100\Monitoring, sonst in Os100 oder im Programmordner ablegen
                                string RootPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
                                DirectoryInfo Os100Directory = new DirectoryInfo(RootPath + "\\Os100");
                                DirectoryInfo LogDirectory = null;
                                // No folder is created: Monitoring is used only if it exists,
                                // otherwise the Os100 folder, and when Os100 is absent the folder
                                // of the running executable.
                                if (Os100Directory.Exists == true)
                                {
                                    LogDirectory = new DirectoryInfo(Os100Directory.ToString() + "\\Monitoring");
                                    if (LogDirectory.Exists == false)
                                    {
                                        LogDirectory = Os100Directory;
                                    }
                                }
                                else
                                {
                                    FileInfo ExecutableFile = new FileInfo(Application.ExecutablePath);
                                    LogDirectory = ExecutableFile.Directory;
                                }

                                // Only variables marked IsUsed in the current group are saved;
                                // each gets the chosen directory assigned right before its
                                // SaveLogging call.
                                Variablen CurrentVariablen = _PlugIn.CurrentFamily.CurrentUnit.CurrentVariablen;
                                foreach (Variable V in CurrentVariablen.Children.Values)
                                {
                                    if (V.IsUsed == true)
                                    {
                                        V.Directory = LogDirectory;
                                        V.SaveLogging();
                                    }
                                }
                            }
                            break;
                        case eEventList.OpenConfiguration:
                            OpenConfiguration();
                            break;
                        case eEventList.CloseConfiguration:
                            CloseConfiguration();
                            break;
                    }
                    break;
                case eInterfaceStates.EditCurrent:
                    switch (ChangingEvent)
                    {
                        case eEventList.ShowingOverview:
                            // Leaving the editor this way skips _PlugIn.Save; the IsUsed changes
                            // treeViewMain_AfterCheck already applied to the variables stay in
                            // memory.
                            ShowingOverview();
                            _CurrentState = eInterfaceStates.ShowOverView;
                            break;
                        case eEventList.SaveAndClose:
                            // The only path that persists the editor's changes; it also rebuilds
                            // the overview tree before saving.
                            ChangesState_execute_of_SaveAndClose();
                            _CurrentState = eInterfaceStates.ShowOverView;
                            break;
                        case eEventList.ChangingSerialPage:
                            ChangesState_execute_of_ChangingSerialPage(Data);
                            break;
                        case eEventList.Unloading:
                            Unloading();
                            _CurrentState = eInterfaceStates.Unloaded;
                            break;
                        case eEventList.SaveLogging:
                            SaveLogging(Data);
                            break;
                    }
                    break;
                // Covers Unloaded; any event other than Loading is ignored here.
                default://eInterfaceStates.Unloaded
                    if (ChangingEvent == eEventList.Loading)
                    {
                        Loading();
                        _CurrentState = eInterfaceStates.ShowOverView;
                    }
                    break;
            }
        }
        /// <summary>
        /// Puts the control into its unloaded look: start/stop and editing entries visible but
        /// disabled, save-and-close hidden, save logging and configuration visible but disabled,
        /// variable tree and list emptied. The name shown in the texts comes from _PlugIn.Data and
        /// is empty when there is none.
        /// </summary>
        private void StateMashineInit()
        {
            string name = "";
            if (_PlugIn.Data != null)
            {
                name = _PlugIn.Data.Name;
            }
            ChangeMenuItem(startstopToolStripMenuItem, true, false, "Starting Monitor for >" + name + "<", "Click for starting of the Monitor");
            ChangeButton(toolStripButtonStartStop, true, false, "Start", "Click for starting of the Monitor of the >" + name + "<");
            toolStripButtonStartStop.Image = imageList.Images["circel_gruen"];
            startstopToolStripMenuItem.Image = imageList.Images["circel_gruen"];

            ChangeMenuItem(editingToolStripMenuItem, true, false, "Editing " + name, "Click for opening the editor of " + name);
            ChangeButton(toolStripButtonEditing, true, false, "Editing", "Click for opening the editor of " + name);

            ChangeMenuItem(saveandcloseToolStripMenuItem, false, false, "Save and close editor", "Click for saving >" + name + "< setting and closing the editor");
            ChangeButton(toolStripButtonSaveAndClose, false, false, "Save ans close", "Click for saving >" + name + "< setting and closing the editor");

            ChangeMenuItem(saveloggingtoolStripMenuItem, true, false, "Save Logging", "Save the logs in a file.");
            ChangeMenuItem(configureLoggingToolStripMenuItem, true, false, "Configuration", "Open the monitor configuration.");

            treeViewMain.Nodes.Clear();
            lvwMain.Items.Clear();
            headLineCurrentPage.HeadLineText = "Current Page: unloaded";
            _PlugIn.IsActive = false;
        }
        /// <summary>
        /// Switches the start/stop entry to a red Stop, disables editing, logging changes and
        /// configuration, discards the values logged so far for every variable of _PlugIn.Data and
        /// finally sets IsActive. From then on the start/stop handlers send StoppingMonitor and
        /// clicks in lvwMain change display formats.
        /// </summary>
        private void StartingMonitor()
        {
            string name = "";
            if (_PlugIn.Data != null)
            {
                name = _PlugIn.Data.Name;
            }
            ChangeMenuItem(startstopToolStripMenuItem, true, true, "Stopping Monitor for >" + name + "<", "Click for stopping of the monitor");
            ChangeButton(toolStripButtonStartStop, true, true, "Stop", "Click for stopping of the monitor of the " + name);
            toolStripButtonStartStop.Image = imageList.Images["circel_rot"];
            startstopToolStripMenuItem.Image = imageList.Images["circel_rot"];

            ChangeMenuItem(editingToolStripMenuItem, true, false, "Editing " + name, "For editing of " + name + " stop the monitor, please");
            ChangeButton(toolStripButtonEditing, true, false, "Editing", "For editing of " + name + " stop the monitor, please");
            toolStripButtonEditing.Image = imageList.Images["edit"];
            editingToolStripMenuItem.Image = imageList.Images["edit"];

            ChangeMenuItem(saveloggingtoolStripMenuItem, true, false, "Save Logging", "The monitor is active. Therefor the saving of the is not allow.");
            ChangeMenuItem(activateLoggingToolStripMenuItem, true, false, "Activate Logging for", "The monitor is active. The changing of the selection of logging is not allow.");
            ChangeMenuItem(configureLoggingToolStripMenuItem, true, false, "Configuration", "The monitor is active. The changing monitor configuration is not allow.");

            headLineCurrentPage.HeadLineText = name + " - Monitor online ";

            //bisher geloggte Werte verwerfen
            foreach (Variable V in _PlugIn.Data.Children.Values)
            {
                V.ClearLogging();
            }
            _PlugIn.IsActive = true;
        }
        /// <summary>
        /// Reverses StartingMonitor: green Start image, editing, logging and configuration enabled
        /// again, headline offline. SetOfflineText then overwrites every value cell with "Offline";
        /// the variables' logged values are not cleared here, so Save Logging can still write them.
        /// </summary>
        private void StoppingMonitor()
        {
            string name = "";
            if (_PlugIn.Data != null)
            {
                name = _PlugIn.Data.Name;
            }
            ChangeMenuItem(startstopToolStripMenuItem, true, true, "Starting Monitor for >" + name + "<", "Click for starting of the Monitor");
            ChangeButton(toolStripButtonStartStop, true, true, "Start", "Click for starting of the Monitor of the " + name);
            toolStripButtonStartStop.Image = imageList.Images["circel_gruen"];
            startstopToolStripMenuItem.Image = imageList.Images["circel_gruen"];

            ChangeMenuItem(editingToolStripMenuItem, true, true, "Editing " + name, "Click for opening the editor of " + name);
            ChangeButton(toolStripButtonEditing, true, true, "Editing", "Click for opening the editor of " + name);
            toolStripButtonEditing.Image = imageList.Images["edit"];
            editingToolStripMenuItem.Image = imageList.Images["edit"];

            ChangeMenuItem(saveloggingtoolStripMenuItem, true, true, "Save Logging", "Click for saving all logs.");
            ChangeMenuItem(activateLoggingToolStripMenuItem, true, true, "Activate Logging for", "");
            ChangeMenuItem(configureLoggingToolStripMenuItem, true, true, "Configuration.", "Open the monitor configuration.");

            headLineCurrentPage.HeadLineText = name + " - Monitor offline ";
            _PlugIn.IsActive = false;
            SetOfflineText();
        }
        /// <summary>
        /// Turns the overview into the selection editor. The monitor is forced inactive, the
        /// editing entry becomes Close with the "leer" image, save-and-close is shown, and
        /// treeViewMain is rebuilt with checkboxes, each node checked from IsUsed. Those code-set
        /// checks raise AfterCheck with Action Unknown, which the handler ignores, so building the
        /// tree does not write back into IsUsed.
        /// </summary>
        private void StartEditing()
        {
            if (_PlugIn.IsActive == true)
            {
                _PlugIn.IsActive = false;
            }

            string name = "";
            if (_PlugIn.Data != null)
            {
                name = _PlugIn.Data.Name;
            }
            ChangeMenuItem(startstopToolStripMenuItem, true, false, "Starting Monitor for >" + name + "<", "During the editing of >" + name + "< the monitor can not be used.");
            ChangeButton(toolStripButtonStartStop, true, false, "Start", "During the editing of >" + name + "< the monitor can not be used.");
            toolStripButtonStartStop.Image = imageList.Images["circel_gruen"];
            startstopToolStripMenuItem.Image = imageList.Images["circel_gruen"];

            ChangeMenuItem(editingToolStripMenuItem, true, true, "Closing the editing of >" + name + "<", "Attention: the data will not be saving !!");
            ChangeButton(toolStripButtonEditing, true, true, "Close", "Attention: the data will not be saving !!");
            toolStripButtonEditing.Image = imageList.Images["leer"];
            editingToolStripMenuItem.Image = imageList.Images["leer"];

            ChangeMenuItem(saveandcloseToolStripMenuItem, true, true, "Save and close editor", "Click for saving >" + name + "< setting and closing the editor");
            ChangeButton(toolStripButtonSaveAndClose, true, true, "Save and close", "Click for saving >" + name + "< setting and closing the editor");

            ChangeMenuItem(configureLoggingToolStripMenuItem, true, false, "Configuration", "During the editing the configuration of the monitor is no allow.");

            //Baum mit Checkboxen für die Auswahl der Variablen aufbauen
            treeViewMain.Nodes.Clear();
            treeViewMain.CheckBoxes = true;
            Variablen Data = _PlugIn.Data;
            // The root's Tag is the whole group object, and its text reads "Edit " plus the group
            // name.
            TreeNode RootNode = treeViewMain.Nodes.Add("Root", "Edit " + Data.Name);
            RootNode.Tag = Data;

            int UsedCount = 0;
            foreach (Variable Variable in Data.Children.Values)
            {
                string Text = Variable.Text;
                TreeNode TreenodeVariable = RootNode.Nodes.Add("Root@" + Text, Text);
                TreenodeVariable.Tag = Variable;
                TreenodeVariable.Checked = Variable.IsUsed;
                if (Variable.IsUsed == true)
                {
                    UsedCount++;
                }

                TreeView TV = TreenodeVariable.TreeView;
                if (TV != null)
                {
                    Font font = TV.Font;
                    if (Variable.LoggingActive == true)
                    {
                        TreenodeVariable.NodeFont = new Font(font, FontStyle.Italic | FontStyle.Underline);
                    }
                    else
                    {
                        TreenodeVariable.NodeFont = new Font(font, FontStyle.Regular);
                    }
                }
            }
            // Called after the children exist, so the root and every variable node get "gruen"
            // here, unlike the overview's "h" and "x" marks.
            ChangeIcon(RootNode, "gruen", true);

            //Sind alle Variablen ausgewählt, wird auch der Root-Node markiert
            if (UsedCount == RootNode.Nodes.Count)
            {
                // Example: three variables with all three used check the root; with two used it
                // stays unchecked. A group without variables gives 0 equal to 0 and is shown
                // checked.
                RootNode.Checked = true;
            }
            treeViewMain.ExpandAll();
            headLineCurrentPage.HeadLineText = name + " - Editing Mode ";
        }
        /// <summary>
        /// Restores the overview menus after editing and rebuilds the variable tree without
        /// checkboxes through ShowOverViewOntheTreeView, which also sets _CurrentState; the plugin
        /// stays inactive.
        /// </summary>
        private void ShowingOverview()
        {
            string name = "";
            if (_PlugIn.Data != null)
            {
                name = _PlugIn.Data.Name;
            }
            ChangeMenuItem(startstopToolStripMenuItem, true, true, "Starting Monitor", "Click for starting of the Monitor for " + name);
            ChangeButton(toolStripButtonStartStop, true, true, "Start", "Click for starting of the Monitor of the " + name);

            ChangeMenuItem(editingToolStripMenuItem, true, true, "Editing " + name, "Click for opening the editor of " + name);
            ChangeButton(toolStripButtonEditing, true, true, "Editing", "Click for opening the editor of " + name);
            toolStripButtonEditing.Image = imageList.Images["edit"];
            editingToolStripMenuItem.Image = imageList.Images["edit"];

            ChangeMenuItem(saveandcloseToolStripMenuItem, false, false, "Save and close editor", "Click for saving >" + name + "< setting and closing the editor");
            ChangeButton(toolStripButtonSaveAndClose, false, false, "Save ans close", "Click for saving >" + name + "< setting and closing the editor");

            ChangeMenuItem(saveloggingtoolStripMenuItem, true, true, "Save Logging", "Click for saving all logs.");
            ChangeMenuItem(activateLoggingToolStripMenuItem, true, true, "Activate Logging for", "");
            ChangeMenuItem(configureLoggingToolStripMenuItem, true, true, "Configuration", "Open the monitor configuration.");

            ShowOverViewOntheTreeView();
            headLineCurrentPage.HeadLineText = name + " - Monitor offline ";
            _PlugIn.IsActive = false;
        }
        /// <summary>
        /// Swaps the list for the configuration group box: lvwMain is hidden, not removed, and
        /// grbLogConfiuration, which InitializeComponent places in no container, is docked into the
        /// same panel. Start, editing, activate logging and save logging are disabled, and the
        /// configuration entry turns into Close Configuration with the "redo" image. _CurrentState
        /// stays ShowOverView.
        /// </summary>
        private void OpenConfiguration()
        {
            string name = "";
            if (_PlugIn.Data != null)
            {
                name = _PlugIn.Data.Name;
            }

            //Konfigurationsansicht anstelle der Liste anzeigen
            lvwMain.Visible = false;
            // With lvwMain hidden, configureLoggingToolStripMenuItem_Click knows that the next
            // click has to close this view.
            grbLogConfiuration.Dock = DockStyle.Fill;
            splitContainer1.Panel2.Controls.Add(grbLogConfiuration);

            ChangeMenuItem(startstopToolStripMenuItem, true, false, "Starting Monitor for >" + name + "<", "During the configuration the starting of the Monitor is not allow.");
            ChangeButton(toolStripButtonStartStop, true, false, "Start", "During the configuration the starting of the Monitor is not allow.");

            ChangeMenuItem(editingToolStripMenuItem, true, false, "Editing " + name, "During the configuration the using of the editor is not allow.");
            ChangeButton(toolStripButtonEditing, true, false, "Editing", "During the configuration the using of the editor is not allow.");

            ChangeMenuItem(saveloggingtoolStripMenuItem, true, false, "Save Logging", "During the configuration the saving logs is not allow.");
            ChangeMenuItem(activateLoggingToolStripMenuItem, true, false, "Activate Logging for", "During the configuration no activating is alow.");
            ChangeMenuItem(configureLoggingToolStripMenuItem, true, true, "Close Configuration", "");
            configureLoggingToolStripMenuItem.Image = imageList.Images["redo"];

            headLineCurrentPage.HeadLineText = name + " - Configuration";
        }
        /// <summary>
        /// Undoes OpenConfiguration: takes the group box out of the panel if it is there, shows
        /// lvwMain again and restores the menus with the "do" image. When the interval checkbox is
        /// checked, its handler runs once more without Checked changing, so the label and the
        /// enabled state of grbLogInterval are recomputed from the unchanged value.
        /// </summary>
        private void CloseConfiguration()
        {
            string name = "";
            if (_PlugIn.Data != null)
            {
                name = _PlugIn.Data.Name;
            }

            if (cboxLoggingIntervals.Checked == true)
            {
                cboxLoggingIntervals_CheckedChanged(cboxLoggingIntervals, new EventArgs());
            }

            if (splitContainer1.Panel2.Controls.Contains(grbLogConfiuration) == true)
            {
                splitContainer1.Panel2.Controls.Remove(grbLogConfiuration);
            }
            lvwMain.Visible = true;

            ChangeMenuItem(startstopToolStripMenuItem, true, true, "Starting Monitor for >" + name + "<", "Click for starting of the Monitor");
            ChangeButton(toolStripButtonStartStop, true, true, "Start", "Click for starting of the Monitor of the >" + name + "<");

            ChangeMenuItem(editingToolStripMenuItem, true, true, "Editing " + name, "Click for opening the editor of " + name);
            ChangeButton(toolStripButtonEditing, true, true, "Editing", "Click for opening the editor of " + name);

            ChangeMenuItem(saveloggingtoolStripMenuItem, true, true, "Save Logging", "Click for saving all logs.");
            ChangeMenuItem(activateLoggingToolStripMenuItem, true, true, "Activate Logging for", "");
            ChangeMenuItem(configureLoggingToolStripMenuItem, true, true, "Configuration", "Open the monitor configuration.");
            configureLoggingToolStripMenuItem.Image = imageList.Images["do"];

            headLineCurrentPage.HeadLineText = name + " - Monitor offline ";
        }
        /// <summary>
        /// Acts only when Data is a Variable; any other Data, including null, is ignored.
        /// </summary>
        private void SaveLogging(object Data)
        {
            if (Data is Variable)
            {
                Variable V = (Variable)Data;
                V.SaveLogging();
            }
        }
        /// <summary>
        /// Entered from Unloaded through Starting. It enables start/stop and editing, hides
        /// save-and-close, unchecks the interval checkbox (whose CheckedChanged handler then
        /// disables grbLogInterval), removes any open configuration view, rebuilds the variable
        /// tree and marks the list offline. _PlugIn.IsActive stays false, so the monitor still
        /// waits for Start.
        /// </summary>
        private void Loading()
        {
            string name = "";
            if (_PlugIn.Data != null)
            {
                name = _PlugIn.Data.Name;
            }
            ChangeMenuItem(startstopToolStripMenuItem, true, true, "Starting Monitor", "Click for starting of the Monitor for " + name);
            ChangeButton(toolStripButtonStartStop, true, true, "Start", "Click for starting of the Monitor of the " + name);

            ChangeMenuItem(editingToolStripMenuItem, true, true, "Editing " + name, "Click for opening the editor of " + name);
            ChangeButton(toolStripButtonEditing, true, true, "Editing", "Click for opening the editor of " + name);
            toolStripButtonEditing.Image = imageList.Images["edit"];
            editingToolStripMenuItem.Image = imageList.Images["edit"];

            ChangeMenuItem(saveandcloseToolStripMenuItem, false, false, "Save and close editor", "Click for saving >" + name + "< setting and closing the editor");
            ChangeButton(toolStripButtonSaveAndClose, false, false, "Save ans close", "Click for saving >" + name + "< setting and closing the editor");

            ChangeMenuItem(activateLoggingToolStripMenuItem, true, true, "Activate Logging for", "");
            ChangeMenuItem(configureLoggingToolStripMenuItem, true, true, "Configuration", "Open the monitor configuration.");
            configureLoggingToolStripMenuItem.Image = imageList.Images["do"];

            if (cboxLoggingIntervals.Checked == true)
            {
                cboxLoggingIntervals.Checked = false;
            }
            if (splitContainer1.Panel2.Controls.Contains(grbLogConfiuration) == true)
            {
                splitContainer1.Panel2.Controls.Remove(grbLogConfiuration);
            }
            lvwMain.Visible = true;

            ShowOverViewOntheTreeView();
            headLineCurrentPage.HeadLineText = name + " - Monitor offline ";
            _PlugIn.IsActive = false;
            SetOfflineText();
        }
        /// <summary>
        /// Leaves start/stop and editing visible but disabled, hides save-and-close, clears the
        /// variable tree and the list and marks the plugin inactive; StateMashine then sets
        /// Unloaded, from which only Loading leads back.
        /// </summary>
        private void Unloading()
        {
            string name = "";
            if (_PlugIn.Data != null)
            {
                name = _PlugIn.Data.Name;
            }
            ChangeMenuItem(startstopToolStripMenuItem, true, false, "Starting Monitor for >" + name + "<", "Click for starting of the Monitor");
            ChangeButton(toolStripButtonStartStop, true, false, "Start", "Click for starting of the Monitor of the >" + name + "<");
            toolStripButtonStartStop.Image = imageList.Images["circel_gruen"];
            startstopToolStripMenuItem.Image = imageList.Images["circel_gruen"];

            ChangeMenuItem(editingToolStripMenuItem, true, false, "Editing " + name, "Click for opening the editor of " + name);
            ChangeButton(toolStripButtonEditing, true, false, "Editing", "Click for opening the editor of " + name);
            toolStripButtonEditing.Image = imageList.Images["edit"];
            editingToolStripMenuItem.Image = imageList.Images["edit"];

            ChangeMenuItem(saveandcloseToolStripMenuItem, false, false, "Save and close editor", "Click for saving >" + name + "< setting and closing the editor");
            ChangeButton(toolStripButtonSaveAndClose, false, false, "Save ans close", "Click for saving >" + name + "< setting and closing the editor");

            treeViewMain.Nodes.Clear();
            lvwMain.Items.Clear();
            headLineCurrentPage.HeadLineText = "Current Page: unloaded";
            _PlugIn.IsActive = false;
        }

        #endregion

        #region User Interface interne Methoden

        /// <summary>
        /// Returns false without doing anything when _State is already Idle or Stop. Otherwise it
        /// unchecks the monitor entry so the next click raises NewMonitorStarting again, re-enables
        /// the monitor button, hides the start/stop, editing and save-and-close buttons with their
        /// separators, deactivates the plugin and ends in Idle. _CurrentState is left as it is;
        /// Starting resets it later.
        /// </summary>
        public bool Stopping()
        {
            if (_State == MonitorState.Idle)
            {
                return false;
            }

            if (_State == MonitorState.Stop)
            {
                return false;
            }

            // Stop is only a passing value; the method ends in Idle.
            _State = MonitorState.Stop;
            toolStripMenuPN350Monitor.Checked = false;
            toolStripButtonPN350Monitor.Enabled = true;

            toolStripSeparator5.Visible = false;
            toolStripButtonStartStop.Visible = false;
            toolStripButtonStartStop.Text = "Start";
            toolStripButtonStartStop.Image = imageList.Images["circel_gruen"];

            toolStripSeparator6.Visible = false;
            toolStripButtonEditing.Visible = false;
            toolStripButtonSaveAndClose.Visible = false;
            toolStripSeparator1.Visible = false;
            toolStripSeparator2.Visible = false;

            _PlugIn.IsActive = false;
            _State = MonitorState.Idle;
            return true;
        }

        /// <summary>
        /// Aktualisiert der Anzeigeliste anhand von der Variable
        /// gefundenen Id
        /// </summary>
        /// <param name="Source">mit der von OS60 abgefragt DiffCounter 2 , es kann auch eine Meldung mitgegeben werden</param>
        /// <param name="Message">Meldungstext in der Spalte Value, wenn der Text nicht leer ist wird der Wert nicht angezeigt</param>
        public void Update(Variable Source, string Message)
        {
            // Invoke blocks the calling thread until the row is updated on the UI thread.
            if (this.InvokeRequired == true)
            { this.Invoke(new Action<Variable, string>(Update), new object[] { Source, Message }); 
                return;
            }

            // Every row whose Variable has an equal Code is updated, not only the first. Message
            // must not be null: a non-empty Message is shown in place of the value, an empty one
            // shows the row's own Variable.DisplayValue rather than Source's. Sub-item 2 is the
            // Value cell in the order AddRunVariable creates.
            foreach (ListViewItem LVIitem in lvwMain.Items)
            { if (LVIitem.Tag != null)
              { Variable Variable = (Variable)LVIitem.Tag;

                if (Variable.Code.Equals(Source.Code))
                { if (Message.Length > 0) 
                  { if (LVIitem.SubItems[2].Text.Equals(Message) == false)
                    { lvwMain.SuspendLayout();
                      // Text is written only when it differs, and only the cell's bounds are
                      // invalidated, so frequent identical updates cause no repaint.
                      LVIitem.SubItems[2].Text = Message;
                      lvwMain.Invalidate(LVIitem.SubItems[2].Bounds);
                      lvwMain.ResumeLayout(true); 
                    }
                  }
                  else
                  { if (LVIitem.SubItems[2].Text.Equals(Variable.DisplayValue) == false)
                    { lvwMain.SuspendLayout();
                      LVIitem.SubItems[2].Text = Variable.DisplayValue;
                      lvwMain.Invalidate(LVIitem.SubItems[2].Bounds);
                      lvwMain.ResumeLayout(true); 
                    }
                  }
                }
              }
            }
        }

        /// <summary>
        /// Setzt die Werte aller Einträge in der Anzeigeliste auf "Offline".
        /// </summary>
        private void SetOfflineText()
        {
            // Cell index 2 is the Value column; the variables' values themselves are not touched.
            foreach (ListViewItem LVIitem in lvwMain.Items)
            {
                LVIitem.SubItems[2].Text = "Offline";
            }
        }

        /// <summary>
        /// Auch ein Oberschicht für neue Oberschicht von OS100_PN350.
        /// </summary>
        /// <param name="Unit">Name von der Geraet z.B. Os100</param>
        /// <param name="Firmware">Die Firmware von der Geraet</param>
        public void Update(string Unit, string Firmware)
        {
            //Toolbar einen Menüpunkt und Buttoneintrag deaktivieren
            if (string.IsNullOrEmpty(Unit) == true)
            { toolStripButtonPN350Monitor.Enabled = false;
              // A null or empty Unit disables both the monitor button and the monitor entry; a
              // non-empty Unit changes nothing, and Firmware is not read.
              toolStripMenuPN350Monitor.Enabled = false;
            }
        }

        /// <summary>
        /// Resets the list to four columns: Name, Code, Value and Display Format. lvwMain_MouseDown
        /// looks the keys up, and the order must match the sub-items AddRunVariable adds, since
        /// Update and SetOfflineText address the Value cell as index 2.
        /// </summary>
        private void InitListViewAnzeige()
        {
            lvwMain.Clear();
            lvwMain.Columns.Clear();
            ColumnHeader lvch = lvwMain.Columns.Add("Name", "Name",200);
            lvch = lvwMain.Columns.Add("Code", "Code",75);
            lvch = lvwMain.Columns.Add("Value", "Value",200);
            lvch = lvwMain.Columns.Add("Display Format (Decimal, Hex, Binary)", "Display Format (Decimal, Hex, Binary)",200);
        }
        /// <summary>
        /// Hinzufügt RunVariable zum Liste lvwMain
        /// </summary>
        /// <param name="Source"></param>
        private void AddRunVariable(Variable Source)
        {
            // The first row is added directly; later rows go through GetNewListViewItem, which
            // keeps the list sorted by Id and returns null for a variable whose Text is already
            // listed, in which case nothing is added.
            ListViewItem NewItem = null;
            if (lvwMain.Items.Count == 0)
            {
                NewItem = lvwMain.Items.Add(Source.Text);
            }
            else
            {
                //Achtung: bei einer sortierung von z.B. 10 nach 8 bleiben die weiteren
                //Einträge übriggeblieben 9 und 10
                NewItem = GetNewListViewItem(Source);
            }

            if (NewItem != null)
            {
                // The row and every cell carry the variable: Update, UpdateRunVariable and
                // GetNewListViewItem read the row's Tag, while lvwMain_MouseDown reads the Tag of
                // whichever cell was clicked.
                NewItem.Tag = Source;
                NewItem.SubItems[0].Tag = Source;
                ListViewItem.ListViewSubItem lvsi = NewItem.SubItems.Add(Source.Code.Value);
                lvsi.Tag = Source;
                lvsi = NewItem.SubItems.Add(Source.DisplayValue);
                lvsi.Tag = Source;
                // The Value cell starts as "Offline" regardless of DisplayValue; Update replaces
                // it once values arrive.
                lvsi.Text = "Offline";
                lvsi = NewItem.SubItems.Add(Source.Format.DisplayFormat.ToString());
                lvsi.Tag = Source;
                NewItem.ToolTipText = GetToolTipText(Source.Format.DisplayFormat);

                // Logging variables are shown italic and underlined, matching their nodes in
                // treeViewMain.
                if (Source.LoggingActive == true)
                {
                    Font font = lvwMain.Font;
                    NewItem.Font = new Font(font, FontStyle.Italic | FontStyle.Underline);
                }
                else
                {
                    Font font = lvwMain.Font;
                    NewItem.Font = new Font(font, FontStyle.Regular);
                }
            }
        }
        /// <summary>
        /// Entfernt RunVariable zum Liste lvwMain
        /// </summary>
        /// <param name="Source"></param>
        private void RemoveRunVariable(Variable Source)
        {
            // Matches by Text and removes only the first matching row, leaving the loop right
            // after the removal.
            foreach (ListViewItem lvi in lvwMain.Items)
            {
                if (lvi.Text.Equals(Source.Text) == true)
                {
                    lvwMain.Items.Remove(lvi);
                    break;
                }
            }
        }
        /// <summary>
        /// Sucht einen passenden Index für neues Eintrag als letztes in Item,
        /// Wenn das erste Eintrag kleiner als das neue Eintrag ist,
        /// so wird das neue Eintrag am anfang hinzugefügt
        /// </summary>
        /// <param name="Source">neues Eintrag</param>
        /// <returns></returns>
        private ListViewItem GetNewListViewItem(Variable Source)
        {
            // Finds the position that keeps rows in ascending Id order: the new row goes before
            // the first row with a larger Id, otherwise at the end. Example with rows of Id 2, 5,
            // 9 and a new Id 6: the loop stops at the row with Id 9, IDCounted is 2, and the
            // insert gives 2, 5, 6, 9. A row with the same Text ends the search with null.
            int IDCounted = -1;
            bool Inserted = false;

            foreach (ListViewItem item in lvwMain.Items)
            {
                // The cast requires every row's Tag to be a Variable, which AddRunVariable sets on
                // each row it creates.
                Variable Test = (Variable)item.Tag;
                if (Test.Text.Equals(Source.Text) == true)
                {
                    return null;
                }

                IDCounted = item.Index;
                if (Test.Id > Source.Id)
                {
                    Inserted = true;
                    break;
                }
            }

            ListViewItem RET = null;
            if (Inserted == true)
            {
                RET = lvwMain.Items.Insert(IDCounted, Source.Text);
            }
            else
            {
                RET = lvwMain.Items.Add(Source.Text);
            }
            return RET;

        }
        /// <summary>
        /// Ändert LoggingActive vom Run-Parametern in der Anzeige Liste
        /// </summary>
        /// <param name="Source"></param>
        private void UpdateRunVariable(Variable Source)
        {
            // Copies LoggingActive from Source onto the Variable of every row with an equal Code
            // and restyles that row's font; when the row holds the same object the copy changes
            // nothing.
            foreach (ListViewItem lvi in lvwMain.Items)
            {
                Variable V = (Variable)lvi.Tag;
                if (V.Code.Equals(Source.Code))
                {
                    Font font = lvwMain.Font;
                    V.LoggingActive = Source.LoggingActive;
                    if (Source.LoggingActive == true)
                    {
                        lvi.Font = new Font(font, FontStyle.Italic | FontStyle.Underline);
                    }
                    else
                    {
                        lvi.Font = new Font(font, FontStyle.Regular);
                    }
                }
            }

        }
        /// <summary>
        /// Mit dieser Methode wird das ausgewählte Format von einem Parameter 
        /// (Decimal, Hex , Binary ) geändert
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lvwMain_MouseDown(object sender, MouseEventArgs e)
        {
            // gets the item at the current mouse location
            if (!_PlugIn.IsActive) return;//Formatwechsel ist nur möglich wenn der Monitor aktiv ist.
            ListViewItem item = lvwMain.GetItemAt(e.X, e.Y);
            if (item == null)
            {
                return;
            }
            int columnindex;
            // GetBounds reports the column under the pointer; since every cell's Tag holds the
            // row's Variable, a click in any column cycles that variable's format.
            Rectangle rc = GetBounds(item, e, out columnindex);
            ListViewItem.ListViewSubItem lvsi = item.SubItems[columnindex];
            if (lvsi.Tag != null)
            {
                Variable V = (Variable)lvsi.Tag;
                // NextDisplayFormat advances the variable one step in the cycle GetToolTipText
                // describes; the Value and Display Format cells and the row tooltip are then
                // rewritten from the new format, with the columns found by key.
                V.NextDisplayFormat();
                columnindex = lvwMain.Columns.IndexOfKey("Value");
                lvsi = item.SubItems[columnindex];
                lvsi.Text = V.DisplayValue;

                //Name in Spalte Display Format (Decimal, Hex , Binary ) eintragen
                columnindex = lvwMain.Columns.IndexOfKey("Display Format (Decimal, Hex, Binary)");
                lvsi = item.SubItems[columnindex];
                lvsi.Text = V.Format.DisplayFormat.ToString();

                item.ToolTipText = GetToolTipText(V.Format.DisplayFormat);
            }
        }

        /// <summary>
        /// gibt entsprechend für jeden Enumeratorsystem ( Binary, Decimal oder Hex)
        /// deren Bedeutung auf ListViewItem 
        /// </summary>
        /// <param name="Format">VariableFormat.eVariableDisplayFormat</param>
        /// <returns></returns>
        private string GetToolTipText(VariableFormat.eVariableDisplayFormat Format)
        {
            // Describes the click cycle starting at the current format, so the first name is the
            // format now shown. Decimal and any other value fall to the default text.
            string RET = "";
            switch (Format)
            { case VariableFormat.eVariableDisplayFormat.Binary:
                RET = "Click to switch Binary->Decimal->Hex";
                break;
              case VariableFormat.eVariableDisplayFormat.Hex:
                RET = "Click to switch Hex->Binary->Decimal";
                break;
              default:
                RET = "Click to switch Decimal->Hex->Binary";
                break;
            }
            return RET;
        }
        /// <summary>
        /// Besimmt die Grenze von der ListViewItem
        /// </summary>
        /// <param name="selection"></param>
        /// <param name="e"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        private Rectangle GetBounds(ListViewItem selection, MouseEventArgs e, out int index)
        {
            // Walks the columns in collection order, summing widths until the sum passes the
            // pointer's X. With widths 200, 75, 200, 200 and X = 250, the sum is 200 after the
            // first column and 275 after the second, so index 1, the Code column, is reported. An
            // X past all columns leaves the last column selected. At least one column must exist,
            // which InitListViewAnzeige ensures.
            ListView.ColumnHeaderCollection headers = lvwMain.Columns;
            ColumnHeader header = null;
            Rectangle itemrect = selection.Bounds;
            int displayindex = 0;

            for (int i = 0; i < headers.Count; i++)
            {
                header = headers[i];
                displayindex += header.Width;

                if (e.X < displayindex)
                {
                    break;
                }
            }

            index = header.DisplayIndex;
            switch (header.DisplayIndex)
            {
                case 0:
                    {
                        // For the first column the rectangle starts at a fixed X of 26 and is
                        // narrowed by the same amount; other columns start at their cell's X.
                        itemrect.X = 26;
                        itemrect.Width = lvwMain.Left + header.Width - 26;
                        break;
                    }

                default:
                    {
                        itemrect.X = selection.SubItems[header.DisplayIndex].Bounds.X;
                        itemrect.Width = lvwMain.Left + header.Width;
                        break;
                    }
            }

            //adjust for listview locations
            Rectangle listviewpos = lvwMain.Bounds;
            // The rectangle is shifted by lvwMain's position in its parent.
            itemrect.X += listviewpos.Left;
            itemrect.Y += listviewpos.Top;

            return itemrect;
        }
        /// <summary>
        /// Diese Methode dient für welche Format drz soll auf der Liste ListViewItem (z.B. Code/Value) angezeigt werden
        /// </summary>
        /// <param name="Text"></param>
        /// <returns></returns>
        private VariableFormat.eVariableDisplayFormat GetSelectFormat(string Text)
        {
            // Maps the exact texts "Binary" and "Hex"; any other text, including differently cased
            // ones, yields Decimal.
            VariableFormat.eVariableDisplayFormat RET;
            switch (Text)
            {
                case "Binary":
                    RET = VariableFormat.eVariableDisplayFormat.Binary;
                    break;
                case "Hex":
                    RET = VariableFormat.eVariableDisplayFormat.Hex;
                    break;
                default:
                    RET = VariableFormat.eVariableDisplayFormat.Decimal;
                    break;
            }
            return RET;
        }
        /// <summary>
        /// Nativ C# insitiiert ComboBoxItems mit Default-Daten.
        /// Hier wird nur zusätzlich einige Daten hinzugefügt.
        /// </summary>
        /// <param name="Target"></param>
        /// <param name="Data"></param>
        private void InitComboBox(ComboBox Target, object[] Data)
        {
            // With Data present the items are replaced inside BeginUpdate and EndUpdate and the
            // first one is selected, so Data must hold at least one element or setting
            // SelectedIndex to 0 throws. A null Data only clears the box.
            if (Data != null)
            {
                Target.BeginUpdate();
                if (Target.Items.Count > 0)
                {
                    Target.Items.Clear();
                }
                //Default daten (gefüllt) zusätzlich mit weiteren Daten wurden hinzugefügt.
                Target.Items.AddRange(Data);
                Target.SelectedIndex = 0;
                Target.EndUpdate();
            }
            else
            {
                Target.Items.Clear();
            }
        }
        /// <summary>
        /// füllt alle Run-Parametern auf ListViewItem zum Anzeige
        /// </summary>
        private void UpdateLvwMain()
        {
            // Marshals itself to the UI thread, then refills lvwMain with the IsUsed variables of
            // the current group; AddRunVariable sorts them by Id. Without a current family or unit
            // it returns before clearing, so the old rows remain.
            if (lvwMain.InvokeRequired == true)
            {
                lvwMain.Invoke(new Action(UpdateLvwMain));
                return;
            }

            OsMonitorUnitFamilyStandard2 CurrentFamily = _PlugIn.CurrentFamily;

            if (CurrentFamily == null)
            {
                return;
            }
            OsMonitorUnitStandard2 CurrentUnit = CurrentFamily.CurrentUnit;
            if (CurrentUnit == null)
            {
                return;
            }
            VariablenStandard2 CurrentVariable = CurrentUnit.CurrentVariablen;
            lvwMain.Items.Clear();
            foreach (Variable item in CurrentVariable.Children.Values)
            {
                if (item.IsUsed == true)
                {
                    AddRunVariable(item);
                }
            }
        }

        /// <summary>
        /// Applies the IsUsed flag of an edited variable to the variable with the same Id in the
        /// current group, then adds or removes its row and lets the group recompute its usage
        /// through CheckIsUsing. A null variable, no family or unit, or an Id not present in the
        /// group end the method without any change.
        /// </summary>
        private void UpdateCurrentVariable(Variable variable)
        {
            if (variable == null)
            {
                return;
            }

            OsMonitorUnitFamilyStandard2 CurrentFamily = _PlugIn.CurrentFamily;

            if (CurrentFamily == null)
            {
                return;
            }
            OsMonitorUnitStandard2 CurrentUnit = CurrentFamily.CurrentUnit;
            if (CurrentUnit == null)
            {
                return;
            }
            VariablenStandard2 CurrentVariablen = CurrentUnit.CurrentVariablen;

            if (CurrentVariablen.Exist(variable.Id) == false)
            {
                return;
            }

            Variable TargetVariable = CurrentVariablen[variable.Id];
            TargetVariable.IsUsed = variable.IsUsed;
            if (TargetVariable.IsUsed == true)
            {
                // Adding a variable whose Text is already listed leaves the list unchanged, since
                // GetNewListViewItem returns null for it.
                AddRunVariable(TargetVariable);
            }
            else
            {
                RemoveRunVariable(CurrentVariablen[TargetVariable.Id]);
            }
            CurrentVariablen.CheckIsUsing();

        }

        /// <summary>
        /// Die Events von dem Tree View Check Boxes bekommen
        /// AfterCheck.
        /// </summary>
        private void inittreeviewCheckevents()
        {
            // AfterCheck carries the edits made in the checkbox tree, while KeyUp and MouseClick
            // prepare the activate-logging entry for the selected node.
            treeViewMain.AfterCheck += new TreeViewEventHandler(treeViewMain_AfterCheck);
            treeViewMain.KeyUp += new KeyEventHandler(TreeViewMain_KeyUp);
            treeViewMain.MouseClick += new MouseEventHandler(TreeViewMain_MouseClick);
        }

        /// <summary>
        /// Only acts while lvwMain is part of the right panel. The entry's Tag is cleared first, so
        /// when no node is selected or the monitor is running the entry keeps no target and its
        /// Click does nothing.
        /// </summary>
        private void TreeViewMain_MouseClick(object sender, MouseEventArgs e)
        {
            if (!splitContainer1.Panel2.Controls.Contains(lvwMain)) return;

            activateLoggingToolStripMenuItem.Tag = null;
            TreeNode tn = treeViewMain.SelectedNode;
            HandleChanging_activateLoggingToolStripMenuItem(tn);
        }

        private void TreeViewMain_KeyUp(object sender, KeyEventArgs e)
        {
            // Same preparation as the mouse handler, triggered by any key release in the tree.
            if (!splitContainer1.Panel2.Controls.Contains(lvwMain)) return;

            activateLoggingToolStripMenuItem.Tag = null;
            TreeNode tn = treeViewMain.SelectedNode;
            HandleChanging_activateLoggingToolStripMenuItem(tn);
        }

        private void HandleChanging_activateLoggingToolStripMenuItem(TreeNode tn)
        {
            // No target is recorded while the monitor runs, matching the disabled entry set by
            // StartingMonitor.
            if (tn == null) return;
            if (_PlugIn.IsActive) return;

            // The node is stored before its Tag is inspected, so a node whose Tag is neither
            // Variable nor Variablen still becomes the target; the Click handler then finds no
            // matching type and does nothing.
            activateLoggingToolStripMenuItem.Tag = tn;
            if (tn.Tag is Variable)
            {
                Variable V = (Variable)tn.Tag;
                // Text, tooltip and image describe what a click will do: deactivate with "D_rot"
                // when logging is on, activate with "A_gruen" when it is off.
                if (V.LoggingActive == true)
                {
                    activateLoggingToolStripMenuItem.Text = "DeActivate Logging for " + V.Text;
                    activateLoggingToolStripMenuItem.ToolTipText = "Click for deactivating of the logging for " + V.Text + " only.";
                    activateLoggingToolStripMenuItem.Image = imageList.Images["D_rot"];
                }
                else
                {
                    activateLoggingToolStripMenuItem.Text = "Activate Logging for " + V.Text;
                    activateLoggingToolStripMenuItem.ToolTipText = "Click for activating of the logging for " + V.Text + " only.";
                    activateLoggingToolStripMenuItem.Image = imageList.Images["A_gruen"];
                }
            }
            else if (tn.Tag is Variablen)
            {
                Variablen V = (Variablen)tn.Tag;
                if (_PlugIn.IsActive == false)
                {
                    // For the group node the offer follows the group's own LoggingActive, and the
                    // click applies the opposite value to every child.
                    if (V.LoggingActive == true)
                    {
                        activateLoggingToolStripMenuItem.Text = "DeActivate Logging for all parameters.";
                        activateLoggingToolStripMenuItem.ToolTipText = "Click for deactivating of the logging for all parameters.";
                        activateLoggingToolStripMenuItem.Image = imageList.Images["D_rot"];
                    }
                    else
                    {
                        activateLoggingToolStripMenuItem.Text = "Activate Logging for all parameters.";
                        activateLoggingToolStripMenuItem.ToolTipText = "Click for activating of the logging for all parameters.";
                        activateLoggingToolStripMenuItem.Image = imageList.Images["A_gruen"];
                    }
                }
            }

        }
        /// <summary>
        /// Übernimmt im Editiermodus die Auswahl per Checkbox,
        /// entweder für eine einzelne Variable oder für alle Variablen der Seite.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void treeViewMain_AfterCheck(object sender, TreeViewEventArgs e)
		{
            //Sonderfall:
            if (e.Action == TreeViewAction.Unknown) return;

            // Only user-made checks reach this point: StartEditing and the group branch below set
            // Checked in code, which raises AfterCheck with Action Unknown and returns early, so
            // those writes do not loop back into IsUsed.
            TreeNode TN = e.Node;
            if (TN.Tag == null) { return; }

            // Dispatch is on the runtime type's simple name, so only exact VariablenStandard2 and
            // Variable instances are handled; derived types and other tags fall to the default and
            // are ignored.
            switch (TN.Tag.GetType().Name)
            {
                case "VariablenStandard2":
                    VariablenStandard2 CurrentVariablen = (VariablenStandard2)TN.Tag;
                    foreach (TreeNode n in TN.Nodes)
                    {
                        if (n.Tag != null)
                        {
                            Variable V = (Variable)n.Tag;

                            // Each child follows the group's new check state; setting n.Checked
                            // from code re-raises AfterCheck with Action Unknown, which returns at
                            // once, and UpdateCurrentVariable then adds or removes the row.
                            V.IsUsed = TN.Checked;
                            n.Checked = TN.Checked;
                            UpdateCurrentVariable(V);
                        }
                    }
                    break;
                case "Variable":
                    //Umbenennung hinzugefügt
                    Variable variable = (Variable)TN.Tag;
                    // The node text is refreshed from the variable before its IsUsed follows the
                    // checkbox.
                    TN.Text = variable.Text;
                    variable.IsUsed = TN.Checked;
                    UpdateCurrentVariable(variable);
                    break;
                default:
                    return;
            }
        }
        private void ClearAllItemsOflvwMain()
        { 
            if(lvwMain.InvokeRequired == true)
            { 
              // Used by ChangeCurrentOntheTreeView, which may run off the UI thread.
              lvwMain.Invoke(new Action(ClearAllItemsOflvwMain));
              return;
            }

            lvwMain.Items.Clear();
        }
        public bool Starting()
        {
            // Only Idle may start; in any other state the call returns false and changes nothing.
            if (_State != MonitorState.Idle) return false;

            // Start is only a passing value; the method ends in Run with the plugin still
            // inactive, so the monitor itself stays stopped until the user presses Start.
            _State = MonitorState.Start;

            _PlugIn.IsActive = false;
            _State = MonitorState.Run;

            // Checking the entry makes further clicks on it raise no event, and the monitor button
            // stays disabled until Stopping.
            toolStripMenuPN350Monitor.Checked = true;
            toolStripButtonPN350Monitor.Enabled = false;
            toolStripButtonStartStop.Text = "Start";
            toolStripButtonStartStop.Image = imageList.Images["circel_gruen"];

            // _CurrentState is forced to Unloaded so that the Loading event is accepted whatever
            // state the UI was left in; it runs Loading and enters ShowOverView.
            _CurrentState = eInterfaceStates.Unloaded;
            StateMashine(Os32MonitorPN350Interface.eEventList.Loading, null);

            return true;
        }

        private void ChangeCurrentOntheTreeView(Variablen Data)
        {
            // Without tree nodes nothing happens. Otherwise the root node is cached in _RootNode,
            // the headline names the new group and the list is emptied; Data must not be null
            // because its Name is read.
            if (treeViewMain.Nodes.Count == 0) { return; }
            //Root des TreeViews zuweisen
            _RootNode = treeViewMain.Nodes["Root"] as TreeNode;


            Variablen NewSelectedVariablen = Data;

            //Die Ueberschrift auf HeadLine wird auf den neuen Parameter geändert
            headLineCurrentPage.HeadLineText = NewSelectedVariablen.Name + " - Monitor offline ";

            //Alle Items in der Messageliste werden gelöscht
            ClearAllItemsOflvwMain();
        }

        /// <summary>
        /// Setzt das Icon eines Knotens und bei Bedarf seiner Kindknoten.
        /// </summary>
        /// <param name="Root">Knoten im TreeView</param>
        /// <param name="ColorName">Indexname für z.B. h für Grün</param>
        /// <param name="IsRoot">true, wenn auch die Kindknoten geändert werden sollen</param>
        private void ChangeIcon(TreeNode Root, string ColorName, bool IsRoot)
        {
            // Sets both keys so the icon stays the same when selected. With IsRoot true only the
            // direct children change, not deeper levels.
            Root.ImageKey = ColorName;
            Root.SelectedImageKey = ColorName;
            if (IsRoot)
            {
                foreach (TreeNode n in Root.Nodes)
                {
                    n.ImageKey = ColorName;
                    n.SelectedImageKey = ColorName;
                }
            }

        }

        private void ShowOverViewOntheTreeView()
        {
            // Sets _CurrentState to ShowOverView directly and rebuilds the variable tree; Loading,
            // ShowingOverview, ChangesState_execute_of_SaveAndClose and
            // ChangesState_execute_of_ChangingSerialPage all end up here.
            _CurrentState = eInterfaceStates.ShowOverView;
            InitPageList();
        }
        private void showToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }





        /// <summary>
        /// Shorthand that keeps the editing items visible and shows the tooltip "Feature not
        /// available .. " when Enabled is false.
        /// </summary>
        private void ShowFeatureEditing(bool Enabled)
        {
            string name = "";
            if (_PlugIn.Data != null)
            {
                name = _PlugIn.Data.Name;
            }
            ShowFeatureEditing(Enabled, true, "Editing", "Start Editing", "Current Page: " + name, "Feature not available .. ");
        }
        /// <summary>
        /// Applies the same enabled and visible settings to the editing menu entry and the editing
        /// button; the long name goes to the menu, the short one to the button, and one of the two
        /// tooltips is chosen by Enabled.
        /// </summary>
        private void ShowFeatureEditing(bool Enabled, bool Visible, string ShortName, string LongName, string EnabledToolTipText, string DisabledToolTipText)
        {
            editingToolStripMenuItem.Enabled = Enabled;
            toolStripButtonEditing.Enabled = Enabled;
            editingToolStripMenuItem.Visible = Visible;
            toolStripButtonEditing.Visible = Visible;
            editingToolStripMenuItem.Text = LongName;
            toolStripButtonEditing.Text = ShortName;
            if (Enabled == false)
            {
                toolStripButtonEditing.ToolTipText = DisabledToolTipText;
                editingToolStripMenuItem.ToolTipText = DisabledToolTipText;
            }
            else
            {
                toolStripButtonEditing.ToolTipText = EnabledToolTipText;
                editingToolStripMenuItem.ToolTipText = EnabledToolTipText;
            }
        }
        private void ShowEditingOntheTreeView(bool Showing)
        {
        }
        /// <summary>
        /// Speichert die im Editor vorgenommenen Änderungen und kehrt zur Übersicht zurück.
        /// </summary>
        private void ChangesState_execute_of_SaveAndClose()
        {
            // Restores the overview menus, rebuilds the variable tree without checkboxes and only
            // then writes the data through _PlugIn.Save; the plugin stays inactive afterwards.
            string name = "";
            if (_PlugIn.Data != null)
            {
                name = _PlugIn.Data.Name;
            }

            ChangeMenuItem(startstopToolStripMenuItem, true, true, "Starting Monitor for " + name, "Click for starting of the Monitor");
            ChangeButton(toolStripButtonStartStop, true, true, "Start", "Click for starting of the Monitor of the " + name);

            ChangeMenuItem(editingToolStripMenuItem, true, true, "Editing " + name, "Click for opening the editor of " + name);
            ChangeButton(toolStripButtonEditing, true, true, "Editing", "Click for opening the editor of " + name);
            toolStripButtonEditing.Image = imageList.Images["edit"];
            editingToolStripMenuItem.Image = imageList.Images["edit"];


            ChangeMenuItem(saveandcloseToolStripMenuItem, false, false, "Save and close editor", "Click for saving >" + name + "< setting and closing the editor");
            ChangeButton(toolStripButtonSaveAndClose, false, false, "Save ans close", "Click for saving >" + name + "< setting and closing the editor");

            ChangeMenuItem(activateLoggingToolStripMenuItem, true, true, "Activate Logging for", "");
            ChangeMenuItem(configureLoggingToolStripMenuItem, true, true, "Configuration", "");

            ShowOverViewOntheTreeView();
            headLineCurrentPage.HeadLineText = name + " - Monitor offline ";

            //Bearbeitung der Parameter-Einstellung auf der Ebene Unit 
            //abgeschlossen. _PlugIn.Save(); muss jetzt erst gerufen werden.
            _PlugIn.Save();

            _PlugIn.IsActive = false;
        }
        /// <summary>
        /// Wechselt auf eine andere Seite und verwirft deren bisher geloggte Werte.
        /// </summary>
        private void ChangesState_execute_of_ChangingSerialPage(object Data)
        {
            // Resets the menus to the stopped overview, rebuilds the variable tree, empties the
            // list and then discards the logged history of the group passed in. Data must be a
            // Variablen, since it is cast and its Name is read.
            string name = "";
            if (_PlugIn.Data != null)
            {
                name = _PlugIn.Data.Name;
            }
            ChangeMenuItem(startstopToolStripMenuItem, true, true, "Starting Monitor for " + name, "Click for starting of the Monitor");
            ChangeButton(toolStripButtonStartStop, true, true, "Start", "Click for starting of the Monitor of the " + name);
            toolStripButtonStartStop.Image = imageList.Images["circel_gruen"];
            startstopToolStripMenuItem.Image = imageList.Images["circel_gruen"];

            ChangeMenuItem(editingToolStripMenuItem, true, true, "Editing " + name, "Click for opening the editor of " + name);
            ChangeButton(toolStripButtonEditing, true, true, "Editing", "Click for opening the editor of " + name);

            ChangeMenuItem(saveandcloseToolStripMenuItem, false, false, "Save and close editor", "Click for saving >" + name + "< setting and closing the editor");
            ChangeButton(toolStripButtonSaveAndClose, false, false, "Save ans close", "Click for saving >" + name + "< setting and closing the editor");

            ChangeMenuItem(activateLoggingToolStripMenuItem, true, true, "Activate Logging for", "");
            ChangeMenuItem(configureLoggingToolStripMenuItem, true, true, "Configuration", "");

            ShowOverViewOntheTreeView();
            ChangeCurrentOntheTreeView((Variablen)Data);

            //HeadLine des Monitors mit dem Namen der Pseite anschreiben
            headLineCurrentPage.HeadLineText = name + " - Monitor offline ";
            _PlugIn.IsActive = false;
            //die geloggte Werte löschen
            Variablen var = (Variablen)Data;
            // ClearHistory drops the passed group's logged values; _CurrentState is set to
            // ShowOverView once more, which also ends an open editor.
            var.ClearHistory();
            _CurrentState = eInterfaceStates.ShowOverView;
        }


        private void saveloggingtoolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Honored only in ShowOverView; in other states StateMashine drops the event.
            StateMashine(eEventList.SaveAllLogging, null);
        }
        private void ChangeMenuItem(ToolStripMenuItem MenuItem, bool IsVisible, bool IsEnabled, string Text, string ToolTipText)
        {
            MenuItem.Visible = IsVisible;
            MenuItem.Enabled = IsEnabled;
            MenuItem.Text = Text;
            MenuItem.ToolTipText = ToolTipText;
            // Clearing Tag also removes the "PN350" tag InitData gave some items and any target
            // stored on activateLoggingToolStripMenuItem.
            MenuItem.Tag = null;

        }
        private void ChangeButton(ToolStripButton Button, bool IsVisible, bool IsEnabled, string Text, string ToolTipText)
        {
            Button.Visible = IsVisible;
            Button.Enabled = IsEnabled;
            Button.Text = Text;
            Button.ToolTipText = ToolTipText;
            // Same as ChangeMenuItem for toolbar buttons, including the reset of Tag.
            Button.Tag = null;
        }
        private void startstopToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The direction comes from _PlugIn.IsActive, not from the entry text; StateMashine
            // accepts either event only in ShowOverView.
            if (_PlugIn.IsActive == true)
            {
                StateMashine(eEventList.StoppingMonitor, null);
            }
            else
            {
                StateMashine(eEventList.StartingMonitor, null);
            }
        }
        private void toolStripButtonStartStop_Click(object sender, EventArgs e)
        {
            // Same logic for the toolbar button, so menu and button stay in step.
            if (_PlugIn.IsActive == true)
            {
                StateMashine(eEventList.StoppingMonitor, null);
            }
            else
            {
                StateMashine(eEventList.StartingMonitor, null);
            }
        }
        private void editingToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Toggles between overview and editor from _CurrentState; in Init or Unloaded the
            // click is ignored. The editing toolbar button is wired to this handler too.
            switch (_CurrentState)
            {
                case eInterfaceStates.ShowOverView:
                    StateMashine(eEventList.Editing, null);
                    break;
                case eInterfaceStates.EditCurrent:
                    StateMashine(eEventList.ShowingOverview, null);
                    break;
            }
        }
        private void saveandcloseToolStripMenuItem_Click(object sender, EventArgs e)
        {
            switch (_CurrentState)
            {
                // Only EditCurrent can save; the save-and-close toolbar button shares this
                // handler.
                case eInterfaceStates.EditCurrent:
                    StateMashine(eEventList.SaveAndClose, null);
                    break;
                default:
                    break;
            }
        }
        private void activateLoggingToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The target comes from the Tag set by
            // HandleChanging_activateLoggingToolStripMenuItem; without a TreeNode there the click
            // does nothing.
            if (activateLoggingToolStripMenuItem.Tag is TreeNode)
            {
                TreeNode TN = (TreeNode)activateLoggingToolStripMenuItem.Tag;
                if (TN.Tag is Variable)
                {
                    Variable V = (Variable)TN.Tag;
                    ///Wenn für diese Parameter die LogginActiv == true ist,
                    ///dann soll die ContextMenuStrip auf die Name von der
                    ///Variable DeActivate Logging gesetzt werden.
                    if (V.LoggingActive == true)
                    {
                        // Turning logging off restores the regular font and clears the node's
                        // tooltip; UpdateRunVariable below gives the list row the same style.
                        activateLoggingToolStripMenuItem.Text = "DeActivate Logging for " + V.Text;
                        V.LoggingActive = false;
                        TreeView TV = TN.TreeView;
                        if (TV != null)
                        {
                            Font font = TV.Font;
                            TN.NodeFont = new Font(font, FontStyle.Regular);
                            TN.ToolTipText = "";
                        }
                    }
                        ///Wenn für diese Parameter die LogginActiv == false ist,
                        ///dann soll die ContextMenuStrip auf die Name von der
                        ///Variable Activate Logging gesetzt werden.
                    else
                    {
                        activateLoggingToolStripMenuItem.Text = "Activate Logging for " + V.Text;
                        V.LoggingActive = true;
                        TreeView TV = TN.TreeView;

                        if (TV != null)
                        {
                            Font font = TV.Font;
                            TN.NodeFont = new Font(font, FontStyle.Italic | FontStyle.Underline);
                            TN.ToolTipText = "Logging of " + V.Text + " -> activated.";
                        }
                    }
                    UpdateRunVariable(V);
                }
                else if (TN.Tag is Variablen)
                {
                    // All children of the treeViewMain root are toggled, using the group's
                    // LoggingActive read once beforehand. Example: with the group's flag false
                    // every variable is set to true, including ones already logging, and all are
                    // set to false when it is true.
                    TreeNode TNRoot = treeViewMain.Nodes["Root"] as TreeNode;
                    Variablen vvv = (Variablen)TN.Tag;
                    bool activated = vvv.LoggingActive;
                    foreach (TreeNode TNChild in TNRoot.Nodes)
                    {
                        if (TNChild.Tag != null)
                        {
                            if (TNChild.Tag is Variable)
                            {
                                Variable V = (Variable)TNChild.Tag;
                                V.LoggingActive = !activated;
                                TreeView TV = TNChild.TreeView;

                                if (TV != null)
                                {
                                    Font font = TV.Font;
                                    if (V.LoggingActive == true)
                                    {
                                        TNChild.NodeFont = new Font(font, FontStyle.Italic | FontStyle.Underline);
                                        TNChild.ToolTipText = "Logging of " + V.Text + " -> activated.";
                                    }
                                    else
                                    {
                                        TNChild.NodeFont = new Font(font, FontStyle.Regular);
                                        TNChild.ToolTipText = "";
                                    }
                                }
                                // Each child's list row gets the same style through
                                // UpdateRunVariable.
                                UpdateRunVariable(V);
                            }
                        }
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Methode zur uberprüfung nach der Verfügbarkeit von Monitor.
        /// Länzt Monitor verfügbar oder nicht (mit Ausblenden von ihn).
        /// 
        /// </summary>
        public bool IsAvailable
        {
            get { return _IsAvailable; }
            set
            {
                // false deactivates the plugin, hides every monitor item and forces _State to
                // Idle; true only shows and enables the monitor entry and its button, leaving the
                // start/stop, editing and save-and-close buttons and the separators hidden.
                _IsAvailable = value;

                if (value == false)
                {
                    _PlugIn.IsActive = false;
                    AcivateToolStripItem(toolStripMenuPN350Monitor, false, false);
                    AcivateToolStripItem(toolStripButtonPN350Monitor, false, false);
                    AcivateToolStripItem(toolStripSeparator5, false, false);
                    AcivateToolStripItem(toolStripButtonStartStop, false, false);
                    AcivateToolStripItem(toolStripSeparator6, false, false);
                    AcivateToolStripItem(toolStripButtonEditing, false, false);
                    AcivateToolStripItem(toolStripButtonSaveAndClose, false, false);
                    AcivateToolStripItem(toolStripSeparator1, false, false);
                    AcivateToolStripItem(toolStripSeparator2, false, false);
                    _State = MonitorState.Idle;
                }
                else
                {
                    AcivateToolStripItem(toolStripMenuPN350Monitor, true, true);
                    AcivateToolStripItem(toolStripButtonPN350Monitor, true, true);
                    AcivateToolStripItem(toolStripSeparator5, false, false);
                    AcivateToolStripItem(toolStripButtonStartStop, false, false);
                    AcivateToolStripItem(toolStripSeparator6, false, false);
                    AcivateToolStripItem(toolStripButtonEditing, false, false);
                    AcivateToolStripItem(toolStripButtonSaveAndClose, false, false);
                    AcivateToolStripItem(toolStripSeparator1, false, false);
                    AcivateToolStripItem(toolStripSeparator2, false, false);
                }
            }
        }
        /// <summary>
        /// Aktualiserung von den Menü-Einträge und den dazugehörigen Buttons.
        /// </summary>
        /// <param name="Item">Das auszutauschendes Item</param>
        /// <param name="Visible">Sichtbar oder nicht</param>
        /// <param name="Enabled">Aktiv oder nicht</param>
        private void AcivateToolStripItem(ToolStripItem Item, bool Visible, bool Enabled)
        {
            // Sets Visible and Enabled together on any tool-strip item.
            Item.Visible = Visible;
            Item.Enabled = Enabled;
        }

        /// <summary>
        /// Ändert die Anzeige für die Familie Os100, Os170.
        /// </summary>
        /// <param name="Name">Name von der Familie.</param>
        public void SetGroupName(string Name)
        {
            // Updates the menu strip text, the monitor entry, the monitor button and the headline;
            // each helper marshals itself to its control's thread. Example: Name "Os100" gives
            // "Os100: Monitor" on the first three and "Monitor: Os100 Monitor" on the headline,
            // while a null or empty Name gives "Safety Unit: Monitor" everywhere. Exceptions are
            // caught and discarded.
            try
            {
                SetGroupNameToMenuStripMain(Name);
                SetGroupNameToToolStripMenuFrequency(Name);
                SetGroupNameToToolStripButtonDiffCounter(Name);
                SetGroupNameToHeadLineText(Name);
            }
            catch (Exception ex)
            {
                string Message = ex.Message;
            }
        }
        /// <summary>
        /// Mit dies Methode wird der Wert für das Menu Item in ToolTipText
        /// der Monitor geändert.
        /// </summary>
        /// <param name="Name">Name der Gruppe(z.B. Os100, Os170).</param>
        private void SetGroupNameToMenuStripMain(string Name)
        {
            if (menuStripMain.InvokeRequired == true)
            {
                menuStripMain.Invoke(new Action<string>(SetGroupNameToMenuStripMain), new object[] { Name });
                return;
            }

            try
            {
                if (string.IsNullOrEmpty(Name) == true)
                {
                    menuStripMain.Text = "Safety Unit: Monitor";
                }
                else
                {
                    menuStripMain.Text = Name + ": Monitor";
                }
            }
            catch (Exception ex)
            {
                string Message = ex.Message;
            }


        }
        /// <summary>
        /// Mit diese Methode werden die Text von ToolStripMenu 
        /// geändert.
        /// </summary>
        /// <param name="Name">Name der Gruppe(z.B. Os100, Os170).</param>
        private void SetGroupNameToToolStripMenuFrequency(string Name)
        {
            // Invoke goes through the item's Owner, the tool strip hosting it, because a
            // tool-strip item is not a control itself.
            if (toolStripMenuPN350Monitor.Owner.InvokeRequired == true)
            {
                toolStripMenuPN350Monitor.Owner.Invoke(new Action<string>(SetGroupNameToToolStripMenuFrequency), new object[] { Name });
                return;
            }

            try
            {
                if (string.IsNullOrEmpty(Name) == true)
                {
                    toolStripMenuPN350Monitor.Text = "Safety Unit: Monitor";
                }
                else
                {
                    toolStripMenuPN350Monitor.Text = Name + ": Monitor";
                }
            }
            catch (Exception ex)
            {
                string Message = ex.Message;
            }

        }
        /// <summary>
        /// Mit diese Methode werden die Text von ToolStripButton 
        /// geändert.
        /// </summary>
        /// <param name="Name">Name der Gruppe(z.B. Os100, Os170).</param>
        private void SetGroupNameToToolStripButtonDiffCounter(string Name)
        {
            if (toolStripButtonPN350Monitor.Owner.InvokeRequired == true)
            {
                toolStripButtonPN350Monitor.Owner.Invoke(new Action<string>(SetGroupNameToToolStripButtonDiffCounter), new object[] { Name });
                return;
            }

            try
            {
                if (string.IsNullOrEmpty(Name) == true)
                {
                    toolStripButtonPN350Monitor.Text = "Safety Unit: Monitor";
                }
                else
                {
                    toolStripButtonPN350Monitor.Text = Name + ": Monitor";
                }
            }
            catch (Exception ex)
            {
                string Message = ex.Message;
            }

        }
        /// <summary>
        /// Mit diese Methode werden die Text von der Überschrift des Monitors geändert.
        /// </summary>
        /// <param name="Name">Name der Gruppe(z.B. Os100, Os170)</param>
        private void SetGroupNameToHeadLineText(string Name)
        {
            if (headLine.InvokeRequired == true)
            {
                headLine.Invoke(new Action<string>(SetGroupNameToHeadLineText), new object[] { Name });
                return;
            }

            try
            {
                if (string.IsNullOrEmpty(Name) == true)
                {
                    headLine.HeadLineText = "Safety Unit: Monitor";
                }
                else
                {
                    ///für endgültige Version von z.B. Os100 und Os170
                    headLine.HeadLineText = "Monitor: " + Name + " Monitor";
                }
            }
            catch (Exception ex)
            {
                string Message = ex.Message;
            }
        }
        /// <summary>
        /// Änderung der übergabe Daten für den Status des Device.
        /// </summary>
        /// <param name="IsSafety">Particular device is Safety oder nicht</param>
        public void UpdateIsSafety(bool IsSafety)
        { 
        }
        /// <summary>
        /// Öffnet die Auswahl für das Zeitintervall.
        /// </summary>
        /// <param name="sender">Referenz auf Parent Object.</param>
        /// <param name="e"></param>
        private void cboxLoggingIntervals_CheckedChanged(object sender, EventArgs e)
        {
            // _ChangeInIntervals mirrors the checkbox, and grbLogInterval, disabled in
            // InitializeComponent, becomes editable only while it is checked; the checkbox text
            // always names the opposite action.
            _ChangeInIntervals = cboxLoggingIntervals.Checked;

            if (_ChangeInIntervals == true)
            {
                cboxLoggingIntervals.Text = "Disallow the Changing of the Log interval";
            }
            else
            {
                cboxLoggingIntervals.Text = "Allow the Changing of the Log interval";
            }
            grbLogInterval.Enabled = _ChangeInIntervals;

        }
        /// <summary>
        ///  Zuständig für Übernahme von den neuen Intervallen
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSave_Click(object sender, EventArgs e)
        {
            // TimeSpan with days 0 and the four box values. An all-zero interval is passed with
            // false, any other with true; for example 0 h, 0 min, 1 s and 500 ms gives 1.5 seconds
            // with true. The interval is then written to the configuration file through Save.
            TimeSpan Ts = new TimeSpan(0, textBoxIntHour.Value, textBoxIntMinute.Value, textBoxIntSecond.Value, tbxintMilliSecond.Value);
            if (Ts.Equals(new TimeSpan(0, 0, 0, 0, 0)) == true)
            { _PlugIn.SetLoggingInIntervals(false, Ts);
            }
            else
            {
                _PlugIn.SetLoggingInIntervals(true, Ts);
            }

            Save();
        }
        /// <summary>
        /// Öffnet die Ansicht zur Konfiguration.
        /// </summary>
        /// <param name="sender">Referenz auf Parent Object.</param>
        /// <param name="e"></param>
        private void configureLoggingToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // lvwMain is hidden only while the configuration view is open, so its visibility tells
            // which event to send; both are honored only in ShowOverView.
            if (lvwMain.Visible == true)
            {
                StateMashine(eEventList.OpenConfiguration, null);
            }
            else
            {
                StateMashine(eEventList.CloseConfiguration, null);
            }

        }
        #region Konfigurationsdatei laden und auswerten

        /// <summary>
        /// Legt Konfigurationsdatei fest
        /// </summary>
        private void InitConfigFile()
        {
            // _FileInfo is kept even when the file does not exist yet, so Save can create it
            // later; only an existing file is read.
            if ((_FileInfo = GetConfigFileInfo()) != null)
            {
                if (_FileInfo.Exists == true)
                {
                    LoadXml(_FileInfo);
                }
            }
        }
        /// <summary>
        /// Liefert das Dateiobjekt der Konfigurationsdatei OsMonitorPlugin.xml im Profil Ordner.
        /// </summary>
        /// <returns>null, wenn der Pfad nicht gebildet werden kann</returns>
        private FileInfo GetConfigFileInfo()
        {
            try
            {
                // Composes <Personal>\Os100\Configs\OsMonitorPlugin.xml without touching the disk;
                // any exception while building the path yields null, and Save then writes nothing.
                string RootPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
                DirectoryInfo Path1 = new DirectoryInfo(RootPath + "\\Os100");
                DirectoryInfo Path2 = new DirectoryInfo(Path1.FullName + "\\Configs");
                FileInfo File = new FileInfo(Path2.FullName + "\\" + _FileName);
                return File;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Lädt die gespeicherten Konfigurationsdaten.
        /// </summary>
        /// <param name="ConfigFile">Dateiobjekt mit Informationen zur Datei.</param>
        /// <returns>Gibt true bei erfolgreicher Ausführung.</returns>
        private bool LoadXml(FileInfo ConfigFile)
        {
            try
            {
                // With no resolver, Load does not fetch external DTDs or entities the file may
                // reference.
                _xmlDoc.XmlResolver = null;
                _xmlDoc.Load(ConfigFile.FullName);

                // Expected layout: Os60, Os32PlugIns, Monitor, Os32MonitorPN350Plugin, Logging and
                // LogInterval, each a direct child of the previous one. Any missing level, another
                // root name or a load error returns false, and the text boxes and the plugin
                // interval keep whatever they held.
                XmlNode Root = _xmlDoc.DocumentElement;
                if (Root.Name.Equals("Os60") == false)
                {
                    return false;
                }

                XmlNode Os32PlugIns = GetChildNode(Root, "Os32PlugIns");
                if (Os32PlugIns == null)
                {
                    return false;
                }

                XmlNode MonitorNode = GetChildNode(Os32PlugIns, "Monitor");
                if (MonitorNode == null)
                {
                    return false;
                }

                if (!ParseOs32MonitorPN350PluginNode(MonitorNode))
                {
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                string Dummy = ex.Message;
                return false;
            }
        }
        #region Knoten parsen
        /// <summary>
        /// Zerlegt den übergebenen Knoten.
        /// </summary>
        /// <param name="Root"> Wurzelknoten des Baums, welcher hier untersucht werden soll. </param>
        /// <returns> Gibt true bei erfolgreicher Ausführung. </returns>
        private bool ParseOs32MonitorPN350PluginNode(XmlNode Root)
        {
            // Descends to the Logging node; a missing plugin or Logging element gives false.
            XmlNode Os32MonitorPN350Plugin = GetChildNode(Root, "Os32MonitorPN350Plugin");

            if (Os32MonitorPN350Plugin == null)
            {
                return false;
            }
            XmlNode Logging = GetChildNode(Os32MonitorPN350Plugin, "Logging");
            if (Logging == null)
            {
                return false;
            }

            if (!ParseLoggingNode(Logging))
            {
                return false;
            }

            return true;
        }


        /// <summary>
        /// Zerlegt den übergebenen Knoten.
        /// </summary>
        /// <param name="Root">Wurzelknoten des Baums, welcher hier untersucht werden soll. </param>
        /// <returns>Gibt true bei erfolgreicher Ausführung.</returns>
        private bool ParseLoggingNode(XmlNode Root)
        {
            XmlNode LogInterval = GetChildNode(Root, "LogInterval");
            if (LogInterval == null)
            {
                return false;
            }

            // Missing attributes come back as empty strings, which ParseAttributeValue turns into
            // the defaults.
            string Hour = GetAttributeValue(LogInterval, "Hour");
            string Minute = GetAttributeValue(LogInterval, "Minute");
            string Second = GetAttributeValue(LogInterval, "Second");
            string Millisecond = GetAttributeValue(LogInterval, "Millisecond");

            // Each value is clamped to its range: hours 0 to 24, minutes and seconds 0 to 59,
            // milliseconds 0 to 999 with 500 as default. Example: Hour "", Minute "2", Second "75"
            // and Millisecond "abc" become 0, 2, 59 and 500.
            int Result = ParseAttributeValue(Hour, 0, 24, 0);
            textBoxIntHour.TakeValue(Result);
            Result = ParseAttributeValue(Minute, 0, 59, 0);
            textBoxIntMinute.TakeValue(Result);
            Result = ParseAttributeValue(Second, 0, 59, 0);
            textBoxIntSecond.TakeValue(Result);
            Result = ParseAttributeValue(Millisecond, 0, 999, 500);
            tbxintMilliSecond.TakeValue(Result);


            // The TimeSpan is built from the text boxes' Value after TakeValue, not from the
            // parsed numbers directly. The plugin receives false as first argument whatever the
            // interval, whereas btnSave_Click passes true for a non-zero one.
            TimeSpan Ts = new TimeSpan(0, textBoxIntHour.Value, textBoxIntMinute.Value, textBoxIntSecond.Value, tbxintMilliSecond.Value);
            _PlugIn.SetLoggingInIntervals(false, Ts);

            return true;
        }
        /// <summary>
        /// Auswertung in das Objekt übergebenen Werte.
        /// </summary>
        /// <param name="AttributeValue">String mit dem Wert.</param>
        /// <param name="min">Minimal erlaubter Wert.</param>
        /// <param name="max">Maximal erlaubter Wert.</param>
        /// <param name="defaultvalue">Wert wenn Auswertung fehlschlägt.</param>
        /// <returns>Gibt Ergebnis zurück.</returns>
        private int ParseAttributeValue(string AttributeValue, int min, int max, int defaultvalue)
        {
            // Empty, null or non-numeric text gives defaultvalue; numbers outside the range are
            // clamped rather than rejected. Example with min 0 and max 59: "-3" gives 0, "80"
            // gives 59 and "x" gives the default.
            if (string.IsNullOrEmpty(AttributeValue) == true)
            {
                return defaultvalue;
            }

            int RET = defaultvalue;

            if (!int.TryParse(AttributeValue, out RET))
            {
                return defaultvalue;
            }

            if (RET < min)
            {
                return min;
            }
            else if (RET > max)
            {
                return max;
            }

            return RET;
        }
        #endregion
        #region Konfigurationsdatei erstellen und schreiben

        /// <summary>
        /// Erstellt die Konfigurationsdatei und schreibt die Daten hinein.
        /// </summary>
        private void Save()
        {
            //Xml Dokument schreiben
            GetXml();

            // GetXml rebuilds _xmlDoc completely from the current text boxes. Without a FileInfo
            // nothing is written; Directory.Create does nothing when the folder exists, and an I/O
            // error from Save is not caught here, so it reaches btnSave_Click.
            if (_FileInfo != null)
            {
                // The folder Os100\Configs is created first if it does not exist yet.
                _FileInfo.Directory.Create();
                _xmlDoc.Save(_FileInfo.FullName);
            }
        }
        /// <summary>
        /// Erstellt die Xml-Datei und füllt diese mit den Logging-Daten.
        /// </summary>
        /// <returns>XmlNode Root.</returns>
        private XmlNode GetXml()
        {
            // All nodes are created by _xmlDoc before RemoveAll, so they stay usable after the old
            // content is removed. The result has exactly the path LoadXml reads, with the four
            // interval attributes on LogInterval; anything else the loaded file contained is lost
            // on the next save.
            XmlDeclaration xmldecl;
            xmldecl = _xmlDoc.CreateXmlDeclaration("1.0", "utf-8", "yes");

            //Root Element: Os60
            XmlNode Root = _xmlDoc.CreateElement("Os60");

            //Knoten Plugins
            XmlNode PluginsNode = _xmlDoc.CreateElement("Os32PlugIns");

            XmlNode MonitorPluginsNode = _xmlDoc.CreateElement("Monitor");
            XmlNode Os32MonitorPN350PluginNode = _xmlDoc.CreateElement("Os32MonitorPN350Plugin");
            XmlNode LoggingNode = _xmlDoc.CreateElement("Logging");
            XmlNode LogIntervalNode = _xmlDoc.CreateElement("LogInterval");


            //Attribute am Knoten LogIntervalNode setzen
            LogIntervalNode.Attributes.Append(ErzeugeXmlAttribute(_xmlDoc, "Hour", textBoxIntHour.Value.ToString()));
            LogIntervalNode.Attributes.Append(ErzeugeXmlAttribute(_xmlDoc, "Minute", textBoxIntMinute.Value.ToString()));
            LogIntervalNode.Attributes.Append(ErzeugeXmlAttribute(_xmlDoc, "Second", textBoxIntSecond.Value.ToString()));
            LogIntervalNode.Attributes.Append(ErzeugeXmlAttribute(_xmlDoc, "Millisecond", tbxintMilliSecond.Value.ToString()));

            //HeadNode
            LoggingNode.AppendChild(LogIntervalNode);

            Os32MonitorPN350PluginNode.AppendChild(LoggingNode);

            MonitorPluginsNode.AppendChild(Os32MonitorPN350PluginNode);

            PluginsNode.AppendChild(MonitorPluginsNode);

            Root.AppendChild(PluginsNode);

            // RemoveAll drops the previous tree; the new root is appended first and the
            // declaration inserted in front of it, so it ends up as the document's first node.
            _xmlDoc.RemoveAll();
            _xmlDoc.AppendChild(Root);
            _xmlDoc.InsertBefore(xmldecl, Root);
            return Root;
        }

        #endregion
        #region Hilfsfunktionen

        /// <summary>
        /// Gibt gefundenen Knoten zurück.
        /// </summary>
        /// <param name="Root">Knoten von dem die Kindknoten durchsucht werden sollen.</param>
        /// <param name="Name">Knoten nach dem gesucht wird.</param>
        /// <returns>Falls gefunden der gefundene Knoten.</returns>
        private XmlNode GetChildNode(XmlNode Root, string Name)
        {
            // Returns the first direct child whose name matches exactly, case included, or null;
            // deeper descendants are not searched.
            XmlNode RET = null;

            foreach (XmlNode Node in Root.ChildNodes)
            {
                if (Node.Name.Equals(Name))
                {
                    return Node;
                }
            }

            return RET;
        }
        /// <summary>
        /// Gibt ein Attribut zurück.
        /// </summary>
        /// <param name="Root">Knoten mit den Attributen.</param>
        /// <param name="Name">Attributsname</param>
        /// <returns>Nur bei Erfolg das Attribut ansonsten null.</returns>
        private XmlAttribute GetAttributeNode(XmlNode Root, string Name)
        {
            // Same exact-name search over the node's attributes, returning the attribute itself or
            // null.
            XmlAttribute RET = null;

            foreach (XmlAttribute Attribut in Root.Attributes)
            {
                if (Attribut.Name.Equals(Name))
                {
                    return Attribut;
                }
            }

            return RET;
        }
        /// <summary>
        /// Gibt den value eines Attributes zurück.
        /// </summary>
        /// <param name="Root">Knoten mit den Attributen.</param>
        /// <param name="Name">Attributsname</param>
        /// <returns>Nur bei Erfolg das Attribut ansonsten leerer String.</returns>
        private string GetAttributeValue(XmlNode Root, string Name)
        {
            // Returns the value of the first attribute with that exact name, or an empty string
            // when none exists.
            string RET = "";

            foreach (XmlAttribute Attribut in Root.Attributes)
            {
                if (Attribut.Name.Equals(Name))
                {
                    return Attribut.Value;
                }
            }

            return RET;
        }
        /// <summary>
        /// Erzeugt einen Xml-Knoten.
        /// </summary>
        /// <param name="XmlDoc">Xml-Dokument.</param>
        /// <param name="Name">Knotenname.</param>
        /// <param name="Value">Name des Knotens.</param>
        /// <returns>Node.</returns>
        private XmlNode ErzeugeXmlNode(XmlDocument XmlDoc, string Name, string Value)
        {
            // Creates an element owned by XmlDoc with Value as its text content; it is not
            // attached anywhere.
            XmlNode RET = XmlDoc.CreateElement(Name);

            RET.InnerText = Value;

            return RET;
        }
        /// <summary>
        /// Erzeugt ein Xml-Attribut.
        /// </summary>
        /// <param name="XmlDoc">Xml-Dokument.</param>
        /// <param name="Name">Knotenname.</param>
        /// <param name="Value">Name des Knotens.</param>
        /// <returns>XmlAttribute.</returns>
        private XmlAttribute ErzeugeXmlAttribute(XmlDocument XmlDoc, string Name, string Value)
        {
            // For an attribute InnerText sets its value; the caller still has to append it, as
            // GetXml does.
            XmlAttribute RET = XmlDoc.CreateAttribute(Name);

            RET.InnerText = Value;

            return RET;
        }

        #endregion

        #endregion // Konfigurationsdatei laden und auswerten
        /// <summary>
        /// Für loging
        /// </summary>
        private void InitLoggingMenuItem()
        {
            // Appends the code-built logging entry after the items InitializeComponent added to
            // contextMenu, with layout suspended during the change.
            contextMenu.SuspendLayout();

            activateLoggingToolStripMenuItem.Name = "activateLoggingToolStripMenuItem";
            activateLoggingToolStripMenuItem.Size = new System.Drawing.Size(196, 22);
            activateLoggingToolStripMenuItem.Text = "Activate Logging for ";
            // Click toggles logging for the node recorded in the entry's Tag.
            activateLoggingToolStripMenuItem.Click += new System.EventHandler(activateLoggingToolStripMenuItem_Click);
            activateLoggingToolStripMenuItem.VisibleChanged += new System.EventHandler(ActivateLoggingToolStripMenuItem_VisibleChanged);
            contextMenu.Items.Add(activateLoggingToolStripMenuItem);

            contextMenu.ResumeLayout(false);
        }

        private void ActivateLoggingToolStripMenuItem_VisibleChanged(object sender, EventArgs e)
        {
        }

        #region Vom Komponenten-Designer generierter Code

        private System.Windows.Forms.MenuStrip menuStripMain;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuPN350Monitor;
        private System.Windows.Forms.ToolStrip toolStripMain;
        private System.Windows.Forms.ToolStripButton toolStripButtonPN350Monitor;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        /// <summary>
        /// Images are looked up by key; the keys used in code are "gruen", "h", "x",
        /// "circel_gruen", "circel_rot", "edit", "leer", "A_gruen", "D_rot", "do" and "redo".
        /// </summary>
        private System.Windows.Forms.ImageList imageList;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.TreeView treeViewMain;
        private melleria.controls.HeadLine headLinePageList;
        private melleria.controls.HeadLine headLineCurrentPage;
        /// <summary>
        /// List of used variables; its cells are addressed by position, with Value at index 2.
        /// </summary>
        private System.Windows.Forms.ListView lvwMain;
        private System.Windows.Forms.ContextMenuStrip contextMenu;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemShowOverView;
        private System.Windows.Forms.ToolStripButton toolStripButtonStartStop;
        private System.Windows.Forms.ToolStripButton toolStripButtonEditing;
        private System.Windows.Forms.ToolStripButton toolStripButtonSaveAndClose;
        private System.Windows.Forms.ToolStripMenuItem startstopToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem editingToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveandcloseToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private melleria.controls.HeadLine headLine;
        private System.Windows.Forms.ToolStripMenuItem saveloggingtoolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        /// <summary>
        /// Placed in no container at start-up; OpenConfiguration docks it into
        /// splitContainer1.Panel2 and CloseConfiguration takes it out again.
        /// </summary>
        private System.Windows.Forms.GroupBox grbLogConfiuration;
        private System.Windows.Forms.CheckBox cboxLoggingIntervals;
        private System.Windows.Forms.GroupBox grbLogInterval;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        /// <summary>
        /// The four interval boxes are limited in InitializeComponent to 0 to 23 hours, 0 to 59
        /// minutes and seconds, and 0 to 999 milliseconds.
        /// </summary>
        private melleria.controls.TextBoxInt tbxintMilliSecond;
        private melleria.controls.TextBoxInt textBoxIntMinute;
        private melleria.controls.TextBoxInt textBoxIntSecond;
        private melleria.controls.TextBoxInt textBoxIntHour;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.ToolStripMenuItem configureLoggingToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private melleria.controls.HeadLine headLinePages;
        /// <summary>
        /// Lists the groups of the current unit; treeViewMain lists the variables of the selected
        /// one.
        /// </summary>
        private System.Windows.Forms.TreeView treeViewPages;
        private System.Windows.Forms.ToolStripMenuItem activateSilentLoggingToolStripMenuItem;

        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">true, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls false.</param>
        protected override void Dispose(bool disposing)
        {
            // components owns imageList and contextMenu, which were created with it; controls held
            // in Controls are disposed by base.Dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: headline on top and splitContainer1 filling the rest, with
        /// splitContainer2 on the left (pages tree above variable tree) and headLineCurrentPage
        /// above lvwMain on the right. menuStripMain and toolStripMain are built but not added to
        /// Controls; the host reaches them through Menu and ToolStripMain. Start/stop, editing and
        /// save-and-close start disabled.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Os32MonitorPN350Interface));
            this.menuStripMain = new System.Windows.Forms.MenuStrip();
            this.toolStripMenuPN350Monitor = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMain = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonPN350Monitor = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonStartStop = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonEditing = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonSaveAndClose = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.treeViewPages = new System.Windows.Forms.TreeView();
            this.headLinePages = new melleria.controls.HeadLine();
            this.treeViewMain = new System.Windows.Forms.TreeView();
            this.contextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.startstopToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.editingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveandcloseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.saveloggingtoolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.activateSilentLoggingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.headLinePageList = new melleria.controls.HeadLine();
            this.lvwMain = new System.Windows.Forms.ListView();
            this.headLineCurrentPage = new melleria.controls.HeadLine();
            this.configureLoggingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.grbLogConfiuration = new System.Windows.Forms.GroupBox();
            this.grbLogInterval = new System.Windows.Forms.GroupBox();
            this.btnSave = new System.Windows.Forms.Button();
            this.textBoxIntHour = new melleria.controls.TextBoxInt();
            this.textBoxIntMinute = new melleria.controls.TextBoxInt();
            this.textBoxIntSecond = new melleria.controls.TextBoxInt();
            this.tbxintMilliSecond = new melleria.controls.TextBoxInt();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.cboxLoggingIntervals = new System.Windows.Forms.CheckBox();
            this.toolStripMenuItemShowOverView = new System.Windows.Forms.ToolStripMenuItem();
            this.headLine = new melleria.controls.HeadLine();
            this.menuStripMain.SuspendLayout();
            this.toolStripMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.contextMenu.SuspendLayout();
            this.grbLogConfiuration.SuspendLayout();
            this.grbLogInterval.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStripMain
            // 
            this.menuStripMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuPN350Monitor});
            this.menuStripMain.Location = new System.Drawing.Point(0, 25);
            this.menuStripMain.Name = "menuStripMain";
            this.menuStripMain.ShowItemToolTips = true;
            this.menuStripMain.Size = new System.Drawing.Size(1082, 24);
            this.menuStripMain.TabIndex = 7;
            this.menuStripMain.Text = "Monitor TEST ";
            this.menuStripMain.Visible = false;
            // 
            // toolStripMenuPN350Monitor
            // 
            this.toolStripMenuPN350Monitor.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripMenuPN350Monitor.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            this.toolStripMenuPN350Monitor.Name = "toolStripMenuPN350Monitor";
            this.toolStripMenuPN350Monitor.Size = new System.Drawing.Size(62, 20);
            this.toolStripMenuPN350Monitor.Text = "Monitor";
            this.toolStripMenuPN350Monitor.Click += new System.EventHandler(this.toolStripMenuPN350Monitor_Click);
            // 
            // toolStripMain
            // 
            this.toolStripMain.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.toolStripMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonPN350Monitor,
            this.toolStripSeparator5,
            this.toolStripButtonStartStop,
            this.toolStripSeparator6,
            this.toolStripButtonEditing,
            this.toolStripButtonSaveAndClose,
            this.toolStripSeparator1,
            this.toolStripSeparator2});
            this.toolStripMain.Location = new System.Drawing.Point(0, 0);
            this.toolStripMain.Name = "toolStripMain";
            this.toolStripMain.Size = new System.Drawing.Size(1082, 25);
            this.toolStripMain.TabIndex = 8;
            this.toolStripMain.Text = "toolStripMain";
            // 
            // toolStripButtonPN350Monitor
            // 
            this.toolStripButtonPN350Monitor.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.toolStripButtonPN350Monitor.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonPN350Monitor.Name = "toolStripButtonPN350Monitor";
            this.toolStripButtonPN350Monitor.Size = new System.Drawing.Size(54, 22);
            this.toolStripButtonPN350Monitor.Text = "Monitor";
            this.toolStripButtonPN350Monitor.Click += new System.EventHandler(this.toolStripMenuPN350Monitor_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripButtonStartStop
            // 
            this.toolStripButtonStartStop.Enabled = false;
            this.toolStripButtonStartStop.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonStartStop.Image")));
            this.toolStripButtonStartStop.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonStartStop.Name = "toolStripButtonStartStop";
            this.toolStripButtonStartStop.RightToLeftAutoMirrorImage = true;
            this.toolStripButtonStartStop.Size = new System.Drawing.Size(156, 22);
            this.toolStripButtonStartStop.Text = "toolStripButtonStartStop";
            this.toolStripButtonStartStop.Click += new System.EventHandler(this.toolStripButtonStartStop_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripButtonEditing
            // 
            this.toolStripButtonEditing.Enabled = false;
            this.toolStripButtonEditing.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonEditing.Image")));
            this.toolStripButtonEditing.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonEditing.Name = "toolStripButtonEditing";
            this.toolStripButtonEditing.Size = new System.Drawing.Size(64, 22);
            this.toolStripButtonEditing.Text = "Editing";
            this.toolStripButtonEditing.Click += new System.EventHandler(this.editingToolStripMenuItem_Click);
            // 
            // toolStripButtonSaveAndClose
            // 
            this.toolStripButtonSaveAndClose.Enabled = false;
            this.toolStripButtonSaveAndClose.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonSaveAndClose.Image")));
            this.toolStripButtonSaveAndClose.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonSaveAndClose.Name = "toolStripButtonSaveAndClose";
            this.toolStripButtonSaveAndClose.Size = new System.Drawing.Size(108, 22);
            this.toolStripButtonSaveAndClose.Text = "Save And Close";
            this.toolStripButtonSaveAndClose.Click += new System.EventHandler(this.saveandcloseToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Fuchsia;
            this.imageList.Images.SetKeyName(0, "gruen");
            this.imageList.Images.SetKeyName(1, "grau");
            this.imageList.Images.SetKeyName(2, "Quadrat_O_Schwarz_16x16.bmp");
            this.imageList.Images.SetKeyName(3, "Fuchsia");
            this.imageList.Images.SetKeyName(4, "x");
            this.imageList.Images.SetKeyName(5, "h");
            this.imageList.Images.SetKeyName(6, "circel_gruen");
            this.imageList.Images.SetKeyName(7, "circel_rot");
            this.imageList.Images.SetKeyName(8, "edit");
            this.imageList.Images.SetKeyName(9, "leer");
            this.imageList.Images.SetKeyName(10, "save");
            this.imageList.Images.SetKeyName(11, "grau_hacken");
            this.imageList.Images.SetKeyName(12, "grau_x");
            this.imageList.Images.SetKeyName(13, "A_gruen");
            this.imageList.Images.SetKeyName(14, "D_rot");
            this.imageList.Images.SetKeyName(15, "do");
            this.imageList.Images.SetKeyName(16, "redo");
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 10);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.splitContainer2);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.lvwMain);
            this.splitContainer1.Panel2.Controls.Add(this.headLineCurrentPage);
            this.splitContainer1.Size = new System.Drawing.Size(1082, 609);
            this.splitContainer1.SplitterDistance = 523;
            this.splitContainer1.TabIndex = 10;
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.Location = new System.Drawing.Point(0, 0);
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.treeViewPages);
            this.splitContainer2.Panel1.Controls.Add(this.headLinePages);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.treeViewMain);
            this.splitContainer2.Panel2.Controls.Add(this.headLinePageList);
            this.splitContainer2.Size = new System.Drawing.Size(523, 609);
            this.splitContainer2.SplitterDistance = 303;
            this.splitContainer2.TabIndex = 2;
            // 
            // treeViewPages
            // 
            this.treeViewPages.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeViewPages.ImageKey = "grau";
            this.treeViewPages.ImageList = this.imageList;
            this.treeViewPages.Location = new System.Drawing.Point(0, 6);
            this.treeViewPages.Name = "treeViewPages";
            this.treeViewPages.SelectedImageKey = "grau";
            this.treeViewPages.Size = new System.Drawing.Size(523, 297);
            this.treeViewPages.TabIndex = 2;
            // 
            // headLinePages
            // 
            this.headLinePages.AutoSize = true;
            this.headLinePages.Dock = System.Windows.Forms.DockStyle.Top;
            this.headLinePages.Location = new System.Drawing.Point(0, 0);
            this.headLinePages.Name = "headLinePages";
            this.headLinePages.Size = new System.Drawing.Size(523, 6);
            this.headLinePages.TabIndex = 0;
            // 
            // treeViewMain
            // 
            this.treeViewMain.ContextMenuStrip = this.contextMenu;
            this.treeViewMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeViewMain.ImageKey = "grau";
            this.treeViewMain.ImageList = this.imageList;
            this.treeViewMain.Location = new System.Drawing.Point(0, 10);
            this.treeViewMain.Name = "treeViewMain";
            this.treeViewMain.SelectedImageKey = "grau";
            this.treeViewMain.Size = new System.Drawing.Size(523, 292);
            this.treeViewMain.TabIndex = 1;
            // 
            // contextMenu
            // 
            this.contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.startstopToolStripMenuItem,
            this.toolStripSeparator3,
            this.editingToolStripMenuItem,
            this.saveandcloseToolStripMenuItem,
            this.toolStripSeparator4,
            this.saveloggingtoolStripMenuItem,
            this.toolStripSeparator7,
            this.toolStripSeparator8});
            this.contextMenu.Name = "contextMenu";
            this.contextMenu.Size = new System.Drawing.Size(197, 160);
            // 
            // startstopToolStripMenuItem
            // 
            this.startstopToolStripMenuItem.Enabled = false;
            this.startstopToolStripMenuItem.Name = "startstopToolStripMenuItem";
            this.startstopToolStripMenuItem.Size = new System.Drawing.Size(196, 22);
            this.startstopToolStripMenuItem.Text = "StartStop";
            this.startstopToolStripMenuItem.Click += new System.EventHandler(this.startstopToolStripMenuItem_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(193, 6);
            // 
            // editingToolStripMenuItem
            // 
            this.editingToolStripMenuItem.Enabled = false;
            this.editingToolStripMenuItem.Name = "editingToolStripMenuItem";
            this.editingToolStripMenuItem.Size = new System.Drawing.Size(196, 22);
            this.editingToolStripMenuItem.Text = "Editing";
            this.editingToolStripMenuItem.Click += new System.EventHandler(this.editingToolStripMenuItem_Click);
            // 
            // saveandcloseToolStripMenuItem
            // 
            this.saveandcloseToolStripMenuItem.Enabled = false;
            this.saveandcloseToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("saveandcloseToolStripMenuItem.Image")));
            this.saveandcloseToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.saveandcloseToolStripMenuItem.Name = "saveandcloseToolStripMenuItem";
            this.saveandcloseToolStripMenuItem.Size = new System.Drawing.Size(196, 22);
            this.saveandcloseToolStripMenuItem.Text = "Save And Close";
            this.saveandcloseToolStripMenuItem.Click += new System.EventHandler(this.saveandcloseToolStripMenuItem_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(193, 6);
            // 
            // saveloggingtoolStripMenuItem
            // 
            this.saveloggingtoolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("saveloggingtoolStripMenuItem.Image")));
            this.saveloggingtoolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.saveloggingtoolStripMenuItem.Name = "saveloggingtoolStripMenuItem";
            this.saveloggingtoolStripMenuItem.Size = new System.Drawing.Size(196, 22);
            this.saveloggingtoolStripMenuItem.Text = "Save Logging";
            this.saveloggingtoolStripMenuItem.Click += new System.EventHandler(this.saveloggingtoolStripMenuItem_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size(193, 6);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            this.toolStripSeparator8.Size = new System.Drawing.Size(193, 6);
            // 
            // activateSilentLoggingToolStripMenuItem
            // 
            this.activateSilentLoggingToolStripMenuItem.Name = "activateSilentLoggingToolStripMenuItem";
            this.activateSilentLoggingToolStripMenuItem.Size = new System.Drawing.Size(196, 22);
            this.activateSilentLoggingToolStripMenuItem.Text = "Activate Silent Logging";
            // 
            // headLinePageList
            // 
            this.headLinePageList.AutoSize = true;
            this.headLinePageList.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.headLinePageList.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.headLinePageList.Dock = System.Windows.Forms.DockStyle.Top;
            this.headLinePageList.Location = new System.Drawing.Point(0, 0);
            this.headLinePageList.Name = "headLinePageList";
            this.headLinePageList.Size = new System.Drawing.Size(523, 10);
            this.headLinePageList.TabIndex = 0;
            // 
            // lvwMain
            // 
            this.lvwMain.Alignment = System.Windows.Forms.ListViewAlignment.Default;
            this.lvwMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvwMain.FullRowSelect = true;
            this.lvwMain.GridLines = true;
            this.lvwMain.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvwMain.HideSelection = false;
            this.lvwMain.Location = new System.Drawing.Point(0, 10);
            this.lvwMain.Name = "lvwMain";
            this.lvwMain.ShowItemToolTips = true;
            this.lvwMain.Size = new System.Drawing.Size(555, 599);
            this.lvwMain.TabIndex = 6;
            this.lvwMain.UseCompatibleStateImageBehavior = false;
            this.lvwMain.View = System.Windows.Forms.View.Details;
            // 
            // headLineCurrentPage
            // 
            this.headLineCurrentPage.AutoSize = true;
            this.headLineCurrentPage.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.headLineCurrentPage.Dock = System.Windows.Forms.DockStyle.Top;
            this.headLineCurrentPage.Location = new System.Drawing.Point(0, 0);
            this.headLineCurrentPage.Name = "headLineCurrentPage";
            this.headLineCurrentPage.Size = new System.Drawing.Size(555, 10);
            this.headLineCurrentPage.TabIndex = 1;
            // 
            // configureLoggingToolStripMenuItem
            // 
            this.configureLoggingToolStripMenuItem.Name = "configureLoggingToolStripMenuItem";
            this.configureLoggingToolStripMenuItem.Size = new System.Drawing.Size(182, 22);
            this.configureLoggingToolStripMenuItem.Text = "Configuration";
            this.configureLoggingToolStripMenuItem.Click += new System.EventHandler(this.configureLoggingToolStripMenuItem_Click);
            // 
            // grbLogConfiuration
            // 
            this.grbLogConfiuration.Controls.Add(this.grbLogInterval);
            this.grbLogConfiuration.Controls.Add(this.cboxLoggingIntervals);
            this.grbLogConfiuration.Location = new System.Drawing.Point(32, 219);
            this.grbLogConfiuration.Name = "grbLogConfiuration";
            this.grbLogConfiuration.Size = new System.Drawing.Size(263, 325);
            this.grbLogConfiuration.TabIndex = 7;
            this.grbLogConfiuration.TabStop = false;
            this.grbLogConfiuration.Text = "Configuration";
            // 
            // grbLogInterval
            // 
            this.grbLogInterval.Controls.Add(this.btnSave);
            this.grbLogInterval.Controls.Add(this.textBoxIntHour);
            this.grbLogInterval.Controls.Add(this.textBoxIntMinute);
            this.grbLogInterval.Controls.Add(this.textBoxIntSecond);
            this.grbLogInterval.Controls.Add(this.tbxintMilliSecond);
            this.grbLogInterval.Controls.Add(this.label4);
            this.grbLogInterval.Controls.Add(this.label3);
            this.grbLogInterval.Controls.Add(this.label2);
            this.grbLogInterval.Controls.Add(this.label1);
            this.grbLogInterval.Enabled = false;
            this.grbLogInterval.Location = new System.Drawing.Point(17, 72);
            this.grbLogInterval.Name = "grbLogInterval";
            this.grbLogInterval.Size = new System.Drawing.Size(220, 185);
            this.grbLogInterval.TabIndex = 15;
            this.grbLogInterval.TabStop = false;
            this.grbLogInterval.Text = "Log Interval";
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(20, 154);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 23);
            this.btnSave.TabIndex = 8;
            this.btnSave.Text = "Save ";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // textBoxIntHour
            // 
            this.textBoxIntHour.Location = new System.Drawing.Point(83, 111);
            this.textBoxIntHour.Maximum = 23;
            this.textBoxIntHour.MaxLength = 2;
            this.textBoxIntHour.Minimum = 0;
            this.textBoxIntHour.Name = "textBoxIntHour";
            this.textBoxIntHour.Size = new System.Drawing.Size(114, 20);
            this.textBoxIntHour.TabIndex = 7;
            // 
            // textBoxIntMinute
            // 
            this.textBoxIntMinute.Location = new System.Drawing.Point(83, 85);
            this.textBoxIntMinute.Maximum = 59;
            this.textBoxIntMinute.MaxLength = 2;
            this.textBoxIntMinute.Minimum = 0;
            this.textBoxIntMinute.Name = "textBoxIntMinute";
            this.textBoxIntMinute.Size = new System.Drawing.Size(114, 20);
            this.textBoxIntMinute.TabIndex = 6;
            // 
            // textBoxIntSecond
            // 
            this.textBoxIntSecond.Location = new System.Drawing.Point(83, 57);
            this.textBoxIntSecond.Maximum = 59;
            this.textBoxIntSecond.MaxLength = 2;
            this.textBoxIntSecond.Minimum = 0;
            this.textBoxIntSecond.Name = "textBoxIntSecond";
            this.textBoxIntSecond.Size = new System.Drawing.Size(114, 20);
            this.textBoxIntSecond.TabIndex = 5;
            // 
            // tbxintMilliSecond
            // 
            this.tbxintMilliSecond.Location = new System.Drawing.Point(83, 29);
            this.tbxintMilliSecond.Maximum = 999;
            this.tbxintMilliSecond.MaxLength = 3;
            this.tbxintMilliSecond.Minimum = 0;
            this.tbxintMilliSecond.Name = "tbxintMilliSecond";
            this.tbxintMilliSecond.Size = new System.Drawing.Size(114, 20);
            this.tbxintMilliSecond.TabIndex = 4;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(17, 116);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(30, 13);
            this.label4.TabIndex = 3;
            this.label4.Text = "Hour";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(17, 92);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(39, 13);
            this.label3.TabIndex = 2;
            this.label3.Text = "Minute";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(17, 64);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(44, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "Second";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(17, 37);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(59, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Millisecond";
            // 
            // cboxLoggingIntervals
            // 
            this.cboxLoggingIntervals.AutoSize = true;
            this.cboxLoggingIntervals.Location = new System.Drawing.Point(17, 31);
            this.cboxLoggingIntervals.Name = "cboxLoggingIntervals";
            this.cboxLoggingIntervals.Size = new System.Drawing.Size(205, 17);
            this.cboxLoggingIntervals.TabIndex = 14;
            this.cboxLoggingIntervals.Text = "Allow the Changing of the Log interval";
            this.cboxLoggingIntervals.UseVisualStyleBackColor = true;
            this.cboxLoggingIntervals.CheckedChanged += new System.EventHandler(this.cboxLoggingIntervals_CheckedChanged);
            // 
            // toolStripMenuItemShowOverView
            // 
            this.toolStripMenuItemShowOverView.Name = "toolStripMenuItemShowOverView";
            this.toolStripMenuItemShowOverView.Size = new System.Drawing.Size(32, 19);
            // 
            // headLine
            // 
            this.headLine.AutoSize = true;
            this.headLine.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.headLine.Cursor = System.Windows.Forms.Cursors.Default;
            this.headLine.Dock = System.Windows.Forms.DockStyle.Top;
            this.headLine.Location = new System.Drawing.Point(0, 0);
            this.headLine.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.headLine.Name = "headLine";
            this.headLine.Size = new System.Drawing.Size(1082, 10);
            this.headLine.TabIndex = 9;
            // 
            // Os32MonitorPN350Interface
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.headLine);
            this.DoubleBuffered = true;
            this.Name = "Os32MonitorPN350Interface";
            this.Size = new System.Drawing.Size(1082, 619);
            this.menuStripMain.ResumeLayout(false);
            this.menuStripMain.PerformLayout();
            this.toolStripMain.ResumeLayout(false);
            this.toolStripMain.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel1.PerformLayout();
            this.splitContainer2.Panel2.ResumeLayout(false);
            this.splitContainer2.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            this.contextMenu.ResumeLayout(false);
            this.grbLogConfiuration.ResumeLayout(false);
            this.grbLogConfiuration.PerformLayout();
            this.grbLogInterval.ResumeLayout(false);
            this.grbLogInterval.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
