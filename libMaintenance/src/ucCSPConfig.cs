/*
 * Shows and edits the smart-card cryptographic provider settings that live under
 * HKEY_LOCAL_MACHINE, together with version details of the provider DLLs, inside a toolbar-driven
 * user control. RefreshMe is the central step: it rebuilds the key/value view, calls readRegistry
 * and addDriverFileInfo to fill it and to load the setting fields, and then derives every menu's
 * enabled and checked state from those fields. Each menu click writes one string value through
 * persistRegistryKeyValue and then calls RefreshMe, so the screen always shows what is stored
 * rather than what was clicked. Card.isECC picks between the ECC and non-ECC key and file sets
 * throughout. The reset, profile export and service-restart handlers also act on the card's files,
 * the registry and a Windows service.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using Microsoft.Win32;
using System.IO;
using libSmartCard;
using libSmartCard.UI;
using System.Diagnostics;
using libInterface;
using System.Xml;
using System.Security.AccessControl;
using System.ServiceProcess;
using libSmartCard.Utility;
using App.Text;

namespace libMaintenance
{
    /// <summary>
    /// The base constructor takes a language wrapper built from the plug-in's language and the
    /// plug-in's extended-view flag. Overrides of updateLanguage and updateExtended keep this
    /// control's toolbar in step with those two settings.
    /// </summary>
    public class ucCSPConfig : ucLanguage
    {
        /// <summary>
        /// The owning plug-in, used for PIN entry before card writes and for reloading data on
        /// refresh.
        /// </summary>
        private Maintenance PlugIn = null;
        /// <summary>
        /// The connected card. Its isECC flag selects the key and file names in almost every
        /// method, and it receives the writes made by the reset.
        /// </summary>
        private SmartCard Card = null;
        /// <summary>
        /// Loaded by readRegistry. RefreshMe uses it to enable just one of the two binding menu
        /// items.
        /// </summary>
        private bool DisableMScardBinding;
        /// <summary>
        /// The last value readRegistry parsed. It starts at 0, and RefreshMe turns it into the
        /// enabled state of the six option items.
        /// </summary>
        private int EnableESC;
        /// <summary>
        /// Disposed and recreated on every RefreshMe, so rows are never added to an old view twice.
        /// </summary>
        private ucParamsView paramsView;
        /// <summary>
        /// 1 = Microsoft, 2 = VelleTro Desktop, 3 = both; readRegistry falls back to 3.
        /// </summary>
        private int PreferredProvider = 3;
        /// <summary>
        /// Ranges from 0 to 3. It is only set from the 64-bit key, and a value outside 1..3 falls
        /// back to 0.
        /// </summary>
        private int PreferredSignatureHash = 0;

        /// <summary>
        /// Provider DLL paths in four pairs: ECC and non-ECC for x64, for x86, and for a second
        /// file. Card.isECC picks one path from each pair.
        /// </summary>
        private String MicrosoftCSPFileX64 = StringStore.GetString212();
        private String MicrosoftCSPFileECCx64 = StringStore.GetString213();
        private String MicrosoftCSPFileX86 = StringStore.GetString214();
        private String MicrosoftCSPFileECCx86 = StringStore.GetString215();
        private String MicrosoftCSPFile2 = StringStore.GetString216();
        private String MicrosoftCSPFile2ECC = StringStore.GetString217();
        /// <summary>
        /// Registry key paths, both relative to LocalMachine. The X64 pair is always read and
        /// written, while the X86 pair is written only on 64-bit systems.
        /// </summary>
        private String RegistryKeyX64 = StringStore.GetString218();
        private String RegistryKeyECCX64 = StringStore.GetString219();
        private String RegistryKeyX86 = StringStore.GetString220();
        private String RegistryKeyECCX86 = StringStore.GetString221();
        /// <summary>
        /// readRegistry adds the three names below to this prefix to test whether their keys exist.
        /// The profile export also dumps the whole key.
        /// </summary>
        private String RegistryRootKey = StringStore.GetString222();
        /// <summary>
        /// Used only by the service-restart handler, which opens it writable.
        /// </summary>
        private String VelleTroRegistry = StringStore.GetString223();
        private String VelleTroDesktopName1 = StringStore.GetString224();
        private String VelleTroDesktopName2 = StringStore.GetString225();
        private String VelleTroDesktopName3 = StringStore.GetString226();
        private VersionInformation VersionInformation;
        private IContainer components = null;
        private ToolStrip toolStrip1;
        private Panel panel1;
        private ToolStripDropDownButton toolStripDropDownButtonDisable;
        private ToolStripMenuItem disableMSCardBindingEngineToolStripMenuItem2;
        private ToolStripMenuItem showMSCardBindingEngineToolStripMenuItem1;
        private OpenFileDialog openFileDialog1;
        private ToolStripDropDownButton toolStripDropDownButtonPrefVelleTro;
        private ToolStripMenuItem escSigning0ToolStripMenuItem;
        private ToolStripMenuItem escSigning1ToolStripMenuItem;
        private ToolStripMenuItem escSigning2ToolStripMenuItem;
        private ToolStripMenuItem escSigning3ToolStripMenuItem;
        private ToolStripMenuItem escSigning4ToolStripMenuItem;
        private ToolStripMenuItem escSigning5ToolStripMenuItem;
        private ToolStripDropDownButton toolStripDropDownButtonProvider;
        private ToolStripMenuItem preferredBothToolStripMenuItem;
        private ToolStripMenuItem preferredVelleTroDesktopToolStripMenuItem;
        private ToolStripMenuItem preferredMicrosoftToolStripMenuItem;
        private ToolStripMenuItem preferredSignatureHashToolStripMenuItem;
        private ToolStripSplitButton toolStripSplitButtonSignatureHash;
        private ToolStripMenuItem signatureHashDefaultToolStripMenuItem;
        private ToolStripMenuItem signatureHashSHA1ToolStripMenuItem;
        private ToolStripMenuItem signatureHashSHA256ToolStripMenuItem;
        private ToolStripMenuItem signatureHashAutomaticToolStripMenuItem;
        private ToolStripButton toolStripButtonReset;
        private ToolStripButton toolStripButtonMaintenance;
        private ToolStripButton toolStripButtonProfile;
        private ToolStripButton toolStripButtonRefresh;
        private SaveFileDialog saveFileDialog1;

        #region GUI-Stuff

        /// <summary>
        /// The order matters here. InitializeComponent must create the controls before anything
        /// touches them, and the Card and VersionInformation fields must be set before RefreshMe
        /// and updateExtended read them.
        /// </summary>
        public ucCSPConfig(Maintenance PlugIn, SmartCard Card, VersionInformation v)
            : base(new mlMaintenance(PlugIn.Language), PlugIn.v.ExtendedView)
        {
            InitializeComponent();
            this.Card = Card;
            VersionInformation = v;
            this.PlugIn = PlugIn;
            this.updateLanguage(myLanguage.Language);

            // Hides the provider menu in the public version from the start. updateExtended repeats
            // the same test, so the menu stays hidden when the extended view is switched on later.
            if (VersionInformation.Versiontype == VersionType.Public)
            {
                toolStripDropDownButtonProvider.Visible = false;
            }

            RefreshMe();
            this.updateExtended(v.ExtendedView);
        }

        /// <summary>
        /// Rebuilds the whole display from scratch and can be called again at any time. Every
        /// setter and the refresh button rely on it to bring the menus back in line with the
        /// registry after a write.
        /// </summary>
        public void RefreshMe()
        {
            if (paramsView != null) paramsView.Dispose();
            panel1.Controls.Clear();
            // The view's language wrapper is built with Languages.de whatever the control's
            // current language is. Row labels are translated separately through myLanguage when
            // they are added.
            paramsView = new ucParamsView(StringStore.GetString227(), new mlMaintenance(Languages.de));
            paramsView.Parent = panel1;
            paramsView.Dock = DockStyle.Fill;

            // readRegistry has to run before the menu logic below, because it sets EnableESC,
            // DisableMScardBinding, PreferredProvider and PreferredSignatureHash.
            readRegistry();
            addDriverFileInfo();

            // The reset button is only offered for non-ECC cards.
            toolStripButtonReset.Visible = !Card.isECC;

            // Every option item is disabled first, so a stored value outside 0..5 leaves all six
            // disabled, because no case below matches.
            escSigning0ToolStripMenuItem.Enabled = false;
            escSigning1ToolStripMenuItem.Enabled = false;
            escSigning2ToolStripMenuItem.Enabled = false;
            escSigning3ToolStripMenuItem.Enabled = false;
            escSigning4ToolStripMenuItem.Enabled = false;
            escSigning5ToolStripMenuItem.Enabled = false;


            // Each case enables every item except the one that matches the stored value, so the
            // current option cannot be chosen again. For example, EnableESC = 2 disables only item
            // 2 and leaves 0, 1, 3, 4 and 5 enabled.
            switch (EnableESC)
            {
                case 0:
                    escSigning1ToolStripMenuItem.Enabled = true;
                    escSigning2ToolStripMenuItem.Enabled = true;
                    escSigning3ToolStripMenuItem.Enabled = true;
                    escSigning4ToolStripMenuItem.Enabled = true;
                    escSigning5ToolStripMenuItem.Enabled = true;
                    escSigning0ToolStripMenuItem.Enabled = false;
                    break;
                case 1:
                    escSigning1ToolStripMenuItem.Enabled = false;
                    escSigning2ToolStripMenuItem.Enabled = true;
                    escSigning3ToolStripMenuItem.Enabled = true;
                    escSigning4ToolStripMenuItem.Enabled = true;
                    escSigning5ToolStripMenuItem.Enabled = true;
                    escSigning0ToolStripMenuItem.Enabled = true;
                    break;
                case 2:
                    escSigning1ToolStripMenuItem.Enabled = true;
                    escSigning2ToolStripMenuItem.Enabled = false;
                    escSigning3ToolStripMenuItem.Enabled = true;
                    escSigning4ToolStripMenuItem.Enabled = true;
                    escSigning5ToolStripMenuItem.Enabled = true;
                    escSigning0ToolStripMenuItem.Enabled = true;
                    break;
                case 3:
                    escSigning1ToolStripMenuItem.Enabled = true;
                    escSigning2ToolStripMenuItem.Enabled = true;
                    escSigning3ToolStripMenuItem.Enabled = false;
                    escSigning4ToolStripMenuItem.Enabled = true;
                    escSigning5ToolStripMenuItem.Enabled = true;
                    escSigning0ToolStripMenuItem.Enabled = true;
                    break;
                case 4:
                    escSigning1ToolStripMenuItem.Enabled = true;
                    escSigning2ToolStripMenuItem.Enabled = true;
                    escSigning3ToolStripMenuItem.Enabled = true;
                    escSigning4ToolStripMenuItem.Enabled = false;
                    escSigning5ToolStripMenuItem.Enabled = true;
                    escSigning0ToolStripMenuItem.Enabled = true;
                    break;
                case 5:
                    escSigning1ToolStripMenuItem.Enabled = true;
                    escSigning2ToolStripMenuItem.Enabled = true;
                    escSigning3ToolStripMenuItem.Enabled = true;
                    escSigning4ToolStripMenuItem.Enabled = true;
                    escSigning5ToolStripMenuItem.Enabled = false;
                    escSigning0ToolStripMenuItem.Enabled = true;
                    break;
            }

            // Only the opposite action is offered. When binding is disabled, just the "show" item
            // can be clicked.
            disableMSCardBindingEngineToolStripMenuItem2.Enabled = !DisableMScardBinding;
            showMSCardBindingEngineToolStripMenuItem1.Enabled = DisableMScardBinding;

            // PreferredProvider is always 1, 2 or 3 after readRegistry, so exactly one of these
            // items is checked.
            preferredMicrosoftToolStripMenuItem.Checked = PreferredProvider == 1;
            preferredVelleTroDesktopToolStripMenuItem.Checked = PreferredProvider == 2;
            preferredBothToolStripMenuItem.Checked = PreferredProvider == 3;

            signatureHashDefaultToolStripMenuItem.Checked = PreferredSignatureHash == 0;
            signatureHashSHA1ToolStripMenuItem.Checked = PreferredSignatureHash == 1;
            signatureHashSHA256ToolStripMenuItem.Checked = PreferredSignatureHash == 2;
            signatureHashAutomaticToolStripMenuItem.Checked = PreferredSignatureHash == 3;

            // These four drop-downs write under HKEY_LOCAL_MACHINE, so they are greyed out when
            // the process is not elevated. Reset, export and refresh stay usable.
            if (!Helper.IsProcessElevated)
            {
                toolStripDropDownButtonProvider.Enabled = false;
                toolStripDropDownButtonDisable.Enabled = false;
                toolStripSplitButtonSignatureHash.Enabled = false;
                toolStripDropDownButtonPrefVelleTro.Enabled = false;
            }
        }

        /// <summary>
        /// Reads the 64-bit and 32-bit provider keys (the ECC variants for ECC cards) and adds rows
        /// to paramsView, loading the setting fields as it goes. Where both keys hold a value, the
        /// second key is read later, so its EnableESC and DisableMScardBinding overwrite the first.
        /// PreferredProvider and PreferredSignatureHash come only from the first key.
        /// </summary>
        public void readRegistry()
        {
            RegistryKey key = null;
            RegistryKey key2 = null;

            // An exception while opening is swallowed and leaves the key null. The key is then
            // reported as "no" and its whole block is skipped.
            try
            {
                key = Registry.LocalMachine.OpenSubKey(Card.isECC ? RegistryKeyECCX64 : RegistryKeyX64);
            }
            catch (Exception)
            {
            }
            try
            {
                key2 = Registry.LocalMachine.OpenSubKey(Card.isECC ? RegistryKeyECCX86 : RegistryKeyX86);
            }
            catch (Exception)
            {
            }

            // These two rows report whether each key exists, before any values from it are added.
            paramsView.addKey(myLanguage.get(StringStore.GetString87()), myLanguage.getYesOrNo(key != null));
            paramsView.addKey(myLanguage.get(StringStore.GetString90()), myLanguage.getYesOrNo(key2 != null));

            if (key != null)
            {
                String val;
                String val2;
                val = (String)key.GetValue(StringStore.GetString228());
                if (val != null)
                {
                    paramsView.addKey(StringStore.GetString228(), val);
                    EnableESC = int.Parse(val);
                }
                // Set to "both" before reading, so a missing value still gives 3. Out-of-range or
                // unparsable values give 3 as well: "0" fails the 1..3 test and "abc" makes
                // Convert throw, which is caught.
                PreferredProvider = 3;
                val = (String)key.GetValue(StringStore.GetString104());
                if (val != null)
                {
                    int i = 0;
                    try
                    {
                        i = Convert.ToInt32(val);
                        if ((i > 0) && (i <= 3))
                        {
                            PreferredProvider = i;
                        }
                    }
                    catch (Exception)
                    {
                    }
                }

                // The default branch covers 3, which is the only other possible value at this
                // point.
                switch (PreferredProvider)
                {
                    case 1:
                        paramsView.addKey(myLanguage.get(StringStore.GetString104()), StringStore.GetString229());
                        break;
                    case 2:
                        paramsView.addKey(myLanguage.get(StringStore.GetString104()), StringStore.GetString230());
                        break;
                    default:
                        paramsView.addKey(myLanguage.get(StringStore.GetString104()), StringStore.GetString231());
                        break;
                }
                // PreferredSignatureHash is reset to 0 only when the value exists. If it is
                // absent, the field keeps what it held before, which is 0 on the first read and
                // may be an earlier value after later refreshes.
                val2 = (String)key.GetValue(StringStore.GetString232());
                if (val2 != null)
                {
                    int i = 0;
                    PreferredSignatureHash = 0;
                    try
                    {
                        i = Convert.ToInt32(val2);
                        if ((i > 0) && (i <= 3))
                        {
                            PreferredSignatureHash = i;
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                // For example, a stored "2" gives i = 2, which passes the range test and selects
                // the case 2 label. A stored "7" leaves 0 and shows the default label.
                switch (PreferredSignatureHash)
                {
                    case 1:
                        paramsView.addKey(myLanguage.get(StringStore.GetString106()), StringStore.GetString233());
                        break;
                    case 2:
                        paramsView.addKey(myLanguage.get(StringStore.GetString106()), StringStore.GetString234());
                        break;
                    case 3:
                        paramsView.addKey(myLanguage.get(StringStore.GetString106()), StringStore.GetString235());
                        break;
                    default:
                        paramsView.addKey(myLanguage.get(StringStore.GetString106()), StringStore.GetString236());
                        break;
                }

                val = (String)key.GetValue(StringStore.GetString237());
                if (val != null)
                {
                    paramsView.addKey(myLanguage.get(StringStore.GetString156()), val);
                }
                // For ECC cards the binding flag sits directly in the main key, while non-ECC
                // cards keep it in a subkey. setDisableMScardBinding splits its write on isECC in
                // the same way.
                if (Card.isECC)
                {
                    val = (String)key.GetValue(StringStore.GetString238());
                    if (val != null)
                    {
                        // The comparison is made on the upper-cased text, so the stored casing
                        // does not matter. The setter stores bool.ToString(), which is "True" or
                        // "False".
                        DisableMScardBinding = (val.ToUpper() == StringStore.GetString203());
                    }
                    else
                    {
                        // A missing value counts as "not disabled".
                        DisableMScardBinding = false;
                    }
                    paramsView.addKey(myLanguage.get(StringStore.GetString108()), myLanguage.getYesOrNo(DisableMScardBinding));
                }
                else
                {

                    // If the subkey is missing, no binding row is added and DisableMScardBinding
                    // keeps its earlier value.
                    RegistryKey subK = key.OpenSubKey(StringStore.GetString239());
                    if (subK != null)
                    {
                        val = (String)subK.GetValue(StringStore.GetString238());
                        if (val != null)
                        {
                            DisableMScardBinding = (val.ToUpper() == StringStore.GetString203());
                        }
                        else
                        {
                            DisableMScardBinding = false;
                        }
                        paramsView.addKey(myLanguage.get(StringStore.GetString108()), myLanguage.getYesOrNo(DisableMScardBinding));
                        subK.Close();
                    }
                }
                key.Close();
            }

            // For the second key, labels come straight from StringStore and are not passed through
            // myLanguage. A value whose parse throws produces no row at all, because the catch
            // swallows the error after the switch has been skipped.
            if (key2 != null)
            {
                String val = (String)key2.GetValue(StringStore.GetString228());
                if (val != null)
                {
                    paramsView.addKey(StringStore.GetString240(), val);
                    EnableESC = int.Parse(val);
                }

                val = (String)key2.GetValue(StringStore.GetString104());
                // A missing provider value is replaced by a stored default string before parsing,
                // so the row still appears.
                if (val == null)
                {
                    val = StringStore.GetString241();
                }
                try
                {
                    int i = Convert.ToInt32(val);
                    // Unlike the first key, the second key is shown as-is and never written to
                    // PreferredProvider. An out-of-range number gets its own default label.
                    switch (i)
                    {
                        case 1:
                            paramsView.addKey(StringStore.GetString242(), StringStore.GetString229());
                            break;
                        case 2:
                            paramsView.addKey(StringStore.GetString242(), StringStore.GetString230());
                            break;
                        case 3:
                            paramsView.addKey(StringStore.GetString242(), StringStore.GetString231());
                            break;
                        default:
                            paramsView.addKey(StringStore.GetString242(), StringStore.GetString243());
                            break;
                    }
                }
                catch (Exception)
                {
                }


                val = (String)key2.GetValue(StringStore.GetString232());
                // The same substitution is used for the hash: a missing value is parsed from a
                // stored default rather than skipped.
                if (val == null)
                {
                    val = StringStore.GetString244();
                }
                try
                {
                    int i = Convert.ToInt32(val);
                    switch (i)
                    {
                        case 0:
                            paramsView.addKey(StringStore.GetString245(), StringStore.GetString236());
                            break;
                        case 1:
                            paramsView.addKey(StringStore.GetString245(), StringStore.GetString233());
                            break;
                        case 2:
                            paramsView.addKey(StringStore.GetString245(), StringStore.GetString234());
                            break;
                        case 3:
                            paramsView.addKey(StringStore.GetString245(), StringStore.GetString235());
                            break;
                        default:
                            paramsView.addKey(StringStore.GetString245(), StringStore.GetString246());
                            break;
                    }
                }
                catch (Exception)
                {
                }

                // When this subkey exists, it overwrites DisableMScardBinding from the first key,
                // so the binding menus follow the second key's value.
                RegistryKey subK2 = key2.OpenSubKey(StringStore.GetString239());
                if (subK2 != null)
                {
                    val = (String)subK2.GetValue(StringStore.GetString238());
                    if (val != null)
                    {
                        DisableMScardBinding = (val.ToUpper() == StringStore.GetString203());
                    }
                    else
                    {
                        DisableMScardBinding = false;
                    }
                    paramsView.addKey(myLanguage.get(StringStore.GetString108()) + StringStore.GetString247(), myLanguage.getYesOrNo(DisableMScardBinding));
                    subK2.Close();
                }
                key2.Close();
            }

            // Three presence checks: each name is appended to RegistryRootKey and tested by
            // opening it. Only the "is null" result is used.
            paramsView.addKey(VelleTroDesktopName1 + myLanguage.get(StringStore.GetString111()), myLanguage.getYesOrNo(Registry.LocalMachine.OpenSubKey(RegistryRootKey + VelleTroDesktopName1) != null));
            paramsView.addKey(VelleTroDesktopName2 + myLanguage.get(StringStore.GetString111()), myLanguage.getYesOrNo(Registry.LocalMachine.OpenSubKey(RegistryRootKey + VelleTroDesktopName2) != null));
            paramsView.addKey(VelleTroDesktopName3 + myLanguage.get(StringStore.GetString111()), myLanguage.getYesOrNo(Registry.LocalMachine.OpenSubKey(RegistryRootKey + VelleTroDesktopName3) != null));
        }

        /// <summary>
        /// Reports the first provider DLL, trying the x64 path first and then the x86 path, so at
        /// most one of the two is listed. It then reports the second DLL on its own. For example,
        /// on an ECC card with only the x86 ECC file present, the rows show that path with its
        /// FileVersion and debug flag.
        /// </summary>
        public void addDriverFileInfo()
        {
            String path = Card.isECC ? MicrosoftCSPFileECCx64 : MicrosoftCSPFileX64;
            if (File.Exists(path))
            {
                paramsView.addKey(myLanguage.get(StringStore.GetString120()), myLanguage.getYesOrNo(true));
                paramsView.addKey(myLanguage.get(StringStore.GetString123()), path);
                FileVersionInfo v = FileVersionInfo.GetVersionInfo(path);
                paramsView.addKey(myLanguage.get(StringStore.GetString126()), v.FileVersion);
                paramsView.addKey(myLanguage.get(StringStore.GetString129()), myLanguage.getYesOrNo(v.IsDebug));
            }
            else
            {
                path = Card.isECC ? MicrosoftCSPFileECCx86 : MicrosoftCSPFileX86;
                if (File.Exists(path))
                {
                    paramsView.addKey(myLanguage.get(StringStore.GetString120()), myLanguage.getYesOrNo(true));
                    paramsView.addKey(myLanguage.get(StringStore.GetString123()), path);
                    FileVersionInfo v = FileVersionInfo.GetVersionInfo(path);
                    paramsView.addKey(myLanguage.get(StringStore.GetString126()), v.FileVersion);
                    paramsView.addKey(myLanguage.get(StringStore.GetString129()), myLanguage.getYesOrNo(v.IsDebug));
                }
                else
                {
                    paramsView.addKey(myLanguage.get(StringStore.GetString120()), myLanguage.getYesOrNo(false));
                }
            }

            String path2 = Card.isECC ? MicrosoftCSPFile2ECC : MicrosoftCSPFile2;
            if (File.Exists(path2))
            {
                paramsView.addKey(myLanguage.get(StringStore.GetString132()), myLanguage.getYesOrNo(true));
                paramsView.addKey(myLanguage.get(StringStore.GetString135()), path2);
                FileVersionInfo v = FileVersionInfo.GetVersionInfo(path2);
                paramsView.addKey(myLanguage.get(StringStore.GetString138()), v.FileVersion);
                paramsView.addKey(myLanguage.get(StringStore.GetString141()), myLanguage.getYesOrNo(v.IsDebug));
            }
            else
            {
                paramsView.addKey(myLanguage.get(StringStore.GetString132()), myLanguage.getYesOrNo(false));
            }
        }

        /// <summary>
        /// Writes with the stored default key suffix, which is the suffix the ESC, provider, hash
        /// and ECC binding setters use.
        /// </summary>
        private bool persistRegistryKeyValue(String name, String value)
        {
            return persistRegistryKeyValue(StringStore.GetString188(), name, value);
        }

        /// <summary>
        /// Always writes under the X64 key plus the suffix, and also under the X86 key on a 64-bit
        /// system. The bool &amp;= evaluates both sides, so the second write is still attempted
        /// when the first fails. The result is true only if every attempted write succeeded.
        /// </summary>
        private bool persistRegistryKeyValue(String key, String name, String value)
        {
            bool result = persistRegistryKeyValueHelper((Card.isECC ? RegistryKeyECCX64 : RegistryKeyX64) + key, name, value);
            if (Helper.Is64BitSystem())
            {
                result &= persistRegistryKeyValueHelper((Card.isECC ? RegistryKeyECCX86 : RegistryKeyX86) + key, name, value);
            }
            return result;
        }

        /// <summary>
        /// CreateSubKey opens the key and creates any missing part of the path. Values are always
        /// stored as REG_SZ, which fits readRegistry's String casts. Both failure paths show their
        /// own message box and return false, so callers do not report the error again.
        /// </summary>
        private bool persistRegistryKeyValueHelper(String key, String name, String value)
        {
            try
            {
                RegistryKey k = Registry.LocalMachine.CreateSubKey(key, RegistryKeyPermissionCheck.ReadWriteSubTree);
                if (k != null)
                {
                    k.SetValue(name, value, RegistryValueKind.String);
                }
                else
                {
                    MessageBox.Show(myLanguage.get(StringStore.GetString144()), StringStore.GetString65(), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return false;
                }
                k.Close();
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, StringStore.GetString249(), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }
        }

        /// <summary>
        /// Stores the option number as text, for example 3 becomes "3". The write result is
        /// ignored, and RefreshMe re-reads the registry, so a failed write simply leaves the old
        /// state on screen.
        /// </summary>
        private void setDisableESC(int b)
        {
            this.persistRegistryKeyValue(StringStore.GetString228(), b.ToString());
            RefreshMe();
        }


        /// <summary>
        /// ECC cards write the flag into the main key, while non-ECC cards write it under an extra
        /// key suffix. The value is "True" or "False".
        /// </summary>
        private void setDisableMScardBinding(bool b)
        {
            if (Card.isECC)
            {
                persistRegistryKeyValue(StringStore.GetString238(), b.ToString());
            }
            else
            {
                persistRegistryKeyValue(StringStore.GetString250(), StringStore.GetString238(), b.ToString());
            }
            RefreshMe();
        }


        /// <summary>
        /// An unchanged choice is skipped, except for 3. Choosing "both" always rewrites, which
        /// also stores it explicitly when readRegistry only fell back to 3. The confirmation
        /// appears only if every write succeeded.
        /// </summary>
        private void setPrefProvider(int b)
        {
            if ((this.PreferredProvider == b) && (b != 3))
            {
                return;
            }
            if (this.persistRegistryKeyValue(StringStore.GetString104(), b.ToString()))
            {
                MessageBox.Show(StringStore.GetString251(), StringStore.GetString252(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            RefreshMe();
        }

        /// <summary>
        /// Any re-selection of the current hash is skipped. There is no exception for any value,
        /// unlike the provider setter.
        /// </summary>
        private void setPrefSigneHash(int b)
        {
            if (this.PreferredSignatureHash == b)
            {
                return;
            }
            if (this.persistRegistryKeyValue(StringStore.GetString232(), b.ToString()))
            {
                MessageBox.Show(StringStore.GetString253(), StringStore.GetString252(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            RefreshMe();
        }


        private void DisableMsCardBindingEngineToolStripMenuItem2Click(object sender, EventArgs e)
        {
            this.setDisableMScardBinding(true);
        }

        private void ShowMsCardBindingEngineToolStripMenuItem1Click(object sender, EventArgs e)
        {
            this.setDisableMScardBinding(false);
        }

        /// <summary>
        /// Each option item passes its own number to setDisableESC. That number is the value
        /// RefreshMe later compares with EnableESC.
        /// </summary>
        private void escSigning3ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.setDisableESC(3);
        }

        private void escSigning0ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.setDisableESC(0);
        }

        private void escSigning5ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.setDisableESC(5);
        }

        private void escSigning4ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.setDisableESC(4);
        }

        private void escSigning2ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.setDisableESC(2);
        }

        private void escSigning1ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.setDisableESC(1);
        }

        /// <summary>
        /// The steps run in a fixed order: confirmation dialog, PIN, application select, optional
        /// file rewrites, optional registry reset, file deletion and a final message. Any failure
        /// before the registry step returns early, and the steps already done stay applied. A file
        /// whose SelectFilebyID fails is skipped without a message.
        /// </summary>
        private void toolStripButtonReset_Click(object sender, EventArgs e)
        {
            frmReset f = new frmReset(myLanguage);
            // The dialog receives the list of deletable files and hands back the user's selection
            // in the same property, which is used for deletion at the end.
            f.CSPFiles = CSP.ListDeleteableCSPFiles(Card);
            if (f.ShowDialog() != DialogResult.OK)
            {
                return; //cencaled
            }

            // Nothing on the card is changed when PIN entry is declined or fails.
            if (!PlugIn.PinEnterIfNeeded(false))
            {
                return;
            }

            if (!Card.SelectApplicationbyAppID(CSP.AIDCSP).Success)
            {
                MessageBox.Show(StringStore.GetString254());
                return;
            }
            if (f.ResetCMAP)
            {
                // A fixed 1123-byte image: only the first four bytes are set, the rest are zero,
                // and it is written over the selected file.
                byte[] cmap_init = new byte[1123];
                cmap_init[0] = 4;
                cmap_init[1] = 94;
                cmap_init[2] = 0x04;
                cmap_init[3] = 61;
                if (Card.SelectFilebyID(CSP.CMAPFILE).Success)
                {
                    if (!Card.writeBinaryFile(cmap_init).Success)
                    {
                        MessageBox.Show(StringStore.GetString255());
                        return;
                    }
                }
            }

            if (f.ResetTSECMAP)
            {
                // Passes container index 0 and true to CSP.invalidateContainer. A false result
                // stops the reset.
                if (!CSP.invalidateContainer(0, Card, true))
                {
                    MessageBox.Show(StringStore.GetString256());
                    return;
                }
            }

            if (f.ResetCACHE)
            {
                // A 47-byte image with byte 0 and bytes 4 onward left zero.
                byte[] cacf_init = new byte[47];  /* CARDCF */
                cacf_init[1] = 6;
                cacf_init[2] = 0x04;
                cacf_init[3] = 61;
                if (Card.SelectFilebyID(CSP.CARDCF).Success)
                {
                    if (!Card.writeBinaryFile(cacf_init).Success)
                    {
                        MessageBox.Show(StringStore.GetString255());
                        return;
                    }
                }
            }

            if (f.ResetCARDAPPS)
            {
                // A fixed 13-byte record written as-is over the selected file.
                byte[] csca_init = { /* CARDAPPS */
                    0, 8, 4, 53, 0,
                    (byte)'m', (byte)'s', (byte)'c', (byte)'p',
                    0, 0, 0, 0                };
                if (Card.SelectFilebyID(CSP.CARDAPPS).Success)
                {
                    if (!Card.writeBinaryFile(csca_init).Success)
                    {
                        MessageBox.Show(StringStore.GetString255());
                        return;
                    }
                }
            }

            // Runs only when elevated and is skipped silently otherwise. The resource text is
            // written to a file in the user's application data folder, with the WOW6432 section
            // appended on 64-bit systems. An external process is started with that file in its
            // arguments, and the file is deleted after the process exits.
            if (f.ResetRegistry)
            {
                if (Helper.IsProcessElevated)
                {
                    String tempPath = Application.UserAppDataPath + VersionInformation.Separator;
                    // Any existing file of the same name is removed before it is recreated.
                    if (File.Exists(tempPath + StringStore.GetString257()))
                    {
                        File.Delete(tempPath + StringStore.GetString257());
                    }
                    Stream resetFileStream = new FileStream(tempPath + StringStore.GetString257(), FileMode.Create, FileAccess.ReadWrite);
                    StreamWriter resetFile = new StreamWriter(resetFileStream);
                    resetFile.Write(Properties.Resources.Reg);
                    if (Helper.Is64BitSystem())
                    {
                        resetFile.Write(Properties.Resources.RegWOW6432);
                    }
                    resetFile.Flush();
                    resetFile.Close();

                    Process p = Process.Start(StringStore.GetString258(), StringStore.GetString259() + tempPath + StringStore.GetString257());
                    // Blocks the UI thread until the started process finishes, so the temporary
                    // file is not deleted while it is still in use.
                    p.WaitForExit();
                    File.Delete(tempPath + StringStore.GetString257());
                }
            }

            // Runs whether or not the registry step ran, using the list the dialog returned.
            CSP.DeleteCSPFiles(Card, f.CSPFiles);

            MessageBox.Show(myLanguage.getOrNot(StringStore.GetString84()));
        }




        /// <summary>
        /// The base update comes first so that myLanguage holds the new language before these texts
        /// are looked up. Only the buttons and menu items listed here are retranslated, and the
        /// rest keep their designer text.
        /// </summary>
        public override void updateLanguage(Languages l)
        {
            base.updateLanguage(l);
            toolStripButtonMaintenance.Text = myLanguage.getOrNot(StringStore.GetString78());
            toolStripButtonMaintenance.ToolTipText = myLanguage.getOrNot(StringStore.GetString78());
            toolStripButtonProfile.Text = myLanguage.getOrNot(StringStore.GetString80());
            toolStripButtonProfile.ToolTipText = myLanguage.getOrNot(StringStore.GetString80());
            toolStripButtonReset.Text = myLanguage.getOrNot(StringStore.GetString83());
            toolStripButtonReset.ToolTipText = myLanguage.getOrNot(StringStore.GetString83());
            toolStripButtonRefresh.Text = myLanguage.getOrNot(StringStore.GetString57());
            toolStripButtonRefresh.ToolTipText = myLanguage.getOrNot(StringStore.GetString57());
            preferredSignatureHashToolStripMenuItem.Text = myLanguage.get(StringStore.GetString153());
            preferredSignatureHashToolStripMenuItem.ToolTipText = myLanguage.get(StringStore.GetString153());
            escSigning1ToolStripMenuItem.Text = myLanguage.get(StringStore.GetString170());
            escSigning2ToolStripMenuItem.Text = myLanguage.get(StringStore.GetString173());
            escSigning3ToolStripMenuItem.Text = myLanguage.get(StringStore.GetString176());
            escSigning4ToolStripMenuItem.Text = myLanguage.get(StringStore.GetString179());
            escSigning5ToolStripMenuItem.Text = myLanguage.get(StringStore.GetString182());
            escSigning0ToolStripMenuItem.Text = myLanguage.get(StringStore.GetString185());
        }

        /// <summary>
        /// Only the four configuring drop-downs depend on the extended view. Reset, profile export
        /// and refresh are not affected. The provider menu stays hidden in the public version.
        /// </summary>
        public override void updateExtended(bool extended)
        {
            toolStripDropDownButtonDisable.Visible = extended;
            toolStripDropDownButtonPrefVelleTro.Visible = extended;
            toolStripDropDownButtonProvider.Visible = extended && VersionInformation.Versiontype != VersionType.Public;
            toolStripSplitButtonSignatureHash.Visible = extended;
        }

        private void preferredBothToolStripMenuItem_Click(object sender, EventArgs e)
        {
            setPrefProvider(3);
        }

        private void preferredVelleTroDesktopToolStripMenuItem_Click(object sender, EventArgs e)
        {
            setPrefProvider(2);
        }

        private void preferredMicrosoftToolStripMenuItem_Click(object sender, EventArgs e)
        {
            setPrefProvider(1);
        }

        /// <summary>
        /// Converts a registry key into one XML element, recursing through subkeys, and returns
        /// null when either argument is null. rk.Name is the full path including the hive, and
        /// EncodeName escapes characters such as backslashes so that it is a valid element name.
        /// Each value becomes an attribute. Only String and Binary values get text, with Binary as
        /// a hex string, so values of any other kind become empty attributes.
        /// </summary>
        private XmlNode saveRegistryKeyAsXml(RegistryKey rk, XmlDocument xmlDoc)
        {
            if (rk == null || xmlDoc == null)
            {
                return null;
            }
            XmlNode xmlReg = xmlDoc.CreateElement(XmlConvert.EncodeName(rk.Name));
            XmlAttribute xmlRegEntry;
            foreach (String s in rk.GetValueNames())
            {
                xmlRegEntry = xmlDoc.CreateAttribute(XmlConvert.EncodeName(s));
                if (rk.GetValueKind(s) == RegistryValueKind.String)
                {
                    xmlRegEntry.InnerText += (String)rk.GetValue(s);
                }
                else if (rk.GetValueKind(s) == RegistryValueKind.Binary)
                {
                    xmlRegEntry.InnerText += SBConvert.HexValuesToHexString((byte[])rk.GetValue(s));
                }
                xmlReg.Attributes.Append(xmlRegEntry);
            }
            foreach (String sk in rk.GetSubKeyNames())
            {
                // Each subkey becomes a child element in the same way, so the whole tree below rk
                // is exported.
                xmlReg.AppendChild(saveRegistryKeyAsXml(rk.OpenSubKey(sk), xmlDoc));
            }
            return xmlReg;
        }

        private void signatureHashDefaultToolStripMenuItem_Click(object sender, EventArgs e)
        {
            setPrefSigneHash(0);
        }

        private void signatureHashSHA1ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            setPrefSigneHash(1);
        }

        private void signatureHashSHA256ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            setPrefSigneHash(2);
        }

        private void signatureHashAutomaticToolStripMenuItem_Click(object sender, EventArgs e)
        {
            setPrefSigneHash(3);
        }

        /// <summary>
        /// The plug-in reloads its data first, and then the view is rebuilt from the registry.
        /// </summary>
        private void toolStripButtonRefresh_Click(object sender, EventArgs e)
        {
            PlugIn.RefreshData(StringStore.GetString75());

            RefreshMe();
        }

        /// <summary>
        /// Writes a profile file holding the existence and versions of three provider files plus
        /// two registry trees. Filename starts as a marker value and stays there when the dialog is
        /// cancelled, and that is what the check below detects to skip the export. Any exception is
        /// shown in a message box and nothing more is done.
        /// </summary>
        private void toolStripDropDownButtonSave_Click(object sender, EventArgs e)
        {
            String Filename = StringStore.GetString188();
            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                Filename = saveFileDialog1.FileName;
            }
            if (Filename != StringStore.GetString188())
            {
                try
                {
                    XmlNode rootElement, compDriverElement, compDriverFileElement;
                    XmlAttribute xmlAttr;

                    // This list does not depend on Card.isECC: it holds the x86 path, a stored
                    // path and the second non-ECC file.
                    String[] CSPFiles =
                    {
                        MicrosoftCSPFileX86,
                        StringStore.GetString260(),
                        MicrosoftCSPFile2
                    };

                    String keyNameMS = StringStore.GetString261();
                    String keyNameSS = RegistryRootKey;
                    // CreateSubKey opens this key writable and creates it if it does not exist.
                    // The root key is opened read-only, and a null result yields no child element.
                    RegistryKey rkMS = Registry.LocalMachine.CreateSubKey(keyNameMS);
                    RegistryKey rkSS = Registry.LocalMachine.OpenSubKey(keyNameSS);

                    String keyName1 = ("CSPConfigFile");


                    XmlDocument xmlDoc = new XmlDocument();
                    rootElement = xmlDoc.CreateElement(XmlConvert.EncodeName(keyName1));
                    compDriverElement = xmlDoc.CreateElement(XmlConvert.EncodeName(StringStore.GetString263()));

                    foreach (String fileName in CSPFiles)
                    {
                        compDriverFileElement = xmlDoc.CreateElement(XmlConvert.EncodeName(fileName));
                        xmlAttr = xmlDoc.CreateAttribute(StringStore.GetString264());
                        // Written as "True" or "False". Version attributes are added only when the
                        // file exists.
                        xmlAttr.InnerText = File.Exists(fileName).ToString();
                        compDriverFileElement.Attributes.Append(xmlAttr);
                        if (File.Exists(fileName))
                        {
                            FileVersionInfo v = FileVersionInfo.GetVersionInfo(fileName);
                            xmlAttr = xmlDoc.CreateAttribute(StringStore.GetString265());
                            xmlAttr.InnerText = v.FileVersion;
                            compDriverFileElement.Attributes.Append(xmlAttr);
                            xmlAttr = xmlDoc.CreateAttribute(StringStore.GetString266());
                            xmlAttr.InnerText = v.ProductVersion;
                            compDriverFileElement.Attributes.Append(xmlAttr);
                            xmlAttr = xmlDoc.CreateAttribute(StringStore.GetString267());
                            xmlAttr.InnerText = v.IsDebug.ToString();
                            compDriverFileElement.Attributes.Append(xmlAttr);
                        }
                        compDriverElement.AppendChild(compDriverFileElement);
                    }
                    rootElement.AppendChild(compDriverElement);
                    compDriverFileElement = xmlDoc.CreateElement(XmlConvert.EncodeName(StringStore.GetString268()));
                    compDriverFileElement.AppendChild(saveRegistryKeyAsXml(rkMS, xmlDoc));
                    rootElement.AppendChild(compDriverFileElement);

                    compDriverFileElement = xmlDoc.CreateElement(XmlConvert.EncodeName(StringStore.GetString269()));

                    compDriverFileElement.AppendChild(saveRegistryKeyAsXml(rkSS, xmlDoc));

                    rootElement.AppendChild(compDriverFileElement);

                    // A null encoding makes the writer use UTF-8. Only the root element is
                    // written, without calling WriteStartDocument, so the file has no XML
                    // declaration.
                    XmlTextWriter xmlW = new XmlTextWriter(Filename, null);
                    xmlW.Formatting = System.Xml.Formatting.Indented;
                    rootElement.WriteTo(xmlW);
                    xmlW.Close();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, StringStore.GetString65(), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
        }

        /// <summary>
        /// Connected in InitializeComponent to the "Tools" item in the provider drop-down. It finds
        /// a service by comparing lower-cased names, stops it, writes one binary value into a
        /// writable key, and starts it again. If the service or the key is missing, an error
        /// message is shown and nothing is changed.
        /// </summary>
        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            RegistryKey rk = Registry.LocalMachine.OpenSubKey(VelleTroRegistry, true);

            ServiceController sc2 = null;
            ServiceController[] scServices = ServiceController.GetServices();
            foreach (ServiceController sc in scServices)
            {
                if (sc.ServiceName.ToLower() == StringStore.GetString270())
                {
                    sc2 = sc;
                    break;
                }
            }
            if ((sc2 == null) || (rk == null))
            {
                MessageBox.Show(myLanguage.get(StringStore.GetString150()), StringStore.GetString65(), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            sc2.Stop();
            // WaitForStatus throws once 15 seconds pass without the service reaching the state,
            // and the exception is not caught here. Each wait uses the same limit.
            sc2.WaitForStatus(ServiceControllerStatus.Stopped, new TimeSpan(0, 0, 15));

            // BitConverter.GetBytes on a long yields 8 bytes in the machine's byte order. Flush
            // then commits the value before the service starts again.
            rk.SetValue(StringStore.GetString271(), BitConverter.GetBytes(3407044882714329088L), RegistryValueKind.Binary);
            rk.Flush();
            sc2.Start();
            sc2.WaitForStatus(ServiceControllerStatus.Running, new TimeSpan(0, 0, 15));
        }

        #region GUI stuff

        /// <summary>
        /// Disposes the designer's component container. paramsView is owned by panel1's control
        /// collection and is disposed through the base control tree.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the toolbar and the fill panel. Many Name and Text values come from StringStore,
        /// and updateLanguage overwrites some of those texts later. The maintenance button is
        /// hidden and gets no Click handler. The profile button runs the XML export, the refresh
        /// button reloads, and each drop-down item calls the setter for its own value. The panel is
        /// docked to fill the area below the toolbar, and RefreshMe places the params view inside
        /// it.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ucCSPConfig));
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripDropDownButtonDisable = new System.Windows.Forms.ToolStripDropDownButton();
            this.disableMSCardBindingEngineToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.showMSCardBindingEngineToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripDropDownButtonPrefVelleTro = new System.Windows.Forms.ToolStripDropDownButton();
            this.escSigning0ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.escSigning4ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.escSigning1ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.escSigning2ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.escSigning3ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.escSigning5ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripDropDownButtonProvider = new System.Windows.Forms.ToolStripDropDownButton();
            this.preferredBothToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.preferredVelleTroDesktopToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.preferredMicrosoftToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.preferredSignatureHashToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSplitButtonSignatureHash = new System.Windows.Forms.ToolStripSplitButton();
            this.signatureHashDefaultToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.signatureHashSHA1ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.signatureHashSHA256ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.signatureHashAutomaticToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripButtonReset = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonMaintenance = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonProfile = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonRefresh = new System.Windows.Forms.ToolStripButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.toolStrip1.SuspendLayout();
            base.SuspendLayout();
            this.toolStrip1.GripStyle = ToolStripGripStyle.Hidden;
            this.toolStrip1.ImageScalingSize = new Size(32, 32);
            this.toolStrip1.Items.AddRange(new ToolStripItem[]
                {this.toolStripDropDownButtonDisable,this.toolStripDropDownButtonPrefVelleTro,
                this.toolStripDropDownButtonProvider,
                this.toolStripSplitButtonSignatureHash,
                this.toolStripButtonReset,
                this.toolStripButtonMaintenance,
                this.toolStripButtonProfile,
                this.toolStripButtonRefresh});
            this.toolStrip1.Location = new Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.RenderMode = ToolStripRenderMode.System;
            this.toolStrip1.Size = new Size(565, 54);
            this.toolStrip1.TabIndex = 6;
            this.toolStrip1.Text = "toolStrip1";
            this.toolStripDropDownButtonDisable.DropDownItems.AddRange(new ToolStripItem[] { this.disableMSCardBindingEngineToolStripMenuItem2, this.showMSCardBindingEngineToolStripMenuItem1 });
            this.toolStripDropDownButtonDisable.Image = (Image)resources.GetObject("toolStripDropDownButtonDisable.Image");
            this.toolStripDropDownButtonDisable.ImageTransparentColor = Color.Magenta;
            this.toolStripDropDownButtonDisable.Name = "toolStripDropDownButtonDisable";
            this.toolStripDropDownButtonDisable.Size = new Size(57, 51);
            this.toolStripDropDownButtonDisable.Text = "Disable";
            this.toolStripDropDownButtonDisable.TextImageRelation = TextImageRelation.ImageAboveText;
            this.disableMSCardBindingEngineToolStripMenuItem2.Name = StringStore.GetString276();
            this.disableMSCardBindingEngineToolStripMenuItem2.Size = new Size(139, 22);
            this.disableMSCardBindingEngineToolStripMenuItem2.Text = StringStore.GetString277();
            this.disableMSCardBindingEngineToolStripMenuItem2.Click += new EventHandler(this.DisableMsCardBindingEngineToolStripMenuItem2Click);
            this.showMSCardBindingEngineToolStripMenuItem1.Name = StringStore.GetString278();
            this.showMSCardBindingEngineToolStripMenuItem1.Size = new Size(139, 22);
            this.showMSCardBindingEngineToolStripMenuItem1.Text = StringStore.GetString186();
            this.showMSCardBindingEngineToolStripMenuItem1.Click += new EventHandler(this.ShowMsCardBindingEngineToolStripMenuItem1Click);
            this.toolStripDropDownButtonPrefVelleTro.DropDownItems.AddRange(new ToolStripItem[] { this.escSigning0ToolStripMenuItem, this.escSigning1ToolStripMenuItem, this.escSigning2ToolStripMenuItem, this.escSigning3ToolStripMenuItem, this.escSigning4ToolStripMenuItem, this.escSigning5ToolStripMenuItem });
            this.toolStripDropDownButtonPrefVelleTro.Image = (Image)resources.GetObject("toolStripDropDownButtonPrefVelleTro.Image");
            this.toolStripDropDownButtonPrefVelleTro.ImageTransparentColor = Color.Magenta;
            this.toolStripDropDownButtonPrefVelleTro.Name = "toolStripDropDownButtonPrefVelleTro";
            this.toolStripDropDownButtonPrefVelleTro.Size = new Size(64, 51);
            this.toolStripDropDownButtonPrefVelleTro.Text = "Optionen";
            this.toolStripDropDownButtonPrefVelleTro.TextImageRelation = TextImageRelation.ImageAboveText;
            this.escSigning0ToolStripMenuItem.Name = StringStore.GetString185();
            this.escSigning0ToolStripMenuItem.Size = new Size(200, 22);
            this.escSigning0ToolStripMenuItem.Text = StringStore.GetString186();
            this.escSigning0ToolStripMenuItem.Click += new EventHandler(this.escSigning0ToolStripMenuItem_Click);
            this.escSigning4ToolStripMenuItem.Name = StringStore.GetString179();
            this.escSigning4ToolStripMenuItem.Size = new Size(200, 22);
            this.escSigning4ToolStripMenuItem.Text = StringStore.GetString180();
            this.escSigning4ToolStripMenuItem.Click += new EventHandler(this.escSigning4ToolStripMenuItem_Click);
            this.escSigning1ToolStripMenuItem.Name = StringStore.GetString170();
            this.escSigning1ToolStripMenuItem.Size = new Size(200, 22);
            this.escSigning1ToolStripMenuItem.Text = StringStore.GetString171();
            this.escSigning1ToolStripMenuItem.Click += new EventHandler(this.escSigning1ToolStripMenuItem_Click);
            this.escSigning2ToolStripMenuItem.Name = StringStore.GetString173();
            this.escSigning2ToolStripMenuItem.Size = new Size(200, 22);
            this.escSigning2ToolStripMenuItem.Text = StringStore.GetString174();
            this.escSigning2ToolStripMenuItem.Click += new EventHandler(this.escSigning2ToolStripMenuItem_Click);
            this.escSigning3ToolStripMenuItem.Name = StringStore.GetString176();
            this.escSigning3ToolStripMenuItem.Size = new Size(200, 22);
            this.escSigning3ToolStripMenuItem.Text = StringStore.GetString177();
            this.escSigning3ToolStripMenuItem.Click += new EventHandler(this.escSigning3ToolStripMenuItem_Click);
            this.escSigning5ToolStripMenuItem.Name = StringStore.GetString182();
            this.escSigning5ToolStripMenuItem.Size = new Size(200, 22);
            this.escSigning5ToolStripMenuItem.Text = StringStore.GetString183();
            this.escSigning5ToolStripMenuItem.Click += new EventHandler(this.escSigning5ToolStripMenuItem_Click);
            this.toolStripDropDownButtonProvider.DropDownItems.AddRange(new ToolStripItem[] { this.preferredBothToolStripMenuItem, this.preferredVelleTroDesktopToolStripMenuItem, this.preferredMicrosoftToolStripMenuItem, this.preferredSignatureHashToolStripMenuItem });
            this.toolStripDropDownButtonProvider.Image = (Image)resources.GetObject(StringStore.GetString282());
            this.toolStripDropDownButtonProvider.ImageTransparentColor = Color.Magenta;
            this.toolStripDropDownButtonProvider.Name = StringStore.GetString283();
            this.toolStripDropDownButtonProvider.Size = new Size(87, 51);
            this.toolStripDropDownButtonProvider.Text = StringStore.GetString105();
            this.toolStripDropDownButtonProvider.TextImageRelation = TextImageRelation.ImageAboveText;
            this.preferredBothToolStripMenuItem.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.preferredBothToolStripMenuItem.Name = StringStore.GetString284();
            this.preferredBothToolStripMenuItem.Size = new Size(197, 22);
            this.preferredBothToolStripMenuItem.Text = StringStore.GetString285();
            this.preferredBothToolStripMenuItem.Click += new EventHandler(this.preferredBothToolStripMenuItem_Click);
            this.preferredVelleTroDesktopToolStripMenuItem.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.preferredVelleTroDesktopToolStripMenuItem.Name = StringStore.GetString286();
            this.preferredVelleTroDesktopToolStripMenuItem.Size = new Size(197, 22);
            this.preferredVelleTroDesktopToolStripMenuItem.Text = StringStore.GetString287();
            this.preferredVelleTroDesktopToolStripMenuItem.Click += new EventHandler(this.preferredVelleTroDesktopToolStripMenuItem_Click);
            this.preferredMicrosoftToolStripMenuItem.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.preferredMicrosoftToolStripMenuItem.Name = StringStore.GetString288();
            this.preferredMicrosoftToolStripMenuItem.Size = new Size(197, 22);
            this.preferredMicrosoftToolStripMenuItem.Text = StringStore.GetString289();
            this.preferredMicrosoftToolStripMenuItem.Click += new EventHandler(this.preferredMicrosoftToolStripMenuItem_Click);
            this.preferredSignatureHashToolStripMenuItem.Name = "preferredSignatureHashToolStripMenuItem";
            this.preferredSignatureHashToolStripMenuItem.Size = new Size(197, 22);
            this.preferredSignatureHashToolStripMenuItem.Text = "Tools";
            this.preferredSignatureHashToolStripMenuItem.Click += new EventHandler(this.toolStripButton1_Click);
            this.toolStripSplitButtonSignatureHash.DropDownItems.AddRange(new ToolStripItem[] { this.signatureHashDefaultToolStripMenuItem, this.signatureHashSHA1ToolStripMenuItem, this.signatureHashSHA256ToolStripMenuItem, this.signatureHashAutomaticToolStripMenuItem });
            this.toolStripSplitButtonSignatureHash.Image = (Image)resources.GetObject(StringStore.GetString292());
            this.toolStripSplitButtonSignatureHash.ImageTransparentColor = Color.Magenta;
            this.toolStripSplitButtonSignatureHash.Name = StringStore.GetString293();
            this.toolStripSplitButtonSignatureHash.Size = new Size(101, 51);
            this.toolStripSplitButtonSignatureHash.Text = StringStore.GetString294();
            this.toolStripSplitButtonSignatureHash.TextImageRelation = TextImageRelation.ImageAboveText;
            this.signatureHashDefaultToolStripMenuItem.Name = StringStore.GetString295();
            this.signatureHashDefaultToolStripMenuItem.Size = new Size(151, 22);
            this.signatureHashDefaultToolStripMenuItem.Text = StringStore.GetString236();
            this.signatureHashDefaultToolStripMenuItem.Click += new EventHandler(this.signatureHashDefaultToolStripMenuItem_Click);
            this.signatureHashSHA1ToolStripMenuItem.Name = StringStore.GetString296();
            this.signatureHashSHA1ToolStripMenuItem.Size = new Size(151, 22);
            this.signatureHashSHA1ToolStripMenuItem.Text = StringStore.GetString233();
            this.signatureHashSHA1ToolStripMenuItem.Click += new EventHandler(this.signatureHashSHA1ToolStripMenuItem_Click);
            this.signatureHashSHA256ToolStripMenuItem.Name = StringStore.GetString297();
            this.signatureHashSHA256ToolStripMenuItem.Size = new Size(151, 22);
            this.signatureHashSHA256ToolStripMenuItem.Text = StringStore.GetString234();
            this.signatureHashSHA256ToolStripMenuItem.Click += new EventHandler(this.signatureHashSHA256ToolStripMenuItem_Click);
            this.signatureHashAutomaticToolStripMenuItem.Name = StringStore.GetString298();
            this.signatureHashAutomaticToolStripMenuItem.Size = new Size(151, 22);
            this.signatureHashAutomaticToolStripMenuItem.Text = StringStore.GetString235();
            this.signatureHashAutomaticToolStripMenuItem.Click += new EventHandler(this.signatureHashAutomaticToolStripMenuItem_Click);
            this.toolStripButtonReset.Image = (Image)resources.GetObject(StringStore.GetString299());
            this.toolStripButtonReset.ImageTransparentColor = Color.Magenta;
            this.toolStripButtonReset.Name = StringStore.GetString83();
            this.toolStripButtonReset.Size = new Size(81, 51);
            this.toolStripButtonReset.Text = StringStore.GetString12();
            this.toolStripButtonReset.TextImageRelation = TextImageRelation.ImageAboveText;
            this.toolStripButtonReset.ToolTipText = StringStore.GetString24();
            this.toolStripButtonReset.Click += new EventHandler(this.toolStripButtonReset_Click);
            this.toolStripButtonMaintenance.Image = (Image)resources.GetObject(StringStore.GetString300());
            this.toolStripButtonMaintenance.ImageTransparentColor = Color.Magenta;
            this.toolStripButtonMaintenance.Name = StringStore.GetString78();
            this.toolStripButtonMaintenance.Size = new Size(49, 51);
            this.toolStripButtonMaintenance.Text = StringStore.GetString79();
            this.toolStripButtonMaintenance.TextImageRelation = TextImageRelation.ImageAboveText;
            this.toolStripButtonMaintenance.ToolTipText = StringStore.GetString301();
            this.toolStripButtonMaintenance.Visible = false;
            this.toolStripButtonProfile.Image = (Image)resources.GetObject(StringStore.GetString302());
            this.toolStripButtonProfile.ImageTransparentColor = Color.Magenta;
            this.toolStripButtonProfile.Name = StringStore.GetString80();
            this.toolStripButtonProfile.Size = new Size(59, 51);
            this.toolStripButtonProfile.Text = StringStore.GetString81();
            this.toolStripButtonProfile.TextImageRelation = TextImageRelation.ImageAboveText;
            this.toolStripButtonProfile.Click += new EventHandler(this.toolStripDropDownButtonSave_Click);
            this.toolStripButtonRefresh.Image = (Image)resources.GetObject(StringStore.GetString303());
            this.toolStripButtonRefresh.ImageTransparentColor = Color.Magenta;
            this.toolStripButtonRefresh.Name = StringStore.GetString57();
            this.toolStripButtonRefresh.Size = new Size(79, 51);
            this.toolStripButtonRefresh.Text = StringStore.GetString58();
            this.toolStripButtonRefresh.TextImageRelation = TextImageRelation.ImageAboveText;
            this.toolStripButtonRefresh.Click += new EventHandler(this.toolStripButtonRefresh_Click);
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Location = new Point(0, 54);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(565, 372);
            this.panel1.TabIndex = 7;
            //
            // openFileDialog1
            //
            this.openFileDialog1.Filter = "CSP config - File|*.cspcfg";
            this.openFileDialog1.Title = "CSP laden...";
            //
            // saveFileDialog1
            //
            this.saveFileDialog1.DefaultExt = "cspcfg";
            this.saveFileDialog1.FileName = "smartcardconfig.cspcfg";
            this.saveFileDialog1.Filter = "XML|*.cspcfg";
            this.saveFileDialog1.Title = "CSP sichern...";
            //
            // ucCSPConfig
            //
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.Controls.Add(this.panel1);
            base.Controls.Add(this.toolStrip1);
            base.Name = "ucCSPConfig";
            base.Size = new Size(565, 426);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            base.ResumeLayout(false);
            base.PerformLayout();
        }
        #endregion

        #endregion
    }
}
