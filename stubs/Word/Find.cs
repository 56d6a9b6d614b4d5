// Stand-in for Microsoft Word's automation types (not Word itself): Find on the selection.
using System;
using System.Text;
using System.Text.RegularExpressions;

namespace Microsoft.Office.Interop.Word
{
	/// <summary>
	/// Search settings of the selection. Execute searches forward to the end of the story; a match
	/// becomes the selection.
	/// </summary>
	public class Find
	{
		Selection selection;
		CharFormat criteria = new CharFormat();
		Replacement replacement = new Replacement();

		internal Find(Selection selection)
		{
			this.selection = selection;
			Text = "";
			Highlight = 9999999;
			Forward = true;
		}

		/// <summary>
		/// Text to find: literal, or with MatchWildcards Word's wildcards ([…] classes and ranges, [!…],
		/// @ for one or more of the previous, ? any character, * any characters, \ escapes).
		/// </summary>
		public string Text { get; set; }

		/// <summary>
		/// Whether the Font criteria count.
		/// </summary>
		public bool Format { get; set; }

		/// <summary>
		/// Highlight criterion: 1 any highlight, 0 none, 9999999 not a criterion.
		/// </summary>
		public int Highlight { get; set; }

		/// <summary>
		/// Whether Text uses wildcards.
		/// </summary>
		public bool MatchWildcards { get; set; }

		/// <summary>
		/// Search direction (forward only in the stand-in).
		/// </summary>
		public bool Forward { get; set; }

		/// <summary>
		/// What to do at the end of the story (the stand-in stops).
		/// </summary>
		public WdFindWrap Wrap { get; set; }

		/// <summary>
		/// Whether the last Execute found a match.
		/// </summary>
		public bool Found { get; private set; }

		/// <summary>
		/// Character format criteria (they count only while Format is true).
		/// </summary>
		public Font Font
		{
			get { return new Font(null, criteria); }
		}

		/// <summary>
		/// Replacement settings (the stand-in replaces nothing).
		/// </summary>
		public Replacement Replacement
		{
			get { return replacement; }
		}

		/// <summary>
		/// Clears the format criteria and the highlight criterion.
		/// </summary>
		public void ClearFormatting()
		{
			criteria.Values = new object[criteria.Values.Length];
			Highlight = 9999999;
		}

		/// <summary>
		/// Searches as set; FindText, MatchWildcards and Format given here override the settings.
		/// </summary>
		public bool Execute(ref object FindText, ref object MatchCase, ref object MatchWholeWord, ref object MatchWildcards,
			ref object MatchSoundsLike, ref object MatchAllWordForms, ref object Forward, ref object Wrap, ref object Format,
			ref object ReplaceWith, ref object Replace, ref object MatchKashida, ref object MatchDiacritics,
			ref object MatchAlefHamza, ref object MatchControl)
		{
			return Execute(FindText, MatchCase, MatchWholeWord, MatchWildcards, MatchSoundsLike, MatchAllWordForms, Forward,
				Wrap, Format, ReplaceWith, Replace, MatchKashida, MatchDiacritics, MatchAlefHamza, MatchControl);
		}

		/// <summary>
		/// Searches as set; FindText, MatchWildcards and Format given here override the settings.
		/// </summary>
		public bool Execute(object FindText, object MatchCase, object MatchWholeWord, object MatchWildcards,
			object MatchSoundsLike, object MatchAllWordForms, object Forward, object Wrap, object Format,
			object ReplaceWith, object Replace, object MatchKashida, object MatchDiacritics,
			object MatchAlefHamza, object MatchControl)
		{
			if (FindText is string)
				Text = (string)FindText;
			if (MatchWildcards is bool)
				this.MatchWildcards = (bool)MatchWildcards;
			if (Format is bool)
				this.Format = (bool)Format;
			Story story = selection.Story;
			int from = selection.FromStart ? selection.Start : selection.End;
			selection.FromStart = false;
			int start = -1, end = -1;
			if (Text.Length == 0)
				FindRun(story, from, ref start, ref end);
			else
			{
				Regex regex = new Regex(this.MatchWildcards ? Wildcards(Text) : Regex.Escape(Text),
					this.MatchWildcards ? RegexOptions.None : RegexOptions.IgnoreCase);
				for (Match m = regex.Match(story.Text, from); m.Success; m = regex.Match(story.Text, m.Index + 1))
					if (m.Length > 0 && FormatMatches(story, m.Index, m.Index + m.Length))
					{
						start = m.Index;
						end = m.Index + m.Length;
						break;
					}
			}
			Found = start >= 0;
			if (Found)
				selection.Set(story, start, end);
			return Found;
		}

		bool HasCriteria
		{
			get { return Format && Array.Exists(criteria.Values, v => v != null) || Highlight != 9999999; }
		}

		bool CharMatches(Story story, int i)
		{
			CharFormat format = story.Formats[i];
			return (!Format || format.Matches(criteria))
				&& (Highlight == 9999999 || ((int)format.Values[CharFormat.Highlight] != 0) == (Highlight != 0));
		}

		bool FormatMatches(Story story, int s, int e)
		{
			for (int i = s; i < e; i++)
				if (!CharMatches(story, i))
					return false;
			return true;
		}

		/// <summary>
		/// The first maximal run from `from` whose characters match the criteria, within a paragraph
		/// and without its mark.
		/// </summary>
		void FindRun(Story story, int from, ref int start, ref int end)
		{
			if (!HasCriteria)
				return;
			string text = story.Text;
			for (int i = from; i < text.Length; i++)
			{
				if (text[i] == '\r' || text[i] == '\a' || !CharMatches(story, i))
					continue;
				int j = i;
				while (j < text.Length && text[j] != '\r' && text[j] != '\a' && CharMatches(story, j))
					j++;
				start = i;
				end = j;
				return;
			}
		}

		/// <summary>
		/// Word's wildcard pattern as a regular expression.
		/// </summary>
		static string Wildcards(string pattern)
		{
			StringBuilder regex = new StringBuilder();
			for (int i = 0; i < pattern.Length; i++)
			{
				char c = pattern[i];
				if (c == '\\' && i + 1 < pattern.Length)
					regex.Append(Regex.Escape(pattern[++i].ToString()));
				else if (c == '@')
					regex.Append('+');
				else if (c == '?')
					regex.Append('.');
				else if (c == '*')
					regex.Append(".*?");
				else if (c == '[')
				{
					int close = pattern.IndexOf(']', i + 2);
					if (close < 0)
						close = pattern.Length;
					string set = pattern.Substring(i + 1, close - i - 1);
					regex.Append('[');
					if (set.StartsWith("!"))
					{
						regex.Append('^');
						set = set.Substring(1);
					}
					for (int k = 0; k < set.Length; k++)
					{
						if (set[k] == '-' && k > 0 && k < set.Length - 1)
							regex.Append('-');
						else
							regex.Append("\\u" + ((int)set[k]).ToString("X4"));
					}
					regex.Append(']');
					i = close;
				}
				else
					regex.Append(Regex.Escape(c.ToString()));
			}
			return regex.ToString();
		}
	}

	/// <summary>
	/// Replacement settings of a Find; the stand-in keeps them and replaces nothing.
	/// </summary>
	public class Replacement
	{
		/// <summary>
		/// Replacement text.
		/// </summary>
		public string Text { get; set; }

		/// <summary>
		/// Clears replacement formatting (there is none to keep).
		/// </summary>
		public void ClearFormatting()
		{
		}
	}
}
