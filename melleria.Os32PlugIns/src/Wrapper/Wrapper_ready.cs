/*
 * Adapts a UnitId to file naming. OsFileAdapter copies the id, default name and id list when it is
 * constructed, and gives each adapter its own mailbox pipe. Os32FileName reads name, list and
 * default from the UnitId every time, and writes accepted names back into it.
 */
using System;
using melleria.protocol.Lecom;
using melleria.Messaging;
using melleria.Os32PlugIns.Wrapper;



namespace melleria.Os32PlugIns.Wrapper
{
	#region OsFileAdapter

	public class OsFileAdapter : IOsFileAdapter
	{
		#region Implementation of IFile
		private UnitId _UnitId = null;
		/// <summary>
		/// Each adapter holds its own pipe, created in the constructor, and MailBox returns
		/// the mailbox of that pipe.
		/// </summary>
		private MailBoxPipe _MailPipe = null;

		public IMailBox MailBox { get { return _MailPipe.MailBoxExtern; } }


		private string _Name = null;
		private string[] _NamesList = null;
		private string _DefaultName = null;

		/// <summary>
		/// With a UnitId, only values accepted by IsUnitId are stored, and other values are
		/// silently ignored. Without one, any value is taken.
		/// </summary>
		public string Name 
		{ 
			get { return _Name; } 
			set { 
				if(_UnitId == null)
				{
					_Name = value;
				}
				else
				{
					if(_UnitId.IsUnitId(value))
					{
						_Name = value;
					}
				}
			} 
		}
		public string[] NamesList { get { return _NamesList; } }
		public string DefaultName { get { return _DefaultName; } }

		private bool mIsOpen=false;
		public bool IsOpen{  get  {   return mIsOpen; } }

		public bool Open()
		{
			throw new NotImplementedException();
		}

		public void Close()
		{
			throw new NotImplementedException();
		}



		#endregion

		private bool _IsInUse = false;
		public bool IsInUse { get {return _IsInUse;} }
		public int Read()
		{
			_IsInUse = true;




			_IsInUse = false;
			return 1;
		}
		public bool Ping(string Source)
		{
			_IsInUse = true;




			_IsInUse = false;
			return true;
		}
		public int Write()
		{
			_IsInUse = true;




			_IsInUse = false;
			return 1;
		}



		#region Ctor
		public OsFileAdapter()
		{
			UnitId Id = null;
			InitData(ref Id);
		}
		public OsFileAdapter(ref UnitId Id)
		{			
			InitData(ref Id);
		}
		/// <summary>
		/// With a UnitId, Name and DefaultName both start as its Id and NamesList is its IdList.
		/// Later changes to the UnitId are not reflected. Without one, DefaultName is empty and
		/// Name is the type name.
		/// </summary>
		private void InitData(ref UnitId Id)
		{
			_MailPipe = new MailBoxPipe();

			_UnitId = Id;
			if(_UnitId != null)
			{
				_DefaultName = _UnitId.Id;
				_Name = _DefaultName;
				_NamesList = _UnitId.IdList;
			}
			else
			{
				_DefaultName = string.Empty;
				_NamesList = null;
				_Name = this.GetType().Name;
			}

			_IsInUse = false;
		}
		#endregion


	}

	#endregion


	#region OsFileName
	/// <summary>
	/// Name, NamesList and DefaultName are read from the UnitId on every access when one is set.
	/// Otherwise they come from the local fields.
	/// </summary>
	public class Os32FileName : FileName
	{
        #region Fields

        private UnitId _UnitId = null;
        private string _Name = null;
        private string _DefaultName = null;
        #endregion

        #region Properties		
        public override string Name
        {
            get
            {
                if (_UnitId != null)
                {
                    return _UnitId.Id;
                }
                else
                {
                    return _Name;
                }
            }
            // An accepted value is written into the shared UnitId's Id. Without a UnitId the value
            // is ignored, so Name keeps returning the empty string set in InitData.
            set
            {
                if (_UnitId != null)
                {
                    if (_UnitId.IsUnitId(value))
                    {
                        _UnitId.Id = value;
                    }
                }
            }
        }
        public override string[] NamesList
        {
            get
            {
                if (_UnitId != null)
                {
                    return _UnitId.IdList;
                }
                else
                {
                    return null;
                }
            }
        }
        public override string DefaultName
        {
            get
            {
                if (_UnitId != null)
                {
                    return _UnitId.DefaultId;
                }
                else
                {
                    return _DefaultName;
                }
            }
        }
        #endregion

        #region Ctor

        public Os32FileName()
        {
            UnitId Id = null;
            InitData(ref Id);
        }

        public Os32FileName(ref UnitId Id)
        {
            InitData(ref Id);
        }

        /// <summary>
        /// DefaultName without a UnitId is the runtime type name, "Os32FileName" for this class.
        /// </summary>
        private void InitData(ref UnitId Id)
        {
            _Name = string.Empty;
            _DefaultName = this.GetType().Name;

            _UnitId = Id;
        }
        #endregion

    }
    #endregion
}
