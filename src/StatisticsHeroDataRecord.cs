/*
 * Stores a weapon level and a skill level as doubles after a version int. An awaken reset zeroes
 * both by calling Initialize.
 */
using UnityEngine;

public class StatisticsHeroDataRecord : StatisticsDataInterface
{
    public double weaponLevel;
    public double skillLevel;
    
    private const int latestVersion = 1;
    private int version;

    public void Initialize()
    {
        version = latestVersion;
        weaponLevel = System.Convert.ToDouble(0);
        skillLevel = System.Convert.ToDouble(0);
    }

    public void AwakenInitialize()
    {
        Initialize();
    }

    public void WriteTo(BlMemoryStream destination)
    {
        // 데이터의 버전을 써주고
        destination.Write(version);

        // 데이터들을 순서대로 써준다...
        destination.Write(weaponLevel);
        destination.Write(skillLevel);
    }
    
    public void ReadFrom(BlMemoryStream source)
    {
        Initialize();
        
        // 버전을 읽어옴
        int readedVersion = source.ReadInt();
        
        // This loop has no latestVersion cap. Versions above 1 reach no case and read nothing
        // further.
        for (int i = 1; i <= readedVersion; i++)
        {
            switch (i)
            {
                case 1:
                    weaponLevel = source.ReadDouble();
                    skillLevel = source.ReadDouble();
                    break;
            }
        }
        
        // 데이터 리드에 끝나면 최신버전으로 뒤바꿔줌
        version = latestVersion;
    }
    
}
