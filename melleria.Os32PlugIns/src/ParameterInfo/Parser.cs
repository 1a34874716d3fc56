/*
 * Turns the text of a parameter description file into menus, comments and parameters of a
 * ParameterListe. Parse_ParaIni splits the text into records at each closing brace, and
 * Parse_ParaIni_GetResult classifies every record using the type of the record before it. A
 * running code index, started at the first code and advanced after each parameter, supplies the
 * code of parameters that carry none, while an explicit code in a record resets it. Each parameter
 * also gets a sequential Id across all menus and is passed to UpdateCorListe, whose list is
 * cleared at the start.
 */
namespace melleria.Os32PlugIns.ParameterInfo {
    using melleria.Os32PlugIns.Wrapper;
    using melleria.protocol.Lecom;
    using System;

    public class Parser {
        #region Datenelemente

        private Os32FileWrapper mFileWrapper;

        #endregion

        #region Eigenschaften
        /***********************************
        *   Zugriff auf Member
        ************************************/
        public Os32FileWrapper FileWrapper {
            get { return mFileWrapper; }
        }

        public void SetFileWrapper(ref Os32FileWrapper Source) {
            this.mFileWrapper = Source;
        }

        #endregion

        /// <summary>
        /// A code before an opening brace marks a code menu, or a code-only line when nothing
        /// follows; uncoded text after a brace is a menu or a comment; a record with a closing
        /// bracket is a parameter with its own code; anything else is a parameter that uses the
        /// running code.
        /// </summary>
        private enum eParaIni {
            cType_CodeMenue,
            cType_Menue,
            cType_Kommentar,
            cType_CodeLeerZeile,
            cType_LeerZeile,
            cType_CodeParameter,
            cType_Parameter
        }

        /// <summary>
        /// Data holds the record split at its separator: element 0 is the code part and element 1
        /// the text part when a separator was found.
        /// </summary>
        private struct sParaIni_Result {
            public eParaIni Type;
            public string[] Data;

            public sParaIni_Result(eParaIni type, string[] data) {
                this.Type = type;
                this.Data = data;
            }
        }



        #region Parament P(x) xml
        /***********************************
        *   Parameter P(x) xml Files
        ************************************/
        public void Parse_ParaIni(string Source, ParameterListe PListe) {
            string[] sParaIni_delimiters1 = new string[] { "}" };
            string[] ParaIni_Data = null;
            int i = 0;
            melleria.protocol.Lecom.LecomStandard.Code Code = new melleria.protocol.Lecom.LecomStandard.Code();
            string CodeIndex = string.Empty, Parameter = string.Empty;
            Menues Menus = PListe.Menues;
            // Menus already in PListe.Menues are not cleared here, so new menus are appended after
            // them at index Menus.Count.
            PListe.ClearCorListe();


            Menu CurrentMENU = null;
            Parameters CurrentPARAMETER = null;
            ParameterInfo.Parameter CurrentPARAMETERBase = null;

            // Splitting removes the closing braces and drops empty records, so the classifier
            // never sees a brace or an empty record.
            ParaIni_Data = Source.Split(sParaIni_delimiters1, System.StringSplitOptions.RemoveEmptyEntries);
            sParaIni_Result Result = new sParaIni_Result();
            // Seeding the previous type as a parameter makes an uncoded heading at the very start
            // a menu rather than a comment.
            Result.Type = eParaIni.cType_Parameter;
            CodeIndex = Code.GetFirst;
            foreach (string DataLine in ParaIni_Data) {

                // get information from line
                Result = this.Parse_ParaIni_GetResult(DataLine, (Result.Type));


                // reset filters
                Parameter = "";
                switch (Result.Type) {
                    case eParaIni.cType_CodeMenue:
                        // A coded menu sets the running code, so the first parameter of that menu
                        // gets this code.
                        CodeIndex = Result.Data[0];
                        CurrentMENU = Menus.Add(Menus.Count, Result.Data[1]);
                        CurrentPARAMETER = CurrentMENU.Parameters;
                        break;
                    case eParaIni.cType_Menue:
                        CurrentMENU = Menus.Add(Menus.Count, Result.Data[1]);
                        CurrentPARAMETER = CurrentMENU.Parameters;
                        break;
                    case eParaIni.cType_Kommentar:
                        // A comment is classified only right after a menu, code menu or comment
                        // record, so CurrentMENU has been set by then.
                        CurrentMENU.AddKommentar(Result.Data[1]);
                        break;
                    case eParaIni.cType_CodeLeerZeile:
                        CodeIndex = Result.Data[0];
                        break;
                    case eParaIni.cType_LeerZeile:
                        break;
                    case eParaIni.cType_CodeParameter:
                        CodeIndex = Result.Data[0];
                        Parameter = Result.Data[1];
                        break;
                    default:
                        Parameter = Result.Data[0];
                        break;
                }
                // Empty texts and a single NUL are skipped without using up a code or an Id; any
                // other text becomes a parameter of the current menu.
                if (Parameter.Length != 0) {
                    if (Parameter != "\0") {
                        CurrentPARAMETERBase = CurrentPARAMETER.Add(CodeIndex, Parameter);
                        CurrentPARAMETERBase.Id = i;
                        PListe.UpdateCorListe(ref CurrentPARAMETERBase);
                        // The code advances after each parameter, so two uncoded parameters
                        // following a coded one get consecutive codes from GetNextCode.
                        CodeIndex = Code.GetNextCode(CodeIndex);
                        ++i;
                    }
                }
            }
        }

        private sParaIni_Result Parse_ParaIni_GetResult(string Source, eParaIni PrevType) {
            sParaIni_Result Result = new sParaIni_Result();
            string[] sParaIni_delimiters2 = null;

            // A record with an opening brace is a heading: the part before the brace is an
            // optional code and the part after it the text.
            if (Source.Contains("{")) {
                sParaIni_delimiters2 = new string[] { "{" };
                Result.Data = Source.Split(sParaIni_delimiters2, StringSplitOptions.None);
                if ((Result.Data[0].Length) != 0) {
                    // Emptiness is tested before trimming, so whitespace alone after the brace
                    // still makes a code menu, with an empty name.
                    if ((Result.Data[1].Length) != 0) {
                        Result.Data[1] = Result.Data[1].Trim();
                        Result.Type = eParaIni.cType_CodeMenue;
                    }
                    else {
                        Result.Type = eParaIni.cType_CodeLeerZeile;
                    }

                    // Consider Safety Code from OS32 Firmware Version V4.45.04 00.00.00
                    // This Parameterfile is always used, sometimes the Code is C(90) sometimes D(90)
                    if (Result.Data[0].Length == 4) {
                        // A four-character code keeps only its second and third characters, e.g.
                        // X12Y becomes 12.
                        Result.Data[0] = Result.Data[0].Substring(1, 2);
                    }
                }
                else {
                    if ((Result.Data[1].Length) != 0) {
                        Result.Data[1] = Result.Data[1].Trim();
                        if ((Result.Data[1].Length) > 0) {
                            // Uncoded text right after a menu, code menu or comment is a comment;
                            // after anything else, including a blank record, it opens a new menu.
                            switch (PrevType) {
                                case eParaIni.cType_CodeMenue:
                                    Result.Type = eParaIni.cType_Kommentar;
                                    break;
                                case eParaIni.cType_Kommentar:
                                    Result.Type = eParaIni.cType_Kommentar;
                                    break;
                                case eParaIni.cType_Menue:
                                    Result.Type = eParaIni.cType_Kommentar;
                                    break;
                                default:
                                    Result.Type = eParaIni.cType_Menue;
                                    break;
                            }
                        }
                        else {
                            Result.Type = eParaIni.cType_LeerZeile;
                        }
                    }
                    else {
                        Result.Type = eParaIni.cType_LeerZeile;
                    }
                }
            }
            else {
                sParaIni_delimiters2 = new string[] { "]" };
                Result.Data = Source.Split(sParaIni_delimiters2, StringSplitOptions.None);
                if (Source.Contains("]")) {
                    // A three-character code such as [12 keeps its last two characters; the text
                    // after the bracket stays untrimmed in Data[1].
                    if (Result.Data[0].Length == 3) {
                        Result.Data[0] = Result.Data[0].Substring(1, 2);
                    }
                    Result.Type = eParaIni.cType_CodeParameter;
                }
                else {
                    // Without a bracket the whole record is the parameter text in Data[0].
                    Result.Type = eParaIni.cType_Parameter;
                }
            }
            return Result;
        }

        #endregion

        public Parser() {
            this.mFileWrapper = null;
        }
    }
}
