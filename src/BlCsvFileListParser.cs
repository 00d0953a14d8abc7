using System.Collections.Generic;
using VelmeTo;

public class BlCsvFileListParser {
    private enum BLTABLE_FIELD {
        FIELD_NAME,
        FIELD_DIRECTORY,
    }

    private Dictionary<string, string> m_TableData;
    private BlCsvParser m_Parser;

    public BlCsvFileListParser(string csvFilePath) {
        m_TableData = new Dictionary<string, string> ();
        m_Parser = new BlCsvParser (csvFilePath);
    }

    public void Parsing() {
        if (false == m_Parser.FileOpen ()) {
            return;
        }

        ParsingData ();

        m_Parser.FileClose ();
    }

    private void ParsingData() {
        if (m_TableData == null) {
            return;
        }

        string[] data;
        int keyIndex = (int)BLTABLE_FIELD.FIELD_NAME;
        int dataIndex = (int)BLTABLE_FIELD.FIELD_DIRECTORY;
        do {
            data = m_Parser.ReadLine ();
            if (data == null) {
                break;
            }
            if (false == m_TableData.ContainsKey (data [(int)keyIndex])) {
                m_TableData.Add (data [keyIndex], data [dataIndex]);
            } else {
                #if UNITY_EDITOR
                BlDebugHelper.Log("{0} is already added", data[keyIndex]);
                #endif
            }

        } while(data != null);
    }

    public bool GetData(string key, out string data) {
        bool retVal = m_TableData.TryGetValue (key, out data);
        if (retVal) {
            data = data.RemoveLastLineFeed ();
        }

        return retVal;
    }

    public bool IsExist(string key) {
        return m_TableData.ContainsKey (key);
    }
}
