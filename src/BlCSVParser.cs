using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;

#if UNITY_EDITOR
using UnityEditor;
#endif

public class BlCSVParser {
    private StringBuilder strBuilder = new StringBuilder();
    private List<string> stringList = new List<string>();

    public event EventHandler Delegator;
    public UnityEngine.Events.UnityAction FinishCallback;

    public MonoBehaviour ReferenceObject;
    public int SheetNumber;

    public BlCSVParser() {
    }

    public static BlCSVParser Create() {
        BlCSVParser parser = new BlCSVParser();

        return parser;
    }

    public IEnumerator ParseCSV(string assetBundleName, int version) {
        TextAsset csvTextAsset = null;

        yield return ReferenceObject.StartCoroutine(AssetBundleHelper.Instance.LoadCSV(assetBundleName, version, delegate(TextAsset result) { csvTextAsset = result; }));

        if (csvTextAsset == null || string.IsNullOrEmpty(csvTextAsset.text)) {
            if (FinishCallback != null) {
                FinishCallback();
            }
            yield break;
        }
        yield return ReferenceObject.StartCoroutine(ParseCSVTextAssetCoroutine(assetBundleName, csvTextAsset, 0));

        if (FinishCallback != null) {
            FinishCallback();
        }
    }

    public IEnumerator ParseCSVTextAssetCoroutine(string filePath, TextAsset csvTextAsset, int maxParsingLinePerFrame) {
        TextReader textReader = new StringReader(csvTextAsset.text);
        yield return ReferenceObject.StartCoroutine(_ParseCSVTextReader(filePath, textReader, maxParsingLinePerFrame));
    }

    public IEnumerator ParseCSVTextAssetCoroutine(string filePath, string csvText, int maxParsingLinePerFrame = 0) {
        TextReader textReader = new StringReader(csvText);
        yield return ReferenceObject.StartCoroutine(_ParseCSVTextReader(filePath, textReader, maxParsingLinePerFrame));
    }

    private IEnumerator _ParseCSVTextReader(string filePath, TextReader textReader, int maxParsingLinePerFrame) {
        char[] wrapperBegin = { '”', '"' };
        char[] wrapperEnd = { '”', '"' };
        int lineCount = 0;

        var inputData = textReader.ReadLine();
        while (inputData.Count(wrapperBegin) % 2 == 1) {
            var nextLine = textReader.ReadLine();
            if (nextLine == null) { break; }
            inputData = inputData.Append(System.Environment.NewLine);
            inputData = inputData.Append(nextLine);
        }

        int lastParsedLineCount = 0;
        while (inputData != null) {
            ++lastParsedLineCount;
            var splitParsingData = SplitParsingData(inputData, wrapperBegin, wrapperEnd);

            int splitParsingDataLength = splitParsingData.Length;
            for(var i = 0; i < splitParsingDataLength; ++i) {
                if(splitParsingData[i].Length == 0) {
                    Debug.LogError("Obbenor CSV file error!!!!," + "       FilePath : " + filePath + " ... Line(" + lineCount + ")   null data found!");
                    #if UNITY_EDITOR
                    if(EditorApplication.isPlaying) {
                        EditorApplication.Beep();
                        EditorApplication.isPlaying = false;
                    }
                    #endif
                    break;
                }
            }
            if(splitParsingData.Length == 0) {
            } else {
                ParseData(splitParsingData, lineCount);

                inputData = textReader.ReadLine();
                if (inputData == null) { break; }
                while (inputData.Count(wrapperBegin) % 2 == 1) {
                    var nextLine = textReader.ReadLine();
                    if (nextLine == null) { break; }
                    inputData = inputData.Append(System.Environment.NewLine);
                    inputData = inputData.Append(nextLine);
                }

                ++lineCount;
            }
        }
        textReader.Dispose();
        textReader = null;
        yield return null;
    }

    private string[] SplitParsingData(string inputData, char[] wrapperBegin, char[] wrapperEnd) {
        string[] splitParsingData;
        string[] splitData = inputData.Split(',');

        bool isWrapperComma = false;

        int length = wrapperBegin.Length;
        for(int i = 0; i < length; ++i) {
            if(inputData.IndexOf(wrapperBegin[i]) >= 0) {
                isWrapperComma = true;
                break;
            }
        }

        if (isWrapperComma) {
            stringList.Clear();
            int splitDataLength = splitData.Length;
            for(int index = 0; index < splitDataLength; ++index) {
                bool isFindSeparator = false;
                for(int wrapperIndex = 0; wrapperIndex < length; ++wrapperIndex) {
                    int firstIndex = splitData [index].IndexOf (wrapperBegin [wrapperIndex]);
                    if (firstIndex >= 0) {
                        string data = splitData [index].Remove (firstIndex, 1);
                        bool hasEndedWord = false;

                        int secondIndex = data.IndexOf (wrapperEnd [wrapperIndex]);
                        isFindSeparator = true;

                        if (secondIndex >= 0) {
                            hasEndedWord = true;
                        }

                        if (hasEndedWord == false) {
                            strBuilder.Length = 0;
                            strBuilder.Append (data);

                            for (int nextIndex = index + 1; nextIndex < splitDataLength; ++nextIndex) {
                                int thirdIndex = splitData [nextIndex].IndexOf (wrapperEnd [wrapperIndex]);
                                strBuilder.Append (",");
                                if (thirdIndex >= 0) {
                                    strBuilder.Append (splitData [nextIndex].Remove (thirdIndex, 1));

                                    stringList.Add (strBuilder.ToString ());
                                    index = nextIndex;
                                    hasEndedWord = true;
                                    break;
                                } else {
                                    strBuilder.Append (splitData [nextIndex]);
                                }
                            }
                        } else {
                            string value = data;
                            value = value.Remove (secondIndex, 1);

                            stringList.Add (value);
                        }
                    }
                }
                if(isFindSeparator == false) {
                    stringList.Add (splitData[index]);
                }
            }
            splitParsingData = stringList.ToArray();
        } else {
            splitParsingData = splitData;
        }
        return splitParsingData;
    }

    public void ParseData(string[] inputData, int row) {
        BlCSVParserRecord data;
        data.row = row;
        data.col = 0;
        data.dataArray = inputData;

        if (row == 0) {
            Delegator (this, Event.TransferringHeader, data, SheetNumber);
        } else {
            Delegator (this, Event.TransferringRecord, data, SheetNumber);
        }
    }

    public enum Event {
        TransferringHeader,
        TransferringRecord
    }

    public delegate void EventHandler(BlCSVParser sender, Event CSVParserEvent, BlCSVParserRecord data, int sheetCount);
}

public struct BlCSVParserRecord {
    public string[] dataArray;
    public int row;
    public int col;

    public void Begin() {
        col = 0;
    }

    public string Read() {
        return dataArray[col++];
    }

    public int TotalColCount() {
        return dataArray.Length;
    }
}
