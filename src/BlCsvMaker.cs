/*
 * Writes comma-joined rows to a file. OpenFile appends .csv to the name and creates or overwrites
 * the file, and CloseFile flushes and closes it.
 */
using System.Text;
using System.IO;

public struct BlCsvMaker {
    private StreamWriter m_file;

    public void OpenFile(string filePath_Name) {
        filePath_Name = filePath_Name.Insert (filePath_Name.Length, ".csv");
        m_file = new StreamWriter (filePath_Name, false);
    }

    public void CloseFile() {
        m_file.Flush ();
        m_file.Close ();
    }

    public void AddFileContext(params string[] context) {
        if (context.Length == 0) {
            return;
        }

        StringBuilder sb = new StringBuilder ();
        for (int index = 0; index < context.Length; index++) {
            sb.Append (context [index]);
            // Values are separated by commas with none after the last, and written as given
            // without quoting. Rows end with a bare \n.
            if (index != context.Length - 1) {
                sb.Append (",");
            }
        }
        sb.Append ("\n");
        m_file.Write (sb.ToString ());
    }
}
