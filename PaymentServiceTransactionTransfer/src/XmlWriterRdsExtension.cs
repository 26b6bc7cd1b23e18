/*
 * Extension methods on XmlWriter that produce two XML files. One is an archive document:
 * WriteStartArchive, then WriteElementHeader, then WriteDocumentCashLedgerExtensionElement, then
 * WriteEndArchive. The extension element method also opens a second writer for a data file, which
 * the caller fills with WriteStartLedgerImport, one WriteCashLedgerElement per row and
 * WriteEndLedgerImport. Each row's fields are range-checked, and optional ones are omitted when
 * zero or empty. Long texts are cut to fixed lengths. A bad amount or currency code, or an empty
 * booking text, throws.
 */
namespace Torderel.Unternehmen.PaymentProvider
{
  using System;
  using System.Globalization;
  using System.IO;
  using System.Xml;
  using Torderel.Unternehmen.PaymentProvider.Common;

  public static class XmlWriterRdsExtension
  {
    /// <summary>
    /// Created on first access and then shared by every writer that uses DefaultXmlWriterSettings.
    /// </summary>
    private static XmlWriterSettings defaultSettings;

    public static XmlWriterSettings DefaultXmlWriterSettings
    {
      get
      {
        if (defaultSettings == null)
        {
          // CloseOutput makes closing the XmlWriter also close the StreamWriter beneath it. That
          // is why WriteEndArchive and WriteEndLedgerImport also release the file. Output is UTF-8
          // on one line, with an XML declaration.
          defaultSettings = new XmlWriterSettings()
          {
            CheckCharacters = true,
            CloseOutput = true,
            ConformanceLevel = ConformanceLevel.Document,
            Encoding = System.Text.Encoding.UTF8,
            Indent = false,
            NamespaceHandling = NamespaceHandling.OmitDuplicates,
            NewLineHandling = NewLineHandling.None,
            NewLineOnAttributes = false,
            OmitXmlDeclaration = false
          };
        }
        return defaultSettings;
      }
    }

    public static void WriteStartArchive(this XmlWriter writer)
    {
      writer.WriteStartDocument();
      // Root element in the archive namespace. Unprefixed child elements written later inherit it
      // as the default namespace.
      writer.WriteStartElement("archive", "http://xml.vendor.example/bedi/tps/document/v03.0");
      writer.WriteAttributeString("version", "3.0");
      writer.WriteAttributeString("generatingSystem", "TORDEREL PSTLoader");
      // Declares the xsi prefix so that the schemaLocation attribute written next can use it.
      writer.WriteAttributeString("xmlns", "xsi", null, "http://www.w3.org/2001/XMLSchema-instance");
      writer.WriteAttributeString("xsi", "schemaLocation", null, "http://xml.vendor.example/bedi/tps/document/v03.0 Document_v030.xsd");
    }

    public static void WriteElementHeader(this XmlWriter writer, DateTime date, string description, int? consultantNumber, int? clientNumber, string clientName = null, string repository = null)
    {
      writer.WriteStartElement("header");
      writer.WriteElementString("date", date.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture));
      if (!string.IsNullOrEmpty(description))
      {
        writer.WriteElementString("description", description);
      }

      // Nullable numbers are omitted only when null. A value of 0 is still written.
      if (consultantNumber.HasValue)
      {
        writer.WriteElementString("consultantNumber", consultantNumber.ToString());
      }

      if (clientNumber.HasValue)
      {
        writer.WriteElementString("clientNumber", clientNumber.ToString());
      }

      if (!string.IsNullOrEmpty(clientName))
      {
        writer.WriteElementString("clientName", clientName);
      }

      if (!string.IsNullOrEmpty(repository))
      {
        writer.WriteElementString("repository", repository);
      }

      writer.WriteEndElement();
    }

    public static void WriteEndArchive(this XmlWriter writer)
    {
      // Closes the root element that WriteStartArchive opened. The header and extension elements
      // must be closed before this call.
      writer.WriteEndElement();
      writer.WriteEndDocument();
      // With CloseOutput set, this also closes the underlying stream. The writer cannot be used
      // afterwards.
      writer.Close();
    }

    /// <summary>
    /// Returns a new writer for datafile, which is created or overwritten. The caller owns it and
    /// must finish it, for example with WriteEndLedgerImport, or the file stays open. Only the file
    /// name, not the full path, goes into the archive.
    /// </summary>
    public static XmlWriter WriteDocumentCashLedgerExtensionElement(this XmlWriter writer, FileInfo datafile, params string[] properties)
    {
      writer.WriteStartElement("extension");
      writer.WriteAttributeString("type", "http://www.w3.org/2001/XMLSchema-instance", "cashLedgerPayPal");

      XmlWriter datawriter = XmlWriter.Create(new StreamWriter(datafile.FullName, false, System.Text.Encoding.UTF8), DefaultXmlWriterSettings);

      writer.WriteAttributeString("datafile", datafile.Name);
      // Keys are 1-based positions in properties, and empty entries are skipped but keep their
      // number. For example, {"a", "", "c"} yields key 1 with value a and key 3 with value c.
      for (int i = 1; i <= properties.Length; i++)
      {
        if (!string.IsNullOrEmpty(properties[i - 1]))
        {
          writer.WriteStartElement("property");
          writer.WriteAttributeString("value", properties[i - 1]);
          writer.WriteAttributeString("key", i.ToString());
          writer.WriteEndElement();
        }
      }

      writer.WriteEndElement();
      return datawriter;
    }

    public static void WriteStartLedgerImport(this XmlWriter writer, string generator_info, string generating_system)
    {
      writer.WriteStartDocument();
      // Root of the ledger import file, in its own namespace. Rows written by
      // WriteCashLedgerElement become its children.
      writer.WriteStartElement("LedgerImport", "http://xml.vendor.example/bedi/tps/invoice/v030");
      if (!string.IsNullOrEmpty(generator_info))
      {
        writer.WriteAttributeString("generator_info", generator_info);
      }

      if (!string.IsNullOrEmpty(generating_system))
      {
        writer.WriteAttributeString("generating_system", generating_system);
      }

      writer.WriteAttributeString("version", "3.0");
      writer.WriteAttributeString("xml_data", "Kopie nur zur Verbuchung berechtigt nicht zum Vorsteuerabzug");
      // The namespace URI is passed here, so the writer binds the xsi prefix itself for this
      // attribute.
      writer.WriteAttributeString("xsi", "schemaLocation", "http://www.w3.org/2001/XMLSchema-instance", "http://xml.vendor.example/bedi/tps/invoice/v030 Belegverwaltung_online_ledger_import_v010.xsd");
    }

    /// <summary>
    /// Child elements are always written in this fixed order: date, amount, the optional fields,
    /// currency, invoice id and booking text. If a check throws, the cashLedger element is left
    /// open.
    /// </summary>
    public static void WriteCashLedgerElement(this XmlWriter writer, ICashLedgerItem row)
    {
      writer.WriteStartElement("cashLedger");
      WriteDateElement(writer, row.Date);
      WriteAmountElement(writer, row.Amount);
      // Zero and empty values are filtered out here, so the optional elements never appear for
      // them. A buCode of 0 is therefore never written, even though WriteBuCodeElement would
      // accept it.
      if (row.DiscountAmount != 0)
      {
        WriteDiscountAmountElement(writer, row.DiscountAmount);
      }

      if (row.AccountNo != 0)
      {
        WriteAccountNoElement(writer, row.AccountNo);
      }

      if (row.BuCode != 0)
      {
        WriteBuCodeElement(writer, row.BuCode);
      }

      if (!string.IsNullOrEmpty(row.CostCategoryId))
      {
        WriteCostCategoryIdElement(writer, row.CostCategoryId);
      }

      if (!string.IsNullOrEmpty(row.CostCategoryId2))
      {
        WriteCostCategoryId2Element(writer, row.CostCategoryId2);
      }

      if (row.Tax != 0)
      {
        WriteTaxElement(writer, row.Tax);
      }

      if (!string.IsNullOrEmpty(row.Information))
      {
        WriteInformationElement(writer, row.Information);
      }

      WriteCurrencyCodeElement(writer, row.CurrencyCode);
      WriteInvoiceIdElement(writer, row.InvoiceId);
      WriteBookingTextElement(writer, row.BookingText);

      writer.WriteEndElement();
    }
    #region Write Single Elements
    private static void WriteDateElement(this XmlWriter writer, DateTime elementValue)
    {
      writer.WriteStartElement("date");
      writer.WriteString(elementValue.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
      writer.WriteEndElement();
    }

    private static void WriteAmountElement(this XmlWriter writer, double elementValue)
    {
      // Amounts strictly between -10^10 and 10^10 are written with two decimals, for example
      // 1234.5 as "1234.50" and -3 as "-3.00". Anything outside that range throws.
      if (-10000000000 < elementValue && elementValue < 10000000000)
      {
        writer.WriteStartElement("amount");
        writer.WriteString(elementValue.ToString("#0.00", CultureInfo.InvariantCulture));
        writer.WriteEndElement();
      }
      else
      {
        throw new OverflowException("amount");
      }
    }

    private static void WriteDiscountAmountElement(this XmlWriter writer, double elementValue)
    {
      // Out-of-range discounts are silently dropped, not thrown.
      if (elementValue != 0 && -1000000000 < elementValue && elementValue < 10000000000)
      {
        writer.WriteStartElement("discountAmount");
        writer.WriteString(elementValue.ToString("#0.00", CultureInfo.InvariantCulture));
        writer.WriteEndElement();
      }
    }

    private static void WriteAccountNoElement(this XmlWriter writer, int elementValue)
    {
      // Only 1 to 999999999 is written. Other values are silently omitted.
      if (0 < elementValue && elementValue < 1000000000)
      {
        writer.WriteStartElement("accountNo");
        writer.WriteString(elementValue.ToString("#0", CultureInfo.InvariantCulture));
        writer.WriteEndElement();
      }
    }

    private static void WriteBuCodeElement(this XmlWriter writer, int elementValue)
    {
      if (0 <= elementValue && elementValue < 100)
      {
        writer.WriteStartElement("buCode");
        // Always two digits, so 9 becomes "09". Values outside 0 to 99 are omitted.
        writer.WriteString(elementValue.ToString("00", CultureInfo.InvariantCulture));
        writer.WriteEndElement();
      }
    }

    private static void WriteCostAmountElement(this XmlWriter writer, double elementValue)
    {
      if (0 < elementValue && elementValue < 10000000000)
      {
        writer.WriteStartElement("costAmount");
        writer.WriteString(elementValue.ToString("#0.00", CultureInfo.InvariantCulture));
        writer.WriteEndElement();
      }
    }

    private static void WriteCostCategoryIdElement(this XmlWriter writer, string elementValue)
    {
      if (!string.IsNullOrEmpty(elementValue))
      {
        writer.WriteStartElement("costCategoryId");
        // Longer ids are cut to their first 8 characters without any marker.
        if (elementValue.Length <= 8)
        {
          writer.WriteString(elementValue);
        }
        else
        {
          writer.WriteString(elementValue.Substring(0, 8));
        }

        writer.WriteEndElement();
      }
    }

    private static void WriteCostCategoryId2Element(this XmlWriter writer, string elementValue)
    {
      if (!string.IsNullOrEmpty(elementValue))
      {
        writer.WriteStartElement("costCategoryId2");
        if (elementValue.Length <= 8)
        {
          writer.WriteString(elementValue);
        }
        else
        {
          writer.WriteString(elementValue.Substring(0, 8));
        }

        writer.WriteEndElement();
      }
    }

    private static void WriteTaxElement(this XmlWriter writer, double elementValue)
    {
      // Accepts 0 up to but excluding 100, with two decimals, so 19 becomes "19.00". Other values
      // are omitted.
      if (0 <= elementValue && elementValue < 100)
      {
        writer.WriteStartElement("tax");
        writer.WriteString(elementValue.ToString("#0.00", CultureInfo.InvariantCulture));
        writer.WriteEndElement();
      }
    }

    private static void WriteInformationElement(this XmlWriter writer, string elementValue)
    {
      if (!string.IsNullOrEmpty(elementValue))
      {
        writer.WriteStartElement("information");
        if (elementValue.Length <= 120)
        {
          writer.WriteString(elementValue);
        }
        else
        {
          // Keeps the total at 120 characters: the first 118 characters plus "..".
          writer.WriteString(string.Format("{0}..", elementValue.Substring(0, 118)));
        }

        writer.WriteEndElement();
      }
    }

    private static void WriteCurrencyCodeElement(this XmlWriter writer, string elementValue)
    {
      // Anything but exactly three characters, including null or empty, throws. This makes the
      // currency code mandatory.
      if (!string.IsNullOrEmpty(elementValue) && elementValue.Length == 3)
      {
        writer.WriteStartElement("currencyCode");
        writer.WriteString(elementValue);
        writer.WriteEndElement();
      }
      else
      {
        throw new OverflowException("CurrencyCode");
      }
    }

    private static void WriteInvoiceIdElement(this XmlWriter writer, string elementValue)
    {
      // An empty invoice id is silently omitted, unlike the booking text.
      if (!string.IsNullOrEmpty(elementValue))
      {
        writer.WriteStartElement("invoiceId");
        if (elementValue.Length <= 12)
        {
          writer.WriteString(elementValue);
        }
        else
        {
          // Keeps the total at 12 characters: the first 10 characters plus "..".
          writer.WriteString(string.Format("{0}..", elementValue.Substring(0, 10)));
        }

        writer.WriteEndElement();
      }
    }

    private static void WriteBookingTextElement(this XmlWriter writer, string elementValue)
    {
      if (!string.IsNullOrEmpty(elementValue))
      {
        writer.WriteStartElement("bookingText");
        if (elementValue.Length <= 30)
        {
          writer.WriteString(elementValue);
        }
        else
        {
          // Keeps the total at 30 characters: the first 28 characters plus "..". An empty booking
          // text throws below instead.
          writer.WriteString(string.Format("{0}..", elementValue.Substring(0, 28)));
        }

        writer.WriteEndElement();
      }
      else
      {
        throw new MissingFieldException("bookingText");
      }
    }
    #endregion

    public static void WriteEndLedgerImport(this XmlWriter writer)
    {
      // Closes the LedgerImport root and then the writer, which with CloseOutput also closes the
      // data file.
      writer.WriteEndElement();
      writer.WriteEndDocument();
      writer.Close();
    }
  }
}
