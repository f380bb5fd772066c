/*
 * Splits one full-name string into a first and a last name, following the layout named by the
 * enum, and keeps the input text as given. The constructor picks a separator (space or comma) from
 * the layout and takes the parts by position. For the two space layouts that can end in a suffix,
 * a trailing word found in a fixed suffix list is skipped. Middle names are never stored. Both
 * parts are trimmed at the end. ToString and CompareTo work on the original text, so sorting
 * follows the full string as entered, not the last name.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using SelneRen.Gardadex.Stats.CarrierScrub;

namespace SelneRen.Gardadex.Stats.CarrierScrub.FieldTypes
{
	public class NameObject
	{
		public enum FullNameTypeEnum
		{
			FirstSpLast = 1,
			FirstSpMiddleSpLastSpSuffix = 2,
			FirstCmLast = 3,
			FirstCmLastCmMiddle = 4,
			FirstCmMiddleCmLast = 5,
			LastSpFirstSpSuffix = 6,
			LastCmFirst = 7
		}

		private string origionalName;
		public string OrigionalName
		{
			get
			{
				return origionalName;
			}
		}
		private string firstName;
		public string FirstName
		{
			get
			{
				return firstName;
			}
			set
			{
				firstName = value;
			}
		}
		private string lastName;
		public string LastName
		{
			get
			{
				return lastName;
			}
			set
			{
				lastName = value;
			}
		}
		/// <summary>
		/// Lowercase suffix words, refilled for each instance by the constructor; a word is matched
		/// after lowercasing and trimming, so "Jr." matches "jr.".
		/// </summary>
		private ArrayList SuffixArray = new ArrayList();
		public NameObject(string FullNameIn, FullNameTypeEnum fullNameTypeEnum)
		{
			SuffixArray.Add("jr");
			SuffixArray.Add("sr");
			SuffixArray.Add("jr.");
			SuffixArray.Add("sr.");
			SuffixArray.Add("junior");
			SuffixArray.Add("senior");
			SuffixArray.Add("1st");
			SuffixArray.Add("first");
			SuffixArray.Add("2nd");
			SuffixArray.Add("second");
			SuffixArray.Add("3rd");
			SuffixArray.Add("third");
			SuffixArray.Add("4th");
			SuffixArray.Add("fourth");
			SuffixArray.Add("5th");
			SuffixArray.Add("fifth");
			SuffixArray.Add("i");
			SuffixArray.Add("ii");
			SuffixArray.Add("iii");
			SuffixArray.Add("iv");
			SuffixArray.Add("v");
			SuffixArray.Add("1");
			SuffixArray.Add("2");
			SuffixArray.Add("3");
			SuffixArray.Add("4");
			SuffixArray.Add("5");
			SuffixArray.Add("6");
			origionalName = FullNameIn;
			string[] splitName;
			switch(fullNameTypeEnum)
			{
				case FullNameTypeEnum.FirstSpLast :
					// Doubled spaces give empty parts, and a name without the separator has no
					// second part, so its last name is empty.
					splitName = FullNameIn.Split(' ');
					firstName = splitName[0];
					lastName = splitName.Length > 1 ? splitName[1] : "";
					break;
				case FullNameTypeEnum.FirstSpMiddleSpLastSpSuffix :
					splitName = FullNameIn.Split(' ');
					firstName  = splitName[0];
					// "John Q Public Jr" ends in "jr", which is in the list, so the last name is
					// the word before it, "Public"; "John Q Public" gives "Public" directly.
					if(SuffixArray.IndexOf(splitName[splitName.Length-1].ToLower().Trim())==-1)
					{
						lastName = splitName[splitName.Length-1];
					}
					else
					{
						lastName = splitName[splitName.Length-2];
					}
					break;
				case FullNameTypeEnum.FirstCmLast :
					splitName = FullNameIn.Split(',');
					firstName = splitName[0];
					lastName = splitName.Length > 1 ? splitName[1] : "";
					break;
				// Only the first two comma parts are read; "Smith,John,Q" keeps "Q" nowhere.
				case FullNameTypeEnum.FirstCmLastCmMiddle :
					splitName = FullNameIn.Split(',');
					firstName  = splitName[0];
					lastName = splitName.Length > 1 ? splitName[1] : "";
					break;
				case FullNameTypeEnum.FirstCmMiddleCmLast :
					splitName = FullNameIn.Split(',');
					firstName  = splitName[0];
					// Takes the last comma part, so "John,Q,Smith" gives "Smith"; with no comma,
					// first and last name are the same text.
					lastName  = splitName[splitName.Length-1];
					break;
				case FullNameTypeEnum.LastSpFirstSpSuffix :
					splitName = FullNameIn.Split(' ');
					lastName = splitName[0];
					// "Smith John III" ends in "iii", so the first name is "John"; "Smith John"
					// gives "John".
					if(SuffixArray.IndexOf(splitName[splitName.Length-1].ToLower().Trim())==-1)
					{
						firstName = splitName[splitName.Length-1];
					}
					else
					{
						firstName = splitName[splitName.Length-2];
					}
					break;
				case FullNameTypeEnum.LastCmFirst :
					splitName = FullNameIn.Split(',');
					firstName = splitName.Length > 1 ? splitName[1] : "";
					lastName = splitName[0];
					break;
				default :
					System.Windows.Forms.MessageBox.Show("we have a BIG problem here");
					break;
			}
			// Trimming after the split removes the spaces that usually follow a comma, so "Smith,
			// John" yields "John".
			firstName = firstName.Trim();
			lastName = lastName.Trim();
		}
		public override string ToString()
		{
			return origionalName;
		}

		/// <summary>
		/// Culture-sensitive string comparison of the two original texts.
		/// </summary>
		public int CompareTo(NameObject objectToCompare		)
		{
			return this.origionalName.CompareTo(objectToCompare.OrigionalName);
		}
		/// <summary>
		/// The original text is rebuilt from the trimmed parts joined by one space, in the
		/// FirstSpLast layout.
		/// </summary>
		public NameObject(string FirstName, string LastName)
		{
			this.firstName = FirstName.Trim();
			this.lastName = LastName.Trim();
			this.origionalName = this.firstName + " " + this.lastName;
		}
	}
}
