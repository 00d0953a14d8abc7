/*
 * Writes a CSV index of the files under a folder tree, with one name and directory row per file
 * under a FileName,FileDirectory header. MakeFile stores the option, walks the tree breadth-first
 * collecting entries and then writes them through BlCsvMaker. The option decides how each path is
 * shortened: relative to a Resources folder without its extension, relative to the scanned root,
 * or left whole.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class BlCsvFileListMaker {
    /// <summary>
    /// Filled by GetFileList and never cleared, so a second MakeFile call on the same instance also
    /// writes the first call's entries.
    /// </summary>
    private List<BlFileName> m_fileNameList;
    private BlOption m_fileListOption;

    private string m_FILENAME = "FileName";
    private string m_FILEDIRECTORY = "FileDirectory";

    private struct BlFileName {
        public string Name;
        public string Directory;
    }

    /// <summary>
    /// Bit values 1, 2 and 4, tested with &amp;. If both optimize bits are set, the Resources rule
    /// wins because it is tested first.
    /// </summary>
    public enum BlOption {
        Optimize_Nothing                            = 1 << 0,
        Optimize_ResourcesFolder                    = 1 << 1,
        Optimize_RootFolder                         = 1 << 2,
    }

    public BlCsvFileListMaker () {
        m_fileNameList = new List<BlFileName> ();
    }

    public void MakeFile(string extractPath, string filePath_Name, BlOption option) {
        // Stored before the scan because OptimizeDirectory reads it for every file.
        m_fileListOption = option;
        GetFileList (extractPath);
        MakeCsvFile (filePath_Name);
    }

    private void GetFileList(string rootPath) {
        // An empty root collects nothing, so MakeCsvFile then creates no file.
        if (rootPath.Length == 0) {
            return;
        }

        // A queue gives breadth-first order, so all files of a folder are listed before any of its
        // subfolders.
        Queue<DirectoryInfo> directoryQueue = new Queue<DirectoryInfo> ();
        DirectoryInfo dirInfo = new DirectoryInfo (rootPath);
        directoryQueue.Enqueue (dirInfo);
        while (directoryQueue.Count != 0) {
            dirInfo = directoryQueue.Dequeue ();
            FileInfo[] fileInfos = dirInfo.GetFiles ();
            for (int index = 0; index < fileInfos.Length; index++) {
                if (IsExceptionFile (fileInfos [index].Name)) {
                    continue;
                }

                BlFileName fileListItem;
                fileListItem.Name = fileInfos [index].Name;
                fileListItem.Directory = OptimizeDirectory (rootPath, fileInfos [index].FullName);
                // Each name appears once in the list. The first path met for a name stays, and
                // later files with the same name are skipped.
                if (!CheckOverlapList (fileListItem)) {
                    m_fileNameList.Add (fileListItem);
                }
            }

            DirectoryInfo[] directoryInfos = dirInfo.GetDirectories ();
            for (int index = 0; index < directoryInfos.Length; index++) {
                directoryQueue.Enqueue(directoryInfos [index]);
            }
        }
    }

    private bool IsExceptionFile(string fileName) {
        bool retVal = false;
        // .meta files and names starting with a dot are left out.
        if (fileName.EndsWith (".meta") || fileName.StartsWith (".")) {
            retVal = true;
        }

        return retVal;
    }

    private string OptimizeDirectory(string basePath, string directoryName) {
        int startIndex = -1;
        // Example: /p/Assets/Resources/ui/icon.png loses its extension and everything through
        // /Resources/, which gives ui/icon, the form Resources.Load takes. Without /Resources/ in
        // the path, the full path is returned without its extension.
        if ( (m_fileListOption & BlOption.Optimize_ResourcesFolder) == BlOption.Optimize_ResourcesFolder) {
            string resourceFolderTag = "/Resources/";
            int lastIndex = -1;
            lastIndex = directoryName.LastIndexOf (".");
            if (lastIndex > 0) {
                directoryName = directoryName.Remove (lastIndex);

                startIndex = directoryName.IndexOf (resourceFolderTag);
                if (startIndex >= 0) {
                    startIndex += resourceFolderTag.Length;
                }
            }
        } else if ((m_fileListOption & BlOption.Optimize_RootFolder) == BlOption.Optimize_RootFolder) {
            // Example: base /data with file /data/a/b.txt gives /a/b.txt, and the extension is
            // kept.
            startIndex = directoryName.IndexOf (basePath) + basePath.Length;
        }

        // A startIndex of -1 means no cut was found, and the path returned is the one built so
        // far.
        if (startIndex < 0) {
            return directoryName;
        }

        return directoryName.Remove (0, startIndex);
    }

    private bool MakeCsvFile(string filePath_Name) {
        // With no entries, no file is created and false is returned.
        if (m_fileNameList.Count == 0) {
            return false;
        }

        BlCsvMaker csv = new BlCsvMaker ();
        csv.OpenFile (filePath_Name);
        // The header row goes first, so data rows start at the second line.
        csv.AddFileContext (m_FILENAME, m_FILEDIRECTORY);
        for (int index = 0; index < m_fileNameList.Count; index++) {
            csv.AddFileContext (m_fileNameList [index].Name, m_fileNameList [index].Directory);
        }
        csv.CloseFile ();

        return true;
    }

    private bool CheckOverlapList(BlFileName target) {
        bool retVal = false;
        for (int index = 0; index < m_fileNameList.Count; index++) {
            if (m_fileNameList [index].Name == target.Name) {
                BlFileName item = m_fileNameList [index];
                item.Directory = target.Directory;
                retVal = true;
                break;
            }
        }

        return retVal;
    }
}
