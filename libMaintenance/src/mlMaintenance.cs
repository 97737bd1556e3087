/*
 * Supplies the language table used by the maintenance plug-in and its reset dialog. Each row holds
 * three StringStore entries. The first entry of each row is the key that other code passes to get
 * or getOrNot: for example, the RefreshData node labels, the NodeSelected notifications, and the
 * frmReset texts under keys GetString0 to GetString9.
 */
using libSmartCard.UI;
using App.Text;

namespace libMaintenance
{
    public partial class mlMaintenance : mL
    {
        public mlMaintenance(Languages l)
            : base(l)
        {
            // The table is assigned only after base(l) has run, so it is not yet filled while the
            // base constructor runs. Keys the Maintenance and frmReset code look up must appear
            // here as the first entry of a row.
            sData = new string[,] {
                { StringStore.GetString25(),  StringStore.GetString26(),  StringStore.GetString27()  },
                { StringStore.GetString28(),  StringStore.GetString29(),  StringStore.GetString30()  },
                { StringStore.GetString31(),  StringStore.GetString32(),  StringStore.GetString33()  },
                { StringStore.GetString34(),  StringStore.GetString35(),  StringStore.GetString35()  },
                { StringStore.GetString36(),  StringStore.GetString37(),  StringStore.GetString38()  },
                { StringStore.GetString39(),  StringStore.GetString40(),  StringStore.GetString41()  },
                { StringStore.GetString42(),  StringStore.GetString43(),  StringStore.GetString44()  },
                { StringStore.GetString45(),  StringStore.GetString46(),  StringStore.GetString47()  },
                { StringStore.GetString48(),  StringStore.GetString49(),  StringStore.GetString50()  },
                { StringStore.GetString51(),  StringStore.GetString52(),  StringStore.GetString53()  },
                { StringStore.GetString54(),  StringStore.GetString55(),  StringStore.GetString56()  },
                { StringStore.GetString57(),  StringStore.GetString58(),  StringStore.GetString59()  },
                { StringStore.GetString60(),  StringStore.GetString61(),  StringStore.GetString62()  },
                { StringStore.GetString63(),  StringStore.GetString64(),  StringStore.GetString65()  },
                { StringStore.GetString66(),  StringStore.GetString67(),  StringStore.GetString68()  },
                { StringStore.GetString69(),  StringStore.GetString70(),  StringStore.GetString71()  },
                { StringStore.GetString72(),  StringStore.GetString73(),  StringStore.GetString74()  },
                { StringStore.GetString75(),  StringStore.GetString76(),  StringStore.GetString77()  },
                { StringStore.GetString78(),  StringStore.GetString79(),  StringStore.GetString79()  },
                { StringStore.GetString80(),  StringStore.GetString81(),  StringStore.GetString82()  },
                { StringStore.GetString83(),  StringStore.GetString52(),  StringStore.GetString53()  },
                { StringStore.GetString84(),  StringStore.GetString85(),  StringStore.GetString86()  },
                { StringStore.GetString87(),  StringStore.GetString88(),  StringStore.GetString89()  },
                { StringStore.GetString90(),  StringStore.GetString91(),  StringStore.GetString92()  },
                { StringStore.GetString93(),  StringStore.GetString94(),  StringStore.GetString95()  },
                { StringStore.GetString96(),  StringStore.GetString97(),  StringStore.GetString98()  },
                { StringStore.GetString99(),  StringStore.GetString29(),  StringStore.GetString100() },
                { StringStore.GetString101(), StringStore.GetString102(), StringStore.GetString103() },
                { StringStore.GetString104(), StringStore.GetString105(), StringStore.GetString105() },
                { StringStore.GetString106(), StringStore.GetString107(), StringStore.GetString107() },
                { StringStore.GetString108(), StringStore.GetString109(), StringStore.GetString110() },
                { StringStore.GetString111(), StringStore.GetString112(), StringStore.GetString113() },
                { StringStore.GetString114(), StringStore.GetString115(), StringStore.GetString116() },
                { StringStore.GetString117(), StringStore.GetString118(), StringStore.GetString119() },
                { StringStore.GetString120(), StringStore.GetString121(), StringStore.GetString122() },
                { StringStore.GetString123(), StringStore.GetString124(), StringStore.GetString125() },
                { StringStore.GetString126(), StringStore.GetString127(), StringStore.GetString128() },
                { StringStore.GetString129(), StringStore.GetString130(), StringStore.GetString131() },
                { StringStore.GetString132(), StringStore.GetString133(), StringStore.GetString134() },
                { StringStore.GetString135(), StringStore.GetString136(), StringStore.GetString137() },
                { StringStore.GetString138(), StringStore.GetString139(), StringStore.GetString140() },
                { StringStore.GetString141(), StringStore.GetString142(), StringStore.GetString143() },
                { StringStore.GetString144(), StringStore.GetString145(), StringStore.GetString146() },
                { StringStore.GetString147(), StringStore.GetString148(), StringStore.GetString149() },
                { StringStore.GetString150(), StringStore.GetString151(), StringStore.GetString152() },
                { StringStore.GetString153(), StringStore.GetString154(), StringStore.GetString155() },
                { StringStore.GetString156(), StringStore.GetString157(), StringStore.GetString158() },
                { StringStore.GetString0(),   StringStore.GetString159(), StringStore.GetString160() },
                { StringStore.GetString1(),   StringStore.GetString161(), StringStore.GetString162() },
                { StringStore.GetString2(),   StringStore.GetString13(),  StringStore.GetString163() },
                { StringStore.GetString3(),   StringStore.GetString3(),   StringStore.GetString3()   },
                { StringStore.GetString4(),   StringStore.GetString21(),  StringStore.GetString164() },
                { StringStore.GetString5(),   StringStore.GetString14(),  StringStore.GetString165() },
                { StringStore.GetString6(),   StringStore.GetString166(), StringStore.GetString167() },
                { StringStore.GetString7(),   StringStore.GetString12(),  StringStore.GetString53()  },
                { StringStore.GetString8(),   StringStore.GetString11(),  StringStore.GetString168() },
                { StringStore.GetString9(),   StringStore.GetString24(),  StringStore.GetString169() },
                { StringStore.GetString170(), StringStore.GetString171(), StringStore.GetString172() },
                { StringStore.GetString173(), StringStore.GetString174(), StringStore.GetString175() },
                { StringStore.GetString176(), StringStore.GetString177(), StringStore.GetString178() },
                { StringStore.GetString179(), StringStore.GetString180(), StringStore.GetString181() },
                { StringStore.GetString182(), StringStore.GetString183(), StringStore.GetString184() },
                { StringStore.GetString185(), StringStore.GetString186(), StringStore.GetString187() },
                { StringStore.GetString114(), StringStore.GetString115(), StringStore.GetString116() },
                { StringStore.GetString117(), StringStore.GetString118(), StringStore.GetString119() },
            };
        }
    }
}
