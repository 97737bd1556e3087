/*
 * Fills the inherited language table for the card manager form with its localized texts. The
 * constructor first passes the chosen language to the mL base. It then assigns sData a 48-row,
 * three-column string array whose every cell is read from StringTable.
 */
using System.Windows.Forms;
using libSmartCard.UI;
using System.Security.Cryptography.X509Certificates;
using App.Strings;

#region Changelog
/** ****************************************************************************
* Changelog
* 
* [8.7.2010]
* Added mL stuff to make it multilingual
* * ****************************************************************************/
#endregion


namespace TCOS_CardManager
{
    /// <summary>
    /// Adds no members of its own. Its only work is filling sData, which is not declared here and
    /// so comes from mL or one of its bases.
    /// </summary>
    public class mlCardManager : mL
	{
        /// <summary>
        /// base(l) runs before this body, so whatever the base constructor does happens while sData
        /// still holds the value the base left there. The table below is in place only once this
        /// constructor returns. Each StringTable call is made once per instance, so the texts are
        /// fixed at construction time and a later language change needs a new instance.
        /// </summary>
        public mlCardManager(Languages l)
            : base(l)
		{
		#region sData
        	// The first index picks the row and the second the column. For example, sData[2, 0] is
        	// the GetString493 text and sData[47, 2] the GetString586 text. Several rows, such as
        	// the fourth with GetString496 twice, fill the second and third columns from the same
        	// call, so those two cells hold identical text. Any index into this table depends on
        	// row order, so inserting, removing or reordering rows shifts every later entry.
        	sData 	= new string[,] {{StringTable.GetString125(), StringTable.GetString490(), StringTable.GetString491()} 
		,{StringTable.GetString126(), StringTable.GetString415(), StringTable.GetString492()} 
		,{StringTable.GetString493(), StringTable.GetString494(), StringTable.GetString495()} 
		,{StringTable.GetString130(), StringTable.GetString496(), StringTable.GetString496()} 
		,{StringTable.GetString131(), StringTable.GetString497(), StringTable.GetString498()} 
		,{StringTable.GetString132(), StringTable.GetString437(), StringTable.GetString499()} 
		,{StringTable.GetString134(), StringTable.GetString500(), StringTable.GetString501()} 
		,{StringTable.GetString502(), StringTable.GetString503(), StringTable.GetString504()} 
		,{StringTable.GetString140(), StringTable.GetString418(), StringTable.GetString505()} 
		,{StringTable.GetString139(), StringTable.GetString506(), StringTable.GetString507()} 
		,{StringTable.GetString141(), StringTable.GetString424(), StringTable.GetString508()} 
		,{StringTable.GetString137(), StringTable.GetString421(), StringTable.GetString509()} 
		,{StringTable.GetString138(), StringTable.GetString462(), StringTable.GetString510()} 
		,{StringTable.GetString135(), StringTable.GetString405(), StringTable.GetString511()} 
		,{StringTable.GetString136(), StringTable.GetString408(), StringTable.GetString512()} 
		,{StringTable.GetString513(), StringTable.GetString40(), StringTable.GetString514()} 
		,{StringTable.GetString515(), StringTable.GetString516(), StringTable.GetString517()} 
		,{StringTable.GetString147(), StringTable.GetString518(), StringTable.GetString519()} 
		,{StringTable.GetString148(), StringTable.GetString520(), StringTable.GetString521()} 
		,{StringTable.GetString146(), StringTable.GetString522(), StringTable.GetString523()} 
		,{StringTable.GetString110(), StringTable.GetString524(), StringTable.GetString525()} 
		,{StringTable.GetString111(), StringTable.GetString526(), StringTable.GetString527()} 
		,{StringTable.GetString112(), StringTable.GetString528(), StringTable.GetString529()} 
		,{StringTable.GetString113(), StringTable.GetString530(), StringTable.GetString531()} 
		,{StringTable.GetString114(), StringTable.GetString532(), StringTable.GetString532()} 
		,{StringTable.GetString115(), StringTable.GetString533(), StringTable.GetString534()} 
		,{StringTable.GetString117(), StringTable.GetString535(), StringTable.GetString536()} 
		,{StringTable.GetString537(), StringTable.GetString538(), StringTable.GetString539()} 
		,{StringTable.GetString540(), StringTable.GetString541(), StringTable.GetString541()} 
		,{StringTable.GetString542(), StringTable.GetString543(), StringTable.GetString544()} 
		,{StringTable.GetString545(), StringTable.GetString546(), StringTable.GetString546()} 
		,{StringTable.GetString547(), StringTable.GetString548(), StringTable.GetString548()} 
		,{StringTable.GetString549(), StringTable.GetString453(), StringTable.GetString453()} 
		,{StringTable.GetString550(), StringTable.GetString551(), StringTable.GetString552()} 
		,{StringTable.GetString553(), StringTable.GetString554(), StringTable.GetString555()} 
		,{StringTable.GetString556(), StringTable.GetString557(), StringTable.GetString558()} 
		,{StringTable.GetString108(), StringTable.GetString559(), StringTable.GetString560()} 
		,{StringTable.GetString50(), StringTable.GetString561(), StringTable.GetString562()} 
		,{StringTable.GetString563(), StringTable.GetString564(), StringTable.GetString565()} 
		,{StringTable.GetString566(), StringTable.GetString567(), StringTable.GetString568()} 
		,{StringTable.GetString569(), StringTable.GetString570(), StringTable.GetString571()} 
		,{StringTable.GetString142(), StringTable.GetString572(), StringTable.GetString573()} 
		,{StringTable.GetString82(), StringTable.GetString574(), StringTable.GetString575()} 
		,{StringTable.GetString106(), StringTable.GetString576(), StringTable.GetString577()} 
		,{StringTable.GetString143(), StringTable.GetString578(), StringTable.GetString579()} 
		,{StringTable.GetString144(), StringTable.GetString580(), StringTable.GetString581()} 
		,{StringTable.GetString90(), StringTable.GetString582(), StringTable.GetString583()} 
		,{StringTable.GetString584(), StringTable.GetString585(), StringTable.GetString586()} 
        };
        #endregion
        }
	}
}
