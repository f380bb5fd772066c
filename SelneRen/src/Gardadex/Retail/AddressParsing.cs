/*
 * Recognizes the suffix type at the end of a street name and the compass direction at its start,
 * and returns a normalized code for each along with a position in the name, passed back through a
 * ref int. The suffix types come from two lookup tables kept on the instance, each filled by its
 * own Load method and read by its matching Get method, so a Load call must come first or the Get
 * method finds nothing and returns "". Both searches ignore case and surrounding whitespace, and
 * need the matched word to be separated from the rest of the name by whitespace. Direction
 * matching uses a fixed list inside the methods and needs no loading.
 */
using System.Collections.Specialized;

namespace SelneRen.Gardadex.Retail
{
    /// <summary>
    /// Each instance holds its own tables, so every new instance needs its own Load calls before
    /// the type lookups can match anything.
    /// </summary>
    public class AddressParsing
    {
        /// <summary>
        /// Keys are suffix spellings as they may appear in a name, and values are the codes
        /// GetStreetTypeCingular returns. It is filled only by LoadStreetTypesCingular and stays
        /// empty until then.
        /// </summary>
        private HybridDictionary CingularStreetTypes = new HybridDictionary();
        /// <summary>
        /// Same layout as the table above, but filled by LoadStreetTypes and read by GetStreetType,
        /// with its own set of codes.
        /// </summary>
        private HybridDictionary StreetTypes = new HybridDictionary();

        /// <summary>
        /// Returns the code of the first table key that ends the name as a separate word, or "" if
        /// none does. The ref value passed in is never read. On a match it becomes the index, in
        /// the untrimmed name, of the space before the suffix, so Substring(0, start) is the name
        /// without its type. Example: "Elm Ave" ends with " ave", so start = 0 + 7 - 4 = 3, and
        /// "AVE" is returned. A null name throws on its Length.
        /// </summary>
        public string GetStreetTypeCingular(string StreetNameWithType, ref int StreetTypeStart)
        {
            // Both the name and each key are lowercased before comparing, so keys differing only
            // in case match the same input. The first match in enumeration order wins. Once the
            // table is large it is hash-based, so that order is not the order of the Add calls.
            foreach (string StreetType in CingularStreetTypes.Keys)
            {
                // CheckStreetType overwrites the ref on every call and sets it to zero when it
                // fails, so the value only means something after a true result or after the
                // assignment that follows the loop.
                if (CheckStreetType(StreetNameWithType, ref StreetTypeStart, StreetType))
                {
                    // The key comes straight from this table, so the lookup in the helper always
                    // finds it.
                    return GetCingularStreetTypeAbbreviation(StreetType);
                }

            }

            // With no match, the start is the length, so the name without type is the whole name,
            // and the code is "". An unloaded table always ends up here.
            StreetTypeStart = StreetNameWithType.Length;
            return "";

        }

        /// <summary>
        /// Works like GetStreetTypeCingular but against StreetTypes, whose codes are mostly two
        /// letters; "Blvd" gives "BL" here and "BLVD" there. Example: "  Sunset Blvd " has 2
        /// leading spaces and trims to "sunset blvd" (11 characters). That ends with " blvd" (5),
        /// so start = 2 + 11 - 5 = 8, the space after "Sunset" in the untrimmed string. The
        /// trailing space does not shift it.
        /// </summary>
        public string GetStreetType(string StreetNameWithType, ref int StreetTypeStart)
        {
            // First match in enumeration order wins. With several matching keys, such as "Way" and
            // "Express Way" for "Main Express Way", the code and start come from whichever key is
            // reached first.
            foreach (string StreetType in StreetTypes.Keys)
            {
                // A failed check leaves the ref at zero, and the next key overwrites it again.
                if (CheckStreetType(StreetNameWithType, ref StreetTypeStart, StreetType))
                {
                    // The key is always present, because it came from the same table being
                    // enumerated.
                    return GetStreetTypeAbbreviation(StreetType);
                }

            }

            // With no match, the start is the length and the code is "".
            StreetTypeStart = StreetNameWithType.Length;
            return "";

        }



        /// <summary>
        /// Fills the table read by GetStreetTypeCingular. The keys cover spelled-out words, short
        /// forms with and without a trailing period, two-word spellings and upper-case codes, so
        /// one suffix can be written many ways and still yield one code.
        /// </summary>
        public void LoadStreetTypesCingular()
        {
            // Clearing first lets this be called again without Add throwing on a key that is
            // already present.
            CingularStreetTypes.Clear();
            // The dictionary is built with the default constructor, so keys are case-sensitive and
            // "Rd" and "RD" are separate entries. Matching lowercases them anyway, so casing here
            // only matters for keeping keys distinct.
            CingularStreetTypes.Add("Rd", "RD");
            CingularStreetTypes.Add("Rd.", "RD");
            CingularStreetTypes.Add("St", "ST");

            CingularStreetTypes.Add("St.", "ST");
            CingularStreetTypes.Add("Street", "ST");
            CingularStreetTypes.Add("Blvd", "BLVD");

            CingularStreetTypes.Add("Blvd.", "BLVD");
            CingularStreetTypes.Add("Boulevard", "BLVD");
            CingularStreetTypes.Add("Avenue", "AVE");

            CingularStreetTypes.Add("Alley", "ALY");
            CingularStreetTypes.Add("Circle", "CIR");
            CingularStreetTypes.Add("Center", "CE");

            CingularStreetTypes.Add("Cove", "CV");
            CingularStreetTypes.Add("Crescent", "CR");
            CingularStreetTypes.Add("Crossing", "XING");

            CingularStreetTypes.Add("Court", "CT");
            CingularStreetTypes.Add("Dale", "DL");
            CingularStreetTypes.Add("Drive", "DR");

            CingularStreetTypes.Add("Expressway", "EXPY");
            CingularStreetTypes.Add("Freeway", "FWY");
            CingularStreetTypes.Add("Garden", "GDN");

            CingularStreetTypes.Add("Grove", "GRV");
            CingularStreetTypes.Add("Hill", "HL");
            CingularStreetTypes.Add("Heights", "HTS");

            CingularStreetTypes.Add("Hieghts", "HTS");
            CingularStreetTypes.Add("Highway", "HWY");
            CingularStreetTypes.Add("Knoll", "KNL");

            CingularStreetTypes.Add("Lane", "LN");
            CingularStreetTypes.Add("Loop", "LOOP");
            CingularStreetTypes.Add("Mall", "MALL");

            CingularStreetTypes.Add("Oval", "OVAL");
            CingularStreetTypes.Add("Path", "PATH");
            CingularStreetTypes.Add("Pike", "PIKE");

            CingularStreetTypes.Add("Park", "PK");
            CingularStreetTypes.Add("Place", "PL");
            CingularStreetTypes.Add("Point", "PT");

            CingularStreetTypes.Add("Parkway", "PKWY");
            CingularStreetTypes.Add("Plaza", "PLZ");
            CingularStreetTypes.Add("Road", "RD");

            CingularStreetTypes.Add("Run", "RU");
            CingularStreetTypes.Add("Row", "RO");
            CingularStreetTypes.Add("Route", "RTE");

            CingularStreetTypes.Add("Square", "SQ");
            CingularStreetTypes.Add("Terrace", "TER");
            CingularStreetTypes.Add("Turnpike", "TP");

            CingularStreetTypes.Add("Trail", "TRL");
            CingularStreetTypes.Add("Thruway", "TRWY");
            CingularStreetTypes.Add("viaduct", "VIA");


            // Forms with a trailing period are separate keys because the period is compared as
            // part of the word: "Main St." ends with " st." but not with " st".
            CingularStreetTypes.Add("AL", "ALY");
            CingularStreetTypes.Add("AL.", "ALY");
            CingularStreetTypes.Add("Ave", "AVE");
            CingularStreetTypes.Add("Ave.", "AVE");
            CingularStreetTypes.Add("Ci", "CIR");
            CingularStreetTypes.Add("Ci.", "CIR");
            CingularStreetTypes.Add("Cl", "CIR");
            CingularStreetTypes.Add("Cl.", "CIR");
            CingularStreetTypes.Add("Cv", "CV");
            CingularStreetTypes.Add("Cv.", "CV");
            CingularStreetTypes.Add("Ct", "CT");
            CingularStreetTypes.Add("Ct.", "CT");
            CingularStreetTypes.Add("Da", "DL");
            CingularStreetTypes.Add("Da.", "DL");
            CingularStreetTypes.Add("Drv", "DR");
            CingularStreetTypes.Add("Drv.", "DR");
            CingularStreetTypes.Add("Dr", "DR");
            CingularStreetTypes.Add("Dr.", "DR");
            CingularStreetTypes.Add("Ex", "EXPY");
            CingularStreetTypes.Add("Ex.", "EXPY");
            CingularStreetTypes.Add("Fy", "FWY");
            CingularStreetTypes.Add("Fy.", "FWY");
            CingularStreetTypes.Add("Frwy", "FWY");
            CingularStreetTypes.Add("Frwy.", "FWY");
            CingularStreetTypes.Add("Ga", "GDN");
            CingularStreetTypes.Add("Ga.", "GDN");
            CingularStreetTypes.Add("Gr", "GRV");
            CingularStreetTypes.Add("Gr.", "GRV");
            CingularStreetTypes.Add("Hi", "HL");
            CingularStreetTypes.Add("Hi.", "HL");
            CingularStreetTypes.Add("Hl", "HL");
            CingularStreetTypes.Add("Hl.", "HL");
            CingularStreetTypes.Add("He", "HTS");
            CingularStreetTypes.Add("He.", "HTS");
            CingularStreetTypes.Add("Hghts", "HTS");
            CingularStreetTypes.Add("Hghts.", "HTS");
            CingularStreetTypes.Add("Hy", "HWY");
            CingularStreetTypes.Add("Hy.", "HWY");
            CingularStreetTypes.Add("Hwy", "HWY");
            CingularStreetTypes.Add("Hwy.", "HWY");
            CingularStreetTypes.Add("Kn", "KNL");
            CingularStreetTypes.Add("Kn.", "KNL");
            CingularStreetTypes.Add("Kl", "KL");
            CingularStreetTypes.Add("Kl.", "KL");
            CingularStreetTypes.Add("Ln", "LN");
            CingularStreetTypes.Add("Ln.", "LN");
            CingularStreetTypes.Add("Lp", "LOOP");
            CingularStreetTypes.Add("Lp.", "LOOP");
            CingularStreetTypes.Add("Ma", "MALL");
            CingularStreetTypes.Add("Ma.", "MALL");
            CingularStreetTypes.Add("Ov", "OVAL");
            CingularStreetTypes.Add("Ov.", "OVAL");
            CingularStreetTypes.Add("Pa", "PATH");
            CingularStreetTypes.Add("Pa.", "PATH");
            CingularStreetTypes.Add("Pl", "PL");
            CingularStreetTypes.Add("Pl.", "PL");
            CingularStreetTypes.Add("Pt", "PT");
            CingularStreetTypes.Add("Pt.", "PT");
            CingularStreetTypes.Add("Py", "PKWY");
            CingularStreetTypes.Add("Py.", "PKWY");
            CingularStreetTypes.Add("Pkwy", "PKWY");
            CingularStreetTypes.Add("Pkwy.", "PKWY");
            CingularStreetTypes.Add("Pz", "PLZ");
            CingularStreetTypes.Add("Pz.", "PLZ");
            CingularStreetTypes.Add("Rt", "RTE");
            CingularStreetTypes.Add("Rt.", "RTE");
            CingularStreetTypes.Add("Rte", "RTE");
            CingularStreetTypes.Add("Sq", "SQ");
            CingularStreetTypes.Add("Sq.", "SQ");
            // Two-word keys match only when both words end the name. The space before the first
            // word is what is required, so for "Main Park Way" the start is the space before
            // "Park".
            CingularStreetTypes.Add("Express Way", "EXPY");
            CingularStreetTypes.Add("Park Way", "PKWY");
            CingularStreetTypes.Add("Thru Way", "TRWY");
            CingularStreetTypes.Add("Via Duct", "VIA");
            CingularStreetTypes.Add("Bl", "BLVD");
            CingularStreetTypes.Add("Bl.", "BLVD");
            CingularStreetTypes.Add("Boul", "BLVD");
            CingularStreetTypes.Add("Boul.", "BLVD");
            CingularStreetTypes.Add("Bvd", "BLVD");
            CingularStreetTypes.Add("Bvd.", "BLVD");

            // "Way" maps to "WY", while "WAY" below maps to "WAY". Both lowercase to " way", so a
            // name ending in "Way" gets whichever code enumeration reaches first. "Park"/"PARK",
            // "Row"/"ROW" and "Run"/"RUN" behave the same way.
            CingularStreetTypes.Add("Way", "WY");
            // From here on, the codes map to themselves, so a name that already ends in a code
            // such as "Elm AVE" comes back with that code unchanged.
            CingularStreetTypes.Add("AVE", "AVE");
            CingularStreetTypes.Add("ALY", "ALY");
            CingularStreetTypes.Add("ANX", "ANX");
            CingularStreetTypes.Add("ARC", "ARC");
            CingularStreetTypes.Add("BLVD", "BLVD");
            CingularStreetTypes.Add("BCH", "BCH");
            CingularStreetTypes.Add("BG", "BG");
            CingularStreetTypes.Add("BGS", "BGS");
            CingularStreetTypes.Add("BLF", "BLF");
            CingularStreetTypes.Add("BLFS", "BLFS");
            CingularStreetTypes.Add("BND", "BND");
            CingularStreetTypes.Add("BR", "BR");
            CingularStreetTypes.Add("BRG", "BRG");
            CingularStreetTypes.Add("BRK", "BRK");
            CingularStreetTypes.Add("BRKS", "BRKS");
            CingularStreetTypes.Add("BTM", "BTM");
            CingularStreetTypes.Add("BYP", "BYP");
            CingularStreetTypes.Add("BYU", "BYU");

            CingularStreetTypes.Add("CT", "CT");
            CingularStreetTypes.Add("CIR", "CIR");
            CingularStreetTypes.Add("CIRS", "CIRS");
            CingularStreetTypes.Add("CLB", "CLB");
            CingularStreetTypes.Add("CLF", "CLF");
            CingularStreetTypes.Add("CLFS", "CLFS");
            CingularStreetTypes.Add("CMN", "CMN");
            CingularStreetTypes.Add("COR", "COR");
            CingularStreetTypes.Add("CORS", "CORS");
            CingularStreetTypes.Add("CP", "CP");
            CingularStreetTypes.Add("CPE", "CPE");
            CingularStreetTypes.Add("CRES", "CRES");
            CingularStreetTypes.Add("CRK", "CRK");
            CingularStreetTypes.Add("CRSE", "CRSE");
            CingularStreetTypes.Add("CRST", "CRST");
            CingularStreetTypes.Add("CSWY", "CSWY");
            CingularStreetTypes.Add("CTR", "CTR");
            CingularStreetTypes.Add("CTRS", "CTRS");
            CingularStreetTypes.Add("CTS", "CTS");
            CingularStreetTypes.Add("CURV", "CURV");
            CingularStreetTypes.Add("CV", "CV");
            CingularStreetTypes.Add("CVS", "CVS");
            CingularStreetTypes.Add("CYN", "CYN");

            CingularStreetTypes.Add("DR", "DR");
            CingularStreetTypes.Add("DL", "DL");
            CingularStreetTypes.Add("DM", "DM");
            CingularStreetTypes.Add("DRS", "DRS");
            CingularStreetTypes.Add("DV", "DV");

            CingularStreetTypes.Add("EXPY", "EXPY");
            CingularStreetTypes.Add("EST", "EST");
            CingularStreetTypes.Add("ESTS", "ESTS");
            CingularStreetTypes.Add("EXT", "EXT");
            CingularStreetTypes.Add("EXTS", "EXTS");

            CingularStreetTypes.Add("FWY", "FWY");
            CingularStreetTypes.Add("FALL", "FALL");
            CingularStreetTypes.Add("FLD", "FLD");
            CingularStreetTypes.Add("FLDS", "FLDS");
            CingularStreetTypes.Add("FLS", "FLS");
            CingularStreetTypes.Add("FLT", "FLT");
            CingularStreetTypes.Add("FLTS", "FLTS");
            CingularStreetTypes.Add("FRD", "FRD");
            CingularStreetTypes.Add("FRDS", "FRDS");
            CingularStreetTypes.Add("FRG", "FRG");
            CingularStreetTypes.Add("FRGS", "FRGS");
            CingularStreetTypes.Add("FRK", "FRK");
            CingularStreetTypes.Add("FRKS", "FRKS");
            CingularStreetTypes.Add("FRST", "FRST");
            CingularStreetTypes.Add("FRY", "FRY");
            CingularStreetTypes.Add("FT", "FT");

            CingularStreetTypes.Add("GDN", "GDN");
            CingularStreetTypes.Add("GDNS", "GDNS");
            CingularStreetTypes.Add("GLN", "GLN");
            CingularStreetTypes.Add("GLNS", "GLNS");
            CingularStreetTypes.Add("GRN", "GRN");
            CingularStreetTypes.Add("GRNS", "GRNS");
            CingularStreetTypes.Add("GRV", "GRV");
            CingularStreetTypes.Add("GRVS", "GRVS");
            CingularStreetTypes.Add("GTWY", "GTWY");

            CingularStreetTypes.Add("HWY", "HWY");
            CingularStreetTypes.Add("HBR", "HBR");
            CingularStreetTypes.Add("HBRS", "HBRS");
            CingularStreetTypes.Add("HL", "HL");
            CingularStreetTypes.Add("HLS", "HLS");
            CingularStreetTypes.Add("HOLW", "HOLW");
            CingularStreetTypes.Add("HTS", "HTS");
            CingularStreetTypes.Add("HVN", "HVN");

            CingularStreetTypes.Add("INLT", "INLT");
            CingularStreetTypes.Add("IS", "IS");
            CingularStreetTypes.Add("ISLE", "ISLE");
            CingularStreetTypes.Add("ISS", "ISS");

            CingularStreetTypes.Add("JCT", "JCT");
            CingularStreetTypes.Add("JCTS", "JCTS");

            CingularStreetTypes.Add("KNL", "KNL");
            CingularStreetTypes.Add("KNLS", "KNLS");
            CingularStreetTypes.Add("KY", "KY");
            CingularStreetTypes.Add("KYS", "KYS");

            CingularStreetTypes.Add("LN", "LN");
            CingularStreetTypes.Add("LAND", "LAND");
            CingularStreetTypes.Add("LCK", "LCK");
            CingularStreetTypes.Add("LCKS", "LCKS");
            CingularStreetTypes.Add("LDG", "LDG");
            CingularStreetTypes.Add("LF", "LF");
            CingularStreetTypes.Add("LGT", "LGT");
            CingularStreetTypes.Add("LGTS", "LGTS");
            CingularStreetTypes.Add("LK", "LK");
            CingularStreetTypes.Add("LKS", "LKS");
            CingularStreetTypes.Add("LNDG", "LNDG");
            CingularStreetTypes.Add("LOOP", "LOOP");

            CingularStreetTypes.Add("MALL", "MALL");
            CingularStreetTypes.Add("MDW", "MDW");
            CingularStreetTypes.Add("MDWS", "MDWS");
            CingularStreetTypes.Add("MEWS", "MEWS");
            CingularStreetTypes.Add("ML", "ML");
            CingularStreetTypes.Add("MLS", "MLS");
            CingularStreetTypes.Add("MNR", "MNR");
            CingularStreetTypes.Add("MNRS", "MNRS");
            CingularStreetTypes.Add("MSN", "MSN");
            CingularStreetTypes.Add("MT", "MT");
            CingularStreetTypes.Add("MTN", "MTN");
            CingularStreetTypes.Add("MTNS", "MTNS");
            CingularStreetTypes.Add("MTWY", "MTWY");

            CingularStreetTypes.Add("NCK", "NCK");

            CingularStreetTypes.Add("OPAS", "OPAS");
            CingularStreetTypes.Add("ORCH", "ORCH");
            CingularStreetTypes.Add("OVAL", "OVAL");

            CingularStreetTypes.Add("PARK", "PARK");
            CingularStreetTypes.Add("PASS", "PASS");
            CingularStreetTypes.Add("PATH", "PATH");
            CingularStreetTypes.Add("PIKE", "PIKE");
            CingularStreetTypes.Add("PKWY", "PKWY");
            CingularStreetTypes.Add("PL", "PL");
            CingularStreetTypes.Add("PLN", "PLN");
            CingularStreetTypes.Add("PLNS", "PLNS");
            CingularStreetTypes.Add("PLZ", "PLZ");
            CingularStreetTypes.Add("PNE", "PNE");
            CingularStreetTypes.Add("PNES", "PNES");
            CingularStreetTypes.Add("PR", "PR");
            CingularStreetTypes.Add("PRT", "PRT");
            CingularStreetTypes.Add("PRTS", "PRTS");

            CingularStreetTypes.Add("PSGE", "PSGE");
            CingularStreetTypes.Add("PT", "PT");
            CingularStreetTypes.Add("PTS", "PTS");

            CingularStreetTypes.Add("RD", "RD");
            CingularStreetTypes.Add("RADL", "RADL");
            CingularStreetTypes.Add("RAMP", "RAMP");
            CingularStreetTypes.Add("RDG", "RDG");
            CingularStreetTypes.Add("RDGS", "RDGS");
            CingularStreetTypes.Add("RDS", "RDS");
            CingularStreetTypes.Add("RIV", "RIV");
            CingularStreetTypes.Add("RNCH", "RNCH");
            CingularStreetTypes.Add("ROW", "ROW");
            CingularStreetTypes.Add("RPD", "RPD");
            CingularStreetTypes.Add("RPDS", "RPDS");
            CingularStreetTypes.Add("RST", "RST");
            CingularStreetTypes.Add("RTE", "RTE");
            CingularStreetTypes.Add("RUE", "RUE");
            CingularStreetTypes.Add("RUN", "RUN");

            CingularStreetTypes.Add("ST", "ST");
            CingularStreetTypes.Add("SHL", "SHL");
            CingularStreetTypes.Add("SHLS", "SHLS");
            CingularStreetTypes.Add("SHR", "SHR");
            CingularStreetTypes.Add("SHRS", "SHRS");
            CingularStreetTypes.Add("SKWY", "SKWY");
            CingularStreetTypes.Add("SMT", "SMT");
            CingularStreetTypes.Add("SPG", "SPG");
            CingularStreetTypes.Add("SPGS", "SPGS");
            CingularStreetTypes.Add("SPUR", "SPUR");
            CingularStreetTypes.Add("SQ", "SQ");
            CingularStreetTypes.Add("SQS", "SQS");
            CingularStreetTypes.Add("STA", "STA");
            CingularStreetTypes.Add("STRA", "STRA");
            CingularStreetTypes.Add("STRM", "STRM");
            CingularStreetTypes.Add("STS", "STS");

            CingularStreetTypes.Add("TER", "TER");
            CingularStreetTypes.Add("TPKE", "TPKE");
            CingularStreetTypes.Add("TRAK", "TRAK");
            CingularStreetTypes.Add("TRCE", "TRCE");
            CingularStreetTypes.Add("TRFY", "TRFY");
            CingularStreetTypes.Add("TRL", "TRL");
            CingularStreetTypes.Add("TRWY", "TRWY");
            CingularStreetTypes.Add("TUNL", "TUNL");

            CingularStreetTypes.Add("UN", "UN");
            CingularStreetTypes.Add("UNS", "UNS");
            CingularStreetTypes.Add("UPAS", "UPAS");

            CingularStreetTypes.Add("VIA", "VIA");
            CingularStreetTypes.Add("VIS", "VIS");
            CingularStreetTypes.Add("VL", "VL");
            CingularStreetTypes.Add("VLG", "VLG");
            CingularStreetTypes.Add("VLGS", "VLGS");
            CingularStreetTypes.Add("VLY", "VLY");
            CingularStreetTypes.Add("VLYS", "VLYS");
            CingularStreetTypes.Add("VW", "VW");
            CingularStreetTypes.Add("VWS", "VWS");

            CingularStreetTypes.Add("WALK", "WALK");
            CingularStreetTypes.Add("WALL", "WALL");
            CingularStreetTypes.Add("WAY", "WAY");
            CingularStreetTypes.Add("WAYS", "WAYS");
            CingularStreetTypes.Add("WL", "WL");
            CingularStreetTypes.Add("WLS", "WLS");

            CingularStreetTypes.Add("XING", "XING");
            CingularStreetTypes.Add("XRD", "XRD");


        }


        /// <summary>
        /// Fills the table read by GetStreetType, with the same kinds of spellings as the table
        /// above but mapped to its own codes. It must be called before GetStreetType matches
        /// anything.
        /// </summary>
        public void LoadStreetTypes()
        {
            // Clears first so that calling it again rebuilds the table instead of throwing on a
            // duplicate key.
            StreetTypes.Clear();
            // Keys are case-sensitive in storage but are compared lowercased, so "Rd" also matches
            // "RD" and "rd" in a name.
            StreetTypes.Add("Rd", "RD");
            StreetTypes.Add("Rd.", "RD");
            StreetTypes.Add("St", "ST");

            StreetTypes.Add("St.", "ST");
            StreetTypes.Add("Street", "ST");
            StreetTypes.Add("Blvd", "BL");

            StreetTypes.Add("Blvd.", "BL");
            StreetTypes.Add("Boulevard", "BL");
            StreetTypes.Add("Avenue", "AV");

            StreetTypes.Add("Alley", "AL");
            StreetTypes.Add("Circle", "CI");
            StreetTypes.Add("Center", "CE");

            StreetTypes.Add("Cove", "CV");
            StreetTypes.Add("Crescent", "CR");
            StreetTypes.Add("Crossing", "XI");

            StreetTypes.Add("Court", "CT");
            StreetTypes.Add("Dale", "DA");
            StreetTypes.Add("Drive", "DR");

            StreetTypes.Add("Expressway", "EX");
            StreetTypes.Add("Freeway", "FY");
            StreetTypes.Add("Garden", "GA");

            StreetTypes.Add("Grove", "GR");
            StreetTypes.Add("Hill", "HI");
            StreetTypes.Add("Heights", "HE");

            StreetTypes.Add("Hieghts", "HE");
            StreetTypes.Add("Highway", "HY");
            StreetTypes.Add("Knoll", "KN");

            StreetTypes.Add("Lane", "LN");
            StreetTypes.Add("Loop", "LP");
            StreetTypes.Add("Mall", "MA");

            StreetTypes.Add("Oval", "OV");
            StreetTypes.Add("Path", "PA");
            StreetTypes.Add("Pike", "PI");

            StreetTypes.Add("Park", "PK");
            StreetTypes.Add("Place", "PL");
            StreetTypes.Add("Point", "PT");

            StreetTypes.Add("Parkway", "PY");
            StreetTypes.Add("Plaza", "PZ");
            StreetTypes.Add("Road", "RD");

            StreetTypes.Add("Run", "RU");
            StreetTypes.Add("Row", "RO");
            StreetTypes.Add("Route", "RT");

            StreetTypes.Add("Square", "SQ");
            StreetTypes.Add("Terrace", "TE");
            StreetTypes.Add("Turnpike", "TP");

            StreetTypes.Add("Trail", "TR");
            StreetTypes.Add("Thruway", "TY");
            StreetTypes.Add("viaduct", "VI");


            // Short forms are listed with and without a period, because the period has to match
            // exactly.
            StreetTypes.Add("AL", "AL");
            StreetTypes.Add("AL.", "AL");
            StreetTypes.Add("Ave", "AV");
            StreetTypes.Add("Ave.", "AV");
            StreetTypes.Add("Ci", "CI");
            StreetTypes.Add("Ci.", "CI");
            StreetTypes.Add("Cl", "CI");
            StreetTypes.Add("Cl.", "CI");
            StreetTypes.Add("Cv", "CV");
            StreetTypes.Add("Cv.", "CV");
            StreetTypes.Add("Ct", "CT");
            StreetTypes.Add("Ct.", "CT");
            StreetTypes.Add("Da", "DA");
            StreetTypes.Add("Da.", "DA");
            StreetTypes.Add("Drv", "DR");
            StreetTypes.Add("Drv.", "DR");
            StreetTypes.Add("Dr", "DR");
            StreetTypes.Add("Dr.", "DR");
            StreetTypes.Add("Ex", "EX");
            StreetTypes.Add("Ex.", "EX");
            StreetTypes.Add("Fy", "FY");
            StreetTypes.Add("Fy.", "FY");
            StreetTypes.Add("Frwy", "FY");
            StreetTypes.Add("Frwy.", "FY");
            StreetTypes.Add("Ga", "GA");
            StreetTypes.Add("Ga.", "GA");
            StreetTypes.Add("Gr", "GR");
            StreetTypes.Add("Gr.", "GR");
            StreetTypes.Add("Hi", "HI");
            StreetTypes.Add("Hi.", "HI");
            StreetTypes.Add("Hl", "HL");
            StreetTypes.Add("Hl.", "HL");
            StreetTypes.Add("He", "HE");
            StreetTypes.Add("He.", "HE");
            StreetTypes.Add("Hghts", "HE");
            StreetTypes.Add("Hghts.", "HE");
            StreetTypes.Add("Hy", "HY");
            StreetTypes.Add("Hy.", "HY");
            StreetTypes.Add("Hwy", "HY");
            StreetTypes.Add("Hwy.", "HY");
            StreetTypes.Add("Kn", "KN");
            StreetTypes.Add("Kn.", "KN");
            StreetTypes.Add("Kl", "KL");
            StreetTypes.Add("Kl.", "KL");
            StreetTypes.Add("Ln", "LN");
            StreetTypes.Add("Ln.", "LN");
            StreetTypes.Add("Lp", "LP");
            StreetTypes.Add("Lp.", "LP");
            StreetTypes.Add("Ma", "MA");
            StreetTypes.Add("Ma.", "MA");
            StreetTypes.Add("Ov", "OV");
            StreetTypes.Add("Ov.", "OV");
            StreetTypes.Add("Pa", "PA");
            StreetTypes.Add("Pa.", "PA");
            StreetTypes.Add("Pl", "PL");
            StreetTypes.Add("Pl.", "PL");
            StreetTypes.Add("Pt", "PT");
            StreetTypes.Add("Pt.", "PT");
            StreetTypes.Add("Py", "PY");
            StreetTypes.Add("Py.", "PY");
            StreetTypes.Add("Pkwy", "PY");
            StreetTypes.Add("Pkwy.", "PY");
            StreetTypes.Add("Pz", "PZ");
            StreetTypes.Add("Pz.", "PZ");
            StreetTypes.Add("Rt", "RT");
            StreetTypes.Add("Rt.", "RT");
            StreetTypes.Add("Rte", "RT");
            StreetTypes.Add("Sq", "SQ");
            StreetTypes.Add("Sq.", "SQ");
            // Two-word spellings match only when both words end the name. A shorter key such as
            // "Way" may be found first, depending on enumeration order.
            StreetTypes.Add("Express Way", "EX");
            StreetTypes.Add("Park Way", "PY");
            StreetTypes.Add("Thru Way", "TY");
            StreetTypes.Add("Via Duct", "VI");
            StreetTypes.Add("Bl", "BL");
            StreetTypes.Add("Bl.", "BL");
            StreetTypes.Add("Boul", "BL");
            StreetTypes.Add("Boul.", "BL");
            StreetTypes.Add("Bvd", "BL");
            StreetTypes.Add("Bvd.", "BL");
            // "Way" is the only key ending in "way", so "Main Way" and "Main Express Way" can both
            // reach "WY" as well as the two-word entries above.
            StreetTypes.Add("Way", "WY");


        }

        /// <summary>
        /// Looks for a direction as the first word of the name, written either as its abbreviation
        /// or in full, and returns its abbreviation, or "" if there is none. On a match, the ref
        /// gets the index just past the one whitespace character after the direction, so
        /// Substring(start) is the rest of the name. Example: "NE Main" gives "NE" with start 3.
        /// The ref value passed in is never read, and a null name throws.
        /// </summary>
        public string GetStreetDirection(string StreetName, ref int StreetNameOnlyStart)
        {
            // Order matters: single directions are tried before compound ones. For "NorthEast
            // Main", the North check passes on "n" and then "north", but the character after
            // "north" is 'e', not whitespace, so it fails. The NorthEast entry then matches the
            // full word, with start 10.
            string[] Directions = { "East", "West", "North", "South", "NorthEast", "NorthWest", "SouthWest", "SouthEast" };
            foreach (string Direction in Directions)
            {
                // CheckStreetDirection resets the ref to zero before each test, so a failed test
                // leaves nothing behind.
                if (CheckStreetDirection(StreetName, ref StreetNameOnlyStart, Direction))
                {
                    return GetStreetDirectionAbbreviation(Direction);
                }
            }

            // A start of zero makes Substring(start) the whole name. A bare direction such as
            // "North", with nothing after it, also ends up here.
            StreetNameOnlyStart = 0;
            return "";

        }

        /// <summary>
        /// Reports whether the trimmed name ends with a space followed by StreetType, ignoring
        /// case. It also sets the ref to the index, in the untrimmed string, of that space, or to
        /// zero. A name made only of the type, such as "St", never matches, because there is no
        /// space before it.
        /// </summary>
        private bool CheckStreetType(string StreetNameWithType, ref int StreetNameTypeStart, string StreetType)
        {
            StreetNameTypeStart = 0;
            int TotalLength = StreetNameWithType.Length;
            // Trimming both ends lets trailing whitespace pass the EndsWith test. The index is
            // then rebuilt from the leading count alone, so the trailing whitespace does not
            // affect it.
            string StreetNameNoWhiteSpace = StreetNameWithType.Trim();
            // This counts only the leading whitespace, so the index computed below refers to
            // positions in the caller's untrimmed string.
            int LeadingWhiteSpace = TotalLength - StreetNameWithType.TrimStart().Length;

            StreetNameNoWhiteSpace = StreetNameNoWhiteSpace.ToLower();
            // The leading space forces a whole-word match: "Forest" does not end with " st", so it
            // is not read as Street.
            string StreetTypeLower = " " + StreetType.ToLower();
            if (StreetNameNoWhiteSpace.EndsWith(StreetTypeLower))
            {
                // The trimmed length minus the key length (including its space) is the position of
                // that space within the trimmed text, and adding the leading count maps it back.
                // Example: "  Main St" gives 2 + 7 - 3 = 6, the space before "St".
                StreetNameTypeStart = LeadingWhiteSpace + StreetNameNoWhiteSpace.Length - StreetTypeLower.Length;
                return true;

            }

            // The ref stays at zero on failure, the value set at the top.
            return false;
        }

        /// <summary>
        /// Maps a key to its code, or returns "" when the key is absent. The cast is needed because
        /// HybridDictionary stores values as object, and every value added here is a string.
        /// </summary>
        private string GetCingularStreetTypeAbbreviation(string StreetType)
        {
            // Contains keeps an absent key from reaching the cast, so "" is returned instead.
            if (CingularStreetTypes.Contains(StreetType))
            {
                return (string)CingularStreetTypes[StreetType];

            }

            return "";

        }

        /// <summary>
        /// Same lookup as the helper above, but against StreetTypes.
        /// </summary>
        private string GetStreetTypeAbbreviation(string StreetType)
        {
            if (StreetTypes.Contains(StreetType))
            {
                return (string)StreetTypes[StreetType];

            }

            return "";


        }


        /// <summary>
        /// Turns one of the eight full direction words into its one- or two-letter abbreviation.
        /// CheckStreetDirection also uses it to get the short form it tests before the full word.
        /// </summary>
        private string GetStreetDirectionAbbreviation(string Direction)
        {
            // The switch compares strings exactly and with case, so only the capitalized words
            // used in GetStreetDirection's array match. Any other string, including "northeast",
            // returns "".
            switch (Direction)
            {
                case "North":
                    return "N";
                case "South":
                    return "S";
                case "East":
                    return "E";
                case "West":
                    return "W";
                case "NorthEast":
                    return "NE";
                case "NorthWest":
                    return "NW";
                case "SouthWest":
                    return "SW";
                case "SouthEast":
                    return "SE";


            }
            return "";

        }


        /// <summary>
        /// Tests the abbreviation first and the full word only when the abbreviation is not
        /// followed by whitespace. A compound word such as "northeast" does not begin with "ne",
        /// so the branch is also entered when the name begins with the full word.
        /// </summary>
        private bool CheckStreetDirection(string StreetName, ref int StreetNameOnlyStart, string Direction)
        {

            // The reset makes a failed check always report zero, whatever an earlier call left in
            // the ref.
            StreetNameOnlyStart = 0;

            int TotalLength = StreetName.Length;
            string StreetNameNoWhiteSpace = StreetName.Trim();
            // The leading count is added back to each start computed below, so the result indexes
            // the caller's untrimmed string. Example: "  N Main" gives 2 + 1 + 1 = 4, the 'M'.
            int LeadingWhiteSpace = TotalLength - StreetName.TrimStart().Length;

            StreetNameNoWhiteSpace = StreetNameNoWhiteSpace.ToLower();
            string DirectionLower = Direction.ToLower();
            // The abbreviation is used lowercased for StartsWith and by its length for indexing.
            // Since lowercasing keeps the length, both refer to the same prefix.
            string DirectionAbbreviation = GetStreetDirectionAbbreviation(Direction);
            // This passes whenever either prefix is present, even when it is not a separate word.
            // "Newport" passes for North on "n" and is turned down only by the checks inside.
            if (StreetNameNoWhiteSpace.StartsWith(DirectionAbbreviation.ToLower()) || StreetNameNoWhiteSpace.StartsWith(DirectionLower))
            {
                // This guards the character index below: with nothing after the abbreviation, such
                // as a name that is just "N", no whitespace can follow, so there is no match.
                if (StreetNameNoWhiteSpace.Length > DirectionAbbreviation.Length)
                {
                    // Any whitespace character counts, so a tab after the abbreviation separates
                    // it just as a space does.
                    if (char.IsWhiteSpace(StreetNameNoWhiteSpace[DirectionAbbreviation.Length]))
                    {
                        // The +1 skips exactly one whitespace character. With two spaces after
                        // "N", the start lands on the second space rather than on the name.
                        StreetNameOnlyStart = LeadingWhiteSpace + DirectionAbbreviation.Length + 1;
                        return true;
                    }
                    else
                    {
                        // The full word needs its own length and whitespace checks, since the
                        // test above may have passed on only the abbreviation's letters.
                        if ((StreetNameNoWhiteSpace.StartsWith(DirectionLower)) && (StreetNameNoWhiteSpace.Length > DirectionLower.Length) && (char.IsWhiteSpace(StreetNameNoWhiteSpace[DirectionLower.Length])))
                        {
                            // Example: "South Main" fails the abbreviation test because 'o'
                            // follows "s". "south" then has length 5 and a space at index 5, so
                            // start = 0 + 5 + 1 = 6, the 'M'.
                            StreetNameOnlyStart = LeadingWhiteSpace + DirectionLower.Length + 1;
                            return true;

                        }
                    }
                }
            }
            // False covers three cases: the name starts with neither form, the matched letters run
            // into more letters (as in "Newport" for "n"), or no text follows the direction.
            return false;

        }




    }
}
