/*
 * Abstract base that leaves every IFileName member for subclasses to implement.
 */
namespace melleria {
  public abstract class FileName : IFileName
  {
    public abstract string Name { get; set; }

    public abstract string[] NamesList { get; }

    public abstract string DefaultName { get; }
  }
}
