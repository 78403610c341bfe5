namespace Spine {
	/// <summary>Determines how images are blended with existing pixels when rendered.</summary>
	public enum BlendMode {
		/// <summary>
		/// Lowercase names, so Enum.Parse on capitalised text fails unless ignoreCase is true.
		/// </summary>
		normal, additive, multiply, screen
	}
}
