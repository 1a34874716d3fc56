/*
 * Holds the raw data read from the unit for one parameter list: the parameter text and the
 * parallel arrays of maxima, minima, defaults, values, Stellen and Zeichen. It turns that data
 * into Parameter objects. GenerateList hands the text to Parser.Parse_ParaIni, which fills the
 * parent list's menus, then collects every parameter in menu order. Init_Values then gives array
 * element i to the i-th collected parameter. The arrays must be set before GenerateList, and Clear
 * resets everything so a new read starts empty.
 */
using melleria.Os32PlugIns.Wrapper;
using System;
using System.Collections.Generic;

namespace melleria.Os32PlugIns.ParameterInfo
{
    public class ParameterListInitData
    {
        private string mName;
        public string Name
        {
            get { return mName; }
        }

        private ParameterListe mParent;

        private string mParameterTexte;

        public string ParameterTexte
        {
            get { return mParameterTexte; }
            set { mParameterTexte = value; }
        }

        private int[] mValues;

        public int[] Values
        {
            get { return mValues; }
            set { mValues = value; }
        }

        private int[] mDefaultValues;

        public int[] DefaultValues
        {
            get { return mDefaultValues; }
            set { mDefaultValues = value; }
        }

        private int[] mMaxValues;

        public int[] MaxValues
        {
            get { return mMaxValues; }
            set { mMaxValues = value; }
        }

        private int[] mMinValues;

        public int[] MinValues
        {
            get { return mMinValues; }
            set { mMinValues = value; }
        }

        private byte[] mZeichen;

        public byte[] Zeichen
        {
            get { return mZeichen; }
            set { mZeichen = value; }
        }

        private byte[] mStellen;

        public byte[] Stellen
        {
            get { return mStellen; }
            set { mStellen = value; }
        }

        private Dictionary<int, Parameter> mParameters;

        private Os32FileWrapper mFileWrapper;

        public Os32FileWrapper FileWrapper
        {
            get { return mFileWrapper; }
        }

        /// <summary>
        /// Stores the wrapper and forwards it to the Parameters of each menu that exists when this
        /// is called; menus created later by GenerateList do not get it from here.
        /// </summary>
        public void SetFileWrapper(ref Os32FileWrapper Source)
        {
            mFileWrapper = Source;

            foreach (Menu M in mParent.Menues.Children.Values)
            {
                M.Parameters.SetFileWrapper(ref Source);
            }
        }

        private Parser mParser;

        /// <summary>
        /// Init clears mParameters, so the dictionary has to be created before Init is called.
        /// </summary>
        public ParameterListInitData(ParameterListe Parent)
        {
            mName = this.GetType().Name;
            mParent = Parent;
            mParser = new Parser();
            mFileWrapper = null;

            mParameters = new Dictionary<int, Parameter>();

            Init();
        }

        public void Clear()
        {
            Init();
        }

        /// <summary>
        /// Resets every array to null and empties the collected parameters, so a repeated
        /// GenerateList does not append to an old list.
        /// </summary>
        private void Init()
        {
            mParameterTexte = "";
            mValues = null;
            mDefaultValues = null;
            mMaxValues = null;
            mMinValues = null;
            mZeichen = null;
            mStellen = null;

            mParameters.Clear();
        }

        public bool GenerateList()
        {
            bool Ret = false;

            mParser.Parse_ParaIni(mParameterTexte, mParent);

            // Keys run 0, 1, 2, … in the order menus and their parameters are enumerated, and this
            // order ties each parameter to its array index; for example, menus with 2 and 3
            // parameters give keys 0 to 4, and the first parameter of the second menu takes
            // element 2 of every array.
            foreach (Menu M in mParent.Menues.Children.Values)
            {
                foreach (Parameter P in M.Parameters.Children.Values)
                {
                    mParameters.Add(mParameters.Count, P);
                }
            }

            Init_Values();

            return Ret;
        }

        /// <summary>
        /// Returns -1 without touching any parameter when there are more parameters than maximum
        /// values; otherwise returns the number of parameters assigned.
        /// </summary>
        public int Init_Values()
        {
            if (mParameters.Count > mMaxValues.Length)
                return -1;

            int index = 0;
            foreach (Parameter P in mParameters.Values)
            {
                P.Maximum = mMaxValues[index];
                P.Minimum = mMinValues[index];
                // Without default values, each parameter's Default is set to Int32.MinValue.
                if (mDefaultValues != null)
                    P.Default = mDefaultValues[index];
                else
                    P.Default = Int32.MinValue;

                // When no values were read, InitValue is not called and each parameter keeps
                // whatever value it already had.
                if (mValues != null)
                    P.InitValue(mValues[index]);

                P.Stellen = mStellen[index];
                P.Zeichen = mZeichen[index];
                index++;
            }

            return index;
        }
    }
}
