namespace InControl
{
	// @cond nodoc
	public enum BindingSourceRejectionType
	{
		/// <summary>
		/// None means the binding was accepted. The other two say at which level a duplicate was
		/// found.
		/// </summary>
		None,
		DuplicateBindingOnAction,
		DuplicateBindingOnActionSet
	}
	// @endcond
}
