/*
 * Exposes an Outputs collection as a flat tree model. GetChildren turns each used Output into an
 * OutputItem at the root, with an icon chosen from the Images list by its safety flag, bit type
 * and on/off state. IsLeaf stops expansion below those items. A BackgroundWorker drains the
 * pending item list and raises NodesChanged for each item through ProgressChanged, and Dispose
 * releases that worker.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Drawing;
using Aga.Controls.Tree;
using System.Windows.Forms;
using System.ComponentModel;

namespace melleria.Os32PlugIns.Output.Model
{
    public class OutputsModel : ITreeModel, IDisposable
    {
        /// <summary>
        /// Created in InitData with progress reporting on; UpdateTree runs as its DoWork handler,
        /// and ProgressChanged receives each reported item.
        /// </summary>
        BackgroundWorker mUpdateWorker;
        // Data
        private List<BaseItem> mChildren;
        /// <summary>
        /// Optional; while it is null GetChildren yields items without icons. Both GetIcon
        /// overloads index it without a null check, so they only run when it is set.
        /// </summary>
        private ImageList mImages;
        private Outputs mOutputs;

        #region ITreeModel Members
        /// <summary>
        /// Zugriff auf die Liste
        /// </summary>
        public ImageList Images
        {
            get
            {
                return mImages;
            }
            set
            {
                mImages = value;
            }
        }

        /// <summary>
        /// Zugriff auf die Testdaten
        /// </summary>
        public Outputs Outputs
        {
            get
            {
                return mOutputs;
            }
            set
            {
                mOutputs = value;
            }
        }

        /// <summary>
        /// Konstrkuktoren
        /// </summary>
        public OutputsModel() {
            InitData(null);
        }

        /// <summary>
        /// Konstrkuktoren laden der Testdaten
        /// </summary>
        /// <param name="Outputs"></param>
        public OutputsModel(Outputs Outputs) {
            InitData(Outputs);
        }

        /// <summary>
        /// die Datenklasse löschen
        /// Liste wird dann neu aufgebaut
        /// </summary>
        /// <param name="Outputs"></param>
        private void InitData(Outputs Outputs) {
            // Resets all state; the worker is created fresh here, so each model owns one worker,
            // released in Dispose.
            mChildren = new List<BaseItem>();
            mOutputs = Outputs;
            mImages = null;
            mUpdateWorker = new BackgroundWorker();
            mUpdateWorker.WorkerReportsProgress = true;
            mUpdateWorker.DoWork += new DoWorkEventHandler(UpdateTree);
            mUpdateWorker.ProgressChanged += new ProgressChangedEventHandler(ProgressChanged);
        }

        /// <summary>
        /// Child Element dazu
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UpdateTree(object sender, DoWorkEventArgs e)
        {
            // Takes items from the front until the list is empty, handing each to ReportProgress
            // with 0 percent. The item travels as UserState, so NodesChanged is raised from
            // ProgressChanged rather than directly from DoWork.
            while (mChildren.Count > 0)
            {
                BaseItem current = mChildren[0];
                mChildren.RemoveAt(0);
                mUpdateWorker.ReportProgress(0, current);
            }
        }
        private void ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Anything that is not a BaseItem is ignored, and without subscribers no path is
            // built.
            if (e.UserState is BaseItem)
            {
                BaseItem current = (BaseItem)e.UserState;
                if (NodesChanged != null)
                {
                    TreePath path = GetPath(current.Parent);
                    NodesChanged(this, new TreeModelEventArgs(path, new object[] { current }));
                }
            }
        }

        /// <summary>
        /// den Pfad zum Item bestimmen
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        private TreePath GetPath(BaseItem item)
        {
            // The stack receives no entries, so the result is always the empty root path, which
            // matches GetChildren placing every item at the root.
            Stack<object> stack = new Stack<object>();

            return new TreePath(stack.ToArray());
        }
        /// <summary>
        /// die Children bestimmen
        /// </summary>
        /// <param name="treePath"></param>
        /// <returns></returns>
        public IEnumerable GetChildren(TreePath treePath)
        {
            // With no Outputs attached the tree is empty.
            if (mOutputs == null)
            {
                yield break;
            }

            if (treePath.IsEmpty())
            {
                // Root Level
                foreach (Output item in mOutputs.Children.Values)
                {
                    // Outputs whose name is empty are skipped; a new OutputItem is built on every
                    // call, so items are not reused between calls.
                    if (item.IsUsed)
                    {
                        OutputItem current = new OutputItem(item.Name);
                        current.Output = item;
                        if (mImages != null)
                        {
                            current.Icon = GetIcon(item);
                        }
                        yield return current;
                    }
                }
            }
            else
            {
                // Nodes below the root have no children.
                yield break;
            }
        }

            /* my local Bitmaps */
        private Image GetIcon(eOutputTriState Source)
        {
            Image image;
            // Maps only the plain states: On to the "blau" image, Off to "weiss", anything else
            // (NotUsed) to no image.
            switch (Source)
            {
                case eOutputTriState.On:
                    image = mImages.Images["blau"];
                    break;
                case eOutputTriState.Off:
                    image = mImages.Images["weiss"];
                    break;
                default:
                    image = null;
                    break;
            }
            return image;
        }

#region SafetyEnabled
        private Image GetIcon(Output Source)
        {
            Image image;
            bool isSafety = Source.IsSafetyUnit;
            eOutputTriState aOutput = Source.OutputState;
            eOutputBitType aBitType = Source.BitType;
            // Only a safety unit's Warning bits use the "rot"/"gruen" pair. For example, a Warning
            // output on a safety unit that is On gets "rot", while the same output on a non-safety
            // unit gets "blau". NotUsed gives no image in both branches.
            if (isSafety && aBitType == eOutputBitType.Warning)
            {
                switch (aOutput)
                {
                    case eOutputTriState.On:
                        image = mImages.Images["rot"];
                        break;
                    case eOutputTriState.Off:
                        image = mImages.Images["gruen"];
                        break;
                    default:
                        image = null;
                        break;
                }
            }
            else
            {
                switch (aOutput)
                {
                    case eOutputTriState.On:
                        image = mImages.Images["blau"];
                        break;
                    case eOutputTriState.Off:
                        image = mImages.Images["weiss"];
                        break;
                    default:
                        image = null;
                        break;
                }

            }
            return image;
        }
#endregion

        /// <summary>
        /// Ist es das Ende des Baums
        /// </summary>
        /// <param name="treePath"></param>
        /// <returns></returns>
        public bool IsLeaf(TreePath treePath)
        {
            // Every OutputItem is a leaf, so the tree view never asks GetChildren for paths below
            // them.
            return treePath.LastNode is OutputItem;
        }
        #endregion

        #region ITreeModel Members

        /// <summary>
        /// Of these four events, only NodesChanged is raised by this class, from ProgressChanged.
        /// </summary>
        public event EventHandler<TreeModelEventArgs> NodesChanged;

        public event EventHandler<TreeModelEventArgs> NodesInserted;

        public event EventHandler<TreeModelEventArgs> NodesRemoved;

        public event EventHandler<TreePathEventArgs> StructureChanged;

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            // Only the worker is disposed; Outputs and Images are not touched.
            if (mUpdateWorker != null)
            {
                mUpdateWorker.Dispose();
            }
        }
    #endregion
    }
}
