namespace RENNOTIA
{
    /// <summary>
    /// CSVConfig 的值：从 startIdx 起读取自己的列，并把 startIdx 移到读过的列之后。
    /// </summary>
    public interface IBaseCSVData
    {
        bool Parse(string[] tokens, ref int startIdx, int token_len);
    }
}
