using System.Runtime.CompilerServices;

// The tests drive the internal loaders (FileLoader, WebLoader) as the window does.
[assembly: InternalsVisibleTo("Tests")]
