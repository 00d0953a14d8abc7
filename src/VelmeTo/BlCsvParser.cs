/*
 * Reads a CSV TextAsset from Resources. FileOpen loads it, splits it into lines and unloads the
 * asset. ReadLine then returns one comma-split row per call and null at the end. FileOpen must
 * succeed before ReadLine or ReadAll is called, and FileClose drops the stored lines.
 */
using UnityEngine;

namespace VelmeTo {
    public class BlCsvParser {
        private string m_filePath = null;
        private string[] m_seperateWord = null;
        private string[] m_seperateLine = null;
        private TextAsset m_fileAsset = null;
        private string[] m_fileContext = null;
        private int m_currentLine = 0;

        public BlCsvParser(string filePath) {
            m_filePath = filePath;
            m_seperateWord = new string[]{ "," };
            m_seperateLine = new string[]{ "\n" };
            m_currentLine = 0;
        }

        public bool FileOpen() {
            m_fileAsset = Resources.Load (m_filePath) as TextAsset;
            if (m_fileAsset == null) {
                return false;
            }

            // Only \n separates lines, and empty lines are removed. With CRLF text, a trailing \r
            // stays on each row's last field.
            m_fileContext = m_fileAsset.text.Split (m_seperateLine, System.StringSplitOptions.RemoveEmptyEntries);
            Resources.UnloadAsset (m_fileAsset);

            return true;
        }

        public string[] ReadLine() {
            if (m_fileContext.Length <= m_currentLine) {
                return null;
            }

            // Empty fields are kept and quotes get no special handling; for example, a,,b gives
            // three fields with an empty middle one.
            string[] data = m_fileContext [m_currentLine].Split (m_seperateWord, System.StringSplitOptions.None);
            m_currentLine++;

            return data;
        }

        public string[] ReadAll() {
            return m_fileContext;
        }

        public void FileClose() {
            m_fileContext = null;
        }
    }
}
