namespace melleria.Os32PlugIns.FreeParameterInfo.Model
{
    using System;
    using System.Collections.Generic;
    using System.Collections;
    using System.Drawing;
    using System.IO;
    using System.Threading;
    using Aga.Controls.Tree;
    using System.ComponentModel;
    using System.Windows.Forms;
    
    #region ### Model 0 ######################################################                                

    /// <summary>
    /// Common node of the parameter tree. Parent links each node upward, and GetPath relies on that
    /// chain ending at a RootItem.
    /// </summary>
    public abstract class BaseItem
    {
        // Is the backing field for the Icon property.
        private System.Drawing.Image mIcon = null;

        // Is the backing field for the Path property.
        private string mPath = string.Empty;

        // Is the backing field for the Parent property
        private BaseItem mParent = null;

        // Is the backing field for the Text property.
        private string mText = string.Empty;

        public System.Drawing.Image Icon 
        { 
            // Returns the value of the mIcon field.
            get { return mIcon; } 
            // Sets the value of the mIcon field.
            set { mIcon = value; } 
        }

        public string Path
        { 
            // Returns the value of the mPath field.
            get { return mPath; } 
            // Sets the value of the mPath field.
            set { mPath = value; } 
        }

        public BaseItem Parent
        { 
            // Returns the value of the mParent field.
            get { return mParent; } 
            // Sets the value of the mParent field.
            set { mParent = value; } 
        }

        public string Text
        { 
            // Returns the value of the mText field.
            get { return mText; } 
            // Sets the value of the mText field.
            set { mText = value; } 
        }

        public abstract string      Name     { get; set; }
        public abstract string      Value    { get; set; }
        public abstract Font        Font     { get; set; }
        public abstract Brush       Brush    { get; set; }
        public abstract ContextMenuStrip ContextMenuStrip { get; }
    }

    /// <summary>
    /// Top-level tree node for one menu. The one-argument constructor uses the name as the path as
    /// well.
    /// </summary>
    public class RootItem : BaseItem
    {
        // Is the backing field for the Value property.
        private string mValue = string.Empty;
        // Is the backing field for the Name property.
        private string mName;
        // Is the backing field for the Menu property.
        private FreeParameterMenu mMenu;
        private ISchedulerInPut mScheduler;
        private Font _font = null;
        private Brush _Brush = null;
        private ContextMenuStrip _ContextMenuStrip      = new ContextMenuStrip();
        private ParameterListModel _Model = null;

        public RootItem(string Name)
        {
            InitData(Name, Name);
        }

        public RootItem(string Name, string Path)
        {
            InitData(Name, Path);
        }

        #region * Eigenschaften *

        /// <summary>
        /// The name is fixed by the constructor, and assigning it has no effect.
        /// </summary>
        public override string Name
        { 
            // Returns the value of the mName field.
            get { return mName; } 

            // Sets the value of the mName field.
            set { } 
        }

        public FreeParameterMenu Menu
        { 
            // Returns the value of the mMenu field.
            get { return mMenu; } 

            // Sets the value of the mMenu field.
            set { mMenu = value; } 
        }

        /// <summary>
        /// Assignments have no effect, so this stays empty.
        /// </summary>
        public override string  Value
        {
            // Returns the value of the mValue field.
            get { return mValue; }

            // Sets the value of the mValue field.
            set { }
        }

        public override Font Font
        {
            get { return _font; }
            set { _font = value; }
        }

        public override Brush Brush
        {
            get { return _Brush; }
            set { _Brush = value; }
        }

        public override ContextMenuStrip ContextMenuStrip
        {
            get { return _ContextMenuStrip; }
        }

        public ISchedulerInPut Scheduler
        {
            get { return mScheduler; }
            set { mScheduler = value; }
        }

        /// <summary>
        /// Provides every
        /// node with access to the tree model, even after the event handler has returned.
        /// </summary>
        public ParameterListModel Model
        {
            get { return _Model; }
        }

        private void SetModel(ref ParameterListModel Model)
        {
            _Model = Model;
        }
        #endregion

        private void InitData(string Name, string Path)
        {
            mName = Name;
            this.Path = Path;
            mMenu = null;
            _Model = null;
            _ContextMenuStrip.Name       = "contextMenuStripParameter";
            _ContextMenuStrip.Size       = new System.Drawing.Size(191, 76);
        }
    }
    
    /// <summary>
    /// Tree leaf for one parameter. It mirrors the parameter's value and status colour and offers a
    /// context-menu read through the scheduler.
    /// </summary>
    public class ParameterItem : BaseItem, IDisposable
    {
        // Is the backing field for the Value property.
        private string mValue = string.Empty;
        // Is the backing field for the Name identifier .
        private string mName;
        // Is the backing field for the max length of the Parameter .
        private int _MaxLength = 0;
        // Is the backing field for the KeyEvent property.
        private int mKeyEvent;
        // Is the backing field for the Parameter property.
        private FreeParameter mParameter;
        private ISchedulerInPut mScheduler;
        private Font _font = null;
        private Brush _Brush = null;
        private Brush _BrushIsConsistent = Brushes.DarkViolet;
        private Brush _BrushIsReaded     = Brushes.Black;
        private Brush _BrushIsChanged    = Brushes.Red;
        private Brush _BrushIsBuffered   = Brushes.Orange;
        private Brush _BrushIsActivated  = Brushes.Green;
        private ContextMenuStrip _ContextMenuStrip      = new ContextMenuStrip();
        private ParameterListModel _Model = null;
        private bool _disposed = false;
        private ToolStripMenuItem readToolStripMenuItem = new ToolStripMenuItem();
        private ToolStripSeparator toolStripSeparator = new ToolStripSeparator();
        private bool _IsSafety  = false;


        public ParameterItem(string Name, BaseItem Parent, ParameterListModel Model)
        {
            InitData(Name, Parent, Model);
        }

        #region * Eigenschaften *

        public override string  Name
        {
            // Returns the value of the mName field.
            get { return mName; }

            // Sets the value of the mName field.
            set { mName = value; }
        }

        /// <summary>
        /// Input goes through the parameter's range check. On rejection the user is told through
        /// the model. In both cases the displayed value is reread from the parameter, so it shows
        /// only what the parameter accepted. With no parameter set, the assignment is ignored.
        /// </summary>
        public override string  Value
        {
            // Returns the value of the mValue field.
            get { return mValue; }

            // Sets the value of the mValue field.
            set
            {
              if (mParameter != null)
              {
                if (mParameter.TakeValue(value))
                {
                    OnItemChanged(null);
                }
                else
                {
                    OnUserMessageBox("The value of the parameter is outside of the range of values. Please try again ... ", "Incorrect parameter value ..", MessageBoxButtons.OK);
                }
                mValue = mParameter.Value;
                if (mKeyEvent == 13)
                {
                }
                // KeyEvent applies to one edit only and is cleared after each assignment.
                mKeyEvent = 0;
              }
            }
        }

        public int  MaxLength
        {
            get { return _MaxLength; }
        }
        
        public int  KeyEvent
        {
            // Returns the value of the mKeyEvent field.
            get { return mKeyEvent; }

            // Sets the value of the mKeyEvent field.
            set { mKeyEvent = value; }
        }

        /// <summary>
        /// A consistent value clears the colour, and an inconsistent one shows the changed colour
        /// (red).
        /// </summary>
        public void SetConsistent(bool IsConsistent)
        {
            if (IsConsistent)
            {
                _Brush = null;
            }
            else
            {
                _Brush = _BrushIsChanged;
            }
        }
       
        /// <summary>
        /// The value must not be null, since handlers are attached at once. The order matters: the
        /// menu text and MaxLength come from the new parameter, and Update then sets the status
        /// colour and value.
        /// </summary>
        public FreeParameter Parameter
        {
            // Returns the value of the mParameter field.
            get { return mParameter; }

            // Sets the value of the mParameter field.
            set 
            {
              mParameter = value;
              mParameter.ValueChanged += new EventHandler(mParameter_ValueChanged);
              mParameter.ParameterStatusChanged += new EventHandler(mParameter_ParameterStatusChanged);
              SetMenuNames();
              UpdateSettings();
              Update();
            }
        }

        /// <summary>
        /// A value that arrives from the parameter clears the status colour until the next status
        /// change.
        /// </summary>
        private void mParameter_ValueChanged(object sender, EventArgs e)
        {
            mValue = mParameter.Value;
            _Brush = null;
            OnItemChanged(null);
        }

        private void mParameter_ParameterStatusChanged(object sender, EventArgs e)
        {
            Update();
            OnItemChanged(null);
        }

        /// <summary>
        /// Maps the parameter status to the text colour: changed is red, transmitted is orange,
        /// activated is green. Every other status clears the brush. The cached value is refreshed
        /// from the parameter as well.
        /// </summary>
        private void Update()
        {
            switch(mParameter.ParameterStatus)
            {
               case FreeParameter.eParameterStatus.cIS_CHANGED: 
                    _Brush = _BrushIsChanged;
                    break;
               case FreeParameter.eParameterStatus.cIS_TRANSMITED: 
                    _Brush = _BrushIsBuffered;
                    break;
               case FreeParameter.eParameterStatus.cIS_ACTIVATED: 
                    _Brush = _BrushIsActivated;
                    break;
               default: 
                    _Brush = null;
                    break;
            }
            mValue = mParameter.Value;
        }

        public override Font Font
        {
            get { return _font; }
            set { _font = value; }
        }

        public override Brush Brush
        {
            get { return _Brush; }
            set { _Brush = value; }
        }

        public override ContextMenuStrip ContextMenuStrip
        {
            get { return _ContextMenuStrip; }
        }

        /// <summary>
        /// Provides every
        /// node with access to the tree model, even after the event handler has returned.
        /// </summary>
        public ParameterListModel Model
        {
            get { return _Model; }
        }

        public ISchedulerInPut Scheduler
        {
            get { return mScheduler; }
            set { mScheduler = value; }
        }
        #endregion

        private void InitData(string Name, BaseItem Parent, ParameterListModel Model)
        {
            mName = Name;
            this.Parent = Parent;
            mParameter = null;
            mKeyEvent = 0;
            mScheduler = null;
            _Model = Model; 
            InitToolStripMenu();
            UpdateSettings();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposal happens once. Repeat calls do nothing, and the parameter's handlers and the
        /// menu controls are released only on the explicit Dispose path.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    if (mParameter != null)
                    {
                        mParameter.ValueChanged -= new EventHandler(mParameter_ValueChanged);
                        mParameter.ParameterStatusChanged -= new EventHandler(mParameter_ParameterStatusChanged);
                    }
                    readToolStripMenuItem.Dispose();
                    _ContextMenuStrip.Dispose();
                }
                _disposed = true;
            }
        }

        /// <summary>
        /// MaxLength stays 0 until a parameter is assigned.
        /// </summary>
        private void UpdateSettings()
        {
            if (mParameter != null)
            {
              mValue = mParameter.Value;
              _MaxLength =  mParameter.MaxLength;
            }
            else
            {
            }
        }

        /// <summary>
        /// Shifts the decimal point left by modul places, with modul clamped to 0..9. For example,
        /// Source 12345 with modul 2 gives 123.45, and a modul of -3 is treated as 0.
        /// </summary>
        private double GetDoubleFromInt(int Source, int modul)
        {
            double TargetValue = 0.0d;
            if (modul < 0) modul = 0;
            if (modul > 9) modul = 9;
            TargetValue = (double)Source;
            while (modul > 0)
            {
               TargetValue = TargetValue / 10;
               modul -= 1;
            }
            return TargetValue;
        }

        private void InitToolStripMenu()
        {
           this.InitreadToolStripMenu();
           this._ContextMenuStrip.Items.AddRange(new ToolStripItem[] {this.readToolStripMenuItem});
            //
            // contextMenuStripParameter
            //
            this._ContextMenuStrip.Name = "contextMenuStripParameter";
            this._ContextMenuStrip.Size = new System.Drawing.Size(191, 76);
            this._ContextMenuStrip.VisibleChanged += new System.EventHandler(this._ContextMenuStrip_VisibleChanged);
        }




        /// <summary>
        /// The image comes from the resources of Os32FreeParameterInterface under the key of the
        /// read-all entry.
        /// </summary>
        private void InitreadToolStripMenu()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Os32FreeParameterInterface));

            // 
            // readToolStripMenuItem
            // 
            this.readToolStripMenuItem.Name = "readToolStripMenuItem";
            this.readToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.readToolStripMenuItem.Text = "Read";
            this.readToolStripMenuItem.ToolTipText = "Read the parameter for the unit  ...";
            this.readToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItemReadAll.Image")));
            this.readToolStripMenuItem.Click += new System.EventHandler(this.readToolStripMenuItem_Click);
        }

        /// <summary>
        /// Read the parameter value from the hardware.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void readToolStripMenuItem_Click(object sender, EventArgs e)
        {
          if (mParameter != null)
          {
            if (mScheduler != null)
            {
                string MessageText = "Start read base parameter >" + mParameter.Value + "<. Please wait ...";
                string SuccessMessage = "Start read base  parameter is finished.";
                string ErrorMessage = "ERROR: Read failed.";
                Operation operation = new Operation(mParameter.Name, new Func<int>(ReadValue), MessageText, SuccessMessage, ErrorMessage);
                mScheduler.Add(operation);
            }
          }
        }

        /// <summary>
        /// Runs as the queued operation's work. It waits 500 ms after the read before using the
        /// result. Only a result greater than zero counts as success and refreshes the cached
        /// value. The raw result is returned to the scheduler.
        /// </summary>
        private int ReadValue()
        {
            int Result = mParameter.Read();
            System.Threading.Thread.Sleep(500);
            if (Result > 0)
            {
                mValue = mParameter.Value;
            }
            return Result;
        }

        /// <summary>
        /// Puts the parameter name into the read entry's text, and falls back to plain "Read" when
        /// no parameter is set.
        /// </summary>
        private void SetMenuNames()
        {
            if (mParameter != null)
            {
                readToolStripMenuItem.Text = "Read >" + mParameter.Name + "<";
            }
            else
            {
                readToolStripMenuItem.Text = "Read";
            }
        }
        /// <summary>
        /// The context menu is shown.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _ContextMenuStrip_VisibleChanged(object sender, EventArgs e)
        {
        }

        // Define an event to send messages when the item has changed

        public event EventHandler ItemChanged;
        
        private void OnItemChanged(EventArgs e)
        {
            if (ItemChanged != null)
            {
                ItemChanged(this, e);
            }
        }

        private TreeModelEventArgs GetTreeModelEventArgs()
        {
            TreePath tp = new TreePath();
            TreeModelEventArgs Result = new TreeModelEventArgs(tp, null);
            return Result;
        }

        /// <summary>
        /// Safety items can be edited only while the unit is in programming mode. Non-safety items
        /// are always editable, whatever the message state.
        /// </summary>
        public void UpdateUnitSafetyInformation(SafetyUnitInformationMessage Msg)
        {
            string Headline = Msg.HeadLine;
            string Description = Msg.Description;
            string AdditionalInfo = Msg.AdditionalInfos;

            if (_IsSafety)
            {
                if (Msg.State == eSafetyUnitStates.StateProgramming)
                {
                    EnableParameterChanging(true);
                }
                else
                {
                    EnableParameterChanging(false);
                }
            }
            else
            {
                EnableParameterChanging(true);
            }
        }

        /// <summary>
        /// Disabling turns off the whole context menu and hides the read entry, so no read can be
        /// queued while editing is locked.
        /// </summary>
        private void EnableParameterChanging(bool Enable)
        {
            _ContextMenuStrip.Enabled = Enable;
            readToolStripMenuItem.Visible = Enable;
            readToolStripMenuItem.Enabled = Enable;
        }

        public bool IsSafety
        {
            get { return _IsSafety; }
        }

        public void UpdateIsSafety(bool IsSafety)
        {
            _IsSafety = IsSafety;
        }

        #region ### Events #####################

        // Shows a message box to the user through the model.

        private void OnUserMessageBox(string msg, string caption, MessageBoxButtons buttons)
        {
            if (_Model != null)
            {
                if (_Model.UserMessageBox != null)
                {
                    _Model.UserMessageBox(msg, caption, buttons);
                }
            }
        }
        #endregion
    }

    // A ITreeModel to represent a predefined tree.
    public class ParameterListModel : ITreeModel , IDisposable
    {
        // Is the backing field for the Children property.
        private List<BaseItem> mChildren = null;

        // Is the backing field for the ShowAll irenty.
        private bool mShowAll;
        // Is the backing field for the Menues property.
        private FreeParameterMenues mMenues;
        // Is the backing field for the Images property.
        private ImageList mImages;
        // Is the backing field for the Tree update.
        BackgroundWorker mUpdateWorker;
        // Is the backing field for the Font property.
        private Font _font = null;
        private ContextMenuStrip _ContextMenuStrip  = null;
        // Is the backing field for the TreeView property.
        private Aga.Controls.Tree.TreeViewAdv tvwMain = null;
        // Is the backing field for the UpdateControl property.
        private Action<object> _UpdateControl = null;
        private Func<string, string, MessageBoxButtons, DialogResult> _UserMessageBox = null;
        private bool _IsSafety = false;
        // Every ParameterItem that GetChildren made, released with the model.
        private List<ParameterItem> _Items = new List<ParameterItem>();

        public ParameterListModel()
        {
            InitData(null);
        }

        public ParameterListModel(FreeParameterMenues Menues)
        {
            InitData(Menues);
        }

        #region ### Eigenschaften ##############
        /// <summary>
        /// Holds only the items still waiting for the update worker, not the whole tree.
        /// </summary>
        public List<BaseItem> Children
        {
            // Returns the value of the mChildren field.
            get { return mChildren; }
        }

        public bool ShowAll
        {
            // Returns the value of the mShowAll field.
            get { return mShowAll; }
            // Sets the value of the mShowAll field.
            set { mShowAll = value; }
        }

        public FreeParameterMenues Menues
        {
            // Returns the value of the mMenues field.
            get { return mMenues; }
            // Sets the value of the mMenues field.
            set { mMenues = value; }
        }

        public ImageList Images
        {
            // Returns the value of the mImages field.
            get { return mImages; }
            // Sets the value of the mImages field.
            set { mImages = value; }
        }

        public Font Font
        {
            get { return _font; }
            set { _font = value; }
        }
        
        public ContextMenuStrip ContextMenuStrip
        {
            get { return _ContextMenuStrip; }
            set { _ContextMenuStrip = value; }
        }

        public TreeViewAdv TreeView
        { 
            get { return tvwMain; } 
            set { tvwMain = value; } 
        }

        #endregion

        #region ### Methodes ###################    
        private void InitData(FreeParameterMenues Menues)
        {
            mChildren = new List<BaseItem>();
            mMenues = Menues;
            mShowAll = true;
            // Background worker used to update the tree
            mUpdateWorker = new BackgroundWorker();
            mUpdateWorker.WorkerReportsProgress = true;
            mUpdateWorker.DoWork += new DoWorkEventHandler(UpdateTree);
            mUpdateWorker.ProgressChanged += new ProgressChangedEventHandler(ProgressChanged);
            mUpdateWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(UpdateTreeCompleted);
        }

        private void UpdateTreeCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            lock (mChildren)
            {
                if (mChildren.Count > 0 && !mUpdateWorker.IsBusy) mUpdateWorker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Runs on the worker thread and drains mChildren from the front, handing each item to
        /// ProgressChanged through ReportProgress. The loop rechecks Count, so items that
        /// GetChildren adds while it runs are still handled, and the list is empty once the worker
        /// finishes.
        /// </summary>
        private void UpdateTree(object sender, DoWorkEventArgs e)
        {
            while (true)
            {
                BaseItem bi;
                lock (mChildren)
                {
                    if (mChildren.Count == 0) break;
                    bi = mChildren[0];
                    mChildren.RemoveAt(0);
                }
                if (bi is RootItem)
                {

                }
                else if (bi is ParameterItem)
                {
                }
                mUpdateWorker.ReportProgress(0, bi); 
            }
        }

        /// <summary>
        /// ReportProgress raises this on the thread that started the worker, so NodesChanged
        /// reaches the tree view on that thread rather than on the worker thread.
        /// </summary>
        private void ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            BaseItem bi = e.UserState as BaseItem;
            if (bi != null && NodesChanged != null) 
            {
                TreePath tp = GetPath(bi.Parent);
              
                NodesChanged(this, new TreeModelEventArgs(tp, new object[] {bi}));
            }
        }

        /// <summary>
        /// Builds the path from the item up to and including the first RootItem.
        /// Stack.ToArray returns items in pop order, so the node nearest the root comes first. For
        /// the chain R(root) -&gt; B -&gt; C, GetPath(C) pushes C, B and then R, and returns [R, B, C].
        /// Every ancestor chain must reach a RootItem, because a null Parent before that point
        /// throws.
        /// </summary>
        private TreePath GetPath(BaseItem item)
        {
            Stack<object> stack = new Stack<object>();
            while (!(item is RootItem))
            {
                stack.Push(item);
                item = item.Parent;
            }
            stack.Push(item);
            return new TreePath(stack.ToArray());
        }

        #region ITreeModel Members

        /// <summary>
        /// This is an iterator, so it runs lazily and every enumeration builds new RootItem and
        /// ParameterItem objects. Node identity therefore does not carry over between calls. When
        /// Menues is null it yields nothing.
        /// </summary>
        public IEnumerable GetChildren(TreePath treePath)
        {
            if (mMenues == null)
            {

            }
            else if (treePath.IsEmpty())
            {
                foreach (FreeParameterMenu Child in Menues.Children.Values)
                {
                    if (mShowAll)
                    {
                        RootItem item = new RootItem(Child.Name);
                        item.Menu = Child;
                        item.Icon = GetIcon(0);
                        // Both mMenues.Parent and its Parent must be non-null here, because the
                        // scheduler is taken from the plug-in two levels up.
                        FreeParameterListe p1 = mMenues.Parent;
                        Os32FreeParameterPlugIn ppi = p1.Parent;
                        item.Scheduler = ppi.Scheduler;
                        yield return item;
                    }
                    else
                    {
                        string Name = Child.Name.Trim();
                        if (Name != "Reserved")
                        {
                            RootItem item = new RootItem(Child.Name);
                            FreeParameterListe p1 = mMenues.Parent;
                            Os32FreeParameterPlugIn ppi = p1.Parent;
                            item.Scheduler = ppi.Scheduler;
                            item.Menu = Child;
                            item.Icon = GetIcon(1);
                            yield return item;
                        }
                    }
                }
            }
            else
            {
                List<BaseItem> items = new List<BaseItem>();
                BaseItem parent = treePath.LastNode as BaseItem;
                if (parent != null)
                {
                    if (parent is RootItem)
                    {
                        RootItem root = parent as RootItem;
                        FreeParameterMenu menu = root.Menu;
                        FreeParameterListe p1= mMenues.Parent;
                        Os32FreeParameterPlugIn ppi = p1.Parent;
                        foreach (FreeParameter Child in menu.Parameters.Children.Values)
                        {
                            // Every parameter gets an item with its handler and safety flag, even
                            // one that the "Reserved" filter drops afterwards. Only the items that
                            // are kept are queued and yielded.
                            ParameterItem pi = new ParameterItem(Child.Name, parent, this);
                            pi.Parameter = (FreeParameter)Child;
                            pi.Scheduler = ppi.Scheduler;
                            pi.ItemChanged += new EventHandler(OnItemChanged);
                            pi.UpdateIsSafety(_IsSafety);
                            _Items.Add(pi);
                            if (mShowAll)
                            {
                                items.Add(pi);
                            }
                            else
                            {
                                string Name = Child.Name.Trim();
                                if (Name != "Reserved")
                                {
                                    items.Add(pi);
                                }
                            }
                        }
                        // The new items are queued for the worker. They are enqueued before the
                        // busy check, so a worker that is already running picks them up.
                        lock (mChildren)
                        {
                            mChildren.AddRange(items);
                            if (!mUpdateWorker.IsBusy) mUpdateWorker.RunWorkerAsync();
                        }

                        foreach (BaseItem item in items)
                        {
                            yield return item;
                        }
                    }
                    else
                        yield break;
                }
                else
                    yield break;
            }
        }

        private Image GetIcon(int Number)
        {
            Image ResultImage = null;

            if (mImages != null)
            {
               switch (Number)
               {
                  case 0:
                            ResultImage =  mImages.Images["M_0"];
                            break;

                  case 1:
                            ResultImage =  mImages.Images["M_1"];
                            break;

                  case 2:
                            ResultImage =  mImages.Images["M_2"];
                            break;
                  default:
                            ResultImage = null;
                            break;
               }
            }
            return ResultImage;
        }

        /// <summary>
        /// Matches GetChildren, because only RootItems can be expanded.
        /// </summary>
        public bool IsLeaf(TreePath treePath)
        {
            if (treePath.LastNode is RootItem)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        public event EventHandler<TreeModelEventArgs> NodesChanged;
        public event EventHandler<TreeModelEventArgs> NodesInserted;
        public event EventHandler<TreeModelEventArgs> NodesRemoved;
        public event EventHandler<TreePathEventArgs> StructureChanged;

        private void OnNodesChanged(TreeModelEventArgs e)
        {
            if (NodesChanged != null)
            {
                NodesChanged(this, e);
            }
        }

        private void OnNodesInserted(TreeModelEventArgs e)
        {
            if (NodesInserted != null)
            {
                NodesInserted(this, e);
            }
        }

        private void OnNodesRemoved(TreeModelEventArgs e)
        {
            if (NodesRemoved != null)
            {
                NodesRemoved(this, e);
            }
        }

        private void OnStructureChanged(TreeModelEventArgs e)
        {
            if (StructureChanged != null)
            {
                StructureChanged(this, e);
            }
        }
        
        /// <summary>
        /// Dispatch compares the runtime type name as a string. A subclass of ParameterItem has a
        /// different name and falls into the default branch, so no update is sent for it.
        /// </summary>
        private void OnItemChanged(object sender, EventArgs e)
        {
            if (sender != null)
            {
                string Typ = sender.GetType().Name;
                switch (Typ)
                {
                    case "ParameterItem":
                        if(_UpdateControl != null)
                        {
                          _UpdateControl(sender);
                        }
                        break;
                    default :
                        break;
                }
            }
        }

        /// <summary>
        /// Gets the Action for the update of the controls.
        /// </summary>
        public Action<object> UpdateControl
        {
            get { return _UpdateControl; }
            set { _UpdateControl = value; }
        }

        public Func<string, string, MessageBoxButtons, DialogResult> UserMessageBox
        {
            get { return _UserMessageBox; }
            set { _UserMessageBox = value; }
        }

        #endregion

        public void SetOffLineState(bool State)
        {
            foreach (BaseItem Item in mChildren)
            {
            }
        }

        /// <summary>
        /// Messages reach the items only when the model is flagged as safety. Otherwise every item
        /// keeps its current edit state. Only items still held in Children are reached.
        /// </summary>
        public void UpdateUnitSafetyInformation(SafetyUnitInformationMessage Msg)
        {
            if (_IsSafety)
            {
                // Walk the parameter list and contact the itemns.
                lock (mChildren)
                {
                    foreach (BaseItem Item in mChildren)
                    {
                        if (Item is ParameterItem)
                        {
                            ParameterItem pi = (ParameterItem)Item;
                            pi.UpdateUnitSafetyInformation(Msg);
                        }
                    }
                }
            }
            else
            {
                // Do nothing.
            }
        }

        /// <summary>
        /// The flag is stored for items created later in GetChildren, and it is also pushed to
        /// items currently held in Children.
        /// </summary>
        public void UpdateIsSafety(bool IsSafety)
        {
            _IsSafety = IsSafety;

            lock (mChildren)
            {
                foreach (BaseItem Item in mChildren)
                {
                    if (Item is ParameterItem)
                    {
                        ParameterItem pi = (ParameterItem)Item;
                        pi.UpdateIsSafety(_IsSafety);
                    }
                }
            }
        }

        /// <summary>
        /// Disposes the update worker and the items made by GetChildren, which lets go of their
        /// parameters' events.
        /// </summary>
        public void Dispose()
        {
            if (mUpdateWorker != null)
            {
                mUpdateWorker.Dispose();
            }
            foreach (ParameterItem Item in _Items)
            {
                Item.Dispose();
            }
        }
        #endregion
    } 
    #endregion
}
