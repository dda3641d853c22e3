    /// <summary>
    /// Furnace piece types A to E, valued 0 to 4, with NO_TYPE last at 5.
    /// </summary>
    public enum PiezaFurnaceType
    {
        TYPE_A = 0,
        TYPE_B,
        TYPE_C,
        TYPE_D,
        TYPE_E,
        NO_TYPE
    };
