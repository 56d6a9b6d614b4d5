namespace WordToLatex
{
	/// <summary>
	/// A part of the document (preamble, body, paragraph, table, cell) that is written
	/// in three steps: its beginning, its content and its end.
	/// </summary>
	internal abstract class WLDocumentPart
	{
		/// <summary>
		/// Writes the beginning of the part.
		/// </summary>
		public abstract void PrintBegin();

		/// <summary>
		/// Writes the content of the part.
		/// </summary>
		public abstract void PrintContent();

		/// <summary>
		/// Writes the end of the part.
		/// </summary>
		public abstract void PrintEnd();

		/// <summary>
		/// Converts the whole part: beginning, content and end.
		/// </summary>
		public virtual void Convert()
		{
			PrintBegin();
			PrintContent();
			PrintEnd();
		}
	}
}
