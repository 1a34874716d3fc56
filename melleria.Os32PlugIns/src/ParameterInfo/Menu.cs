/*
 * One menu of the connected unit as built from code 9a: its parameters sit in a Parameters
 * collection that knows this menu as its owner, and its comments sit in a KommentarListe. Lookups,
 * safety updates and binding all pass straight to that collection. Clone turns the live menu into
 * a Menubase, the data-file form, so a copy can be kept apart from the unit link.
 */
using System;

namespace melleria.Os32PlugIns.ParameterInfo
{
    /// <summary>
    /// One menu of the connected unit (from code 9a): its comments and its parameters.
    /// </summary>
    public class Menu : ICloneable, IBinding<IParameterBinderTarget>
    {
        private string mName;

        public string Name
        {
            get { return mName; }
            set { mName = value; }
        }

        private int mKey;

        public int Key
        {
            get { return mKey; }
        }

        private bool mIsBlocked = false;

        public bool IsBlocked
        {
            get { return mIsBlocked; }
            set { mIsBlocked = value; }
        }

        private Menues mParent;

        public Menues Parent
        {
            get { return mParent; }
        }

        private Parameters mParameters;

        public Parameters Parameters
        {
            get { return mParameters; }
        }

        private KommentarListe mKommentare = new KommentarListe();

        public KommentarListe Kommentare
        {
            get { return mKommentare; }
        }

        /// <summary>
        /// Parameters is created here with this menu as owner; Key and Parent have no setters, so
        /// they stay as given here.
        /// </summary>
        public Menu(string Name, int Key, Menues Parent)
        {
            mName = Name;
            mKey = Key;
            mParent = Parent;
            mParameters = new Parameters(this);
        }

        public Kommentar AddKommentar(string Text)
        {
            // The new comment's key is the current count, so comments added one after another get
            // keys 0, 1, 2 in order.
            Kommentar NewKommentar = new Kommentar(mKommentare.Count, Text);
            mKommentare.Children.Add(NewKommentar.Key, NewKommentar);
            return NewKommentar;
        }

        /// <summary>
        /// The parameter of this code, or null.
        /// </summary>
        public Parameter Find(string Code)
        {
            return mParameters[Code];
        }

        /// <summary>
        /// A Menubase with copies of the comments and of the parameters' data.
        /// </summary>
        public object Clone()
        {
            // The copy is a Menubase, not a Menu, and has no parent container until one is set;
            // Key and the blocked flag are carried over.
            Menubase item = new Menubase(mName, mKey, null);
            item.IsBlocked = mIsBlocked;
            foreach (KommentarBase K in mKommentare.Children.Values)
                item.Kommentare.Children.Add(K.Key, (KommentarBase)K.Clone());
            foreach (ParameterBase P in ((ParametersBase)mParameters.Clone()).Children.Values)
            {
                // Each parameter from the cloned collection is re-pointed to the copy's collection
                // before it is added, so its Parent is the copy's and not this menu's.
                P.Parent = item.Parameters;
                item.Parameters.Children.Add(P.Key, P);
            }
            return item;
        }

        public void UpdateUnitSafetyInformation(SafetyUnitInformationMessage Msg)
        {
            mParameters.UpdateUnitSafetyInformation(Msg);
        }

        public void UpdateIsSafety(bool IsSafety)
        {
            mParameters.UpdateIsSafety(IsSafety);
        }

        public bool IsBinded
        {
            // Reported by the Parameters collection; Menues asks each menu in turn and calls
            // itself bound as soon as one answers true.
            get { return mParameters.IsBinded; }
        }

        public bool Bind(IParameterBinderTarget Target)
        {
            return mParameters.Bind(Target);
        }

        public void Unbind()
        {
            mParameters.Unbind();
        }
    }
}
