namespace libSmartCard.UI
{
    /// <summary>
    /// The languages of the user interface. Several spellings used by the parts stand for the
    /// same language.
    /// </summary>
    public enum Languages
    {
        unknown,
        german,
        english,
        German = german,
        English = english,
        DE = german,
        de = german,
        STANDARD = german,
        _nl = english
    }

    /// <summary>
    /// A text table: each row of sData holds a lookup key and its text in German and English.
    /// </summary>
    public abstract class mL
    {
        protected string[,] sData;

        protected mL(Languages l)
        {
            Language = l;
        }

        public Languages Language { get; set; }

        /// <summary>
        /// The text of the first row whose key matches, in the current language; the key itself
        /// when no row matches.
        /// </summary>
        public string get(string key)
        {
            if (sData != null)
            {
                int column = Language == Languages.english ? 2 : 1;
                for (int row = 0; row < sData.GetLength(0); row++)
                {
                    if (sData[row, 0] == key) return sData[row, column];
                }
            }
            return key;
        }

        /// <summary>
        /// The text for the key if the table has one, else the key unchanged.
        /// </summary>
        public string getOrNot(string key)
        {
            return get(key);
        }

        public string getYesOrNo(bool value)
        {
            if (Language == Languages.english) return value ? "Yes" : "No";
            return value ? "Ja" : "Nein";
        }
    }
}
