using System;
using System.Text;

namespace SelneRen
{
	/// <summary>
	/// What a card swipe gave: the bytes the reader sent, parsed by MagstripeReader into one of the
	/// subclasses.
	/// </summary>
	public class CardSwipeData
	{
		public byte[] UnparsedCardData;
	}

	/// <summary>
	/// A swipe that is neither a driver's licence nor a bank card.
	/// </summary>
	public class UnknownCard : CardSwipeData
	{
	}

	/// <summary>
	/// A driver's licence or state ID in the AAMVA track layout.
	/// </summary>
	public class AAMVAData : CardSwipeData
	{
		public string State = "";
		public string City = "";
		public string LastName = "";
		public string FirstName = "";
		public string Title = "";
		public string[] AddressLines = new string[0];
		public string DLNumber = "";
		public Int16 DLExpirationYear;
		public Int16 DLExpirationMonth;
		public DateTime BirthDate;
		public Int16 VersionNumber;
		public Int16 SecurityVersionNumber;
		public string PostalCode = "";
		public string Class = "";
		public string Restrictions = "";
		public string Endorsements = "";
		public string Sex = "";
		public string Height = "";
		public string Weight = "";
		public string HairColor = "";
		public string EyeColor = "";
	}

	/// <summary>
	/// A bank card: its number, expiry and type.
	/// </summary>
	public class CreditCardData : CardSwipeData
	{
		public enum CreditCardTypes
		{
			Unknown,
			Mastercard,
			Visa,
			Discover,
			JCB,
			AmericanExpress,
			Enroute
		}

		public string CreditCardNumber = "";
		public Int16 ExpirationYear;
		public Int16 ExpirationMonth;
		public CreditCardTypes CreditCardType = CreditCardTypes.Unknown;

		/// <summary>
		/// Track 1 as swiped, without its '%' start and '?' end sentinels, as the gateway takes it.
		/// </summary>
		public string Track1RawData
		{
			get
			{
				if (UnparsedCardData == null)
				{
					return "";
				}
				string swipe = Encoding.ASCII.GetString(UnparsedCardData);
				int start = swipe.IndexOf('%');
				if (start < 0)
				{
					return "";
				}
				int end = swipe.IndexOf('?', start);
				if (end < 0)
				{
					return "";
				}
				return swipe.Substring(start + 1, end - start - 1);
			}
		}

		/// <summary>
		/// The card type by the number's length and leading digits (the rules MagstripeReader
		/// applies to a swipe); Unknown when none fits.
		/// </summary>
		public static CreditCardTypes GetCardTypeFromNumber(string CardNumber)
		{
			if (CardNumber == null)
			{
				return CreditCardTypes.Unknown;
			}
			CardNumber = CardNumber.Trim();
			if (CardNumber.Length == 16)
			{
				int firstTwo = Convert.ToInt32(CardNumber.Substring(0, 2));
				if (firstTwo >= 51 && firstTwo <= 55)
					return CreditCardTypes.Mastercard;
				if (CardNumber.StartsWith("4"))
					return CreditCardTypes.Visa;
				if (CardNumber.StartsWith("6011"))
					return CreditCardTypes.Discover;
				if (CardNumber.StartsWith("3") || CardNumber.StartsWith("2131") || CardNumber.StartsWith("1800"))
					return CreditCardTypes.JCB;
			}
			else if (CardNumber.Length == 13)
			{
				if (CardNumber.StartsWith("4"))
					return CreditCardTypes.Visa;
			}
			else if (CardNumber.Length == 15)
			{
				if (CardNumber.StartsWith("34") || CardNumber.StartsWith("37"))
					return CreditCardTypes.AmericanExpress;
				if (CardNumber.StartsWith("2014") || CardNumber.StartsWith("2149"))
					return CreditCardTypes.Enroute;
			}
			return CreditCardTypes.Unknown;
		}
	}
}
