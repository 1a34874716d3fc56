using System.ComponentModel;

namespace melleria.Threading
{
    /// <summary>
    /// A BackgroundWorker that runs the given work; the name tells the workers apart.
    /// </summary>
    public class BgW : BackgroundWorker
    {
        public string Name { get; private set; }

        public BgW(DoWorkEventHandler Work, string Name)
        {
            this.Name = Name;
            DoWork += Work;
        }
    }
}
