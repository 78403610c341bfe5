namespace Spine {
	/// <summary>The type of an attachment.</summary>
	public enum AttachmentType {
		/// <summary>
		/// Lowercase names make name-based parsing case-sensitive by default; region is 0.
		/// </summary>
		region, boundingbox, mesh, weightedmesh
	}
}
