/*
 * Holds enzyme and gold amounts as doubles, written after a version int and read back in the same
 * order.
 */
using UnityEngine;

public class StatisticsSpendDataRecord : StatisticsDataInterface
{
    public double enzyme;
    public double gold;
    
    private const int latestVersion = 1;
    private int version;

    public void Initialize()
    {
        version = latestVersion;
        enzyme = System.Convert.ToDouble(0);
        gold = System.Convert.ToDouble(0);
    }

    /// <summary>
    /// Does nothing, so both amounts and the version are kept through an awaken.
    /// </summary>
    public void AwakenInitialize()
    {
    }

    public void WriteTo(BlMemoryStream destination)
    {
        // 데이터의 버전을 써주고
        destination.Write(version);

        // 데이터들을 순서대로 써준다...
        destination.Write(enzyme);
        destination.Write(gold);
    }
    
    public void ReadFrom(BlMemoryStream source)
    {
        Initialize();
        
        // 버전을 읽어옴
        int readedVersion = source.ReadInt();
        
        // Only case 1 reads data, and versions above 1 read nothing more. The two doubles come
        // back in the order WriteTo wrote them.
        for (int i = 1; i <= readedVersion; i++)
        {
            switch (i)
            {
                case 1:
                    enzyme = source.ReadDouble();
                    gold = source.ReadDouble();
                    break;
            }
        }
        
        // 데이터 리드에 끝나면 최신버전으로 뒤바꿔줌
        version = latestVersion;
    }
    
}
