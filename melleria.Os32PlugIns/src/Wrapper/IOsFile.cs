namespace melleria.Os32PlugIns.Wrapper
{
    /// <summary>
    /// Markers for the files the Os plug-ins read and write: a unit reached through a wrapper or
    /// an adapter.
    /// </summary>
    public interface IOsFileBase : IFile
    {
    }

    public interface IOsFileWrapper : IOsFileBase
    {
    }

    public interface IOs32File : IOsFileBase
    {
    }

    public interface IOsFileAdapter : IOsFileBase
    {
    }
}
