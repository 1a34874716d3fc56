/*
 * Reads one monitor variable from an XML element. It collects the Id, Name, Text, IsUsed and
 * LoggingActive attributes and loads any VariableFormat child into Format. The element is accepted
 * only when the first four attributes are non-empty. The constructors pass the owning set and an
 * optional code to the base Variable.
 */
using System.Xml;
using melleria.protocol.Lecom;
using melleria.Os32PlugIns.UnitPlugIns;
using melleria.Os32PlugIns.Wrapper;

namespace melleria.Os32PlugIns.Monitor
{
    /// <summary>
    /// Monitor Parameter
    /// </summary>
    public class VariableStandard2 : Variable
    {

        #region Handling

        public VariableStandard2()
        {

        }
        public VariableStandard2(VariablenStandard2 Parent)
            : base(Parent)
        {

        }

        public VariableStandard2(VariablenStandard2 Parent, LecomStandard.Code Code)
            : base(Parent, Code)
        {

        }
        #endregion

        #region XmlHandling

        public override bool LoadXml(XmlNode XmlRoot)
        {
            if (XmlRoot == null)
            {
                return false;
            }

            int tint = 0;
            bool tbool = false;
            string tId = string.Empty;
            string tName = string.Empty;
            string tText = string.Empty;
            string tIsUsed = string.Empty;
            string tLoggingActive = string.Empty;
            // Attaribute auswerten
            foreach (XmlAttribute xa in XmlRoot.Attributes)
            {
                switch (xa.Name)
                {
                    case "Id":
                        tId = xa.InnerText;
                        break;
                    case "Name":
                        tName = xa.InnerText;
                        break;
                    case "Text":
                        tText = xa.InnerText;
                        break;
                    case "IsUsed":
                        tIsUsed = xa.InnerText;
                        break;
                    case "LoggingActive":
                        tLoggingActive = xa.InnerText;
                        break;
                }
            }

            foreach (XmlNode nn in XmlRoot.ChildNodes)
            {
                switch (nn.Name)
                {
                    case "VariableFormat":
                        // Format is loaded before the attribute check, so it can change even when
                        // the method then returns false.
                        Format.LoadXml(nn);
                        break;
                }
            }
            // Id, Name and Text are only tested for presence here, never stored. For example,
            // IsUsed="yes" passes this test, fails bool.TryParse, and leaves IsUsed as it was,
            // while the method still returns true.
            if (tId != string.Empty && tName != string.Empty && tText != string.Empty && tIsUsed != string.Empty)
            {
                if (bool.TryParse(tIsUsed, out tbool))
                {
                    IsUsed = tbool;
                }
                // LoggingActive is optional, so a missing or non-boolean value keeps the current
                // setting.
                if (bool.TryParse(tLoggingActive, out tbool))
                {
                    LoggingActive = tbool;
                }
                // This is only reached when the required attributes were present, so a rejected
                // element leaves the log list's parent unchanged.
                VariableLogList.Parent = (VariableBase)Clone();
                return true;
            }
            else
            {
                return false;
            }
        }

        #endregion

    }
}
