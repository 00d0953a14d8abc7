/*
 * Records lab level-ups as a per-awaken count and a lifetime count, plus one double per
 * GNBDataTableLab.Type for the current lab state. The saved layout is the version, the two counts,
 * then Type.Count doubles, so its length depends on that enum. An awaken clears the per-awaken
 * count and the state array but keeps the lifetime count.
 */
using UnityEngine;

public class StatisticsDataLab : StatisticsDataInterface
{
    #region 연구소 누적 레벨업 횟수
    public double currentLabLevelUpCount { get; private set; }
    public double totalLabLevelUpCount { get; private set; }
    public void SetLabLevelUpCount(double increaseValue)
    {
        currentLabLevelUpCount += increaseValue;
        totalLabLevelUpCount += increaseValue;
    }
    #endregion

    #region 연구소 현재 상태
    public double[] currentLabData { get; private set; }
    /// <summary>
    /// The type is cast straight to an index, so it must lie below Type.Count, and the array must
    /// exist from Initialize.
    /// </summary>
    public void SetLabData(GNBDataTableLab.Type type, double value)
    {
        currentLabData[(int)type] = value;
    }
    #endregion

    private const int latestVersion = 1;
    private int version;

    public void Initialize()
    {
        version = latestVersion;

        currentLabLevelUpCount = System.Convert.ToDouble(0);
        totalLabLevelUpCount = System.Convert.ToDouble(0);

        currentLabData = new double[(int)GNBDataTableLab.Type.Count];
        for (int i = 0; i < (int)GNBDataTableLab.Type.Count; i++)
        {
            currentLabData[i] = System.Convert.ToDouble(0);
        }
    }

    /// <summary>
    /// Reuses the array created by Initialize, so Initialize must have run at least once before
    /// this.
    /// </summary>
    public void AwakenInitialize()
    {
        version = latestVersion;
        currentLabLevelUpCount = System.Convert.ToDouble(0);

        for (int i = 0; i < (int)GNBDataTableLab.Type.Count; i++)
        {
            currentLabData[i] = System.Convert.ToDouble(0);
        }
    }

    public void WriteTo(BlMemoryStream destination)
    {
        // 데이터의 버전을 써주고
        destination.Write(version);

        // 연구소 데이터 저장
        destination.Write(currentLabLevelUpCount);
        destination.Write(totalLabLevelUpCount);

        // Writes exactly Type.Count doubles, and Version1Read reads the same number back.
        for (int i = 0; i < (int)GNBDataTableLab.Type.Count; i++)
        {
            destination.Write(currentLabData[i]);
        }
    }

    public void ReadFrom(BlMemoryStream source)
    {
        // Besides zeroing the counts, Initialize allocates currentLabData, which Version1Read then
        // fills.
        Initialize();
        
        // 버전을 읽어옴
        int readedVersion = source.ReadInt();
        
        // 버전에 따라 메소드를 다르게 호출
        for (int i = 1; i <= readedVersion && i <= latestVersion; i++)
        {
            switch (i)
            {
                case 1: Version1Read(source); break;
            }
        }

        // 데이터 리드에 끝나면 최신버전으로 뒤바꿔줌
        version = latestVersion;
    }

    private void Version1Read(BlMemoryStream source)
    {
        // 연구소 누적 레벨업 횟수
        currentLabLevelUpCount = source.ReadDouble();
        totalLabLevelUpCount = source.ReadDouble();

        // 연구소 현재 상태
        for (int i = 0; i < (int)GNBDataTableLab.Type.Count; i++)
        {
            currentLabData[i] = source.ReadDouble();
        }
    }
}
