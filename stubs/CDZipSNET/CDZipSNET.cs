// Stand-in for CDZipSNET, the third-party zip component the program's upload uses (outside code,
// not to be had here). Only what DuoCashLedgerAdapter calls: set ZIPFile and ItemList (quoted
// paths, space-separated), the flags, then ActionDZ = Compress zips the items with
// System.IO.Compression and sets ErrorCode.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

public class CDZipSNET
{
    public enum DZACTION { Compress }

    public enum ZIPRESPONSE { OK, NothingToDo, FileNotFound, WriteError }

    private DZACTION actionDZ;

    public string ZIPFile { get; set; }

    /// <summary>Paths separated by spaces; a path in double quotes may contain spaces.</summary>
    public string ItemList { get; set; }

    /// <summary>True: entries carry the file name only, no folders.</summary>
    public bool NoDirectoryNamesFlag { get; set; }

    /// <summary>True: the source files are deleted after compressing.</summary>
    public bool DeleteOriginalFlag { get; set; }

    /// <summary>Title of the component's progress window (none here).</summary>
    public string ExtProgTitle { get; set; }

    public ZIPRESPONSE ErrorCode { get; private set; }

    /// <summary>Setting the action carries it out.</summary>
    public DZACTION ActionDZ
    {
        get { return actionDZ; }
        set
        {
            actionDZ = value;
            ErrorCode = Compress();
        }
    }

    private ZIPRESPONSE Compress()
    {
        List<string> items = SplitItems(ItemList);
        if (string.IsNullOrEmpty(ZIPFile) || items.Count == 0)
        {
            return ZIPRESPONSE.NothingToDo;
        }
        foreach (string item in items)
        {
            if (!File.Exists(item))
            {
                return ZIPRESPONSE.FileNotFound;
            }
        }
        try
        {
            using (FileStream stream = new FileStream(ZIPFile, FileMode.Create))
            using (ZipArchive archive = new ZipArchive(stream, ZipArchiveMode.Create))
            {
                foreach (string item in items)
                {
                    string name = NoDirectoryNamesFlag ? Path.GetFileName(item) : Path.GetFullPath(item).Substring(Path.GetPathRoot(Path.GetFullPath(item)).Length);
                    using (Stream entry = archive.CreateEntry(name.Replace('\\', '/')).Open())
                    using (FileStream source = File.OpenRead(item))
                    {
                        source.CopyTo(entry);
                    }
                }
            }
            if (DeleteOriginalFlag)
            {
                items.ForEach(File.Delete);
            }
            return ZIPRESPONSE.OK;
        }
        catch (IOException)
        {
            return ZIPRESPONSE.WriteError;
        }
        catch (UnauthorizedAccessException)
        {
            return ZIPRESPONSE.WriteError;
        }
    }

    private static List<string> SplitItems(string list)
    {
        List<string> items = new List<string>();
        string text = list ?? string.Empty;
        int i = 0;
        while (i < text.Length)
        {
            if (text[i] == ' ')
            {
                i++;
                continue;
            }
            bool quoted = text[i] == '"';
            int start = quoted ? i + 1 : i;
            int end = text.IndexOf(quoted ? '"' : ' ', start);
            if (end < 0)
            {
                end = text.Length;
            }
            items.Add(text.Substring(start, end - start));
            i = end + 1;
        }
        return items;
    }
}
