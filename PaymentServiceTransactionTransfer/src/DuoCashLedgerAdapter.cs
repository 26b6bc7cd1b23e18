/*
 * Uploads the model's ledger items in three steps that share one temporary folder. CreateXmlData
 * writes an archive file and one XML file per calendar month into it. CompressXmlFilesInFolder
 * zips every XML file found there, and UploadFile sends the zip for the model's consultant and
 * client. Upload returns the number of items written, or 0 when the transfer reports failure. It
 * always deletes the folder afterwards, including when a step throws, and each call uses a new
 * GUID-named folder, so repeated calls never share files.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml;
using System.IO;
using TORDEREL.BEDI;

namespace Torderel.Unternehmen.PaymentProvider
{
    using Torderel.Unternehmen.PaymentProvider.Common;

    internal class DuoCashLedgerAdapter
    {
        /// <summary>
        /// Exceptions from any step reach the caller unchanged; only a failed transfer becomes a
        /// return value. Example: five items written but a failed transfer gives 0, which the
        /// upload command reports as CantUpload.
        /// </summary>
        public int Upload(CashLedgerModel local)
        {
            int cashLedgerItemsCountTo = 0;
            DirectoryInfo directory = CreateTempDir();
            try
            {
                cashLedgerItemsCountTo = CreateXmlData(local, directory);
                FileInfo file = CompressXmlFilesInFolder(directory);
                bool transfered = UploadFile(local, file);
                if(!transfered)
                {
                    cashLedgerItemsCountTo = 0;
                }
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                // Refresh re-reads the folder from disk, because DirectoryInfo caches its state.
                // The recursive delete removes the XML files and the zip along with the folder.
                directory.Refresh();
                if (directory.Exists)
                {
                    directory.Delete(true);
                }
            }
            return cashLedgerItemsCountTo;
        }

        // Create a directory for the performed operation. -- Er erstellt das Verzeichnis für die möglicherweise erfolgende Transaktion.
        private DirectoryInfo CreateTempDir()
        {
            DirectoryInfo directory = new DirectoryInfo(
                string.Format(
                    "{0}\\TORDEREL\\DATEN\\EZahlungstransfer\\{1}", 
                    Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                    Guid.NewGuid().ToString()));
            directory.Create();
            // Refresh makes Exists reflect the disk after Create. A folder that is still missing
            // raises IOException before any writer tries to use it.
            directory.Refresh();
            if(!directory.Exists)
            {
                throw new IOException("Can't create teporary folder: " + directory.FullName);
            }
            return directory;
        }

        // Collects all entries which should be transfered. Groups per month and creates an xml files (*.xml) per group (every month) in TORDEREL schema format "Gesamtschema - Kapitel II.4". -- Er erstellt die XML-Datensätze in der Schema-Datei "Schema der Vorsystemschnittstelle BEDI_RDS Kapitel II.4".
        private int CreateXmlData(CashLedgerModel local, DirectoryInfo dir)
        {
            int cashLedgerItemsCountTo = 0;
            using (StreamWriter streamWriter = 
                new StreamWriter(string.Format("{0}\\{1}", dir.FullName, "document.xml"), false, Encoding.UTF8))
            {
                using (XmlWriter xmlWriter = XmlWriter.Create(streamWriter))
                { 
                    xmlWriter.WriteStartArchive();
                    xmlWriter.WriteElementHeader(DateTime.Now, "PayPal import", local.Consultant, local.Client);

                    // Items are sorted by date before grouping by a "yyyy-MM" key, so groups come
                    // out in calendar order and keep date order inside. Example: three items from
                    // one month and two from the next yield two document elements, two month files
                    // named after their keys, and a count of 5.
                    var rows = local.Items.Cast<ICashLedgerItem>()
                        .OrderBy(cashLedgerItem => cashLedgerItem.Date)
                        .GroupBy(cashLedgerItem => cashLedgerItem.Date.ToString("yyyy-MM", System.Globalization.CultureInfo.InvariantCulture))
                        .Select(groupedRow => new
                        {
                            Month = groupedRow.Key,
                            Transactions = groupedRow,
                        });
                    xmlWriter.WriteStartElement("content");
                    foreach (var period in rows)
                    {
                        xmlWriter.WriteStartElement("document");
                        xmlWriter.WriteElementString("description", "PayPal Import");
                        xmlWriter.WriteElementString("keywords", string.Format("PayPal {0:dd.MM.yyyy}", DateTime.Now));

                        // The month file lies next to document.xml in the same folder, and both
                        // match the *.xml pattern of the zip step.
                        FileInfo file = new FileInfo(string.Format("{0}\\{1}.xml", dir.FullName, period.Month));
                        // The array carries the month key plus either the ledger number or the
                        // caption, depending on FindMode. The slot for the other mode is an empty
                        // string.
                        using (XmlWriter extensionWriter = xmlWriter.WriteDocumentCashLedgerExtensionElement(file, new[] 
                        { 
                            period.Month, 
                            (local.FindMode == AccountIdentType.Number) ? local.Number.ToString() : string.Empty,
                            (local.FindMode == AccountIdentType.Name) ? local.Caption : string.Empty
                        }))
                        { 
                            extensionWriter.WriteStartLedgerImport("Kassenbuch Import", "PayPal");
                            foreach (ICashLedgerItem item in period.Transactions)
                            {
                                extensionWriter.WriteCashLedgerElement(
                                    item);
                                // Counts every item written across all months; this becomes
                                // Upload's result unless the transfer fails.
                                ++cashLedgerItemsCountTo;
                            }
                            extensionWriter.WriteEndLedgerImport();
                        }
                        xmlWriter.WriteEndElement();
                    }
                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteEndArchive();
                    // Closing the writers, together with the surrounding using blocks, completes
                    // document.xml before the folder is zipped.
                    xmlWriter.Close();
                }
            }
            return cashLedgerItemsCountTo;
        }

        private FileInfo CompressXmlFilesInFolder(DirectoryInfo dir)
        {
            // The zip is created inside the folder it compresses and named after that folder.
            FileInfo file = new FileInfo(string.Format("{0}\\{1}.zip", dir.FullName, dir.Name));
            
            CDZipSNET zip = new CDZipSNET();

            if(zip == null)
            {
                throw new ArgumentNullException("CDZipNet");
            }

            zip.ZIPFile = file.FullName;
            try
            {
                // Only *.xml files are listed, so the zip itself is never included. Each path is
                // quoted and followed by a space, so paths containing spaces stay single entries.
                dir.GetFiles("*.xml").ToList().ForEach(
                    delegate(FileInfo f) { zip.ItemList += "\"" + f.FullName + "\" "; });
            }
            catch (Exception e)
            {
                throw new InvalidProgramException("Stream can't be compressed.", e);
            }

            zip.NoDirectoryNamesFlag = true; // In achiv sollen keine Pfadangaben geschrieben werden
            zip.DeleteOriginalFlag = false;  // Nach dem Kompremieren die Quelldateien nicht löschen
            zip.ExtProgTitle = "Zip";
            // Assigning ActionDZ is the last step before ErrorCode is read. Any code other than OK
            // becomes an InvalidProgramException, which Upload passes on after deleting the
            // folder.
            zip.ActionDZ = CDZipSNET.DZACTION.Compress;
            if (zip.ErrorCode != CDZipSNET.ZIPRESPONSE.OK)
            {
                throw new InvalidProgramException("Stream compressing causes a problem. Error Code: " + zip.ErrorCode.ToString());
            }

            return file;
        }

        private bool UploadFile(CashLedgerModel destination, FileInfo file)
        {
            FileUploadStarter upload = new FileUploadStarter();
            int errorCode = upload.DoRDSZipFileToBEDI(
                destination.Consultant.ToString(), 
                destination.Client.ToString(), 
                file.FullName, 
                1,
                1, // 1 = the file is a zip type! 
                string.Empty, 
                string.Empty, 
                string.Empty);
            // Only -1 from DoRDSZipFileToBEDI counts as failure; every other return code is treated as
            // transferred.
            return errorCode != -1;
        }
    }
}
