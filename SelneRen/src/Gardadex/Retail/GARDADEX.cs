namespace SelneRen.Gardadex.Retail {
public class CheckPayment:Payment
	{
		/// <summary> 
		///    This class represents a payment made by check.  
		/// </summary>    
		public string ApprovalCode = "";

		public string CheckNumber = "";

		/// <summary>
		///    Default Constructor forcing a payment type of check. 
		/// </summary>
		/// <returns> CheckPayment Object</returns>
		public CheckPayment ()
		{
			this.PaymentType = Payments.Check;
		}
	}

/// <summary>
/// Handles one gateway session at a time. Every Begin method refuses to start while IsProcessing is
/// set. Each keeps its handler in a single delegate field, so a later call replaces the handler of
/// the one before it.
/// </summary>
public class AuthorizeDotNet
	{
		// Private variables
		private string AuthorizeDotNetUsername = null;
		private string AuthorizeDotNetPassword = null;
		private string AuthorizeDotNetCNPLoginKey = null;
		private string AuthorizeDotNetCNPTransKey = null;
		public string AuthorizeDotNetServerURL = null;
		public string AuthorizeDotNetServerCNPURL = null;
		/// <summary>
		/// Set by every Begin method and cleared once its result has been handed on. Card and
		/// eCheck authorization clear it before calling the handler, so that handler may start the
		/// next transaction. The void and eCheck refund threads clear it only after the handler
		/// returns, so a Begin call made from inside those handlers returns false.
		/// </summary>
		private bool isProcessing = false;
		private bool TestMode;
		private System.Threading.Thread workerThread = null;
		private AuthorizeDotNetRefundContext refundContext;
		private AuthorizeeCheckPayment eCheckCurrentContext = null;

		public delegate void AuthorizationCaptureDelegate ( AuthorizeDotNetAuthorizationEventArgs e ) ;

		public delegate void VoidCompletedDelegate ( AuthorizeDotNetVoidTransactionDetails e ) ;

		public delegate void eChekRefundCompletedDelegate(eChekRefundTransDetails e);


		public AuthorizationCaptureDelegate AuthorizationCaptureCompleted;
		public VoidCompletedDelegate VoidCompleted;
		public eChekRefundCompletedDelegate eCheckRefundCompleted;

		/// <summary> 
		///    Constructor 
		/// </summary>    
		/// <param name="AuthorizeDotNetUsername"> 
		///				  The Authorize.NET client login. 
		/// </param>
		/// <param name="AuthorizeDotNetPassword"> 
		///				  The Authorize.NET client password. 
		/// </param>
		/// <param name="TestMode"> 
		///				  Indicates whether to use the authorize.net test server or te live server. 
		/// </param>
		/// <returns> AuthorizeDotNet Object</returns>

		public AuthorizeDotNet(string AuthorizeDotNetUsername, string AuthorizeDotNetPassword, string AuthorizeDotNetCNPLoginKey, string AuthorizeDotNetCNPTransKey, bool TestMode)
		{
			this.AuthorizeDotNetUsername = AuthorizeDotNetUsername;

			this.AuthorizeDotNetPassword = AuthorizeDotNetPassword;

			this.AuthorizeDotNetCNPLoginKey = AuthorizeDotNetCNPLoginKey;

			this.AuthorizeDotNetCNPTransKey = AuthorizeDotNetCNPTransKey;

			this.TestMode = TestMode;

			// Test mode sends both the card-present and the card-not-present requests to the same
			// test endpoint. Live mode splits them between two hosts. The settings
			// authorize_net_server and authorize_net_cnp_server replace these addresses.
			if (this.TestMode)
			{
				AuthorizeDotNetServerURL = ShellLib.Globals.GetSetting("authorize_net_server", 0, "https://test.authorize.net/gateway/transact.dll");

                AuthorizeDotNetServerCNPURL = ShellLib.Globals.GetSetting("authorize_net_cnp_server", 0, "https://test.authorize.net/gateway/transact.dll");
			}
			else
			{
				AuthorizeDotNetServerURL = ShellLib.Globals.GetSetting("authorize_net_server", 0, "https://cardpresent.authorize.net/gateway/transact.dll");

				AuthorizeDotNetServerCNPURL = ShellLib.Globals.GetSetting("authorize_net_cnp_server", 0, "https://secure.authorize.net/gateway/transact.dll");
			}
		}

		public bool IsProcessing
		{
			get
			{
				return isProcessing;
			}
		}

		/// <summary> 
		///    This function begins an asynchronous Authorization/Capture credit transaction with 
		///	   Authorize.NET and calls a function upon completion.
		/// </summary>    
		/// <param name="csData"> 
		///				  Credit Card data for the transaction.
		/// </param>
		/// <param name="Amount"> 
		///				  The amount of the transaction that will be processed.
		/// </param>
		/// <param name="authorizationCaptureDelegate"> 
		///				  The function to be called upon completing the transaction.
		/// </param>
		/// <returns> True if the transaction was started, false if the transaction could not start because there is
		///			  already a transaction currently being processed.</returns>
		public bool BeginSwipedAuthorizationCapture(CreditCardData csData, decimal Amount, AuthorizationCaptureDelegate authorizationCaptureDelegate)
		{
			// make sure we aren't already processing a transaction
			if (IsProcessing)
				return false;

			// indicate that we are currently processing a transaction
			isProcessing = true;

			// save the delegate	
			AuthorizationCaptureCompleted = authorizationCaptureDelegate;

			// create a NameValueCollection of AuthorizeDotNet transaction details to be passed to the auth.net server
			System.Collections.Specialized.NameValueCollection nvc = new System.Collections.Specialized.NameValueCollection();

			// Card requests use the card-present login and key.
			// AuthorizationCaptureAttemptCompleted reads their replies as XML, unlike the eCheck
			// requests, which ask for a delimited reply.
			nvc.Add("x_cpversion", "1.0");
			nvc.Add("x_login", AuthorizeDotNetUsername);
			nvc.Add("x_tran_key", AuthorizeDotNetPassword);
			nvc.Add("x_type", "AUTH_CAPTURE");
			nvc.Add("x_market_type", "2");
			nvc.Add("x_device_type", "5");
			// "F2" with the invariant culture always gives two decimals and a dot. For example,
			// 12.5 becomes "12.50", even where the machine's culture uses a comma.
			nvc.Add("x_amount", Amount.ToString("F2", System.Globalization.CultureInfo.InvariantCulture));

			// include the track1 data
			nvc.Add("x_track1", csData.Track1RawData);

			// upload the data via post
			ShellLib.Globals.uploadDataExternalRawAsync(AuthorizeDotNetServerURL, nvc, new System.Net.UploadValuesCompletedEventHandler(AuthorizationCaptureAttemptCompleted));

			// everything is fine, so return true
			return true;
		}

        public bool BeginTypedAuthorizationCapture(AuthCreditPayment authCreditPayment, AuthorizationCaptureDelegate authorizationCaptureDelegate)
        {
            // make sure we aren't already processing a transaction
            if (IsProcessing)
                return false;

            // indicate that we are currently processing a transaction
            isProcessing = true;

            // save the delegate	
            AuthorizationCaptureCompleted = authorizationCaptureDelegate;
            // create a NameValueCollection of AuthorizeDotNet transaction details to be passed to the auth.net server
            System.Collections.Specialized.NameValueCollection nvc = new System.Collections.Specialized.NameValueCollection();
            nvc.Add("x_cpversion", "1.0");
            nvc.Add("x_login", AuthorizeDotNetUsername);
            nvc.Add("x_tran_key", AuthorizeDotNetPassword);
            nvc.Add("x_type", "AUTH_CAPTURE");
            nvc.Add("x_market_type", "2");
            nvc.Add("x_device_type", "5");
            nvc.Add("x_amount", authCreditPayment.Amount.ToString("F2", System.Globalization.CultureInfo.InvariantCulture));

            nvc.Add("x_card_num", authCreditPayment.FullCardNumber);
            // The expiry is posted as the month text directly followed by the year text. Any
            // padding or separator must already be in those two fields.
            nvc.Add("x_exp_date", authCreditPayment.ExpMonth + authCreditPayment.ExpYear);
            nvc.Add("x_card_code", authCreditPayment.CSC);
            
            // upload the data via post
            ShellLib.Globals.uploadDataExternalRawAsync(AuthorizeDotNetServerURL, nvc, new System.Net.UploadValuesCompletedEventHandler(AuthorizationCaptureAttemptCompleted));

            // everything is fine, so return true
            return true;
        }

        /// <summary>
        /// Runs on the calling thread and blocks until the reply bytes come back. When Amount is
        /// null, no x_amount field is posted. The two-argument overload always takes that path.
        /// </summary>
        private AuthorizeDotNetVoidTransactionDetails RefundTransaction(string CardNumber, string RefTransactionID, decimal? Amount)
        {
            AuthorizeDotNetVoidTransactionDetails details = new AuthorizeDotNetVoidTransactionDetails();
            details.Amount = Amount;
            details.CardNumber = CardNumber;

            // create a NameValueCollection of AuthorizeDotNet transaction details to be passed to the auth.net server
            System.Collections.Specialized.NameValueCollection nvc = new System.Collections.Specialized.NameValueCollection();
            nvc.Add("x_cpversion", "1.0");
            nvc.Add("x_login", AuthorizeDotNetUsername);
            nvc.Add("x_tran_key", AuthorizeDotNetPassword);
            nvc.Add("x_type", "CREDIT");
            nvc.Add("x_market_type", "2");
            nvc.Add("x_device_type", "5");	
            nvc.Add("x_card_num", CardNumber);
            nvc.Add("x_ref_trans_id", RefTransactionID);

            // amount is optional
            if ((Amount != null) && (Amount.HasValue))
                nvc.Add("x_amount", Amount.Value.ToString("F2", System.Globalization.CultureInfo.InvariantCulture));

            // send the request to Authorize.NET
            byte[] result = ShellLib.Globals.uploadDataExternalRaw(AuthorizeDotNetServerURL, nvc);

            // parse the result
            ProcessResult(result, ref details);

            // return the result
            return details;
        }

        /// <summary>
        /// Unlike RefundTransaction, Amount is only copied into the result and is never posted.
        /// </summary>
        private AuthorizeDotNetVoidTransactionDetails VoidTransaction(string CardNumber, string RefTransactionID, decimal? Amount)
        {
            AuthorizeDotNetVoidTransactionDetails details = new AuthorizeDotNetVoidTransactionDetails();
            details.Amount = Amount;
            details.CardNumber = CardNumber;

            // create a NameValueCollection of AuthorizeDotNet transaction details to be passed to the auth.net server
            System.Collections.Specialized.NameValueCollection nvc = new System.Collections.Specialized.NameValueCollection();
            nvc.Add("x_cpversion", "1.0");
            nvc.Add("x_login", AuthorizeDotNetUsername);
            nvc.Add("x_tran_key", AuthorizeDotNetPassword);
            nvc.Add("x_type", "VOID");
            nvc.Add("x_market_type", "2");
            nvc.Add("x_device_type", "5");
            nvc.Add("x_card_num", CardNumber);
            nvc.Add("x_ref_trans_id", RefTransactionID);

            // send the request to Authorize.NET
            byte[] result = ShellLib.Globals.uploadDataExternalRaw(AuthorizeDotNetServerURL, nvc);

            // parse the result
            ProcessResult(result, ref details);

            // return the result
            return details;
        }

		/// <summary> 
        ///    This function begins an asynchronous Authorization/Capture eCheck transaction with 
		///	   Authorize.NET and calls a function upon completion.
		/// </summary>    
		/// <param name="eCheckPayment"> 
		///				  eCheck data for the transaction.
		/// </param>
		/// <param name="authorizationCaptureDelegate"> 
		///				  The function to be called upon completing the transaction.
		/// </param>
		/// <returns> True if the transaction was started, false if the transaction could not start because there is
		///			  already a transaction currently being processed.</returns>
		public bool eCheckAuthorizationCapture(AuthorizeeCheckPayment eCheckPayment, AuthorizationCaptureDelegate authorizationCaptureDelegate)
		{
			// make sure we aren't already processing a transaction
			if (IsProcessing)
				return false;

			// indicate that we are currently processing a transaction
			isProcessing = true;

			// save the delegate	
			AuthorizationCaptureCompleted = authorizationCaptureDelegate;

			// create a NameValueCollection of AuthorizeDotNet transaction details to be passed to the auth.net server
			System.Collections.Specialized.NameValueCollection nvc = new System.Collections.Specialized.NameValueCollection();
 
			// The eCheck calls use the card-not-present login, key and URL, not the card-present
			// ones used for cards.
			nvc.Add("x_version", "3.1");
			nvc.Add("x_login", AuthorizeDotNetCNPLoginKey);
			nvc.Add("x_tran_key", AuthorizeDotNetCNPTransKey);
			nvc.Add("x_method", eCheckPayment.PaymentMethod);
			nvc.Add("x_bank_aba_code", eCheckPayment.BankABACode);
			nvc.Add("x_bank_acct_num", eCheckPayment.BankAccountNumber);
			// The ToString text is posted as is, so renaming the value behind it changes what the
			// gateway receives. The same holds for x_echeck_type.
			nvc.Add("x_bank_acct_type", eCheckPayment.BankAccountType.ToString());
			nvc.Add("x_bank_name", eCheckPayment.BankName);
			nvc.Add("x_bank_acct_name", eCheckPayment.BankAccountName);
			nvc.Add("x_echeck_type",eCheckPayment.TransactionType.ToString());
            nvc.Add("x_bank_check_number", eCheckPayment.BankCheckNumber);
			// These three fields ask for a reply split by ':'.
			// eCheckAuthorizationCaptureAttemptCompleted and ProcessECheckRefundResult split on
			// that same character and read fields by position, so the delimiter here and the one
			// used there must change together.
			nvc.Add("x_delim_data", "true");
			nvc.Add("x_relay_response", "false");
			nvc.Add("x_delim_char", ":");
			nvc.Add("x_amount",eCheckPayment.Amount.ToString("F2", System.Globalization.CultureInfo.InvariantCulture));
			

			// upload the data via post
			ShellLib.Globals.uploadDataExternalRawAsync(AuthorizeDotNetServerCNPURL, nvc, new System.Net.UploadValuesCompletedEventHandler(eCheckAuthorizationCaptureAttemptCompleted));

			// everything is fine, so return true
			return true;
		}

	    

		/// <summary> 
		///    This function for void/refund eCheck transaction of Authorize.NET and calls a function upon completion.
		/// </summary>    
		/// <param name="eCheckPayment"> 
		///				  eCheck data for the transaction.
		/// </param>        
		/// <returns></returns>
		public eChekRefundTransDetails eCheckRefundOrVoidTransaction(AuthorizeeCheckPayment eCheckPayment,string TransactionType)
		{
			// Synchronous, so it blocks the calling thread. TransactionType is posted as x_type.
			// eChekRefundProcessingThread passes "VOID" first and then "CREDIT".
			eChekRefundTransDetails details = new eChekRefundTransDetails();
			details.Amount = eCheckPayment.Amount;
			details.BankABACode = eCheckPayment.BankABACode;
			details.BankAccountNumber = eCheckPayment.BankAccountNumber;
		
			// create a NameValueCollection of AuthorizeDotNet transaction details to be passed to the auth.net server
			System.Collections.Specialized.NameValueCollection nvc = new System.Collections.Specialized.NameValueCollection();

			nvc.Add("x_version", "3.1");
			nvc.Add("x_login", AuthorizeDotNetCNPLoginKey);
			nvc.Add("x_tran_key", AuthorizeDotNetCNPTransKey);
 
			nvc.Add("x_method", eCheckPayment.PaymentMethod);
			nvc.Add("x_bank_aba_code", eCheckPayment.BankABACode);
			nvc.Add("x_bank_acct_num", eCheckPayment.BankAccountNumber);
			nvc.Add("x_delim_data", "true");
			nvc.Add("x_relay_response", "false");
			nvc.Add("x_delim_char", ":");

			nvc.Add("x_type", TransactionType);
			nvc.Add("x_trans_id", eCheckPayment.TransactionID);
			nvc.Add("x_amount", eCheckPayment.Amount.ToString("F2", System.Globalization.CultureInfo.InvariantCulture));

			// send the request to Authorize.NET
			byte[] response = ShellLib.Globals.uploadDataExternalRaw(AuthorizeDotNetServerCNPURL, nvc);

			// parse the result
			ProcessECheckRefundResult(response, ref details);
           
		    return details;
		}

		protected virtual void OnAuthorizeDotNetAuthorizationCapture ( AuthorizeDotNetAuthorizationEventArgs e )
		{
			AuthorizationCaptureDelegate handler = AuthorizationCaptureCompleted;
			if ( handler != null )
			{
				handler ( e ) ;
			}
		}

		protected virtual void OnVoidCompleted ( AuthorizeDotNetVoidTransactionDetails e )
		{
			VoidCompletedDelegate handler = VoidCompleted;
			if ( handler != null )
			{
				handler ( e ) ;
			}
		}

		protected virtual void OneCheckRefundCompleted(eChekRefundTransDetails e)
		{
			eChekRefundCompletedDelegate handler = eCheckRefundCompleted;
			if (handler != null)
			{
				handler(e);
			}
		}

		/// <summary> 
		///    This function processes an asynchronous Void eCheck or Refund eCheck transaction with 
		///	   Authorize.NET and calls a function upon completion.
		/// </summary>    
		/// <param name="eCheckPayment"> 
		///				  eCheck data for the transaction.
		/// </param>
		/// <param name="eCheckDelegate">
		///				 The function to be called upon completing the transaction.
		/// </param>
		/// <returns> True if the transaction was started, false if the transaction could not start because there is
		///			  already a transaction currently being processed.</returns>
		public bool eCheckRefundTrasactionProcess(AuthorizeeCheckPayment eCheckPayment,AuthorizeDotNet.eChekRefundCompletedDelegate eCheckDelegate)
		{
		// make sure we aren't already processing a transaction
		if (IsProcessing)
			return false;

		// indicate that we are currently processing a transaction
		isProcessing = true;

		// save the delegate	
		eCheckRefundCompleted = eCheckDelegate;
		// The context must be stored before Start, because the worker thread reads
		// eCheckCurrentContext as soon as it runs.
		eCheckCurrentContext = eCheckPayment;
		// A thread created this way is a foreground thread. The process therefore stays alive
		// until the gateway calls and the server update have finished.
		workerThread = new System.Threading.Thread(new System.Threading.ThreadStart(eChekRefundProcessingThread));
		workerThread.Start();
		return true;
		}

		private void eChekRefundProcessingThread()
		{
			eChekRefundTransDetails details;
			try
			{
				// first attempt a void
				details = eCheckRefundOrVoidTransaction(eCheckCurrentContext,"VOID");

				// When the void fails, the CREDIT result replaces it, so only the second attempt's
				// error text reaches the handler.
				if (!details.Success)
				{
					// void failed, try a refund
					details = eCheckRefundOrVoidTransaction(eCheckCurrentContext, "CREDIT");
				}
			}
			catch (System.Exception ex)
			{
				details = new eChekRefundTransDetails();
				details.Amount = eCheckCurrentContext.Amount;
				details.BankABACode = eCheckCurrentContext.BankABACode;
				details.BankAccountNumber = eCheckCurrentContext.BankAccountNumber;
				details.Success = false;
				details.ErrorText = ex.Message;
			}
			// Update the result in our own server
            System.Collections.Specialized.NameValueCollection fields = new System.Collections.Specialized.NameValueCollection();
            fields.Add("ref_transaction_id", eCheckCurrentContext.TransactionID);
			if (details.Success)
			{
				fields.Add("void_succeeded", "true");
			}
			else
			{
				fields.Add("void_succeeded", "false");
			}
            // The store's server is told the outcome before the handler runs. void_succeeded is
            // "true" also when it was the CREDIT that succeeded.
            try
            {
                ShellLib.Globals.uploadData(true, "retail/void_result_update.php", fields);
            }
            catch (System.Exception)
            {
                // The gateway result is still reported to the handler below.
            }

			// Called on the worker thread, not the caller's thread, so a handler that touches
			// WinForms or WPF controls must marshal to the UI thread itself.
			OneCheckRefundCompleted(details);
			isProcessing = false;
		}

		/// <summary> 
		///    This function begins an asynchronous void/refund transaction with 
		///	   Authorize.NET and calls a function upon completion.  If we are having difficulty voiding,
		///	   refunding is attempted.  If we are having difficulty refunding, voiding is attempted.
		///    This function is called only when we do not have a CheckPayment info, so AttemptVoidFirst is set to true.
		/// </summary>    
		/// <param name="CardNumber">The Card Number to process against.</param>
        ///	<param name="RefTransactionID">The reference transaction ID.</param>
        ///	<param name="Amount">The amount to refund.</param>
        ///	<param name="voidCompletedDelegate">The function to be called upon completing the transaction.</param>
		/// <returns> True if the transaction was started, false if the transaction could not start because there is
		///			  already a transaction currently being processed.</returns>
        public bool BeginVoidTransactionWithRefundFallback(string CardNumber, string RefTransactionID, decimal? Amount, AuthorizeDotNet.VoidCompletedDelegate voidCompletedDelegate)
		{
			// make sure we aren't already processing a transaction
			if (IsProcessing)
				return false;

			// indicate that we are currently processing a transaction
			isProcessing = true;

			// save the delegate	
			VoidCompleted = voidCompletedDelegate;

            // The last argument is AttemptVoidFirst. Here it is true, so VOID is tried before
            // CREDIT. refundContext must be assigned before the thread starts, because
            // VoidProcessingThread reads it.
            refundContext = new AuthorizeDotNetRefundContext(CardNumber, RefTransactionID, Amount, true);
			
            workerThread = new System.Threading.Thread(new System.Threading.ThreadStart(VoidProcessingThread));
			workerThread.Start();
            return true;
		}
        /// <summary>
        /// Tries the operation chosen by AttemptVoidFirst, and the other one only if the first did
        /// not succeed. details always ends up holding the last attempt's result, so the first
        /// attempt's error text is dropped when the fallback runs.
        /// </summary>
        private void VoidProcessingThread()
        {
            AuthorizeDotNetVoidTransactionDetails details;

            try
            {
                // first attempt a void
                if (refundContext.AttemptVoidFirst)
                {
                    details = VoidTransaction(refundContext.CardNumber, refundContext.RefTransactionID, refundContext.Amount);
                    // void failed, try a refund
                    if (!details.Success)
                        details = RefundTransaction(refundContext.CardNumber, refundContext.RefTransactionID, refundContext.Amount);

                }
                else
                {

                    details = RefundTransaction(refundContext.CardNumber, refundContext.RefTransactionID, refundContext.Amount);
                    if (!details.Success)
                        details = VoidTransaction(refundContext.CardNumber, refundContext.RefTransactionID, refundContext.Amount);
                }
            }
            catch (System.Exception ex)
            {
                details = new AuthorizeDotNetVoidTransactionDetails();
                details.Amount = refundContext.Amount;
                details.CardNumber = refundContext.CardNumber;
                details.Success = false;
                details.ErrorText = ex.Message;
            }
            
            // Update the result in our own server
            System.Collections.Specialized.NameValueCollection fields = new System.Collections.Specialized.NameValueCollection();
            fields.Add("ref_transaction_id", refundContext.RefTransactionID);
            if (details.Success)
            {
                fields.Add("void_succeeded", "true");
            }
            else
            {
                fields.Add("void_succeeded", "false");
            }
            // Sent before OnVoidCompleted. void_succeeded reflects whichever attempt ran last,
            // void or refund.
            try
            {
                ShellLib.Globals.uploadData(true, "retail/void_result_update.php", fields);
            }
            catch (System.Exception)
            {
                // The gateway result is still reported to the handler below.
            }

            OnVoidCompleted(details);
            // Cleared only after the handler returns, so a Begin call made from inside the handler
            // is refused.
            isProcessing = false;
        }

		/// <summary> 
		///    This function processes an asynchronous credit transaction with 
		///	   Authorize.NET and calls a function upon completion.
		/// </summary>    
		/// <param name="sender">The sender of the event.</param>
		///	<param name="e">The results of the async upload.</param>
		public void AuthorizationCaptureAttemptCompleted(object sender, System.Net.UploadValuesCompletedEventArgs e)
		{
			if (e.Error != null || e.Cancelled)
			{
				AuthorizeDotNetAuthorizationEventArgs failed = new AuthorizeDotNetAuthorizationEventArgs();
				failed.Approved = false;
				failed.Errors = (e.Error != null) ? e.Error.Message : "The request was cancelled";
				isProcessing = false;
				OnAuthorizeDotNetAuthorizationCapture(failed);
				return;
			}

			byte[] result = (byte[])e.Result;

			// load the xml data
			System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
			// With no resolver, external references in the reply are not fetched while parsing.
			doc.XmlResolver = null;
			// The reply is decoded as ASCII, so any byte above 127 becomes '?'.
			doc.LoadXml(System.Text.Encoding.ASCII.GetString(result));

			// local variables to parse result
			AuthorizeDotNetAuthorizationEventArgs authorization = new AuthorizeDotNetAuthorizationEventArgs();
			string responseCode = null;

			// iterate through the XML document
			foreach ( System.Xml.XmlNode node in doc.ChildNodes )
			{
				// we want the node that is the response
				if (node.Name == "response")
				{
					// iterate through the xml nodes in the response
					foreach (System.Xml.XmlNode childnode in node.ChildNodes)
					{
						// save the response code
						if (childnode.Name == "ResponseCode")
						{
							// Nodes are handled in document order. Code "2" writes a fixed decline
							// text, but a later Errors node overwrites it, and when there are
							// several ErrorText nodes the last one wins.
							responseCode = childnode.InnerText;

							// if we were approved parse the result
							if (responseCode == "1")
							{
								// Only "1" counts as approved. Any other code leaves Approved
								// false, and only "2" gets a fixed text; the others rely on an
								// Errors node for their message.
								authorization.Approved = true;
							}
							else
							{
								// the transaction was not approved

								authorization.Approved = false;

								// check for a card declined code 
								if (responseCode == "2")
									authorization.Errors = "Card was declined by processing bank";

							}
						}
						else if (childnode.Name == "Errors")
						{
							// iterate through the error codes
							foreach (System.Xml.XmlNode errornode in childnode.ChildNodes)
							{
								// search for the error text
								foreach (System.Xml.XmlNode errornodeChild in errornode.ChildNodes)
								{
									if (errornodeChild.Name == "ErrorText")
										authorization.Errors = errornodeChild.InnerText;
								}
							}
						}
						else if (childnode.Name == "TransID")
						{
							authorization.RefTransactionID = childnode.InnerText;
						}
						else if (childnode.Name == "AuthCode")
						{
							authorization.AuthCode = childnode.InnerText;
						}
					}
				}
			}

			// we are not processing
			isProcessing = false;

			// indicate we've completed
			OnAuthorizeDotNetAuthorizationCapture(authorization);
		}

		private void ProcessResult ( byte[] result , ref AuthorizeDotNetVoidTransactionDetails authorizeDotNetVoidTransactionDetails )
		{
			// load the xml data
			System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
			doc.XmlResolver = null;
			doc.LoadXml(System.Text.Encoding.ASCII.GetString(result));

			// iterate through the XML document
			foreach (System.Xml.XmlNode node in doc.ChildNodes)
			{
				// we want the node that is the response
				if (node.Name == "response")
				{
					// iterate through the xml nodes in the response
					foreach (System.Xml.XmlNode childnode in node.ChildNodes)
					{
						// save the response code
						if (childnode.Name == "ResponseCode")
						{
							// Same rules as the authorization parse: "1" is success, and "2" sets
							// a fixed text that a later ErrorText node can overwrite.
							string responseCode = childnode.InnerText;

							// if we were approved parse the result
							if (responseCode == "1")
							{
								authorizeDotNetVoidTransactionDetails.Success = true;
							}
							else
							{
								// the transaction was not approved
								authorizeDotNetVoidTransactionDetails.Success = false;

								// check for a card declined code 
								if (responseCode == "2")
                                    authorizeDotNetVoidTransactionDetails.ErrorText = "Refund was declined by processing bank";

							}
						}
						else if (childnode.Name == "Errors")
						{
							// iterate through the error codes
							foreach (System.Xml.XmlNode errornode in childnode.ChildNodes)
							{
								// search for the error text
								foreach (System.Xml.XmlNode errornodeChild in errornode.ChildNodes)
								{
									if (errornodeChild.Name == "ErrorText")
										authorizeDotNetVoidTransactionDetails.ErrorText = errornodeChild.InnerText;
								}
							}
						}
						else if (childnode.Name == "Reftransid")
						{
							authorizeDotNetVoidTransactionDetails.RefTransactionID = childnode.InnerText;
						}
					}
				}
			}
		}

		/// <summary> 
		///    This function processes an asynchronous eCheck transaction with 
		///	   Authorize.NET and calls a function upon completion.
		/// </summary>    
		/// <param name="sender">The sender of the event.</param>
		///	<param name="e">The results of the async upload.</param>
		public void eCheckAuthorizationCaptureAttemptCompleted(object sender, System.Net.UploadValuesCompletedEventArgs e)
		{
			if (e.Error != null || e.Cancelled)
			{
				AuthorizeDotNetAuthorizationEventArgs failed = new AuthorizeDotNetAuthorizationEventArgs();
				failed.Approved = false;
				failed.Errors = (e.Error != null) ? e.Error.Message : "The request was cancelled";
				isProcessing = false;
				OnAuthorizeDotNetAuthorizationCapture(failed);
				return;
			}

			byte[] result = (byte[])e.Result;

			// Field positions after splitting on ':' are: 0 the response code, 3 the reason text,
			// 4 the auth code and 6 the transaction id. A ':' inside any earlier field shifts
			// every later index.
			string[] strResult = System.Text.Encoding.ASCII.GetString(result).Split(':');
			AuthorizeDotNetAuthorizationEventArgs authorization = new AuthorizeDotNetAuthorizationEventArgs();
			if (strResult[0].Trim() == "1") 
			{
				authorization.Approved = true;
			}
			else if (strResult[0].Trim() == "2")
			{
				authorization.Errors = "eCheck was declined by processing bank";
			}
			else  if (strResult[0].Trim() == "3")
			{
				// Only code "3" takes its error text from the reply itself.
				authorization.Errors = strResult[3].Trim();
			}
			else
			{
				// Every code other than 1, 2 or 3 is reported as on hold, and Approved is not set.
				authorization.eChekonHold = true;
			}
			// Read for every response code, including declines and holds.
			authorization.AuthCode = strResult[4].Trim();
			authorization.RefTransactionID = strResult[6].Trim();
			 
			// we are not processing
			isProcessing = false;
			// indicate we've completed
			OnAuthorizeDotNetAuthorizationCapture(authorization);
		}

		private void ProcessECheckRefundResult(byte[] result, ref eChekRefundTransDetails eCheckRefundTransactionDetails)
		{
			string[] strResult = System.Text.Encoding.ASCII.GetString(result).Split(':');
			// Codes other than 1, 2 and 3 leave Success and ErrorText with whatever values the new
			// details object started with.
			if (strResult[0].Trim() == "1")
			{
				eCheckRefundTransactionDetails.Success = true;
			}
			else if (strResult[0].Trim() == "2")
			{
				eCheckRefundTransactionDetails.Success = false;
				eCheckRefundTransactionDetails.ErrorText = "eCheck refund was declined by processing bank";
			}
			else if (strResult[0].Trim() == "3")
			{
				eCheckRefundTransactionDetails.Success = false;
				eCheckRefundTransactionDetails.ErrorText = strResult[3].Trim();
			}
			eCheckRefundTransactionDetails.RefTransactionID = strResult[6].Trim();
		}

        /// <summary>
        /// Takes the null-Amount branch of the three-argument overload, so no x_amount is posted.
        /// The result is discarded.
        /// </summary>
        private void RefundTransaction(string CardNumber, string RefTransactionID)
        {
            this.RefundTransaction(CardNumber, RefTransactionID, null);
        }
		/// <summary> 
		///    This function begins an asynchronous void/refund transaction with 
		///	   Authorize.NET and calls a function upon completion.  If we are having difficulty voiding,
		///	   refunding is attempted.  If we are having difficulty refunding, voiding is attempted.
		///    This function is called only when we are doing a refund on a PaymentInfo object, so AttemptVoidFirst is set to false.
		/// </summary>    
		/// <param name="CardNumber">The Card Number to process against.</param>
		///	<param name="RefTransactionID">The reference transaction ID.</param>		
        ///	<param name="Amount">The amount to refund.</param>
		///	<param name="voidCompletedDelegate">The function to be called upon completing the transaction.</param>
		/// <returns> True if the transaction was started, false if the transaction could not start because there is
		///			  already a transaction currently being processed.</returns>
        public bool BeginRefundTransactionWithVoidFallback(string CardNumber, string RefTransactionID,decimal? Amount, AuthorizeDotNet.VoidCompletedDelegate voidCompletedDelegate)
		{
			// make sure we aren't already processing a transaction
			if (IsProcessing)
				return false;

			// indicate that we are currently processing a transaction
			isProcessing = true;

			// save the delegate	
			VoidCompleted = voidCompletedDelegate;

			// save the card number in the context
            refundContext = new AuthorizeDotNetRefundContext(CardNumber, RefTransactionID, Amount,false);
			

			// start the thread
			workerThread = new System.Threading.Thread(new System.Threading.ThreadStart(VoidProcessingThread));
			workerThread.Start();

			// everything is fine, so return true
			return true;
		}

	}
}
namespace SelneRen.Gardadex.Retail {
    using System;

public class AuthCreditPayment:Payment
	{
		public enum AuthType
        {
            Swipe = 0,
            TypeIn = 1
        }

		private AuthType authType;

		public string CreditCardLast4;
		public string AuthCode;
		public string CardType;
		public string TransactionID;
		public string CSC;
		public string ExpMonth;
		public string ExpYear;
        public string FullCardNumber;

        public string GetCardTypeFromNumber(string CardNumber)
        {
            return (CreditCardData.GetCardTypeFromNumber(CardNumber)).ToString();
        }
        
        public string GetCardTypeFromNumber()
        {
            return GetCardTypeFromNumber(FullCardNumber);
        }
		

        /// <summary>
        /// The default constructor leaves authType at its zero value, Swipe, so GetAuthTypeString
        /// reports "Swiped" for such payments.
        /// </summary>
        public AuthCreditPayment()
		{
			this.PaymentType = Payments.AuthCreditCard;
		}
		public AuthCreditPayment(AuthType authType)
		{
			this.authType = authType;
			this.PaymentType = Payments.AuthCreditCard;
		}
		public string GetAuthTypeString()
		{
			switch (authType)
			{
				case AuthType.Swipe :
					return "Swiped (Last 4 " + CreditCardLast4 + ")";					
				case AuthType.TypeIn :
					return "Typed In (Last 4 " + CreditCardLast4 + ")";
                // Reached only for a value cast into AuthType that is neither of the two named
                // members.
                default:
					return "Unknown (Last 4 " + CreditCardLast4 + ")";
			}
		}
	}
}
namespace SelneRen.Gardadex.Stats.MasterSubDealer {
    using System;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Markup;
    using System.Windows.Media.Animation;

public class carrierReportsDesign : System.Windows.ResourceDictionary, System.Windows.Markup.IComponentConnector {
        
        private bool _contentLoaded;
        
        /// <summary>
        /// _contentLoaded makes any later call a no-op, so the XAML is loaded into this dictionary
        /// only once.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/GARDADEX;component/stats/mastersubdealer/carrierreports.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            // There are no named elements to wire up here. It only marks the content as loaded, so
            // a later InitializeComponent does nothing.
            this._contentLoaded = true;
        }
    }
}

