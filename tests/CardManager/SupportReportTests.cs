/*
 * Two tests of the support report. One presses the card manager's write button and reads back the
 * XML file it saved; the other runs CardParser directly against a small card image served by
 * CardHost and compares the exact XML it builds. The first expects a fixed directory layout on the
 * program's card; the second writes an image with linear and cyclic record files, a deactivated
 * file and a nested directory, then checks the records, fcp values and file lists the parser
 * produces.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using libSmartCard;
using TCOS_CardManager;
using Xunit;

namespace Tests.CardManager
{
    public class SupportReportTests
    {
        [Fact]
        public void WriteSupportSavesTheCardsFileSystemWhereTheDialogSays()
        {
            // a folder of its own: the file dialog makes thumbnails of the images in its folder
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
            string file = Path.Combine(folder, "support.xml");
            try
            {
                ManagerHost.Run(form =>
                {
                    // The save dialog gets a known path; Answering accepts every window the click
                    // opens except the progressForm, which is left to close itself.
                    ManagerHost.Field<SaveFileDialog>(form, "saveDebugFile").FileName = file;
                    MaintenanceHost.Answering(() => ManagerHost.Field<ToolStripButton>(form, "toolStripButtonWrite").PerformClick(),
                        f => { if (!(f is progressForm)) ((Button)f.AcceptButton).PerformClick(); });
                });
                // The file is read after Run returns, that is after the program has quit.
                XElement mf = XElement.Load(file);
                Assert.Equal("3f00", (string)mf.Attribute("fid"));
                // The top directory's sub directories are expected in exactly this order.
                Assert.Equal(new[] { "df01", "df02", "df03", "df10", "1e00" }, mf.Element("directories").Elements("dir").Select(d => (string)d.Attribute("fid")));
                XElement df01 = mf.Element("directories").Elements("dir").First();
                // The record aliases of the fixed record file in the first directory, df01.
                Assert.Equal(new[] { "81", "82", "83" }, df01.Element("params").Element("fixedrecordfile").Elements("record").Select(r => (string)r.Attribute("alias")));
                Assert.Equal(new[] { "4e01", "4e02", "4e03" }, df01.Element("files").Elements("file").Select(f => (string)f.Attribute("fid")));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void CardParserWalksASmallTreeOfAVersion2CardWithItsRecordsAndSkipsAFileItCannotSelect()
        {
            string image = Path.GetTempFileName();
            File.WriteAllText(image, @"<card atr='3B 86 80 01 80 64 C7 02 01 01 26' type='T' chip='C' memory='4096'>
                <df fid='3F00'>
                  <ef fid='0001' type='linear' recsize='8'><record>830101 900101</record><record>830102</record></ef>
                  <ef fid='0009' type='transparent' size='2' state='deactivated'>0000</ef>
                  <df fid='DF01'>
                    <ef fid='0002' type='cyclic' recsize='8'><record>830103 900103</record><record>830104</record></ef>
                    <ef fid='0003' type='transparent' size='2'>0102</ef>
                  </df>
                </df>
              </card>");
            // CleanUp runs in finally, so the factory is released even when an assertion fails.
            CardFactory factory = new CardFactory(false);
            try
            {
                // The CardHost serves the image while the using block lasts; the parser connects
                // through CardHost.Reader.
                using (new CardHost(image))
                {
                    // The walk starts at 3f00 with an empty XmlDocument and an empty list.
                    XmlNode mf = new CardParser(factory.Connect(CardHost.Reader)).getDirectoryNode("3f00", new XmlDocument(), new List<string>());
                    Assert.Equal("<dir fid=\"3f00\" fcp=\"6F0A82013883023F008A0105\"><params>"
                        + "<fixedrecordfile fid=\"0001\" filesize=\"16\" records=\"2\"><record alias=\"01\" serviceclass=\"01\" /><record alias=\"02\" serviceclass=\"&lt;none&gt;\" /></fixedrecordfile>"
                        + "</params><directories count=\"1\"><dir fid=\"df01\" fcp=\"6F0A8201388302DF018A0105\"><params>"
                        + "<cyclicfile fid=\"0002\" filesize=\"16\" records=\"2\"><record-number alias=\"03\" serviceclass=\"03\" /><record-number alias=\"04\" /></cyclicfile>"
                        + "</params><files count=\"2\"><file fid=\"0002\" fcp=\"6F128205064100080283020002800200108A0105\" /><file fid=\"0003\" fcp=\"6F0E82010183020003800200028A0105\" /></files></dir></directories>"
                        + "<files count=\"2\"><file fid=\"0001\" fcp=\"6F128205024100080283020001800200108A0105\" /></files></dir>", mf.OuterXml);
                }
            }
            finally
            {
                // The image file is removed even if the comparison fails.
                factory.CleanUp();
                File.Delete(image);
            }
        }
    }
}
