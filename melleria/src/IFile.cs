/*
 * Extends the file-name contract with open, close, read, write and ping operations.
 */
namespace melleria {
  public interface IFile : IFileName
  {
    bool IsOpen { get; }

    bool Open();

    void Close();

    bool IsInUse { get; }

    int Read();

    bool Ping(string Source);

    int Write();
  }
}
