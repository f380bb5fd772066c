/*
 * Holds one customer's details as public string fields and checks whether the fields required for
 * a sale are filled in. RequiredInfoCompleted tests the fields in a fixed order. It reports the
 * first one that fails through a CustomerInfoFieldNames value, with None meaning every check
 * passed. ToString gives a short label made of the name and home phone.
 */
using System;

namespace SelneRen.Gardadex.Retail
{
    public class CustomerInfo
    {
        #region Customer Info Fields
        /// <summary>
        /// Stays 0 until set elsewhere; nothing here assigns or checks it.
        /// </summary>
        public int CustomerID = 0;
        public string FirstName = "";
        public string MiddleInitial = "";
        public string LastName = "";
        public string EmailAddress = "";
        public string Employer = "";
        public string HomePhone = "";
        public string BusinessPhone = "";
        public string StreetAddress = "";
        public string StreetAddress2 = "";
        public string City = "";
        public string State = "";
        public string ZipCode = "";
        public string SocialSecurityNumber = "";
        /// <summary>
        /// Birth date parts are kept as strings and default to 01/01/1900. With that default, the
        /// year check passes only while the current year is no more than 175 past 1900.
        /// </summary>
        public string DOB_MM = "01";
        public string DOB_DD = "01";
        public string DOB_YYYY = "1900";
        /// <summary>
        /// IDType and ReferralType start with preset text while most other fields start empty.
        /// RequiredInfoCompleted checks neither of them.
        /// </summary>
        public string IDType = "Drivers License";
        public string StateOfID = "";
        public string IdentificationNumber = "";
        public string ReferralType = "walk-in";
        public string ReferralID = "";
        public string AccountType = "";
        #endregion

        public CustomerInfo()
        {
        }

        public override string ToString()
        {
            // Empty parts are still joined with spaces, so a new instance prints as just two
            // spaces.
            return FirstName + " " + LastName + " " + HomePhone;
        }

        #region Validation Methods

        /// <summary>
        /// Names each field that RequiredInfoCompleted can report, with None as the value for
        /// complete data. Several members are never returned by it.
        /// </summary>
        public enum CustomerInfoFieldNames
        {
            None,
            FirstName,
            MiddleInitial,
            LastName,
            EmailAddress,
            Employer,
            HomePhone,
            BusinessPhone,
            StreetAddress,
            StreetAddress2,
            City,
            State,
            ZipCode,
            SocialSecurityNumber,
            DOB_MM,
            DOB_DD,
            DOB_YYYY,
            IDType,
            StateOfID,
            IdentificationNumber,
            ReferralType,
            ReferralID,
            AccountType
        }

        /// <summary>
        /// Returns true only when every check passes. The checks run in this order: AccountType,
        /// FirstName, LastName, HomePhone, StreetAddress, City, State, ZipCode, birth year, month,
        /// day, then Employer. The first failure sets NonCompletedField and the method returns
        /// false. For example, a record with both an empty FirstName and an empty City reports only
        /// FirstName.
        /// </summary>
        public bool RequiredInfoCompleted(out CustomerInfoFieldNames NonCompletedField)
        {
            NonCompletedField = CustomerInfo.CustomerInfoFieldNames.None;

            if (AccountType.Length > 0)
            {
                if (FirstName.Length > 0)
                {
                    if (LastName.Length > 0)
                    {
                        // Length must be exactly 12 characters, and the content is not checked. A
                        // formatted number such as 555-555-5555 passes, while the bare ten digits
                        // fail.
                        if (HomePhone.Length == 12)
                        {
                            if (StreetAddress.Length > 0)
                            {
                                if (City.Length > 0)
                                {
                                    // Exactly two characters are required, with no check of the
                                    // letters themselves.
                                    if (State.Length == 2)
                                    {
                                        // At least five characters are required, so both a
                                        // five-digit code and a longer form are accepted; the
                                        // content is not checked.
                                        if (ZipCode.Length >= 5)
                                        {
                                            if (ShellLib.Globals.IsNumeric(DOB_YYYY))
                                            {
                                                // Convert.ToInt32 is only reached after IsNumeric
                                                // accepts the year. If the current year is Y, years
                                                // from Y - 175 through Y pass, and all three year
                                                // failures report DOB_YYYY.
                                                if (Convert.ToInt32(DOB_YYYY) >= System.DateTime.Now.Year - 175)
                                                {
                                                    if (Convert.ToInt32(DOB_YYYY) <= System.DateTime.Now.Year)
                                                    {
                                                        // The && chain stops at the first false test, so
                                                        // Convert.ToInt32 never sees text that IsNumeric
                                                        // rejected. The month must be 1 to 12.
                                                        if (ShellLib.Globals.IsNumeric(DOB_MM) && Convert.ToInt32(DOB_MM) > 0 && Convert.ToInt32(DOB_MM) <= 12)
                                                        {
                                                            // The day must be 1 to 31, and the three parts
                                                            // together must also pass IsValidDate. Any failure
                                                            // here reports DOB_DD.
                                                            if (ShellLib.Globals.IsNumeric(DOB_DD) && Convert.ToInt32(DOB_DD) > 0 && Convert.ToInt32(DOB_DD) <= 31 && ShellLib.Globals.IsValidDate(DOB_YYYY, DOB_MM, DOB_DD))
                                                            {
                                                                // The comparison is case-sensitive, so only the
                                                                // exact text "Business" makes Employer required.
                                                                if (AccountType != "Business" || (AccountType == "Business" && Employer.Length > 0))//If this is a business account and "Employer" is blank, this will return false (bad).  If this is anything but a business account, this will return true
                                                                {
                                                                    return true;
                                                                }
                                                                else
                                                                {
                                                                    NonCompletedField = CustomerInfoFieldNames.Employer;
                                                                }
                                                            }
                                                            else
                                                            {
                                                                NonCompletedField = CustomerInfoFieldNames.DOB_DD;
                                                            }
                                                        }
                                                        else
                                                        {
                                                            NonCompletedField = CustomerInfoFieldNames.DOB_MM;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        NonCompletedField = CustomerInfoFieldNames.DOB_YYYY;
                                                    }
                                                }
                                                else
                                                {
                                                    NonCompletedField = CustomerInfoFieldNames.DOB_YYYY;
                                                }
                                            }
                                            else
                                            {
                                                NonCompletedField = CustomerInfoFieldNames.DOB_YYYY;
                                            }
                                        }
                                        else
                                        {
                                            NonCompletedField = CustomerInfoFieldNames.ZipCode;
                                        }
                                    }
                                    else
                                    {
                                        NonCompletedField = CustomerInfoFieldNames.State;
                                    }
                                }
                                else
                                {
                                    NonCompletedField = CustomerInfoFieldNames.City;
                                }
                            }
                            else
                            {
                                NonCompletedField = CustomerInfoFieldNames.StreetAddress;
                            }
                        }
                        else
                        {
                            NonCompletedField = CustomerInfoFieldNames.HomePhone;
                        }
                    }
                    else
                    {
                        NonCompletedField = CustomerInfoFieldNames.LastName;
                    }
                }
                else
                {
                    NonCompletedField = CustomerInfoFieldNames.FirstName;
                }
            }
            else
            {
                NonCompletedField = CustomerInfoFieldNames.AccountType;
            }

            return false;
        }
        #endregion
    }
}
