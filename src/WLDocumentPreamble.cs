namespace WordToLatex
{
	/// <summary>
	/// What comes before the document body: the PREAMBLE item around the commands
	/// defined for the styles (WLStyle.LatexCommands).
	/// </summary>
	internal class WLDocumentPreamble : WLDocumentPart
	{
		/// <summary>
		/// Writes the start of the PREAMBLE item.
		/// </summary>
		public override void PrintBegin()
		{
			try
			{
				WLConvertor.Out.Write(WLCharTranslation.TranslateWLMacros(
					WLConfiguration.GetTranslationTableItem("PREAMBLE").Start));
			}
			catch (WLErrorException e)
			{
				WLConvertor.Log.WriteLine(e.Message);
			}
		}

		/// <summary>
		/// Writes the commands of the styles, gathered while the marks were loaded.
		/// </summary>
		public override void PrintContent()
		{
			WLConvertor.Out.Write(WLCharTranslation.TranslateWLMacros(WLStyle.LatexCommands));
		}

		/// <summary>
		/// Writes the end of the PREAMBLE item.
		/// </summary>
		public override void PrintEnd()
		{
			try
			{
				WLConvertor.Out.Write(WLCharTranslation.TranslateWLMacros(
					WLConfiguration.GetTranslationTableItem("PREAMBLE").End));
			}
			catch (WLErrorException e)
			{
				WLConvertor.Log.WriteLine(e.Message);
			}
		}
	}
}
