/*
 * Base for singleton data tables that load their rows by CSV parsing. Init starts one parser per
 * sheet, in order, and waits for each to finish before starting the next. Each started parser adds
 * one to parsingCount and each finish callback subtracts one. Subclasses supply the file name, the
 * sheet count and a handler that receives each parsed record. Once Initialized is set, later Init
 * calls return at once.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Events;

/// <summary>
///  static data
///  데이터 테이블 베이스 클래스
/// </summary>

public abstract class DataTableBase<T> : BlSingleton<T>, DataTableBaseInterface where T	: BlSingleton<T>
{
	#region Members
    public bool Initialized	= false;

	/// <summary>
	/// Set to -1 in Awake so isDoneParsing stays false until Init runs. Init resets it to 0, and it
	/// only returns to 0 after every started parser has called FinishParsing.
	/// </summary>
	public int parsingCount; // 파싱 카운트
	
	/// <summary>
	/// Set before each parser starts, so subclass handlers can tell which sheet they are receiving.
	/// </summary>
	protected int currentParsingSheetIndex { get; private set; }
    #endregion

    #region MonoBehaviour

    void Awake()
    {
        Initialized = false;
        parsingCount = -1;
		currentParsingSheetIndex = 0;
    }

    #endregion

    #region Data Parsing

    /// <summary>
    /// 데이터 테이블 이벤트 핸들러
    /// </summary>
    protected abstract void DataParserEventHandler(BlCSVParser sender, BlCSVParser.Event CSVParserEvent, BlCSVParserRecord data, int sheetCount);

    #endregion

    #region Functions

    // 처리 중 데이터 파일명 ( 상속 )
	protected abstract string DataFileName();

	protected virtual int SheetCount()
	{
		return 1;
	}

    protected virtual bool IsAlwaysDownloadedData()
    {
    	return false;
    }
    
    public bool isDoneParsing { get { return ( parsingCount == 0 ? true : false ); } }

    public IEnumerator Init(int version = -777)
    {
        if (Initialized == true) { yield break; }
		parsingCount = 0;
		for(int indexSheet = 0; indexSheet < SheetCount(); indexSheet++)
		{
			currentParsingSheetIndex = indexSheet;

			BlCSVParser parser = BlCSVParser.Create();     // 새로운 CSVLoader 생성
			parsingCount++;

			parser.ReferenceObject = this;
			parser.Delegator += DataParserEventHandler;
			parser.FinishCallback += FinishParsing;
			parser.SheetNumber = indexSheet;

            // An empty file name undoes this sheet's count and stops the loop before any parse is
            // requested. Initialized is still set afterwards.
            if(string.IsNullOrEmpty(DataFileName()))
            {
                parsingCount--;
                break;
            }
			yield return StartCoroutine(parser.ParseCSV(DataFileName(), version));     // 데이터 요청 개시
		}

		Initialized = true;

        yield return null;
    }

    public void FinishParsing()
    {
        parsingCount--;
    }

    #endregion
}
