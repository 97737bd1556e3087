/*
 * Finds smart-card plug-in assemblies in the entry assembly's folder, keeps their activated,
 * professional-mode and ranking settings in an XML file, and relays plug-in events to the host.
 * The plugInHandler constructor reads the saved states, creates at most one ISmartPlugIn per
 * assembly, merges each with its saved state by Name, and sorts the instances by their own
 * Ranking. The host then queries states through the is/get methods and hands an edited array to
 * setPlugInStates. That method replaces the in-memory list, rewrites the file and broadcasts a
 * configuration-change control event. plugInStates is a separate name-matched state list built
 * from plug-in instances, and static helpers pick a certificate and sign or verify XML with an
 * enveloped signature.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using libInterface;
using App.Strings;

namespace TCOS_CardManager
{
    /// <summary>
    /// Standalone list of plug-in states matched by Name only; both update methods act on the first
    /// matching entry and ignore any later duplicates.
    /// </summary>
    public class plugInStates
    {
        List<plugInState> PlugInStates = new List<plugInState>();

        /// <summary>
        /// Copies name, version string, description, ranking and elevation flags from each plug-in.
        /// Activated, ProfessionalMode and Documentation keep the values of a freshly constructed
        /// plugInState. A null array yields an empty list, while a null element inside the array
        /// throws at p.Name.
        /// </summary>
        public plugInStates(ISmartPlugIn[] PlugIns)
        {
            if (PlugIns != null)
                foreach (ISmartPlugIn p in PlugIns)
                {
                    plugInState psTemp = new plugInState();
                    psTemp.Name = p.Name;
                    psTemp.Version = p.VersionString;
                    psTemp.Description = p.Description;
                    psTemp.Ranking = p.Ranking;
                    psTemp.NeedsElevatedRights = p.NeedsElevatedRights;
                    psTemp.RunsElevated = p.RunsElevated;
                    PlugInStates.Add(psTemp);
                }
        }

        /// <summary>
        /// Appends without checking for an existing entry of the same Name, so duplicates can arise
        /// here.
        /// </summary>
        public void Add(plugInState s)
        {
            PlugInStates.Add(s);
        }
        /// <summary>
        /// Copies only Activated from s into the first entry with the same Name; if no entry
        /// matches, nothing changes and no error is raised.
        /// </summary>
        public void UpdateActivateState(plugInState s)
        {
            for (int i = 0; i < PlugInStates.Count; i++)
                if (PlugInStates[i].Name == s.Name)
                {
                    // Reading the element out, changing it and storing it back keeps the update
                    // effective even when plugInState is a value type, for which the list indexer
                    // returns a copy.
                    plugInState temp = PlugInStates[i];
                    temp.Activated = s.Activated;
                    PlugInStates[i] = temp;
                    return;
                }
        }
        /// <summary>
        /// Same lookup as UpdateActivateState, but carries over only ProfessionalMode.
        /// </summary>
        public void UpdateProfessionalState(plugInState s)
        {
            for (int i = 0; i < PlugInStates.Count; i++)
                if (PlugInStates[i].Name == s.Name)
                {
                    plugInState temp = PlugInStates[i];
                    temp.ProfessionalMode = s.ProfessionalMode;
                    PlugInStates[i] = temp;
                    return;
                }
        }
        /// <summary>
        /// Returns a new array; adding or removing elements in it does not affect this list.
        /// </summary>
        public plugInState[] GetStates()
        {
            return PlugInStates.ToArray();
        }       
    }

    public class plugInHandler
    {
        /// <summary>
        /// Raised with this handler as sender whenever any loaded plug-in raises its own
        /// UserControlChanged.
        /// </summary>
        public event EventHandler<UserControlChangedArgs> UserControlChanged;
        /// <summary>
        /// Relayed from plug-ins in the same way, and also raised directly by setPlugInStates after
        /// a configuration change.
        /// </summary>
        public event EventHandler<GlobalCardControlArgs> GlobalCardControlEvent;
        /// <summary>
        /// Not relayed: the constructor subscribes the delegate held here straight to each
        /// plug-in's ShowNotify. The plug-in is therefore the sender, and handlers added after
        /// construction never reach already loaded plug-ins.
        /// </summary>
        public event EventHandler<NotifyShowEventArgs> ShowNotifyEvent;
        
        #region private static members
        /// <summary>
        /// Orders null before any plug-in, then by ascending Ranking; e.g. rankings 3, null, 1 sort
        /// to null, 1, 3. List.Sort is not stable, so plug-ins with equal Ranking may end up in any
        /// order.
        /// </summary>
        static int pISmartPlugInComparer(ISmartPlugIn x, ISmartPlugIn y)
        {
            if (x == null)
            {
                if (y == null)
                    return 0;      // If x is null and y is null, they're equal.
                else
                    return -1;     // If x is null and y is not null, y is greater.
            }
            else
            {
                if (y == null)
                    return 1;      // If x is not null and y is null, x is greater.
                else
                {
                    if (x.Ranking == y.Ranking)
                        return 0;
                    else if (x.Ranking > y.Ranking)
                        return 1;
                    else if (x.Ranking < y.Ranking)
                        return -1;
                    return 0;
                }
            }
        }
        /// <summary>
        /// Shows the system certificate picker over the current user's personal store, opened
        /// read-only, allowing a single selection. Returns the chosen certificate, or null when the
        /// dialog is cancelled or nothing is chosen.
        /// </summary>
        public static System.Security.Cryptography.X509Certificates.X509Certificate2 selectMyCert()
        {
            System.Security.Cryptography.X509Certificates.X509Store store = new System.Security.Cryptography.X509Certificates.X509Store(System.Security.Cryptography.X509Certificates.StoreName.My, System.Security.Cryptography.X509Certificates.StoreLocation.CurrentUser);
            store.Open(System.Security.Cryptography.X509Certificates.OpenFlags.ReadOnly);
            System.Security.Cryptography.X509Certificates.X509Certificate2Collection certcol = System.Security.Cryptography.X509Certificates.X509Certificate2UI.SelectFromCollection(store.Certificates, StringTable.GetString469(), StringTable.GetString470(), System.Security.Cryptography.X509Certificates.X509SelectionFlag.SingleSelection);
            if (certcol.Count > 0)
                return certcol[0];
            return null;
        }
        /// <summary>
        /// Adds an enveloped signature, made with the given key, as the last child of the document
        /// element.
        /// </summary>
        public static void SignXml(System.Xml.XmlDocument Doc, System.Security.Cryptography.RSA Key)
        {
            // Null arguments are reported as ArgumentException rather than ArgumentNullException,
            // with messages taken from StringTable.
            if (Doc == null)
                throw new ArgumentException(StringTable.GetString471());
            if (Key == null)
                throw new ArgumentException(StringTable.GetString14());

            // Create a SignedXml object.
            System.Security.Cryptography.Xml.SignedXml signedXml = new System.Security.Cryptography.Xml.SignedXml(Doc);

            signedXml.SigningKey = Key;
            System.Security.Cryptography.Xml.Reference reference = new System.Security.Cryptography.Xml.Reference();

            reference.Uri = StringTable.GetString29();
            // The enveloped transform leaves the Signature element out of the digested content, so
            // appending that element to the same document afterwards does not change the digest.
            System.Security.Cryptography.Xml.XmlDsigEnvelopedSignatureTransform envelop = new System.Security.Cryptography.Xml.XmlDsigEnvelopedSignatureTransform();
            reference.AddTransform(envelop);
            signedXml.AddReference(reference);

            signedXml.CheckSignature();
            // ComputeSignature hashes the referenced content with the key set above. The Signature
            // element returned by GetXml belongs to a different owner document, which is why it is
            // imported before being appended below.
            signedXml.ComputeSignature();

            // Get the XML representation of the signature and save
            // it to an XmlElement object.
            System.Xml.XmlElement xmlDigitalSignature = signedXml.GetXml();

            // Append the element to the XML document.
            Doc.DocumentElement.AppendChild(Doc.ImportNode(xmlDigitalSignature, true));
        }

        /// <summary>
        /// Requires exactly one element with the signature tag name anywhere in the document; none,
        /// or two and more, raise CryptographicException before any check. CheckSignature with true
        /// verifies only the signature against the certificate's public key. It does not validate
        /// the certificate chain or dates, so the caller decides whether the certificate itself is
        /// acceptable.
        /// </summary>
        public static bool VerifyXml(System.Xml.XmlDocument Doc, System.Security.Cryptography.X509Certificates.X509Certificate2 Certificate)
        {
            if (Doc == null)
                throw new ArgumentException(StringTable.GetString471());
            if (Certificate == null)
                throw new ArgumentException(StringTable.GetString472());
            
            System.Security.Cryptography.Xml.SignedXml signedXml = new System.Security.Cryptography.Xml.SignedXml(Doc);
            System.Xml.XmlNodeList nodeList = Doc.GetElementsByTagName(StringTable.GetString473());
            // Throw an exception if no signature was found.
            if (nodeList.Count <= 0)
                throw new System.Security.Cryptography.CryptographicException(StringTable.GetString474());

            // Load the first <signature> node.  
            if (nodeList.Count >= 2)
                throw new System.Security.Cryptography.CryptographicException(StringTable.GetString475());

            signedXml.LoadXml((System.Xml.XmlElement)nodeList[0]);
            return signedXml.CheckSignature(Certificate, true);
        }

        #endregion

        /// <summary>
        /// Path of the XML state file; the constructor replaces this initial value before any read
        /// or write.
        /// </summary>
        string FileName = StringTable.GetString29();
        /// <summary>
        /// Loaded plug-in instances, sorted by ascending Ranking at the end of the constructor;
        /// every lookup and dispatch method walks them in that order.
        /// </summary>
        List<ISmartPlugIn> PlugIns = new List<ISmartPlugIn>();
        /// <summary>
        /// States of the loaded plug-ins, one per plug-in as built by the constructor, later
        /// replaced wholesale by setPlugInStates.
        /// </summary>
        List<plugInState> PlugInState = new List<plugInState>();

        public plugInHandler(EventHandler<UserControlChangedArgs> uca, 
            EventHandler<GlobalCardControlArgs> gca,
            EventHandler<NotifyShowEventArgs> notify)
        {
            // Under Mono the state file sits in the application's startup folder; otherwise it
            // sits in the per-user application data folder.
            if (Helper.IsRunningOnMono())
                FileName = Application.StartupPath + StringTable.GetString476();
            else
                FileName = Application.UserAppDataPath + VersionInformation.Separator + StringTable.GetString477();
            
            // Each handler is optional; null ones are simply not subscribed.
            if (uca != null)
                UserControlChanged += uca;
            if (gca != null)
                GlobalCardControlEvent += gca;
            if (notify != null)
                ShowNotifyEvent += notify;

            // load all current states for the plug-ins
            List<plugInState> plugInState = new List<plugInState>();
            // The local list plugInState holds the file contents and is separate from the field
            // this.PlugInState. Any failure while reading, such as a missing file, table or column
            // or a non-numeric ranking, is swallowed. Rows read before the failure stay in the
            // local list, and a missing file means every plug-in starts with defaults.
            try
            {
                System.Data.DataSet ds = new System.Data.DataSet();
                ds.ReadXml(FileName);
                foreach( System.Data.DataRow r in ds.Tables[StringTable.GetString478()].Rows)
                {
                    plugInState ps = new plugInState();
                    ps.Name = (string)r[StringTable.GetString26()];
                    // Flags are upper-cased before comparing with a fixed StringTable text, so the
                    // casing produced by bool.ToString in setPlugInStates does not matter; any
                    // other text reads as false.
                    ps.Activated = ((string)r[StringTable.GetString479()]).ToUpper() == StringTable.GetString480();
                    ps.ProfessionalMode = ((string)r[StringTable.GetString481()]).ToUpper() == StringTable.GetString480();
                    // Ranking is stored as text; a value that is not an integer throws here and
                    // ends the read at this row.
                    ps.Ranking = Convert.ToInt32((string)r[StringTable.GetString482()]);
                    plugInState.Add(ps);
                }
            }
            catch (Exception)
            {
            }

            // Scans the entry assembly's folder with a file pattern from StringTable. A file that
            // fails to load or to list its types is skipped by the catch below, and scanning
            // continues with the next file.
            foreach (string file in Directory.GetFiles(getPath(), StringTable.GetString483()))
            {
                try
                {
                    Assembly asm = Assembly.LoadFrom(file);
                    Type[] exportedTypes = asm.GetTypes();
                    // Only the first type implementing ISmartPlugIn is instantiated: both break
                    // statements below leave this loop, so an assembly contributes at most one
                    // plug-in.
                    foreach (Type type in exportedTypes)
                        if (type.GetInterface(typeof(ISmartPlugIn).FullName) != null)
                        {
                            // CreateInstance needs a public parameterless constructor, otherwise
                            // it throws and the file is skipped. UserControlChanged and
                            // GlobalCardControl go through the relay methods so that listeners see
                            // this handler as sender.
                            object o = asm.CreateInstance(type.FullName);
                            (o as ISmartPlugIn).UserControlChanged+=new EventHandler<UserControlChangedArgs>(plugInHandler_UserControlChanged);
                            (o as ISmartPlugIn).GlobalCardControl+=new EventHandler<GlobalCardControlArgs>(plugInHandler_GlobalCardControl);
                            if (ShowNotifyEvent != null)
                                (o as ISmartPlugIn).ShowNotify += ShowNotifyEvent;
                            // The instance is added before its state is built. If a property read
                            // below throws, the plug-in stays listed without a state entry, and
                            // lookups for it fall back to their not-found defaults.
                            PlugIns.Add(o as ISmartPlugIn);
                            bool found = false;
                            // check if this plug-in is already in the states list
                            foreach (plugInState pls in plugInState)
                                if (pls.Name == (o as ISmartPlugIn).Name )
                                {
                                    // A saved entry contributes only Activated, ProfessionalMode
                                    // and Ranking; name, description, documentation, version and
                                    // elevation flags come from the live instance. Saved entries
                                    // with no matching plug-in are not carried into
                                    // this.PlugInState, so the next save drops them.
                                    found = true;
                                    // was already here, so insert the saved states
                                    plugInState temp = new plugInState();
                                    temp.Name = (o as ISmartPlugIn).Name;
                                    temp.NeedsElevatedRights =(o as ISmartPlugIn).NeedsElevatedRights;
                                    temp.RunsElevated = (o as ISmartPlugIn).RunsElevated;
                                    temp.Activated = pls.Activated;
                                    temp.ProfessionalMode = pls.ProfessionalMode;
                                    temp.Ranking = pls.Ranking;
                                    temp.Description = (o as ISmartPlugIn).Description;
                                    temp.Documentation = (o as ISmartPlugIn).Documentation;
                                    temp.Version = (o as ISmartPlugIn).VersionString;
                                    this.PlugInState.Add(temp);
                                    break;
                                }

                            if (found) break;

                            // was not yet in the states list
                            plugInState tempnew = new plugInState();
                            // A plug-in with no saved state starts activated and in professional
                            // mode, with its own ranking. RunsElevated here reflects whether this
                            // process is elevated, not the plug-in's own RunsElevated property.
                            tempnew.Name = (o as ISmartPlugIn).Name;
                            tempnew.Activated = true;
                            tempnew.ProfessionalMode = true;
                            tempnew.NeedsElevatedRights = (o as ISmartPlugIn).NeedsElevatedRights;
                            tempnew.Ranking = (o as ISmartPlugIn).Ranking;
                            tempnew.Description = (o as ISmartPlugIn).Description;
                            tempnew.Documentation = (o as ISmartPlugIn).Documentation;
                            tempnew.Version = (o as ISmartPlugIn).VersionString;
                            tempnew.RunsElevated = Helper.IsProcessElevated;
                            this.PlugInState.Add(tempnew);
                            
                            break; // only one instance!
                        }
                }
                catch (Exception)
                {
                }
            }




            // Sorts by each instance's own Ranking; a saved ranking restored into PlugInState does
            // not affect this order.
            PlugIns.Sort(new Comparison<ISmartPlugIn>(pISmartPlugInComparer));
        }
        /// <summary>
        /// Re-raises with this handler as sender, so the originating plug-in is not passed on; the
        /// UserControlChanged relay below works the same way.
        /// </summary>
        void plugInHandler_GlobalCardControl(object sender, GlobalCardControlArgs e)
        {
            if (GlobalCardControlEvent != null)
                GlobalCardControlEvent(this, e);
        }
        void plugInHandler_UserControlChanged(object sender, UserControlChangedArgs e)
        {
            if (UserControlChanged != null)
                UserControlChanged(this, e);
        }

        /// <summary>
        /// Folder of the entry assembly, where the plug-in and user-interface assemblies are looked
        /// for.
        /// </summary>
        static string getPath(){
            string FileName = Assembly.GetEntryAssembly().Location;
            FileInfo fi = new FileInfo(FileName);
            return fi.DirectoryName;
        }

        /// <summary>
        /// Full path of a file named by StringTable in the entry assembly's folder.
        /// </summary>
        static string getFilename(){
            string FileName = Assembly.GetEntryAssembly().Location;
            FileInfo fi = new FileInfo(FileName);
            return fi.DirectoryName + VersionInformation.Separator + StringTable.GetString79();
        }
        /// <summary>
        /// Loads one fixed assembly from the entry assembly's folder and returns an instance of its
        /// first type implementing ICustomUI. Returns null if the file is missing or cannot be
        /// loaded, has no such type, or instantiation fails.
        /// </summary>
        public static ICustomUI getUserInterface()
        {
            String path = getPath();
            try
            {

                string asmfile = path + VersionInformation.Separator + StringTable.GetString484();
                Assembly asm = Assembly.LoadFrom(asmfile);
                Type[] exportedTypes = asm.GetTypes();
                foreach (Type type in exportedTypes)
                    if (type.GetInterface(typeof(ICustomUI).FullName) != null)
                    {
                        return asm.CreateInstance(type.FullName) as ICustomUI;
                    }
            }
            catch (Exception)
            {

            }
            return null;
        }      

        public int PlugInCount { get { return PlugIns == null ? 0 : PlugIns.Count; } }

        /// <summary>
        /// Returns a new array in ascending Ranking order; the instances in it are the same objects
        /// this handler dispatches to.
        /// </summary>
        public ISmartPlugIn[] getPlugIns()
        {
            if (PlugIns == null)
                return null;
            return PlugIns.ToArray();
        }

        public plugInState[] getPlugInStates()
        {
            if (this.PlugInState == null)
                return null;
            return PlugInState.ToArray();
        }

        /// <summary>
        /// Replaces the in-memory states before writing, so a failed write still leaves the new
        /// states in effect for this session. A null array throws in AddRange after Clear, which
        /// leaves no states; that error is shown in a message box like any write error.
        /// </summary>
        public void setPlugInStates(plugInState[] states)
        {
            try
            {
                // store all states
                PlugInState.Clear();
                PlugInState.AddRange(states);

                System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                // The element and attribute names match those the constructor reads back: each
                // state element becomes a row of the table named by GetString478, and its
                // attributes become the columns.
                System.Xml.XmlNode root = doc.CreateElement(StringTable.GetString485());
                System.Xml.XmlAttribute attr = doc.CreateAttribute(StringTable.GetString486());
                attr.InnerText = StringTable.GetString487();
                root.Attributes.Append(attr);
                System.Xml.XmlNode node = doc.CreateElement(StringTable.GetString488());
                root.AppendChild(node);

                foreach (plugInState s in this.PlugInState)
                {
                    System.Xml.XmlNode plugin = doc.CreateElement(StringTable.GetString478());
                    attr = doc.CreateAttribute(StringTable.GetString26());
                    attr.InnerText = s.Name;
                    plugin.Attributes.Append(attr);

                    attr = doc.CreateAttribute(StringTable.GetString479());
                    attr.InnerText = s.Activated.ToString();
                    plugin.Attributes.Append(attr);

                    attr = doc.CreateAttribute(StringTable.GetString481());
                    attr.InnerText = Convert.ToString(s.ProfessionalMode);
                    plugin.Attributes.Append(attr);

                    attr = doc.CreateAttribute(StringTable.GetString482());
                    attr.InnerText = Convert.ToString(s.Ranking);
                    plugin.Attributes.Append(attr);
                    
                    node.AppendChild(plugin);
                }

                // XmlTextWriter with a null encoding writes UTF-8 and overwrites any existing
                // file. Only root and its children are written, since root is never attached to
                // doc.
                using (System.Xml.XmlTextWriter xtw = new System.Xml.XmlTextWriter(FileName, null))
                {
                    root.WriteTo(xtw);
                    xtw.Close();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, StringTable.GetString489());
            }
            try
            {
                // The changed configuration is broadcast even when saving failed, and exceptions
                // thrown by listeners are swallowed.
                if (GlobalCardControlEvent != null)
                    GlobalCardControlEvent(this, new GlobalCardControlArgs(ControlCode.PlugInChangedConfigurationControlCode, null));
            }
            catch
            { 
            }
        }

        /// <summary>
        /// Null yields false. A plug-in with no state entry counts as activated, matching the
        /// default the constructor gives to new plug-ins.
        /// </summary>
        public bool isActivated(ISmartPlugIn PlugIn)
        {

            if (PlugIn == null)
                return false;
            foreach (plugInState s in PlugInState)
                if (s.Name == PlugIn.Name)
                    return s.Activated;
            return true; //not found
        }

        /// <summary>
        /// Returns Items only for an instance that is itself in the loaded list, compared by
        /// reference; null or an unknown instance yields null.
        /// </summary>
        public ToolStripItem[] getItems(ISmartPlugIn PlugIn)
        {
            if (PlugIn != null)
                foreach (ISmartPlugIn p in PlugIns)
                    if (p == PlugIn)
                        return p.Items;
            return null;
        }

        /// <summary>
        /// Sets Activated on every entry with the plug-in's Name, unlike
        /// plugInStates.UpdateActivateState, which stops at the first. The change stays in memory:
        /// nothing is written and no event is raised until setPlugInStates is called.
        /// </summary>
        public void setState(ISmartPlugIn PlugIn, bool Active)
        {

            // Working on an array copy and then refilling the list lets elements be changed in
            // place even if plugInState is a value type.
            plugInState[] states = PlugInState.ToArray();

            if (PlugIn == null)
                return;
            for (int i = 0; i < states.Length; i++)
                if (states[i].Name == PlugIn.Name)
                    states[i].Activated = Active;
            PlugInState.Clear(); PlugInState.AddRange(states);
        }


        /// <summary>
        /// Null yields false; a missing entry counts as professional mode, the default the
        /// constructor gives to new plug-ins.
        /// </summary>
        public bool isProfessional(ISmartPlugIn PlugIn)
        {
            if (PlugIn == null)
                return false;
            foreach (plugInState s in this.PlugInState)
                if (s.Name == PlugIn.Name)
                    return s.ProfessionalMode;
            return true; //not found
        }

        /// <summary>
        /// Unlike the two checks above, a missing entry yields false.
        /// </summary>
        public bool needsElevated(ISmartPlugIn PlugIn)
        {
            if (PlugIn == null)
                return false;
            foreach (plugInState s in this.PlugInState)
                if (s.Name == PlugIn.Name)
                    return s.NeedsElevatedRights;
            return false;
        }

        /// <summary>
        /// Prefers the saved ranking from the state list. Without an entry it falls back to the
        /// plug-in's own Ranking, and null yields 0.
        /// </summary>
        public int getRanking(ISmartPlugIn PlugIn)
        {
            if (PlugIn == null)
                return 0;
            foreach (plugInState s in this.PlugInState)
                if (s.Name == PlugIn.Name)
                    return s.Ranking;
            return PlugIn.Ranking;
        }

        /// <summary>
        /// Returns the first match in ranking order, comparing names case-sensitively, or null when
        /// none matches.
        /// </summary>
        public ISmartPlugIn getPlugInByName(string Name)
        {

            if (this.PlugIns == null)
                return null;
            foreach (ISmartPlugIn p in PlugIns)
                if (p.Name == Name)
                    return p;
            return null;
        }

        /// <summary>
        /// Offers the node to each plug-in in ranking order. The first plug-in that returns true
        /// claims the node, which is then highlighted, and the search stops. If no plug-in claims
        /// it, the node's colors are left unchanged.
        /// </summary>
        public void NodeSelected(TreeNode t)
        {

            if (this.PlugIns == null)
                return;
            foreach (ISmartPlugIn p in PlugIns)
                if (p.NodeSelected(t) == true)
                {
                    t.BackColor = System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.Highlight);
                    t.ForeColor = System.Drawing.Color.White;
                    return;
                }
        }

        /// <summary>
        /// Pushes the language to every loaded plug-in, whether activated or not.
        /// </summary>
        public void SetLanguage(libSmartCard.UI.Languages Language)
        {

            if (this.PlugIns == null)
                return;
            foreach (ISmartPlugIn p in PlugIns)
                p.Language = Language;
        }
        public void Init(TreeNode t, Panel p)
        {
        }
    }

}
