/*
 * Language table for the custom forms. The constructor passes the language to the base class and
 * fills sData. The forms call get with the key constants that begin each row, such as Commons8 for
 * the title of frmAGB and AGB for its file name.
 */
using libSmartCard.UI;
using System.Windows.Forms;

namespace libCustomUI
{
    public class mlPritazo : mL
    {
        
        
        public mlPritazo(Languages l) : base(l)
        {
            // Twelve rows of three constants each; in the Member, Commons1 and Commons2 rows a
            // constant recurs, so those columns hold the same entry.
            sData = new string[,] { 
                {GlobalSuppress.Member,GlobalSuppress.Mitglied,GlobalSuppress.Mitglied},
                {GlobalSuppress.FirstRow,GlobalSuppress.FirstRowDE,GlobalSuppress.FirstRowFR},
                {GlobalSuppress.SecondRow,GlobalSuppress.SecondRowDE,GlobalSuppress.SecondRowEN},
                {GlobalSuppress.ThirdRow,GlobalSuppress.ThirdRowDE,GlobalSuppress.ThirdRowFR},
                {GlobalSuppress.Commons1,GlobalSuppress.Commons1,GlobalSuppress.Commons1FR},
                {GlobalSuppress.Commons2,GlobalSuppress.Commons2,GlobalSuppress.Commons2},
                {GlobalSuppress.Commons3,GlobalSuppress.ResourceInfoLangDE,GlobalSuppress.ResourceInfoFr},
                {GlobalSuppress.Commons6,GlobalSuppress.ApplicationLangCH,GlobalSuppress.ApplicationEN},
                {GlobalSuppress.Commons4,GlobalSuppress.MsgLangCH,GlobalSuppress.MessageEN},
                {GlobalSuppress.Commons5,GlobalSuppress.MailAddressLangCH,GlobalSuppress.TransmitAddress},
                {GlobalSuppress.Commons8,GlobalSuppress.frmAGBAGB,GlobalSuppress.TermsCes},
                {GlobalSuppress.AGB,GlobalSuppress.language,GlobalSuppress.AGBLangFR},

        };
        }
    }
        
 }
