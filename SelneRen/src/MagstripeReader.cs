using System;
using System.Collections;
using System.Text;
using System.Windows.Forms;
using SelneRen.Gardadex.GeneralPurposeClasses;
using System.IO;
using System.Windows.Threading;
using System.Threading;

namespace SelneRen
{
	/// <summary>
	/// Wraps a USB HID card reader. A background thread reads input reports and raises CardSwiped
	/// with licence, bank card or unknown-card data. Swipes are passed on only while this control's
	/// tab is selected in the active main window.
	/// </summary>
	public class MagstripeReader : System.Windows.Forms.UserControl
	{

		#region Constants
		public const String MutexName = @"Global\SelneRen.MagStripeReader";
		bool open_status = false;
        System.Threading.Thread readThread;
		#endregion

		#region Interanl Variables
		USBSharp myUSB;
		bool releaseReader;  // synchronize releasing the magstripe reader upon exit; otherwise datafiles left open
		
		#endregion

		#region Events
		public delegate void CardSwipedEventHandler(CardSwipeData csData);
		public delegate void ReadFileDelegate();
		public delegate void ReleaseNodeDelegate();

		public event CardSwipedEventHandler CardSwiped;
		#endregion

		int myPtrToPreparsedData;
		byte[] myRead = null;

		#region Constructor
		public MagstripeReader()
		{
            // Created here, but only started in CaptureReader, which starts, resumes or replaces
            // it depending on its state.
            readThread = new Thread(MyUSB_READThreadMethod);
		}
		#endregion

        /// <summary>
        /// This function opens the usb port to connect to the device. It opens the usb read thread to listen for data swipes
        /// </summary>
		public MagtekStatus CaptureReader()
		{
			if (open_status == true)
				ReleaseLock();
			myUSB = new USBSharp();
			myUSB.CT_HidGuid();
            myUSB.CT_SetupDiGetClassDevs(); 
			int result=-1;
			int member_index = 0;
			int RequiredSize = 0;
			int detailDataSize = 0;

			// Probes interface indices 0 to 126. Each pass closes the handle opened by the
			// previous pass. The first device with vendor 0x0801 and product 0x0002 is kept open
			// and reading starts on it.
			for (int i=0; i<127; i++)
			{
 				if(open_status == true)
				{
					myUSB.CT_CloseHandle(myUSB.HidHandle);
					open_status = false;
				}
				result = myUSB.CT_SetupDiEnumDeviceInterfaces(i);
				myUSB.CT_SetupDiGetDeviceInterfaceDetail(ref RequiredSize, detailDataSize);
				// Two-call pattern: the first detail call reports the buffer size needed, and the
				// second call uses that size to fill in DevicePathName.
				detailDataSize=RequiredSize;
				myUSB.CT_SetupDiGetDeviceInterfaceDetailx(ref RequiredSize, detailDataSize);

				if ((myUSB.DevicePathName != "")&(result==1))
				{
					if(myUSB.CT_CreateFile(myUSB.DevicePathName)!=0)
					{
						open_status=true;
						if ((myUSB.CT_HidD_GetAttributes(myUSB.HidHandle)!=0)
							&&(myUSB.myHIDD_ATTRIBUTES.VendorID== 0x0801)     // 2049
							&& (myUSB.myHIDD_ATTRIBUTES.ProductID== 0x0002)
							) 			
						{
							// Any state other than Unstarted or Suspended gets a new Thread,
							// because a thread that has finished cannot be started again.
							// The read loop runs only while releaseReader is false, so it is
							// cleared before the thread starts.
							if (readThread.ThreadState.ToString() == "Unstarted")
							{
								releaseReader = false;
								readThread.Start();
								Thread.Sleep(0);
							}
							else if (readThread.ThreadState.ToString() == "Suspended")
							{
								releaseReader = false;
								readThread.Resume();
								Thread.Sleep(0);
							}
							else
							{
								if (readThread.IsAlive)
								{
									releaseReader = true;
									readThread.Join();
								}
								releaseReader = false;
								readThread = new Thread(MyUSB_READThreadMethod);
								readThread.Start();
								Thread.Sleep(0);
							}
							return MagtekStatus.Success;
						}
					}
					member_index++;
				}
			}
			return MagtekStatus.DeviceNotPresent;
		}

		/// <summary>
		/// Stops the read loop and ends any pending read. An IOException from ending the read is
		/// expected here and is logged as expected.
		/// </summary>
		public void ReleaseLock()
		{
			try
			{
				releaseReader = true;
				StopReading();
			}
			catch (System.IO.IOException ioex)
			{
				ShellLib.Globals.HandleExpectedError(ioex, "This is often (or always) caused when StopReading is called");
			}
			catch (Exception ex)
			{
				ShellLib.Globals.HandleUnexpectedError(ex);
			}
		}
 
		protected override void Dispose( bool disposing )
		{
			if (disposing)
			{
				this.ReleaseLock();
			}
			base.Dispose( disposing );
		}
		

		/// <summary>
		/// Returns the text from startIndex up to the delimiter, capped at MaxLength and at the end
		/// of the row. For example, "ABC^DE" from 0, max 13, '^' gives "ABC". A startIndex past the
		/// end of the row throws, and the parsers' catch handles it.
		/// </summary>
		private string GetVariableField(String CompleteRow, int startIndex, int MaxLength, char FieldDelimiter)
		{
			MaxLength = Math.Min(CompleteRow.Length - startIndex, MaxLength);

			String WholeStr = CompleteRow.Substring(startIndex, MaxLength);
			int endIndex = WholeStr.IndexOf(FieldDelimiter);

			if (endIndex == -1)
				return WholeStr;
			else
				return WholeStr.Substring(0, endIndex);
		}

		#region SplitRows function to parse the magstripe card data

		/// <summary>
		/// Maps every byte to exactly one character ('_' below 0x20, '-' above 0x7F), so offsets
		/// into the string match offsets into the raw bytes.
		/// </summary>
		private string ConvertToASCII(byte[] Input)
		{
			StringBuilder builder = new StringBuilder();
			for (int i = 0; i < Input.Length; i++)
			{
				if (Input[i] < (byte)0x20)   // unprintable
					builder.Append('_');
				else if (Input[i] > (byte)0x7F)
					builder.Append('-');
				else
					builder.Append(Convert.ToChar(Input[i]));
			}
			return builder.ToString();
		}

		/// <summary>
		/// Tracks 1 and 3 start with '%', track 2 with ';', and all end with '?'. The sentinels are
		/// left out, bytes between tracks are ignored, and a track with no closing '?' is dropped.
		/// For example, "%AB?;12?" gives ["AB", "12"]. At most three rows are returned.
		/// </summary>
		private string[] SplitRows(byte[] RawData)
		{
            byte RowStart1 = Convert.ToByte((char)37); // 37 is ascii %
            byte RowStart2 = Convert.ToByte((char)59); // 59 is ascii ;
            byte RowStart3 = Convert.ToByte((char)37); // 37 is ascii %

            byte RowEnd1 = Convert.ToByte((char)63); // 63 is ascii ?
 			
			int currentTrack = 0;
			bool inRow = false;

			ArrayList rows = new ArrayList();
			ArrayList row = new ArrayList();

			for (int i = 0; i < RawData.Length; i++)
			{
				if (inRow)
				{
					if (RawData[i] == RowEnd1)
					{
						rows.Add(ConvertToASCII((byte[])row.ToArray(typeof(byte))));
						row.Clear();
						currentTrack++;
						inRow = false;
					}
					else
					{
						row.Add(RawData[i]);
					}
				}
				else
				{
					if ((currentTrack == 0 && RawData[i] == RowStart1) ||
						(currentTrack == 1 && RawData[i] == RowStart2) ||
						(currentTrack == 2 && RawData[i] == RowStart3)
						)
					{
						row.Clear();
						inRow = true;
					}
				}
			}

			return (string[])rows.ToArray(typeof(string));
		}

		#endregion
        bool IsActiveWindow()
        {
            return ShellLib.Globals.MainWindow.IsActive;
        }

        /// <summary>
        /// Runs on the reader thread, so the WPF window and tab state are queried through their
        /// Dispatchers. Walks up the WinForms parents to the nearest GardadexFormHost, whose tab must
        /// be selected. With no such ancestor it returns false, and an exception also gives false.
        /// </summary>
        bool IsIntendedScanRecipient(Control child)
        {
            try
            {
                if ((bool)ShellLib.Globals.MainWindow.Dispatcher.Invoke(
                        DispatcherPriority.Normal, 
                        new ShellLib.Globals.NoArgumentDelegateReturnsBool(this.IsActiveWindow)
                    ))
                {
                    if (child.Parent is GardadexFormHost)
                    {
                        GardadexFormHost child2 = child.Parent as GardadexFormHost;
                        if ((bool)ShellLib.Globals.MainWindow.tabs.Dispatcher.Invoke(
                            DispatcherPriority.Normal,
                            new ShellLib.Globals.TabItemDelegateReturnsBool(ShellLib.Globals.MainWindow.tabs.IsSelectedTab),
                            child2.ParentTabItem))
                            return true;
                        else
                            return false;
                    }
                    else
                    {
                        if (child.Parent != null)
                            return IsIntendedScanRecipient(child.Parent as Control);
                        else
                            return false;
                    }
                }
                else
                    return false;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                ShellLib.Globals.HandleUnexpectedError(ex);
                return false;
            }
        }
        
        #region Parsing routines
        /// <summary>
        /// This function validates that the passed data is valid. It parses the card into the license data structure and
        /// then verifies all the fields. After verifying, it returns the license data.       
        /// </summary>
		private bool IsAAMVA(byte[] PossibleLicenseBytes, out AAMVAData validData)
		{
            // Needs exactly three tracks. Any short or non-numeric field throws and gives false,
            // possibly leaving validData partly filled.
            validData = null;
			try
			{
				String[] rows = SplitRows(PossibleLicenseBytes);

				// AAMVA has 3 tracks
				if (rows.Length != 3)
					return false;

				validData = new AAMVAData();
                validData.UnparsedCardData = PossibleLicenseBytes;

				///////////////////
				// TRACK ONE
				/////////////////

				// see this link for a complete description of tracks 1 and 2
				// http://en.wikipedia.org/wiki/Magnetic_stripe_card#ISO.2FIEC_.28ABA.29_magnetic_stripe_encoding

				// Track 1 structure
				// 2-character state abbreviation
				// City (up to 13-characters, no leading zeroes)
				// ^ (one-character field)
				// Last name (one to 35 characters for instance)
				// $ (one-character field)
				// First name (no length limit, may be long enough to cause a track overflow)
				// $ (one-character field)
				// Title (DR, ER, MAJ, etc.)
				// ^ (one-character field)
				// Address  (up to 35-characters)
				// ^ (two-component field)
				// Street Name$Apt, Sub apt, Rural Route, General Delivery Route
				validData.State = rows[0].Substring(0, 2);

				// City name, up to 13 characters
				int fieldStart = 2;
				validData.City = GetVariableField(rows[0], fieldStart, 13, '^');
				// Moves past the city and its '^', capped at 13. For example, "AUSTIN" moves the
				// cursor from 2 to 9.
				fieldStart += Math.Min(13, validData.City.Length + 1);

                String NameField = GetVariableField(rows[0], fieldStart, 35, '^');
                fieldStart += Math.Min(35, NameField.Length + 1);
                string[] Names = NameField.Split(new char[] { '$' });
                if (Names.Length >= 1)   // LastName
                    validData.LastName = Names[0];
                if (Names.Length >= 2)  // first name
                    validData.FirstName = Names[1];
                if (Names.Length >= 3)  // title
                    validData.Title = Names[2];
               
                
                // The address field can be the rest of the row

                string AddressField = GetVariableField(rows[0], fieldStart, 77 - fieldStart, '^');
                AddressField = AddressField.Trim();  // cut off from the end where spaces pad the address
                // Address parts are separated by '$'. Blank parts are removed, and i-- re-checks
                // the element that shifted into slot i.
                ArrayList AddressLines = new ArrayList(AddressField.Split(new char[] { '$' }));
                for (int i = 0; i < AddressLines.Count; i++)
                {
                    string line = (string) AddressLines[i];
                    if(line.Trim().Length == 0) // less than 3 tiers of address
                    {
                        AddressLines.RemoveAt(i);
                        i--;
                    }
                }
                validData.AddressLines = (string[])AddressLines.ToArray(typeof(string));

				// TRACK TWO
				fieldStart = 6;
                
				string issueId = rows[1].Substring(0, 6);
				
                // The licence number follows the 6-character issuer ID, is up to 13 characters and
                // ends at '='. The advance of at most 14 includes the '='. For example, 9 digits
                // move the cursor from 6 to 16.
                validData.DLNumber = GetVariableField(rows[1], fieldStart, 13, '=');
				fieldStart += Math.Min(14, validData.DLNumber.Length+1);

                // The rest of track 2 uses the ISO/IEC (ABA) standard format for its data.
                validData.DLExpirationYear = Convert.ToInt16(rows[1].Substring(fieldStart,2)); fieldStart += 2;
                // Two-digit year, so "27" gives 2027.
                validData.DLExpirationYear += 2000;  // two digit year
                validData.DLExpirationMonth = Convert.ToInt16(rows[1].Substring(fieldStart,2)); fieldStart += 2;
                Int16 birthYear = Convert.ToInt16(rows[1].Substring(fieldStart, 4)); fieldStart += 4;
                Int16 birthMonth = Convert.ToInt16(rows[1].Substring(fieldStart, 2)); fieldStart += 2;
                Int16 birthDay = Convert.ToInt16(rows[1].Substring(fieldStart, 2)); fieldStart += 2;
                // Birth date is YYYYMMDD. An impossible date throws and gives false.
                validData.BirthDate = new DateTime(birthYear, birthMonth, birthDay);

                // Up to 5 characters before the next '=' are appended to the licence number.
                String dlNumberOverflow = GetVariableField(rows[1], fieldStart, 5, '=');
                if (dlNumberOverflow.Length > 0)
                    validData.DLNumber += dlNumberOverflow;

                // Track 3 see www.aamva.org/d20/d20s2.pdf - Track 3 overview
                fieldStart = 0;
 
                // Track 3 is fixed-width: 1+1+11+2+10+4+1+3+3+3+3 = 42 characters. A shorter track
                // throws and gives false.
                validData.VersionNumber = Convert.ToInt16(rows[2].Substring(fieldStart, 1));
                fieldStart++;
                validData.SecurityVersionNumber = Convert.ToInt16(rows[2].Substring(fieldStart, 1));
                fieldStart++;
                validData.PostalCode = rows[2].Substring(fieldStart, 11).Trim(); // appears space padded: can get silly so trim()
                fieldStart += 11;

                validData.Class = rows[2].Substring(fieldStart, 2).Trim();
                fieldStart += 2;

                // ~~> DCE 10 Physical description - restrictions
                validData.Restrictions = rows[2].Substring(fieldStart, 10).Trim();
                fieldStart += 10;

                // ~~> DCF 4 Physical description - endorsements
                validData.Endorsements = rows[2].Substring(fieldStart, 4).Trim();
                fieldStart += 4;

                // ~~> DBC 1 Physical description - sex
                validData.Sex = rows[2].Substring(fieldStart, 1).Trim();
                fieldStart++;

                // ~~> DAU 3 Physical description - height
                validData.Height = rows[2].Substring(fieldStart, 3).Trim();
                fieldStart += 3;

                // ~~> DAW 3 Physical description - weight
                validData.Weight = rows[2].Substring(fieldStart, 3).Trim();
                fieldStart += 3;

                // ~~> DAZ 3 Physical description - hair color
                validData.HairColor = rows[2].Substring(fieldStart, 3).Trim();
                fieldStart += 3;

                // ~~> DAY 3 Physical description - eye color
                validData.EyeColor = rows[2].Substring(fieldStart, 3).Trim();
                fieldStart += 3; 

                return true; // successfully decoded
			}
			catch (Exception ex)
			{
                ShellLib.Globals.HandleUnexpectedError(ex);
                return false;
			}
		}

		private bool IsCreditCard(byte[] PossibleLicenseBytes, out CreditCardData validData)
		{
            // Needs at least two tracks, with track 1 starting with 'B'. The number comes from
            // track 2, up to 19 characters before '=', and must be all digits and pass the
            // checksum. A number matching no length and prefix branch gives false.
            validData = null;
			try
			{
				String[] rows = SplitRows(PossibleLicenseBytes);

				if (rows.Length < 2)
					return false;

				////////
				//  TRACK 1
				/////////////

				if (rows[0][0] != 'B')  // all credit cards track 1 start with B (if not it's an unknown card - should have been rejected)
					return false;

				validData = new CreditCardData();
                validData.UnparsedCardData = PossibleLicenseBytes;

				int CardStart = 0;

				validData.CreditCardNumber = GetVariableField(rows[1], CardStart, 19, '=').Trim();
                // make sure there are only numbers
                for (int i = 0; i < validData.CreditCardNumber.Length; i++)
                {
                    if (!Char.IsNumber(validData.CreditCardNumber[i])) 
                        return false;
                }
                if (!ValidateCardNumber(validData.CreditCardNumber))
                    return false;
				// Moves past the number and its '='. For example, with 16 digits the cursor goes
				// to 17, and the next four characters "2709" give year 2027, month 9.
				CardStart += Math.Min(19, validData.CreditCardNumber.Length + 1);

				validData.ExpirationYear = Convert.ToInt16(rows[1].Substring(CardStart, 2));
				validData.ExpirationYear += 2000;  // assume 21s century
				CardStart += 2;

				validData.ExpirationMonth = Convert.ToInt16(rows[1].Substring(CardStart, 2));
				CardStart += 2;

                if (validData.CreditCardNumber.Length == 16)
                {
                    Int16 firstTwoDigits = Convert.ToInt16(validData.CreditCardNumber.Substring(0, 2));
                    if (firstTwoDigits >= 51 && firstTwoDigits <= 55)
                    {
                        // the first 2 are 51-55 for MasterCards
                        validData.CreditCardType = CreditCardData.CreditCardTypes.Mastercard;
                        return true;
                    }
                    else if (validData.CreditCardNumber.Substring(0, 1) == "4")
                    {
                        // first digit is 4
                        validData.CreditCardType = CreditCardData.CreditCardTypes.Visa;
                        return true;
                    }
                    else if (validData.CreditCardNumber.Substring(0, 4) == "6011")
                    {
                        // The first 4 digits are 6011
                        validData.CreditCardType = CreditCardData.CreditCardTypes.Discover;
                        return true;
                    }
                    else if ((validData.CreditCardNumber.Substring(0, 1) == "3") ||
                        (validData.CreditCardNumber.Substring(0, 4) == "2131") ||
                        (validData.CreditCardNumber.Substring(0, 4) == "1800"))
                    {
                        validData.CreditCardType = CreditCardData.CreditCardTypes.JCB;
                        return true;
                    }

                    
                }
                else if (validData.CreditCardNumber.Length == 13)   //Visa 
                {
                    if (validData.CreditCardNumber.Substring(0, 1) == "4")
                    {
                        // first digit is 4

                        validData.CreditCardType = CreditCardData.CreditCardTypes.Visa;
                        return true;
                    }
                }
                else if (validData.CreditCardNumber.Length == 15)   // American Express
                {
                    if (validData.CreditCardNumber.Substring(0, 2) == "34" ||
                        validData.CreditCardNumber.Substring(0, 2) == "37")
                    {
                        //:American Express card numbers start with 34 or 37.
                        validData.CreditCardType = CreditCardData.CreditCardTypes.AmericanExpress;
                        return true;
                    }
                    else if (validData.CreditCardNumber.Substring(0, 4) == "2014" ||
                        validData.CreditCardNumber.Substring(0, 4) == "2149")
                    {
                        validData.CreditCardType = CreditCardData.CreditCardTypes.Enroute;
                        return true;
                    }
                }				
			}
			catch (Exception ex)
			{
                ShellLib.Globals.HandleUnexpectedError(ex);
                return false;
			}
            return false;
		}

        /// <summary>
        /// Checksum: every second digit counting from the second-rightmost is doubled, and the
        /// digits of each product are added (8*2=16 gives 7). The other digits are added as they
        /// are, and the total must be a multiple of 10. For example, "79927398713" totals 70 and
        /// passes. An empty number totals 0 and passes here. A non-digit throws and gives false.
        /// </summary>
        private static bool ValidateCardNumber(string cardNumber)
        {
            try
            {
                ArrayList products = new ArrayList();
                int cardNumLength = cardNumber.Length;
                for (int p = cardNumLength - 2; p >= 0; p = p - 2)
                {
                    products.Add((int.Parse(cardNumber[p].ToString()) * 2));
                }

                int prodTot = 0;
                for (int q = 0; q <= products.Count - 1; q++)
                {
                    int prod = 0;
                    if ((int)products[q] > 9)
                    {
                        for (int v = ((int)products[q]).ToString().Length, i = 0; i < v; i++)
                            prod = prod + int.Parse(((int)products[q]).ToString()[i].ToString());
                    }
                    else
                    {
                        prod = (int)products[q];
                    }
                    prodTot = prodTot + prod;
                }
                int evenSummed = 0;
                for (int e = cardNumLength - 1; e >= 0; e = e - 2)
                    evenSummed = evenSummed + int.Parse(cardNumber[e].ToString());
                return ((evenSummed + prodTot) % 10 == 0);
            }
            catch (Exception ex)
            {
                ShellLib.Globals.HandleUnexpectedError(ex);
                return false;
            }
        }

        #endregion

        #region PublicMethods
        public void ReadUSBContents()
        {
        }

        /// <summary>
        /// Reader thread. Sizes each buffer from the device's input report length, starts an
        /// asynchronous read, and polls every 50 ms until the read completes or release is
        /// requested.
        /// </summary>
        private void MyUSB_READThreadMethod()
        {
            try
            {
                if (myUSB.CT_HidD_GetPreparsedData(myUSB.HidHandle, ref myPtrToPreparsedData) != 0)
                {
                    myUSB.CT_HidP_GetCaps(myPtrToPreparsedData);
                    while (!releaseReader)
                    {
                        // start reading
                        myRead = new byte[(Int32)myUSB.myHIDP_CAPS.InputReportByteLength];
                        readUsbAsyncResult = myUSB.BeginRead(myRead, new AsyncCallback(this.DoneReading), myRead); // starts another thread that automatically calls DoneReading
                        while (!releaseReader && readUsbAsyncResult != null && !readUsbAsyncResult.IsCompleted)
                        {
                            System.Threading.Thread.Sleep(50);  // wait so this thread is IO blocked - not wasting clock cycles and still order magnitudes faster than read
                        }
                    }
                    // Reset on the way out. CaptureReader also clears it before a new thread runs.
                    releaseReader = false;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        System.IAsyncResult readUsbAsyncResult;
        #endregion

        /// <summary>
        /// Completion callback for BeginRead. The bytes are taken from the buffer passed as the
        /// result's state, since the reader thread may already have put a new buffer in myRead.
        /// </summary>
        public void DoneReading(System.IAsyncResult ar)
        {
            ProcessRawBytes((byte[])ar.AsyncState);
        }

        /// <summary>
        /// Tries a licence first, then a bank card. Any other swipe raises an UnknownCard. Swipes
        /// are dropped without notice when this control's tab is not the intended recipient.
        /// </summary>
        private void ProcessRawBytes(byte[] byteData)
        {
            if (byteData != null)
            {
                if (IsIntendedScanRecipient(this))  // only when this control's tab is selected in the active window
                {
                    AAMVAData aamvadata;
                    CreditCardData ccdata;
                    
                    if (this.IsAAMVA(byteData, out aamvadata))
                    {
                        if (this.CardSwiped != null)
                            this.CardSwiped(aamvadata);
                        return;
                    }
                    else if (this.IsCreditCard(byteData, out ccdata))
                    {
                        if (this.CardSwiped != null)
                            this.CardSwiped(ccdata);
                        return;
                    }
                    else
                    {
                        if (this.CardSwiped != null)
                            this.CardSwiped(new UnknownCard());
                        return;
                    }
                }
            }
        }

        #region Enums
        /// <summary>
        /// Returned by CaptureReader.
        /// </summary>
        public enum MagtekStatus
        {
            Success = 0,
            DeviceNotPresent = 1
        }
        #endregion
	
        /// <summary>
        /// This function closes the reading port when we quit out, not done automatically.
        /// If not closed before appllication closes, the reader will lock up and usually  
        /// require reboot of machine to use the reader again.
        /// </summary>
		private void StopReading()
		{
            releaseReader = true;
            try
            {
                if (readUsbAsyncResult != null)
                {
                    // Ends the pending read. Clearing the result afterwards keeps a second call from
                    // ending the same read again.
                    myUSB.EndRead(readUsbAsyncResult);
                    readUsbAsyncResult = null;
                }
            }
            finally
            {
                if (open_status == true)
                {
                    myUSB.CT_CloseHandle(myUSB.HidHandle);
                    open_status = false;
                }
            }
        }
	}
}
