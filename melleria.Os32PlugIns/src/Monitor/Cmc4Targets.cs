/*
 * Holds monitored values and collects them by code. A MonitorParameter stores one integer value
 * and one status, which change only through ParameterValueChanged and ParameterStatusValueChanged;
 * each of these raises its own event. MonitorParameterTextList adds a lookup from integer value to
 * display text. MonitorParameters keeps the parameters in a dictionary keyed by CodeValue and
 * refuses a second entry with the same code.
 */
using System;
using System.Collections.Generic;

using melleria.Update;
 
namespace melleria.Os32PlugIns.Monitor
{
    /// <summary>
    /// Alle Ziele
    /// </summary>
    public class MonitorParameter : IMonitorParameter, IParameterBinderTarget
    {
        private string _Name = "";
        private string _Text = "";
        /// <summary>
        /// The parameterless constructor keeps this "00" code, so all parameters built that way
        /// share it.
        /// </summary>
        private string _CodeValue = "00";
        private int _Value = 0;

        //Dem IMonitorParameter-Interface muss alles Notwendige definiert werden
        public string Name {get {return _Name;}}
        public string Text { get { return _Text; } }
        public string CodeValue { get { return _CodeValue; } }
        public int Value { get { return _Value; } }
        
        /// <summary>
        /// Event, wenn sich  Wert ändert
        /// </summary>
        public event EventHandler ValueChanged = null;
        /// <summary>
        /// Does nothing when no handler is attached; the sender passed in is forwarded as given.
        /// </summary>
        private void OnValueChanged(object sender, EventArgs e)
        {
            if (ValueChanged != null)
                ValueChanged.Invoke(sender, e);

        }

        /// <summary>
        /// An initialization value is stored and announced even when it equals the current one.
        /// Other values raise the event only on a real change: with _Value 5, a non-initialization
        /// 5 raises nothing, and a 6 stores 6 and raises once.
        /// </summary>
        public void ParameterValueChanged(object sender, ParameterChangedArgs e)
        {
            if (e.IsInitializationValue)
            {
                _Value = e.Value;
                this.OnValueChanged(this, new EventArgs());
                return;

            }
            if (_Value != e.Value)
            {
                _Value = e.Value;
                this.OnValueChanged(this, new EventArgs());
            }
        }

        private int _Status = 0;
        public int Status { get { return _Status; } }

        /// <summary>
        /// Event, wenn der Status-Wert sich ändert
        /// </summary>
        public event EventHandler StatusValueChanged = null;
        private void OnStatusValueChanged(object sender, EventArgs e)
        {
            if (StatusValueChanged != null)
                StatusValueChanged.Invoke(sender, e);
            
        }
        /// <summary>
        /// Follows the same initialization and change rules as ParameterValueChanged, but for the
        /// status and StatusValueChanged.
        /// </summary>
        public void ParameterStatusValueChanged(object sender, ParameterChangedArgs e)
        {
            if (e.IsInitializationValue)
            {
                _Status = e.Value;
                this.OnStatusValueChanged(this, new EventArgs());
                return;

            }
            if (_Status != e.Value)
            {
                _Status = e.Value;
                this.OnStatusValueChanged(this, new EventArgs());
            }
        }


        private string _Group = "";
        /// <summary>
        /// Gruppenbezeichnung
        /// </summary>
        public string Group { get { return _Group; } }

        /// <summary>
        /// Leaves the name, text and group empty, the code "00" and the value 0.
        /// </summary>
        public MonitorParameter() { }
        public MonitorParameter(string Group, string Name, string Text, string CodeValue, int Value)
        {
            _Name = Name;
            _Text = Text;
            _CodeValue = CodeValue;
            _Value = Value;
            _Group = Group;
        }
    }
    /// <summary>
    /// Mit Textliste
    /// </summary>
    public class MonitorParameterTextList : MonitorParameter
    {
        //Liste der Texte oder Ziffern
        private Dictionary<int, string> _TextList = new Dictionary<int, string>();

        public MonitorParameterTextList() : base() { }
        
        public MonitorParameterTextList(string Group, string Name, string Text, string CodeValue, int Value) : base(Group, Name, Text, CodeValue, Value) { }
        
        /// <summary>
        /// Each array index becomes the value key: {"Off","On"} maps 0 to "Off" and 1 to "On".
        /// </summary>
        public MonitorParameterTextList(string Group, string Name, string Text, string CodeValue, int Value, string[] Source): base(Group, Name, Text, CodeValue, Value) 
        {
            AddTextList(Source);
        }

        /// <summary>
        /// Sicht die alle Texte aus und stelle sie in der Klass dar
        /// </summary>
        /// <param name="Source"></param>
        /// <returns></returns>
        private void AddTextList(string[] Source)
        {

            // A null source leaves any existing texts unchanged.
            if (Source == null)
                return;

            // Clearing first lets keys restart at 0 without Add throwing on a key already present.
            _TextList.Clear();

            for (int i = 0; i < Source.Length; i++)
            {
                _TextList.Add(i, Source[i]);
            }
            
        }

        /// <summary>
        /// Gibt den zum Wert zugehörigen Texteintrag. Falls der Text nicht angelegt ist, wird eine einfache Konvertierung durchfügert
        /// </summary>
        public string ValueText
        {
            get
            {
                // With two texts and Value 7, or with a negative value, there is no key, so "7" or
                // the negative number is returned as text.
                if(! _TextList.ContainsKey(Value))
                    return Value.ToString();


                return _TextList[Value];
            }
        }


    }


    /// <summary>
    /// Liste der Monitorparameter
    /// </summary>
    public class MonitorParameters : IParameterBinderTargets
    {

        private string _Name = "MonitorParameters";
        /// <summary>
        /// Name für diese Monitorparameter
        /// </summary>
        public string Name { get { return _Name; } }

        /// <summary>
        /// The key is the CodeValue, not the Name, so two parameters may share a name.
        /// </summary>
        private Dictionary<string, IParameterBinderTarget> _ValueBinders = new Dictionary<string, IParameterBinderTarget>();
        public Dictionary<string, IParameterBinderTarget> ValueBinders { get { return _ValueBinders; } }

        /// <summary>
        /// Anzahl der Parameter
        /// </summary>
        public int Count { get { return _ValueBinders.Count; } }

        public bool Add(string Group, string Name, string Text, string CodeValue, int Value)
        {
            // A duplicate code returns false and keeps the existing entry rather than replacing
            // it.
            if (_ValueBinders.ContainsKey(CodeValue))
                return false;

            //Neuen Parameter erstellen und zur Liste dazu fügen
            MonitorParameter Target = new MonitorParameter(Group, Name, Text, CodeValue, Value);
            // Stores a plain MonitorParameter, so parameters added here have no text list.
            _ValueBinders.Add(CodeValue, Target);

            return true;
        }


    }

}
