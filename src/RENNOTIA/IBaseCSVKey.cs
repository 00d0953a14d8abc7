namespace RENNOTIA
{
    /// <summary>
    /// CSVConfig 的键：从 startIdx 起读取键的列，并把 startIdx 移到值的第一列。
    /// 作为 Dictionary 的键使用，所以实现者要重写 Equals 和 GetHashCode。
    /// </summary>
    public interface IBaseCSVKey
    {
        bool Parse(string[] tokens, ref int startIdx, int token_len);
    }
}
