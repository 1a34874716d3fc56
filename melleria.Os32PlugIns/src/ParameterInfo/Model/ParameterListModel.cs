/*
 * A tree model for a TreeViewAdv that shows menus as root nodes and, when one is expanded, its
 * comments and parameters as children. GetChildren builds the items again on each call. It skips
 * blocked entries and, when ShowAll is false, entries named "Reserved". New children are queued in
 * mChildren and recorded in mShownItems under one lock. A BackgroundWorker empties the queue, and
 * its progress reports raise NodesChanged for each item. The safety mode and safety messages are
 * passed to the recorded parameter items, and item changes go to the UpdateControl callback.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Aga.Controls.Tree;
using System.Drawing;

namespace melleria.Os32PlugIns.ParameterInfo.Model
{
    public class ParameterListModel : ITreeModel, IDisposable
    {
        #region private member
        /// <summary>
        /// Queue of items still waiting for a NodesChanged report. Its lock also guards
        /// mShownItems.
        /// </summary>
        private List<BaseItem> mChildren;
        /// <summary>
        /// Parameter items of the menus expanded so far. Each new expansion of a menu replaces that
        /// menu's entries.
        /// </summary>
        private List<ParameterItem> mShownItems = new List<ParameterItem>();
        /// <summary>
        /// InitData sets it to true, so every unblocked entry, including "Reserved", is shown by
        /// default.
        /// </summary>
        private bool mShowAll;

        private Menues mMenues;
        #region Public_Member
        public bool ShowAll
        {
            get { return mShowAll; }
            set { mShowAll = value; }
        }
        public Menues Menues
        {
            get { return mMenues; }
            set { mMenues = value; }
        }
        #endregion
        private ImageList mImages;
        public ImageList Images
        {
            get { return mImages; }
            set { mImages = value; }
        }

        private System.Drawing.Font _font = null;
        public System.Drawing.Font Font
        {
            get { return _font; }
            set { _font = value; }
        }

        private BackgroundWorker mUpdateWorker;
        /// <summary>
        /// Set by the host. OnItemChanged calls it with the ParameterItem that changed.
        /// </summary>
        private Action<object> _UpdateControl = null;
        private Func<string, string, MessageBoxButtons, DialogResult> _UserMessageBox = null;
        #endregion
        #region constructor

        /// <summary>
        /// Set by UpdateIsSafety. It decides whether safety messages are passed on, and it seeds
        /// each newly built parameter item.
        /// </summary>
        private bool _IsSafety = false;

        public ParameterListModel()
        {
            // Without Menues, GetChildren yields nothing until the Menues property is set.
            InitData(null);
        }
        public ParameterListModel(Menues Menues)
        {
            InitData(Menues);
        }
        #endregion
        #region initialize
        private void InitData(Menues Menues)
        {
            mChildren = new List<BaseItem>();
            mMenues = Menues;
            mShowAll = true;
            mUpdateWorker = new BackgroundWorker();
            // Must be true, otherwise ReportProgress throws InvalidOperationException.
            mUpdateWorker.WorkerReportsProgress = true;
            mUpdateWorker.DoWork += new DoWorkEventHandler(UpdateTree);
            mUpdateWorker.ProgressChanged += new ProgressChangedEventHandler(ProgressChanged);
        }
        #endregion

        #region Update Tree

        private void UpdateTree(object sender, DoWorkEventArgs e)
        {
            // This loop removes items from mChildren. The safety updates below reach shown
            // parameter items through mShownItems.
            while (true)
            {
                BaseItem item;
                // GetChildren appends to this list while the worker removes from it. Each pass
                // takes only the first item while holding the lock.
                lock (mChildren)
                {
                    // The worker ends once the queue is empty. GetChildren restarts it when it is
                    // not busy.
                    if (mChildren.Count == 0)
                        break;
                    item = mChildren[0] as BaseItem;
                    mChildren.RemoveAt(0);
                }

                if (item is RootItem)
                    ;// Do nothing
                else if (item is ParameterItem)
                    ;//Do nothing
                // Expanding a menu with 2 comments and 3 shown parameters queues 5 items, so this
                // reports progress 5 times.
                mUpdateWorker.ReportProgress(0, item);
            }
        }

        /// <summary>
        /// BackgroundWorker raises this on the synchronization context captured by RunWorkerAsync,
        /// normally the UI thread that enumerated GetChildren.
        /// </summary>
        private void ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            BaseItem item = e.UserState as BaseItem;
            if (item != null)
            {
                if (NodesChanged != null)
                {
                    // For a parameter P under root R, the path is [R] and the changed item is P.
                    // This is how TreeModelEventArgs names a child of a path.
                    TreePath path = GetPath(item.Parent);
                    NodesChanged(this, new TreeModelEventArgs(path, new object[] { item }));
                }
            }
        }

        /// <summary>
        /// Builds the path from the item up to and including its RootItem. The stack reverses the
        /// walk, so for a parameter under root R the path holds R and then the parameter.
        /// The loop requires that every item reaches a RootItem. A null parent would throw on
        /// item.Parent.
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

        /// <summary>
        /// One root per menu, named after the menu. It keeps the menu so that expanding the root
        /// can find its children.
        /// </summary>
        private RootItem GetNewRootItem(Menu SourceData ,Image Icon)
        {
            RootItem root = new RootItem(SourceData.Name);
            root.Menu = SourceData;
            root.Icon = Icon;

            return root;
        }
        #endregion
        #region Interface-Methoden
        public System.Collections.IEnumerable GetChildren(TreePath treePath)
        {
            // GetChildren is an iterator, so nothing in it runs, including the queueing and the
            // worker start, until the tree enumerates it.
            if (mMenues == null)
                yield break;
            if (treePath.IsEmpty())
            {
                // With ShowAll, every unblocked menu gets icon 0. Otherwise, menus whose trimmed
                // name is "Reserved" are also skipped, and the rest get icon 1.
                foreach (Menu Child in Menues.Children.Values)
                {
                    if (mShowAll)
                    {
                        if (Child.IsBlocked != true)
                            yield return GetNewRootItem(Child, GetIcon(0));
                    }
                    else
                    {
                        string Name = Child.Name.Trim();
                        if (Name != "Reserved")
                        {
                            if (Child.IsBlocked != true)
                                yield return GetNewRootItem(Child, GetIcon(1));
                        }
                    }
                }
            }
            else
            {
                List<BaseItem> items = new List<BaseItem>();
                // Only a RootItem has children. Deeper paths, or a last node that is not a
                // BaseItem, yield nothing, as IsLeaf also says.
                BaseItem parent = treePath.LastNode as BaseItem;
                if (parent != null)
                {
                    if (parent is RootItem)
                    {
                        RootItem root = (RootItem)parent;
                        Menu menu = root.Menu;


                        // Comments come first and are never filtered, so they appear above the
                        // parameters.
                        foreach(Kommentar Child in menu.Kommentare.Children.Values)
                        {
                            KommentarItem I = new KommentarItem(Child.Text ,parent);
                            I.Kommentar = Child;
                            items.Add(I);
                        }


                        // Needs mMenues.Parent and its Parent to be set, because the plugin
                        // supplies the Scheduler given to each parameter item.
                        ParameterListe parameterListe = this.mMenues.Parent;
                        Os32ParameterPlugIn plugIn = parameterListe.Parent;

                        foreach (Parameter Child in menu.Parameters.Children.Values)
                        {
                            if (Child.IsBlocked != true)
                            {
                                ParameterItem item = new ParameterItem(Child.Name, parent ,this);
                                item.Parameter = Child;
                                item.Scheduler = plugIn.Scheduler;
                                item.ItemChanged += new EventHandler(OnItemChanged);
                                // New items take the current safety mode, because UpdateIsSafety
                                // only reaches items already shown.
                                item.UpdateIsSafety(_IsSafety);
                                // Filtering happens after the item is built, so a hidden
                                // "Reserved" item is created but never queued, recorded or
                                // returned.
                                if (mShowAll)
                                    items.Add(item);
                                else
                                {
                                    string Name = Child.Name.Trim();
                                    if (Name != "Reserved")
                                        items.Add(item);
                                }
                            }
                        }
                        lock (mChildren)
                        {
                            mChildren.AddRange(items);
                            // Removes this menu's earlier entries first, so expanding it twice
                            // with 3 parameters still leaves 3 entries, not 6.
                            mShownItems.RemoveAll(i => i.Parent is RootItem && ((RootItem)i.Parent).Menu == menu);
                            mShownItems.AddRange(items.OfType<ParameterItem>());
                        }
                        // If the worker is already running, it takes the new items from the shared
                        // queue.
                        if (!mUpdateWorker.IsBusy)
                            mUpdateWorker.RunWorkerAsync();
                        foreach (BaseItem item in items)
                            yield return item;
                    }
                    else
                        yield break;
                }
                else
                    yield break;
            }
        }

        /// <summary>
        /// Returns null when no image list is set, when the key is missing from it, or for a number
        /// other than 0 to 2.
        /// </summary>
        private Image GetIcon(int Number)
        {
            Image Icon = null;
            if (this.mImages != null)
            {
                switch (Number)
                {
                    case 0: Icon = this.mImages.Images["M_0"]; break;
                    case 1: Icon = this.mImages.Images["M_1"]; break;
                    case 2: Icon = this.mImages.Images["M_2"]; break;
                    default: Icon = null; break;
                }
            }
            return Icon;
        }

        /// <summary>
        /// Only root items can expand. Comments and parameters are always leaves.
        /// </summary>
        public bool IsLeaf(TreePath treePath)
        {
            if (treePath.LastNode is RootItem)
                return false;
            else
                return true;
        }

        public event EventHandler<TreeModelEventArgs> NodesChanged;

        public event EventHandler<TreeModelEventArgs> NodesInserted;

        public event EventHandler<TreeModelEventArgs> NodesRemoved;

        public event EventHandler<TreePathEventArgs> StructureChanged;

        private void OnNodesChanged(TreeModelEventArgs e)
        {
            if (NodesChanged != null)
                NodesChanged.Invoke(this, e);
        }

        private void OnNodesInserted(TreeModelEventArgs e)
        {
            if (NodesInserted != null)
                NodesInserted.Invoke(this, e);
        }

        private void OnNodesRemoved(TreeModelEventArgs e)
        {
            if (NodesRemoved != null)
                NodesRemoved.Invoke(this, e);
        }

        private void OnStructureChanged(TreeModelEventArgs e)
        {
            if (StructureChanged != null)
                StructureChanged.Invoke(this, e);
        }

        private void OnItemChanged(object sender ,EventArgs e)
        {
            if (sender != null)
            {
                string TypeName = sender.GetType().Name;
                // Matches the exact runtime type name, so only objects whose type is named
                // "ParameterItem" reach the callback.
                switch (TypeName)
                {
                    case "ParameterItem":
                        // With no callback set, the change is ignored.
                        if (_UpdateControl != null)
                            _UpdateControl(sender);
                        break;
                    default:
                        break;
                }
            }
        }
        public Action<object> UpdateControl
        {
            get {return _UpdateControl;}
            set {_UpdateControl = value;}
        }

        public Func<string, string, MessageBoxButtons, DialogResult> UserMessageBox
        {
            get { return _UserMessageBox; }
            set { _UserMessageBox = value; }
        }

        public void SetOffLineState(bool State)
        {
            lock (mChildren)
            foreach (BaseItem item in mChildren)
            {
            }
        }

        /// <summary>
        /// Forwards the message only in safety mode, and only to parameter items currently
        /// shown.
        /// </summary>
        public void UpdateUnitSafetyInformation(SafetyUnitInformationMessage Msg)
        {
            if (_IsSafety)
            {
                ParameterItem[] shown;
                // Copied under the lock so that the loop runs without holding it while GetChildren
                // may change the list.
                lock (mChildren)
                    shown = mShownItems.ToArray();
                foreach (BaseItem item in shown)
                {
                    if (item is ParameterItem)
                    {
                        ParameterItem I = (ParameterItem)item;
                        I.UpdateUnitSafetyInformation(Msg);
                    }
                }
            }
            else
            {}
        }

        public void UpdateIsSafety(bool IsSafety)
        {
            // Stored first, so items built by later expansions get the same mode through
            // GetChildren.
            _IsSafety = IsSafety;
            ParameterItem[] shown;
            lock (mChildren)
                shown = mShownItems.ToArray();
            foreach (BaseItem item in shown)
            {
                if (item is ParameterItem)
                {
                    ParameterItem I = (ParameterItem)item;
                    I.UpdateIsSafety(_IsSafety);
                }
            }
        }
        #endregion IDisposable
        /// <summary>
        /// Dispose the object
        /// </summary>
        public void Dispose()
        {

            // Only the worker is disposed here.
            if (mUpdateWorker != null)
                mUpdateWorker.Dispose();
        }
    }
}
