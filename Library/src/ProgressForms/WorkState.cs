/*
 * Carries one progress report from the worker: a total count, the current position and a text,
 * plus a percentage and a "position/count" string derived from them.
 */
#region

using System.Globalization;

#endregion

namespace Library.ProgressForms
{
	//进度报告使用的信息
	public class WorkState
	{
	    private string _Format = "{0}/{1}";
		//总共个数
		public WorkState(int count, int position, string text)
		{
			Count = count;
			Position = position;
			Text = text;
		}

		public WorkState(int count, int position)
			: this(count, position, string.Empty)
		{

		}

		public WorkState(string text)
			: this(0, 0, text)
		{
			
		}

		public int Count { get; set; }

		//當前完成個數
		public int Position { get; set; }

		//输出信息
		public string Text { get; set; }

		public int Percent
		{
			get
			{
				if (Count == 0)
				{
					return 0;
				}
				// Integer division truncates, so position 2 of count 3 gives 66; a count of 0
				// gives 0 instead of dividing by zero.
				return Position*100/Count;
			}
		}

		public string FormatText
		{
			get
			{
				return string.Format(CultureInfo.InvariantCulture, Format, Position, Count);
			}
		}


	    public string Format
	    {
	        get { return _Format; }
	        set { _Format = value; }
	    }
	}
}
