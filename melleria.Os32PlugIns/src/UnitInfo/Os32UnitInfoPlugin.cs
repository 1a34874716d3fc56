/*
 * Ties UnitInfos to the host's plug-in calls. The wrapper given to SetFileWrapper is passed on to
 * UnitInfos, and Init reads the unit through it. Init, SetGroupName and Clear each refresh the
 * view when one is attached, and State comes straight from UnitInfos.
 */
using System.Windows.Forms;
using melleria.PlugIn;
using melleria.Os32PlugIns.Wrapper;

namespace melleria.Os32PlugIns.UnitInfo
{
    /// <summary>
    /// The unit information plug-in: reads the unit's identity (UnitInfos) when the host connects
    /// and shows it in its view (Os32UnitInfoInterface).
    /// </summary>
    public class Os32UnitInfoPlugin : IOsPluginChild, IOsPluginTool
    {
        private UnitInfos _UnitInfos;
        private Os32FileWrapper _FileWrapper;
        private string _GroupName = "";

        public string Name { get; set; }

        public bool IsActive { get; set; }

        public OsPlugInBase Parent { get; set; }

        public UserControl Interface { get; set; }

        public IOsPluginChild Container { get; set; }

        public eChildState State
        {
            get { return _UnitInfos.State; }
        }

        public UnitInfos UnitInfos
        {
            get { return _UnitInfos; }
        }

        public string GroupName
        {
            get { return _GroupName; }
        }

        public Os32FileWrapper FileWrapper
        {
            get { return _FileWrapper; }
        }

        public Os32UnitInfoPlugin()
            : this(typeof(Os32UnitInfoPlugin).Name)
        {
        }

        public Os32UnitInfoPlugin(string Name)
        {
            this.Name = Name;
            IsActive = true;
            _UnitInfos = new UnitInfos(this, "UnitInfos");
        }

        public void SetFileWrapper(ref Os32FileWrapper Source)
        {
            _FileWrapper = Source;
            // The same wrapper goes on to UnitInfos, which does the reading in Init.
            _UnitInfos.SetFileWrapper(ref Source);
        }

        /// <summary>
        /// Reads the unit's information; false when the unit did not give it.
        /// </summary>
        public bool Init()
        {
            bool Result = _UnitInfos.Init();
            // PostActiveFunction runs only after a successful read. The view is refreshed either
            // way, so a failed read is shown as well.
            if (Result)
                _UnitInfos.PostActiveFunction();
            UpdateView();
            return Result;
        }

        public bool CycleUpdate()
        {
            // Nothing is polled, since the information is read once in Init.
            return true;
        }

        public void SetGroupName(string Name)
        {
            _GroupName = Name;
            UpdateView();
        }

        public void Clear()
        {
            _UnitInfos.Clear();
            _GroupName = "";
            UpdateView();
        }

        private void UpdateView()
        {
            // Only an Os32UnitInfoInterface is refreshed, and any other Interface, or none, is
            // left as it is.
            Os32UnitInfoInterface View = Interface as Os32UnitInfoInterface;
            if (View != null)
                View.UpdateView(this);
        }
    }
}
