/*
 * Fills the translation table that frmMain's texts.get looks up. Each row starts with the same key
 * that frmMain passes to get, followed by two more entries that the base class mL chooses between
 * according to its language. Some rows repeat their key as one of those entries, such as the rows
 * for CachedText42, 43, 44 and 45, and some entries are CachedText0, the value frmMain also uses
 * as its no-text marker. A key that frmMain looks up must have a row here. The entry for
 * CachedText41's row is CachedText48, the same text the designer gives the balloon at start-up.
 */
using App.Text.Primary;

namespace SmartNotifier
{
    public class mlNotifier : libSmartCard.UI.mL
    {
        public mlNotifier(libSmartCard.UI.Languages l)
            : base(l)
        {
            sData = new string[,]
            {
                { StringTable.CachedText46(), StringTable.CachedText0(), StringTable.CachedText70() },
                { StringTable.CachedText47(), StringTable.CachedText71(), StringTable.CachedText0() },
                { StringTable.CachedText42(), StringTable.CachedText42(), StringTable.CachedText72() },
                { StringTable.CachedText43(), StringTable.CachedText43(), StringTable.CachedText73() },
                { StringTable.CachedText44(), StringTable.CachedText44(), StringTable.CachedText74() },
                { StringTable.CachedText45(), StringTable.CachedText75(), StringTable.CachedText45() },
                { StringTable.CachedText40(), StringTable.CachedText76(), StringTable.CachedText9() },
                { StringTable.CachedText3(), StringTable.CachedText77(), StringTable.CachedText78() },
                { StringTable.CachedText12(), StringTable.CachedText79(), StringTable.CachedText80() },
                { StringTable.CachedText13(), StringTable.CachedText81(), StringTable.CachedText82() },
                { StringTable.CachedText14(), StringTable.CachedText83(), StringTable.CachedText84() },
                { StringTable.CachedText37(), StringTable.CachedText85(), StringTable.CachedText86() },
                { StringTable.CachedText20(), StringTable.CachedText87(), StringTable.CachedText88() },
                { StringTable.CachedText19(), StringTable.CachedText89(), StringTable.CachedText90() },
                { StringTable.CachedText35(), StringTable.CachedText91(), StringTable.CachedText92() },
                { StringTable.CachedText33(), StringTable.CachedText93(), StringTable.CachedText94() },
                { StringTable.CachedText31(), StringTable.CachedText95(), StringTable.CachedText96() },
                { StringTable.CachedText32(), StringTable.CachedText97(), StringTable.CachedText98() },
                { StringTable.CachedText24(), StringTable.CachedText99(), StringTable.CachedText100() },
                { StringTable.CachedText30(), StringTable.CachedText101(), StringTable.CachedText102() },
                { StringTable.CachedText22(), StringTable.CachedText103(), StringTable.CachedText104() },
                { StringTable.CachedText41(), StringTable.CachedText48(), StringTable.CachedText105() }
            };
        }
    }
}
