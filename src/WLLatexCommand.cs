namespace WordToLatex
{
	/// <summary>
	/// A command given in a PRIVATE latex:... field, written as it is.
	/// </summary>
	internal class WLLatexCommand : WLDocumentMark
	{
		#region Attributes
		private string _command;
		#endregion

		#region Operations
		/// <summary>
		/// Creates the mark of a command.
		/// </summary>
		/// <param name="command">the command to write</param>
		/// <param name="position">place of the field</param>
		public WLLatexCommand(string command, int position)
		{
			_command = command;
			this.StartPos = this.EndPos = position;
		}

		public override string GetStartCommand()
		{
			return _command;
		}

		public override string GetEndCommand()
		{
			return "";
		}
		#endregion
	}
}
