/// <summary>
/// One number mark: the power of ten it stands for and the text shown after the number.
/// </summary>
public class ExpMarkDataTableRecord
{
    public int exponent { get; private set; }
    public string markString { get; private set; }

    public ExpMarkDataTableRecord(int _exponent, string _markString)
    {
        this.exponent = _exponent;
        this.markString = _markString;
    }
}
