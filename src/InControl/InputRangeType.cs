namespace InControl
{
	public enum InputRangeType
	{
		None,
		/// <summary>
		/// Each member gives a value range. The "Not used" members stay in place so later members
		/// keep their numeric values.
		/// </summary>
		MinusOneToOne, // [-1.0..1.0] Left stick axes, etc
		OneToMinusOne, // [1.0..-1.0] Y axes, etc
		ZeroToOne, // [0.0..1.0] Triggers, etc
		ZeroToMinusOne, // [0.0..-1.0] Not used.
		OneToZero, // [1.0..0.0] Not used.
		MinusOneToZero, // [-1.0..0.0] Not used.
		/// <summary>
		/// This range is open at 0 while ZeroToPositiveInfinity includes 0, as their comments show.
		/// </summary>
		ZeroToNegativeInfinity, // (0.0..-inf) Velocity Y, etc
		ZeroToPositiveInfinity, // [0.0..inf) Velocity X, etc
		Everything, // (-inf..inf) 
	}
}
