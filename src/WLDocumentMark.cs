/*
 * Base of every mark: a span of positions in the Word document plus start and end commands that
 * subclasses build from translation items. Positions default to 0. Id is stored here but never
 * assigned in this class.
 */
namespace WordToLatex
{
	/// <summary>
	/// Summary description for WLDocumentMark.
	/// </summary>
	internal abstract class WLDocumentMark
	{	
		#region Attributes
		
		protected long _id;
		protected long _startPos;
		protected long _endPos;
		#endregion

		#region Operatorions
		public WLDocumentMark()
		{
			_startPos = 0;
			_endPos = 0;
		}
		public abstract string GetStartCommand();
		public abstract string GetEndCommand();
		#endregion
		#region Accessors

		public long StartPos
		{
			get{return _startPos;}
			set{_startPos = value;}
		}
		public long EndPos
		{
    			get{return _endPos;}
			set{_endPos = value;}
		}
		public long Id
		{
			get
			{
				return _id;
			}
			set
			{
				_id = value;
			}
		}

		#endregion
	}
}
