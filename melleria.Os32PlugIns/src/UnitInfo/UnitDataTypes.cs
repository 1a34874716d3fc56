namespace melleria.Os32PlugIns.UnitInfo
{
    /// <summary>
    /// A bit number 0 to 31 in a status or command word.
    /// </summary>
    public enum eBIT
    {
        BIT_0, BIT_1, BIT_2, BIT_3, BIT_4, BIT_5, BIT_6, BIT_7,
        BIT_8, BIT_9, BIT_10, BIT_11, BIT_12, BIT_13, BIT_14, BIT_15,
        BIT_16, BIT_17, BIT_18, BIT_19, BIT_20, BIT_21, BIT_22, BIT_23,
        BIT_24, BIT_25, BIT_26, BIT_27, BIT_28, BIT_29, BIT_30, BIT_31
    }

    /// <summary>
    /// How a family's parameter values are read at start: one by one, or all in one block (FAST).
    /// </summary>
    public enum eInitialisationType
    {
        cStandard,
        cFast
    }

    public enum eUnitDataType
    {
        UnitData,
        CustomerData,
        TMCustomerData
    }

    public interface IUnitData
    {
        eUnitDataType DataType { get; }
        string Unit { get; }
        string Firmware { get; }
        string AssemblyOption { get; }
    }

    public interface ICustomerData
    {
        string Id { get; }
        string DefaultText { get; }
    }

    public interface ITMCustomerData
    {
        string HW_Type { get; }
        string HW_Option { get; }
        string GroupName { get; }
    }
}
