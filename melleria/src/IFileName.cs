/*
 * Contract for a settable name plus a read-only names list and a default name.
 */
namespace melleria {
  public interface IFileName
  {
    string Name { get; set; }

    string[] NamesList { get; }

    string DefaultName { get; }
  }
}
