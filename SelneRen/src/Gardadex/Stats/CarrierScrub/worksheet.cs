using System;
using System.Windows.Forms;
using SelneRen.Gardadex;
using ShellLib;

namespace SelneRen.Gardadex.Stats.CarrierScrub
{
	/// <summary>
	/// Holds one sheet's rows in WorksheetData; the row indexes taken by the methods below are
	/// positions in that list.
	/// </summary>
	public class WorkSheet 
	{
		#region WorksheetUpdateEvent
		public delegate void WorksheetUpdatedEventHandler(WorkSheet sheet, int[] RowsUpdated);

		public event WorksheetUpdatedEventHandler WorksheetUpdated;
		#endregion

		private TabPage tabPage;
		private WorkBook parent;

		private string worksheetName="";
		public System.Collections.ArrayList WorksheetData = new System.Collections.ArrayList();
		private System.Collections.ArrayList writers = new System.Collections.ArrayList();

		public WorkSheet(string WorksheetName, WorkBook Parent)
		{
			worksheetName = WorksheetName;
			this.Parent = Parent;
		}

		public TabPage TabPage
		{
			get{return tabPage;}
			set{tabPage = value;}
		}
		public WorkBook Parent
		{
			get{return parent;}
			set{parent = value;}
		}
		public string WorksheetName
		{
			get{return worksheetName;}
			set{worksheetName=value;}
		}

		#region Worksheet Data Manipulation

		/// <summary>
		/// Only rows added here get a fresh serial number from the workbook; AddRows and PullRows
		/// keep the numbers the rows already have.
		/// </summary>
		public void AddRow(WorkbookRow Row)
		{
			Row.RowNumber = Parent.IncrementSerialNumber();
			this.WorksheetData.Add(Row);
		}

		public void AddRows(System.Collections.ArrayList Rows)
		{
			this.WorksheetData.AddRange(Rows);
		}

		/// <summary>
		/// The rows leave the given sheet, which raises its own WorksheetUpdated, and are appended
		/// here in the order of the index array.
		/// </summary>
		public void PullRows(WorkSheet sheet, int[] rows)
		{
			System.Collections.ArrayList tempRows = sheet.GetRowsAndRemove(rows);
			this.AddRows(tempRows);
		}

		public System.Collections.ArrayList GetRowsAndRemove(int[] rows)
		{
			System.Collections.ArrayList tempRows = new System.Collections.ArrayList(rows.Length);
			// All rows are looked up before any is removed, so removals cannot shift the indexes
			// still to be read.
			for(int iRow=0; iRow<rows.Length; iRow++)
			{
				tempRows.Add(WorksheetData[rows[iRow]]);
			}

			foreach(WorkbookRow row in tempRows)
			{
				WorksheetData.Remove(row);
			}

			if(WorksheetUpdated!=null)
			{
				// Listeners get the indexes as they were before the removal.
				WorksheetUpdated(this, rows);
			}
			return tempRows;
		}

		public System.Collections.ArrayList GetRows(int[] rows)
		{
			System.Collections.ArrayList tempRows = new System.Collections.ArrayList(rows.Length);
			for(int iRow=0; iRow<rows.Length; iRow++)
			{
				tempRows.Add(WorksheetData[rows[iRow]]);
			}

			return tempRows;
		}

		public WorkbookRow GetRow(int row)
		{
			return (WorkbookRow)WorksheetData[row];
		}

		#endregion

		#region Methods for various objects to indicate whether they are writing data to the worksheet
		public void AddWritingHold(object objectWriting)
		{
			writers.Add(objectWriting);
		}

		/// <summary>
		/// Remove drops one entry, so an object that took a hold twice must release it twice before
		/// Autowriting turns false.
		/// </summary>
		public void ReleaseWritingHold(object objectWriting)
		{
			writers.Remove(objectWriting);
		}

		public bool Autowriting
		{
			get{return (writers.Count!=0);}
		}
		#endregion
		#region sorting stuff
		public static int CompareValues(object object1, object object2)
		{
			// Nulls sort before any value; two nulls are equal.
			if(object1 == null && object2 != null)
			{
				return -1;
			}
			else if(object1 != null && object2 == null)
			{
				return 1;
			}
			else if(object1 == null && object2 == null)
			{
				return 0;
			}
			// Special comparisons for special types.
			if(object1 is FieldTypes.NameObject && object2 is FieldTypes.NameObject)
			{
				return ((FieldTypes.NameObject)object1).CompareTo((FieldTypes.NameObject)object2);
			}
			if(object1 is FieldTypes.Dollar && object2 is FieldTypes.Dollar)
			{
				// Smarter dollar comparison
				string cleanDollar1 = ((FieldTypes.Dollar)object1).CleanDollar;
				string cleanDollar2 = ((FieldTypes.Dollar)object2).CleanDollar;
				// An empty cleaned amount cannot be converted to decimal, so it is compared as
				// text and sorts before any non-empty amount.
				if(cleanDollar1.Length == 0 || cleanDollar2.Length == 0)
				{
					return cleanDollar1.CompareTo(cleanDollar2);
				}
				decimal d1 = Convert.ToDecimal(cleanDollar1);
				decimal d2 = Convert.ToDecimal(cleanDollar2);
				
				return d1.CompareTo(d2);
			}
			if(object1 is FieldTypes.NumericOnly && object2 is FieldTypes.NumericOnly)
			{
				FieldTypes.NumericOnly numeric1 = ((FieldTypes.NumericOnly)object1);
				FieldTypes.NumericOnly numeric2 = ((FieldTypes.NumericOnly)object2);
				string numb1 = numeric1.CleanNumber;
				string numb2 = numeric2.CleanNumber;
				
				// CleanNumber values are compared as text, not as numbers.
				return numb1.CompareTo(numb2);
			}
			if(object1 is string && object2 is string)
			{
				return SmartStringCompare((string)object1, (string)object2);
			}
			//default:  Just do a string compare.
			string string1 = object1.ToString();
			string string2 = object2.ToString();
			// Other types fall back to comparing their ToString results through the string branch
			// above.
			return CompareValues(string1, string2);
		}

		public static int SmartStringCompare(string string1, string string2)
		{
			bool numbers1 = Globals.IsNumeric(string1, true, true);
			bool numbers2 = Globals.IsNumeric(string2, true, true);
			// Numeric strings compare by value, so "9" comes before "10", and they sort ahead of
			// any non-numeric string.
			if((numbers1) && numbers2)
			{
				decimal dec1 = Convert.ToDecimal(string1);
				decimal dec2 = Convert.ToDecimal(string2);
				return dec1.CompareTo(dec2);
			}
			if(numbers1 && (!numbers2))
			{
				return -1;
			}
			if(!numbers1 && numbers2)
			{
				return +1;
			}
			// Non-numeric strings compare case-insensitively by lowering both sides.
			return string.Compare(string1.ToLower(), string2.ToLower());
		}

		public int CompareRows(WorkbookRow row1, WorkbookRow row2, string[] SortColumns, bool[] Ascending)
		{
			// The first column that differs decides; a descending column flips the sign. Rows
			// equal in every column give 0.
			for(int iForCnt=0; iForCnt<SortColumns.Length; iForCnt++)
			{
				int compareResult = WorkSheet.CompareValues(row1.rowValues[SortColumns[iForCnt]],row2.rowValues[SortColumns[iForCnt]]);
				if(compareResult != 0)
				{
					if(Ascending[iForCnt])
					{
						return compareResult;
					}
					else return -compareResult;
				}
			}
			return 0;

		}


		/// <summary>
		/// Sorts count rows starting at startRow with CompareRows; GetRange throws if that range
		/// runs past the end of WorksheetData.
		/// </summary>
		public void SortRows(int startRow, int count, string[] SortColumns, bool[] Ascending)
		{
			if(SortColumns.Length != Ascending.Length)
			{
				throw new Exception("SortColumns length does not match Ascending length");
			}

            System.Collections.ArrayList rowsList = this.WorksheetData.GetRange(startRow, count);
            System.Collections.ArrayList destList = new System.Collections.ArrayList(rowsList.Count);
 
			// Rows are taken from the front one at a time and placed in destList by comparing with
			// its first entry, then its last, then scanning between.
			while(rowsList.Count > 0)
			{
				WorkbookRow row = (WorkbookRow)rowsList[0];
				rowsList.RemoveAt(0);
				if(destList.Count == 0)
				{
					//first new?  Stick her in.
					destList.Add(row);
				} //first new?  Stick her in.
				else
				{
					// At least one already.
					WorkbookRow row2 = (WorkbookRow) destList[0];
					int compResult = CompareRows(row, row2, SortColumns, Ascending);
					if(compResult==-1)
					{
						if(compResult==-1)
						{ //is it less than first?  then put it first.
							destList.Insert(0, row);
						}
					} //is it less than first?  then put it first.
					else
					{ //it isn't less than the first one.
						if(compResult==0 || destList.Count==1)
						{ //it isn't less than the first one.
							//does it equal the second?  or is there
							//only one?  put it second.
							destList.Insert(1, row);
						} //does it equal the second?  or is there only one?  put it second.
						else
						{
							//Check to see
							//if it is greater than the last one.
							WorkbookRow lastRow = (WorkbookRow)destList[destList.Count -1];
							compResult = CompareRows(row, lastRow, SortColumns, Ascending);
							if(compResult==1 || compResult==0)
							{
								destList.Add(row);
							}
							else
							{
								//At this point, we know it isn't less then the first one, it isn't greater than the last one,
								//and it is more than two items in the list.
								//Find the first one that it is less than.  If there are only two items,
								//insert it second.
								if(destList.Count == 2)
								{ //it is greater than the first one and less than the last one, it goes at second.
									destList.Insert(1, row);
								}
								else
								{
									// Walks adjacent entries and inserts where the row equals the
									// next entry or falls between a smaller and a larger one.
									int lastCompareResult = CompareRows(row, (WorkbookRow)destList[0], SortColumns, Ascending);
									for(int destIndex = 0; destIndex < destList.Count - 1; destIndex++)
									{
										compResult = CompareRows(row, (WorkbookRow)destList[destIndex+1], SortColumns, Ascending);
										if(compResult == 0 || 
											lastCompareResult == 1 && compResult == -1)
										{
											destList.Insert(destIndex+1,row);
											break;
										}
										lastCompareResult = compResult;
									}
								}
							}
						}
					}
				} //at least one already
			}
			this.WorksheetData.InsertRange(startRow, destList);
		} 

		#endregion

		#region General utilities
		public System.Collections.ArrayList GetRows()
		{
			return WorksheetData;
		}
		#endregion
	}
}
