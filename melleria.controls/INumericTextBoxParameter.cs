namespace melleria
{
    /// <summary>
    /// What a numeric entry needs to know of the value it edits: the digits allowed before and
    /// after the decimal point, sign and point characters, the range, and how to mark the value
    /// as (in)consistent with the unit. In namespace melleria, so its implementer
    /// (ParameterInfo.Model.ParameterItem) sees it without a using.
    /// </summary>
    public interface INumericTextBoxParameter
    {
        int MaxWholeDigits { get; }

        int MaxDecimalPlaces { get; }

        bool AllowNegative { get; }

        char DecimalPoint { get; }

        char NegativeSign { get; }

        double RangeMin { get; }

        double RangeMax { get; }

        void SetConsistent(bool IsConsistent);
    }
}
