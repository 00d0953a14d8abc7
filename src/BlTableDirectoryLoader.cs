/*
 * Base for loaders backed by a file-list table. A subclass constructor calls CreateParser, which
 * parses the table once, and IsExist and FindDirectory answer from the parsed data.
 */
using UnityEngine;

public class BlTableDirectoryLoader : BlDataLoader {
    protected BlCsvFileListParser m_parser;

    public BlTableDirectoryLoader() : base() {}

    protected void CreateParser(string tableFilePath) {
        // A second call keeps the first table.
        if (m_parser == null) {
            m_parser = new BlCsvFileListParser (tableFilePath);
            m_parser.Parsing ();
        }
    }

    /// <summary>
    /// m_parser stays null until CreateParser has run.
    /// </summary>
    public override bool IsExist(string resourceFileName) { return m_parser.IsExist (resourceFileName); }

    protected void FindDirectory(string fileName, out string directory) {
        m_parser.GetData (fileName, out directory);
    }
}
