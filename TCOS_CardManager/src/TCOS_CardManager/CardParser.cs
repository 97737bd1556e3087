/*
 * Walks a smart card's file system and builds XML elements for it on a document the caller
 * supplies. getDirectoryNode is the entry point. It selects the MF, or the MF and then an
 * application, and records the selection response as hex. It then attaches the record-file listing
 * from getDirectoryParameters, recurses into subdirectories only from the MF, and adds one element
 * per listed file through getFileNode. Every method works on the one card held in _card and
 * depends on what that card has currently selected, so the directory path is selected again before
 * each step that lists files or selects a child. The elements are created by returnDoc but never
 * appended to it, so the caller decides where they go.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using libSmartCard;
using libSmartCard.Types;

namespace TCOS_CardManager
{
    /// <summary>
    /// Builds XML nodes from the card's file system. Each public method returns null when there is
    /// no card, and wraps its card traffic in a transaction that is ended in finally.
    /// </summary>
    public class CardParser
    {
        /// <summary>
        /// Set once by the constructor. The parser keeps no other state, so the current selection
        /// lives only on the card and survives from one call to the next.
        /// </summary>
        SmartCard _card = null;
        /// <summary>
        /// No null check is made here. A null card is handled by the early return in each public
        /// method instead.
        /// </summary>
        public CardParser(SmartCard card)
        {
            this._card = card;
        }

        public XmlNode getFileNode(string FileID, XmlDocument returnDoc)
        {
            if (this._card == null)
            {
                return null;
            }
            // The transaction starts only after the null check, so the early return above leaves
            // nothing to end. From here on, every exit passes through finally.
            this._card.BeginTransaction();
            try
            {
                CardResponse response = this._card.SelectFilebyID(FileID, libPCSC.eFileInfo.FCI);
                // This return runs inside try, so finally still ends the transaction.
                if (!response.Success)
                {
                    return null;
                }
                XmlNode fileNode = returnDoc.CreateElement("file");
                XmlAttribute attr = returnDoc.CreateAttribute("fid");
                // FileID is written as the caller passed it, not as the card reports it, so its
                // case and format follow the caller.
                attr.InnerText = FileID;
                fileNode.Attributes.Append(attr);
                attr = returnDoc.CreateAttribute("fcp");
                // The full response is stored as hex without being parsed, unlike
                // getDirectoryParameters, which parses it as an FCP to decide the file type.
                attr.InnerText = libPCSC.HelperClass.HexValuesToHexString(response.Response);
                fileNode.Attributes.Append(attr);
                return fileNode;
            }
            catch (Exception)
            {
                return null;
            }
            finally
            {
                this._card.EndTransaction();
            }
            
        }

        /// <summary>
        /// Returns a &lt;params&gt; node with one child per linear fixed-record file or cyclic file
        /// in the directory. Other file types are skipped. If the listing is null, the
        /// &lt;params&gt; node comes back empty. Any exception gives null.
        /// </summary>
        public XmlNode getDirectoryParameters(string FileID, XmlDocument returnDoc)
        {
            if (this._card == null)
            {
                return null;
            }
            this._card.BeginTransaction();
            try
            {
                CardResponse response;
                // The MF is always selected first, and the application second only when FileID is
                // not exactly "3f00". The compare is case-sensitive, so "3F00" would be tried as
                // an application ID. A failure at either step gives null.
                if (!(response = this._card.SelectMF(libPCSC.eFileInfo.FCI)).Success)
                {
                    return null;
                }
                else if (FileID != "3f00")
                {
                    if (!(response = this._card.SelectApplicationbyFileID(FileID, libPCSC.eFileInfo.FCI)).Success)
                    {
                        return null;
                    }
                }

                XmlNode paramNode = returnDoc.CreateElement("params");
            
                XmlNode textNode, fixedRecordNode; 
                XmlAttribute textAttribute;
          

                string[] filesinDir;
                FCP fcp = null;

                // The listing is taken right after the initial selection, so it names the entries
                // of the directory just selected. The loop below then moves the selection on every
                // pass.
                filesinDir = this._card.ListFiles();
                if (filesinDir != null)
                {
                    foreach (string fid in filesinDir)
                    {
                        // Resetting fcp stops a failed select of this entry from reusing the
                        // previous entry's FCP, which would emit that file twice.
                        fcp = null;
                        // The directory is selected again for every entry so that each file select
                        // starts from the same place, whatever the previous iteration left
                        // selected. Major version 3 parses the response as FCP_TCOS3, and every
                        // other version as FCP_TCOS2.
                        if (this._card.getMajorVersion() == 3)
                        {
                            // A failed reselect of the directory aborts the whole method with null
                            // and throws away the entries built so far. A failed select of the
                            // single file below only skips that entry.
                            if (!(response = this._card.SelectMF(libPCSC.eFileInfo.FCI)).Success)
                            {
                                return null;
                            }
                            else if (FileID != "3f00")
                            {
                                if (!(response = this._card.SelectApplicationbyFileID(FileID, libPCSC.eFileInfo.FCI)).Success)
                                {
                                    return null;
                                }
                            }
                            response = this._card.SelectFilebyID(fid, libPCSC.eFileInfo.FCI);
                            if (response.Success)
                            {
                                // The same response bytes are parsed by a different class
                                // depending on the card's major version. The rest of the loop uses
                                // only the FCP members FileType, FileIDAsString, FileSize and
                                // RecordCount.
                                fcp = new FCP_TCOS3(response.Response);
                            }
                        }
                        else
                        {
                            if (!(response = this._card.SelectMF(libPCSC.eFileInfo.FCI)).Success)
                            {
                                return null;
                            }
                            else if (FileID != "3f00")
                            {
                                if (!(response = this._card.SelectApplicationbyFileID(FileID, libPCSC.eFileInfo.FCI)).Success)
                                {
                                    return null;
                                }
                            }
                            response = this._card.SelectFilebyID(fid, libPCSC.eFileInfo.FCI);
                            if (response.Success)
                            {
                                fcp = new FCP_TCOS2(response.Response);
                            }
                        }

                        // fcp is non-null only when this iteration's file select succeeded.
                        if (fcp != null)
                        {
                            if (fcp.FileType == InternalFileType.LinFixedRecords)
                            {
                                // This variable also holds the cyclic file element in the branch
                                // below.
                                fixedRecordNode = returnDoc.CreateElement("fixedrecordfile");
                                textAttribute = returnDoc.CreateAttribute("fid");
                                // The fid here comes from the parsed FCP, not from the listing
                                // string, unlike getFileNode, which echoes its argument.
                                textAttribute.InnerText = fcp.FileIDAsString;
                                fixedRecordNode.Attributes.Append(textAttribute);
                                textAttribute = returnDoc.CreateAttribute("filesize");
                                textAttribute.InnerText = Convert.ToString(fcp.FileSize);
                                fixedRecordNode.Attributes.Append(textAttribute);
                                textAttribute = returnDoc.CreateAttribute("records");
                                // This value is only reported. It can differ from the number of
                                // record children, because the read loop below does not consult
                                // it.
                                textAttribute.InnerText = Convert.ToString(fcp.RecordCount);
                                fixedRecordNode.Attributes.Append(textAttribute);

                                // Records are numbered from 1 and read until the first failing
                                // read. RecordCount does not bound the loop, and a gap ends the
                                // listing early.
                                int index = 1;
                                while (true)
                                {
                                    // readRecord takes no file ID, so it reads from the file
                                    // selected earlier in this iteration. For example, if records
                                    // 1 and 2 succeed and 3 fails, two children are added and
                                    // index ends at 4.
                                    CardResponse resp = this._card.readRecord(index++);
                                    if (!resp.Success)
                                    {
                                        break;
                                    }

                                    // Each record is parsed as TLV. Tag 0x83 gives the alias and
                                    // tag 0x90 the serviceclass, both written as hex. Each tag is
                                    // looked up twice, once to test and once to read.
                                    libPCSC.TLVObject tlvObject = new libPCSC.TLVObject(resp.Response);

                                    textNode = returnDoc.CreateElement("record");
                                    textAttribute = returnDoc.CreateAttribute("alias");
                                    if (tlvObject.getSubObject(0x83) != null)
                                    {
                                        textAttribute.InnerText = libPCSC.HelperClass.HexValuesToHexString(tlvObject.getSubObject(0x83).Value);
                                    }
                                    else
                                    {
                                        textAttribute.InnerText = "<none>";
                                    }
                                    textNode.Attributes.Append(textAttribute);
                                    textAttribute = returnDoc.CreateAttribute("serviceclass");
                                    if (tlvObject.getSubObject(0x90) != null)
                                    {
                                        textAttribute.InnerText = libPCSC.HelperClass.HexValuesToHexString(tlvObject.getSubObject(0x90).Value);
                                    }
                                    else
                                    {
                                        textAttribute.InnerText = "<none>";
                                    }
                                    textNode.Attributes.Append(textAttribute);
                                    fixedRecordNode.AppendChild(textNode);
                                }
                                // The file element is attached only after every readable record
                                // has been added.
                                paramNode.AppendChild(fixedRecordNode);
                            }
                            else if (fcp.FileType == InternalFileType.CyFiles)
                            {
                                fixedRecordNode = returnDoc.CreateElement("cyclicfile");
                                textAttribute = returnDoc.CreateAttribute("fid");
                                textAttribute.InnerText = fcp.FileIDAsString;
                                fixedRecordNode.Attributes.Append(textAttribute);
                                textAttribute = returnDoc.CreateAttribute("filesize");
                                textAttribute.InnerText = Convert.ToString(fcp.FileSize);
                                fixedRecordNode.Attributes.Append(textAttribute);
                                textAttribute = returnDoc.CreateAttribute("records");
                                textAttribute.InnerText = Convert.ToString(fcp.RecordCount);
                                fixedRecordNode.Attributes.Append(textAttribute);

                                // Cyclic files follow the same read-until-failure rule as linear
                                // files.
                                int index = 1;
                                while (true)
                                {
                                    CardResponse resp = this._card.readRecord(index++);
                                    if (!resp.Success)
                                    {
                                        break;
                                    }
                                    libPCSC.TLVObject tlvObject = new libPCSC.TLVObject(resp.Response);
                                    // Cyclic records use the element name "record-number" and
                                    // leave out the serviceclass attribute when tag 0x90 is
                                    // absent. Readers of the XML must handle both shapes.
                                    textNode = returnDoc.CreateElement("record-number");
                                    textAttribute = returnDoc.CreateAttribute("alias");
                                    if (tlvObject.getSubObject(0x83) != null)
                                    {
                                        textAttribute.InnerText = libPCSC.HelperClass.HexValuesToHexString(tlvObject.getSubObject(0x83).Value);
                                    }
                                    else
                                    {
                                        textAttribute.InnerText = "<none>";
                                    }
                                    textNode.Attributes.Append(textAttribute); 
                      
                                    // The lookup is stored so that tag 0x90 is searched once here,
                                    // unlike the linear-file branch.
                                    libPCSC.TLVObject tmp = tlvObject.getSubObject(0x90);
                                    if (tmp != null)
                                    {
                                        textAttribute = returnDoc.CreateAttribute("serviceclass");
                                        textAttribute.InnerText = libPCSC.HelperClass.HexValuesToHexString(tmp.Value);
                                        textNode.Attributes.Append(textAttribute);
                                    }
                                    fixedRecordNode.AppendChild(textNode);
                                }
                                paramNode.AppendChild(fixedRecordNode);
                            }
                        }
                    }
                }
                // An empty <params> element is returned when the directory holds no linear
                // fixed-record file or cyclic file, or when the listing is empty.
                return paramNode;
                
            }
            catch (Exception)
            {
                // Any exception, including one thrown by the FCP constructors or the TLV parser,
                // discards the partial listing. getDirectoryNode then leaves <params> out.
                return null;
            }
            finally
            {
                this._card.EndTransaction();
            }
            
        }
        

        /// <summary>
        /// Subdirectories are descended only from the MF ("3f00"). visitedDirs is shared across the
        /// recursion so that an ID is expanded once. This method never adds its own FileID to it.
        /// </summary>
        public XmlNode getDirectoryNode(string FileID, XmlDocument returnDoc, List<string> visitedDirs)
        {
            if (this._card == null)
            {
                return null;
            }
            this._card.BeginTransaction();
            try
            {
                CardResponse response;
                // This is the same selection pattern as getDirectoryParameters. A null result here
                // is dropped by a recursive caller, so an unselectable subdirectory disappears
                // from the tree.
                if (!(response = this._card.SelectMF(libPCSC.eFileInfo.FCI)).Success)
                {
                    return null;
                }
                else if (FileID != "3f00")
                {
                    if (!(response = this._card.SelectApplicationbyFileID(FileID, libPCSC.eFileInfo.FCI)).Success)
                    {
                        return null;
                    }
                }
                XmlNode dirNode = returnDoc.CreateElement("dir");
                XmlAttribute attr = returnDoc.CreateAttribute("fid");
                attr.InnerText = FileID;
                dirNode.Attributes.Append(attr);
                attr = returnDoc.CreateAttribute("fcp");
                // response holds the last successful select, which is the MF's response for "3f00"
                // and the application's response otherwise.
                attr.InnerText = libPCSC.HelperClass.HexValuesToHexString(response.Response);
                dirNode.Attributes.Append(attr);
                // This call opens its own transaction inside this one and moves the card's current
                // selection.
                XmlNode paramNode = this.getDirectoryParameters(FileID, returnDoc);
                // A failed parameter read does not stop the directory element from being built.
                if (paramNode != null)
                {
                    dirNode.AppendChild(paramNode);
                }


                XmlNode filesNode, dirsNode;
                string[] subdirs;
                string[] files;
                
                // Because only the MF lists subdirectories, the tree goes at most one level below
                // the MF. Recursive calls pass other IDs and skip this block.
                if (FileID == "3f00")
                {
                    subdirs = this._card.ListDirectories();
                    if (subdirs != null)
                    {
                        // A non-null but empty listing still produces a <directories> element with
                        // count "0".
                        dirsNode = returnDoc.CreateElement("directories");
                        attr = returnDoc.CreateAttribute("count");
                        // The count is the length of the listing, including entries skipped as
                        // visited or dropped as null.
                        attr.InnerText = Convert.ToString(subdirs.Length);
                        dirsNode.Attributes.Append(attr);
                        foreach (string fid in subdirs)
                        {
                            // visitedDirs is used only in this block, so a caller may pass null
                            // when FileID is not "3f00". From the MF, a null list throws in
                            // isDirVisited, and the exception reaches the caller.
                            if (!this.isDirVisited(fid, visitedDirs))
                            {
                                // The ID is recorded before recursing, so a repeated ID in the
                                // listing is not expanded again.
                                visitedDirs.Add(fid);
                                XmlNode node = this.getDirectoryNode(fid, returnDoc, visitedDirs);
                                // A child that fails to select is omitted, and the count attribute
                                // set above is not changed.
                                if (node != null)
                                {
                                    dirsNode.AppendChild(node);
                                }
                            }
                        }
                        dirNode.AppendChild(dirsNode);
                    }
                }
                // The path is selected again because reading the parameters and recursing into
                // subdirectories moved the current selection.
                if (!(response = this._card.SelectMF(libPCSC.eFileInfo.FCI)).Success)
                {
                    return null;
                }
                else if (FileID != "3f00")
                {
                    if (!(response = this._card.SelectApplicationbyFileID(FileID, libPCSC.eFileInfo.FCI)).Success)
                    {
                        return null;
                    }
                }
                // The listing is taken after the reselect above, so it names the files of this
                // directory and not those of the last subdirectory visited.
                files = this._card.ListFiles();
                if (files != null)
                {
                    filesNode = returnDoc.CreateElement("files");
                    attr = returnDoc.CreateAttribute("count");
                    // As with directories, the count reports the full listing even when
                    // getFileNode drops an entry.
                    attr.InnerText = Convert.ToString(files.Length);
                    filesNode.Attributes.Append(attr);
                    foreach (string file in files)
                    {
                        // Each getFileNode call opens and ends its own transaction inside this
                        // one, and it leaves that file selected.
                        XmlNode node = this.getFileNode(file, returnDoc);
                        if (node != null)
                        {
                            filesNode.AppendChild(node);
                        }
                    }
                    dirNode.AppendChild(filesNode);
                }
                // The element holds <params> if the parameters were read, <directories> only for
                // the MF, and <files> if the listing was non-null.
                return dirNode;
            }
            catch (Exception)
            {
                // Unlike the other two methods, exceptions reach the caller here. The transaction
                // is still ended in finally.
                throw;
            }
            finally
            {
                // This ends the outer transaction on success, on a null return and on a rethrown
                // exception alike.
                this._card.EndTransaction();
            }
        }


        
        /// <summary>
        /// The comparison is ordinal and case-sensitive, so "3F00" and "3f00" count as different
        /// directories.
        /// </summary>
        private bool isDirVisited(string targetDir, List<string> visitedDirs)
        {

            // This is a linear scan, so each check costs the length of the list, and the list
            // grows by one for each expanded directory.
            foreach (string visitedDir in visitedDirs)
            {
                if (visitedDir.Equals(targetDir))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
