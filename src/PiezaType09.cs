    /// <summary>
    /// Five piece kinds, PAWN through KING, valued 0 to 4.
    /// </summary>
    public enum PiezaType09
    {
        PAWN,
        SHIP,
        HORSE,
        ELEPHANT,
        KING
    }
