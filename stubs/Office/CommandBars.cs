// Stand-in for Microsoft Office's CommandBars automation types (Microsoft.Office.Core), not Office itself.
// Word keeps its command bars in its normal template; this stand-in keeps them in a plain text file,
// one line per bar ("bar<TAB>name<TAB>visible") followed by one line per button of that bar
// ("button<TAB>caption<TAB>onAction<TAB>faceId"). Temporary bars and buttons are not saved.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace Microsoft.Office.Core
{
	/// <summary>
	/// Kinds of control on a command bar (Office's values); the stand-in adds buttons only.
	/// </summary>
	public enum MsoControlType
	{
		msoControlCustom = 0,
		msoControlButton = 1,
		msoControlEdit = 2,
		msoControlDropdown = 3,
		msoControlComboBox = 4,
		msoControlPopup = 10
	}

	/// <summary>
	/// The command bars of the application.
	/// </summary>
	public class CommandBars : IEnumerable
	{
		internal List<CommandBar> _bars = new List<CommandBar>();

		internal CommandBars()
		{
		}

		/// <summary>
		/// Adds a new command bar named Name (Missing gives "Custom n"); Position and MenuBar are not kept.
		/// </summary>
		public CommandBar Add(object Name, object Position, object MenuBar, object Temporary)
		{
			string name = Name is string ? (string)Name : "Custom " + (_bars.Count + 1);
			CommandBar bar = new CommandBar(this, name, Temporary is bool && (bool)Temporary);
			_bars.Add(bar);
			return bar;
		}

		/// <summary>
		/// Enumerates the bars present now (a bar may be deleted while enumerating).
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			return _bars.ToArray().GetEnumerator();
		}

		/// <summary>
		/// Reads the bars and their buttons from a file written by Save; a missing file gives no bars.
		/// </summary>
		internal static CommandBars Load(string file)
		{
			CommandBars bars = new CommandBars();
			if (!File.Exists(file))
			{
				return bars;
			}
			CommandBar bar = null;
			foreach (string line in File.ReadAllLines(file))
			{
				string[] parts = line.Split('\t');
				if (parts[0] == "bar")
				{
					bar = bars.Add(parts[1], Missing.Value, Missing.Value, false);
					bar.Visible = bool.Parse(parts[2]);
				}
				else if (parts[0] == "button")
				{
					CommandBarButton button = (CommandBarButton)bar.Controls.Add(MsoControlType.msoControlButton, Missing.Value, Missing.Value, Missing.Value, false);
					button.Caption = parts[1];
					button.OnAction = parts[2];
					button.FaceId = int.Parse(parts[3]);
				}
			}
			return bars;
		}

		/// <summary>
		/// Writes the bars that are not temporary, with their buttons, to the file.
		/// </summary>
		internal void Save(string file)
		{
			List<string> lines = new List<string>();
			foreach (CommandBar bar in _bars)
			{
				if (bar._temporary)
				{
					continue;
				}
				lines.Add("bar\t" + bar.Name + "\t" + bar.Visible);
				foreach (CommandBarButton button in bar.Controls._controls)
				{
					if (!button._temporary)
					{
						lines.Add("button\t" + button.Caption + "\t" + button.OnAction + "\t" + button.FaceId);
					}
				}
			}
			File.WriteAllLines(file, lines);
		}
	}

	/// <summary>
	/// A command bar (toolbar or menu).
	/// </summary>
	public class CommandBar
	{
		private CommandBars _owner;
		internal bool _temporary;

		internal CommandBar(CommandBars owner, string name, bool temporary)
		{
			_owner = owner;
			_temporary = temporary;
			Name = name;
			Controls = new CommandBarControls();
		}

		/// <summary>
		/// Name of the bar.
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// Whether the bar is shown.
		/// </summary>
		public bool Visible { get; set; }

		/// <summary>
		/// Controls on the bar.
		/// </summary>
		public CommandBarControls Controls { get; private set; }

		/// <summary>
		/// Removes the bar from its CommandBars.
		/// </summary>
		public void Delete()
		{
			_owner._bars.Remove(this);
		}
	}

	/// <summary>
	/// The controls of a command bar.
	/// </summary>
	public class CommandBarControls
	{
		internal List<CommandBarControl> _controls = new List<CommandBarControl>();

		internal CommandBarControls()
		{
		}

		/// <summary>
		/// Adds a button (Type msoControlButton or Missing) before the 1-based position Before (Missing: at the end);
		/// Id and Parameter are not kept.
		/// </summary>
		public CommandBarControl Add(object Type, object Id, object Parameter, object Before, object Temporary)
		{
			if (!(Type is Missing) && Convert.ToInt32(Type) != (int)MsoControlType.msoControlButton)
			{
				throw new NotSupportedException("The CommandBars stand-in adds buttons only");
			}
			CommandBarButton button = new CommandBarButton();
			button._temporary = Temporary is bool && (bool)Temporary;
			_controls.Insert(Before is int ? (int)Before - 1 : _controls.Count, button);
			return button;
		}
	}

	/// <summary>
	/// A control on a command bar.
	/// </summary>
	public class CommandBarControl
	{
		internal bool _temporary;

		/// <summary>
		/// Text shown for the control.
		/// </summary>
		public string Caption { get; set; }

		/// <summary>
		/// Name of the macro run when the control is clicked.
		/// </summary>
		public string OnAction { get; set; }
	}

	/// <summary>
	/// A button on a command bar.
	/// </summary>
	public class CommandBarButton : CommandBarControl
	{
		/// <summary>
		/// Number of the button's built-in image.
		/// </summary>
		public int FaceId { get; set; }
	}
}
