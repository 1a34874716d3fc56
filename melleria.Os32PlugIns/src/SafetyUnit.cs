namespace melleria.Os32PlugIns
{
    /// <summary>
    /// A safety unit's parameters may only be changed while it is programmed.
    /// </summary>
    public enum eSafetyUnitStates
    {
        StateNormal,
        StateProgramming
    }

    public enum eSafetyUnitErrorStates
    {
        NoError,
        Warning,
        Error,
        ErrorReset
    }

    /// <summary>
    /// A plug-in that takes part in the safety handling: the host tells it whether the unit is a
    /// safety unit, takes the information of those that give it (GiveSafetyUnitInformation) and
    /// hands it to all through UpdateUnitSafetyInformation.
    /// </summary>
    public interface ISafetyUnit
    {
        bool IsSafetyUnit { get; }

        void SetToSafetyUnit(bool IsSafetyUnit);

        object SafetyUnitInformationMessage { get; }

        bool GiveSafetyUnitInformation { get; }

        void UpdateUnitSafetyInformation(object Data);
    }

    /// <summary>
    /// The state of a safety unit as the plug-ins show it.
    /// </summary>
    public class SafetyUnitInformationMessage
    {
        public eSafetyUnitStates State { get; private set; }

        public eSafetyUnitErrorStates ErrorState { get; private set; }

        public string HeadLine { get; private set; }

        public string Description { get; private set; }

        public string AdditionalInfos { get; private set; }

        public SafetyUnitInformationMessage(eSafetyUnitStates State, eSafetyUnitErrorStates ErrorState)
        {
            this.State = State;
            this.ErrorState = ErrorState;
            HeadLine = State == eSafetyUnitStates.StateProgramming ? "Safety unit: programming" : "Safety unit: normal operation";
            Description = State == eSafetyUnitStates.StateProgramming ? "The safety parameters may be changed." : "The safety parameters are locked.";
            AdditionalInfos = ErrorState == eSafetyUnitErrorStates.NoError ? "" : ErrorState.ToString();
        }

        public override bool Equals(object obj)
        {
            SafetyUnitInformationMessage Other = obj as SafetyUnitInformationMessage;
            return Other != null && Other.State == State && Other.ErrorState == ErrorState;
        }

        public override int GetHashCode()
        {
            return (int)State * 16 + (int)ErrorState;
        }
    }

    /// <summary>
    /// Turns the unit's safety outputs into the current SafetyUnitInformationMessage.
    /// </summary>
    public class SafetyUnitInformation
    {
        public SafetyUnitInformationMessage Information { get; private set; }

        public SafetyUnitInformation()
        {
            SetStates(eSafetyUnitStates.StateNormal, eSafetyUnitErrorStates.NoError);
        }

        public void SetStates(eSafetyUnitStates State, eSafetyUnitErrorStates ErrorState)
        {
            Information = new SafetyUnitInformationMessage(State, ErrorState);
        }

        /// <summary>
        /// While the safety signal is off the unit is being programmed.
        /// </summary>
        public void SetStates(bool Error, bool ErrorReset, bool Warning, bool SafetySignal)
        {
            eSafetyUnitErrorStates ErrorState = Error ? eSafetyUnitErrorStates.Error
                : ErrorReset ? eSafetyUnitErrorStates.ErrorReset
                : Warning ? eSafetyUnitErrorStates.Warning
                : eSafetyUnitErrorStates.NoError;
            SetStates(SafetySignal ? eSafetyUnitStates.StateNormal : eSafetyUnitStates.StateProgramming, ErrorState);
        }
    }
}
