/*
 * Pairs a stored value with the text shown for it; ToString returns the display text, so list
 * controls show that text while callers read InternalValue.
 */
using System;


namespace SelneRen.Gardadex.Stats.MonthYear
{
	public class MonthYear
	{
		string internalValue = "";
		public string InternalValue
		{
			get
			{
				return internalValue;
			}
		}
		string displayText = "";
		public string DisplayText
		{
			get
			{
				return displayText;
			}
		}
		public MonthYear(String internalValue, String displayText)
		{
			this.internalValue = internalValue;
			this.displayText = displayText;
		}
		public override string ToString()
		{
			return displayText;
		}
	}
}
