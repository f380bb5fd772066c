namespace SelneRen.Gardadex.GeneralPurposeClasses
{
    /// <summary>
    /// A key with the text shown for it in lists.
    /// </summary>
    public class KeyValuePair
    {
        private string key;
        private string val;

        public string Key
        {
            get { return key; }
            set { key = value; }
        }

        /// <summary>
        /// The shown text (lists bind to it by name).
        /// </summary>
        public string Value
        {
            get { return val; }
            set { val = value; }
        }

        public KeyValuePair()
        {
        }

        public KeyValuePair(string key, string val)
        {
            this.key = key;
            this.val = val;
        }

        public override string ToString()
        {
            return Value;
        }
    }
}
