/*
 * Supplies an Aga tree view with nodes built from an Inputs collection and can push node updates
 * from a BackgroundWorker. GetChildren yields one InputItem per used Input at the root, choosing
 * status images through GetIcon when an ImageList is set. Updates flow through the worker:
 * UpdateTree takes queued items off mChildren on the worker thread and hands each to
 * ReportProgress, and ProgressChanged then raises NodesChanged for it. Dispose cancels a running
 * worker, detaches the three handlers and disposes of the worker.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using Aga.Controls.Tree;
using melleria.Messaging;
using System.Drawing;

namespace melleria.Os32PlugIns.Input.Model
{
    public class InputsModel : ITreeModel, IDisposable
    {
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

        public Inputs Inputs
        {
            get
            {
                return mInputs;
            }
            set
            {
                mInputs = value;
            }
        }
        /// <summary>
        /// Queue of items waiting to be reported as changed; UpdateTree removes them from the
        /// front.
        /// </summary>
        private List<BaseItem> mChildren;
        private ImageList mImages;
        private Inputs mInputs;
        private BackgroundWorker mUpdateWorker;
        /// <summary>
        /// Set by the first Dispose call so that any later call does nothing.
        /// </summary>
        private Boolean _disposed = false;

        #region Constructor
        public InputsModel()
        {
            InitData( null );
        }

        public InputsModel(
            Inputs Inputs )
        {
            InitData( Inputs );
        }
        #endregion Constructor

        #region Methods
        private void InitData( Inputs Inputs )
        {
            mChildren = new List<BaseItem>();
            mInputs = Inputs;
            mImages = null;
            mUpdateWorker = new BackgroundWorker();
            // Progress reporting must be enabled or ReportProgress throws
            // InvalidOperationException. Cancellation support is what lets Dispose call
            // CancelAsync without an exception.
            mUpdateWorker.WorkerReportsProgress = true;
            mUpdateWorker.WorkerSupportsCancellation = true;
            mUpdateWorker.DoWork += new DoWorkEventHandler( UpdateTree );
            mUpdateWorker.ProgressChanged += new ProgressChangedEventHandler( ProgressChanged );
            mUpdateWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler( RunWorkerCompleted );
        }

        ~InputsModel()
        {
            Dispose();
        }

        public void Dispose()
        {
            Dispose( true );
            GC.SuppressFinalize( this );
        }

        protected virtual void Dispose( Boolean disposing )
        {
            if ( !_disposed )
            {
                if ( disposing )
                {
                    // release managed ressources
                    if ( mUpdateWorker.IsBusy )
                    {
                        mUpdateWorker.CancelAsync();
                    }
                }
                // release unmanaged ressources
                mUpdateWorker.DoWork -= new DoWorkEventHandler( UpdateTree );
                mUpdateWorker.ProgressChanged -= new ProgressChangedEventHandler( ProgressChanged );
                mUpdateWorker.RunWorkerCompleted -= new RunWorkerCompletedEventHandler( RunWorkerCompleted );
                mUpdateWorker.Dispose();
                _disposed = true;
            }

        }

        private void UpdateTree( object sender, DoWorkEventArgs e )
        {
            // Cancellation is checked before each item, so CancelAsync stops the loop between
            // items and leaves the remaining ones queued.
            while ( mChildren.Count > 0 )
            {
                if ( mUpdateWorker.CancellationPending )
                {
                    // You have to set this, otherwise 
                    // the form will never learn that 
                    // the process has stopped.
                    e.Cancel = true;
                    return;
                }
                // Get chid from top
                BaseItem _item = mChildren[0];
                // Remove from list
                mChildren.RemoveAt( 0 );
                // Tell GUI that data was changed
                mUpdateWorker.ReportProgress( 0, _item );
            }
        }

        private void ProgressChanged( object sender, ProgressChangedEventArgs e )
        {
            // ReportProgress delivers this through the synchronization context captured when the
            // worker was started, so NodesChanged reaches the tree view on that thread. A
            // UserState that is not a BaseItem is ignored.
            BaseItem _item = e.UserState as BaseItem;

            if ( ( _item != null ) && ( NodesChanged != null ) )
            {
                Aga.Controls.Tree.TreePath _parentPath = GetPath( _item.Parent );
                NodesChanged( this, new TreeModelEventArgs( _parentPath, new object[] { _item } ) );
            }
        }

        private Aga.Controls.Tree.TreePath GetPath( BaseItem item )
        {
            // The stack stays empty and item is not read, so every item is reported under the
            // empty root path.
            Stack<object> _stack = new Stack<object>();
            return new Aga.Controls.Tree.TreePath( _stack.ToArray() );
        }

        private void RunWorkerCompleted( object sender, RunWorkerCompletedEventArgs e )
        {   
        }

        public IEnumerable GetChildren( Aga.Controls.Tree.TreePath treePath )
        {
            // With no Inputs assigned, the root has no children.
            if ( mInputs == null ) yield break;

            // Only the root path yields nodes; for any other path the sequence is empty.
            if ( treePath.IsEmpty() )
            {
                foreach ( Input _child in mInputs.Children.Values )
                {
                    if ( _child.IsUsed )
                    {
                        // New InputItem objects are created on each enumeration, so two calls
                        // return different instances for the same Input.
                        InputItem _item = new InputItem( _child.Name );
                        _item.Input = _child;
                        // Without an ImageList, the three icons stay null.
                        if ( mImages != null )
                        {
                            _item.SerialIcon = GetIcon( _child.SerialState );
                            _item.ExternalIcon = GetIcon( _child.ExternalState );
                            _item.BusIcon = GetIcon( _child.BusState );
                        }

                        yield return _item;
                    }
                }
            }
        }

        private Image GetIcon( eInputTriState Source )
        {
            Image _img;
            // On maps to one image key and Off to another, and any other state gives no image.
            // mImages must not be null here, which GetChildren checks before calling.
            switch ( Source )
            {
            case eInputTriState.cIsOn:
                _img = mImages.Images[ "blau" ];
                break;
            case eInputTriState.cIsOff:
                _img = mImages.Images[ "weiss" ];
                break;
            default:
                _img = null;
                break;
            }
            return _img;
        }
        
        public Boolean IsLeaf( Aga.Controls.Tree.TreePath treePath )
        {
            // Only InputItem nodes count as leaves, so the tree offers no expansion below them.
            return treePath.LastNode is InputItem;
        }

        /// <summary>
        /// These are the ITreeModel events the tree view listens to; this class raises NodesChanged
        /// from ProgressChanged.
        /// </summary>
        public event EventHandler<TreePathEventArgs>   StructureChanged;
        public event EventHandler<TreeModelEventArgs>  NodesChanged;
        public event EventHandler<TreeModelEventArgs>  NodesInserted;
        public event EventHandler<TreeModelEventArgs>  NodesRemoved;
        #endregion Methods
    }

}
