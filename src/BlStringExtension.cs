using System.Globalization;
using System.Text;

// CSV 셀 등 문자열을 숫자로 바꾸는 확장 메서드. 숫자는 항상 invariant culture ("1.5")로 읽고,
// 비어 있거나 숫자가 아닌 셀은 0을 돌려줍니다.
public static class BlStringExtension {
    #region Number
    public static int ToInt32(this string thisString) {
        int retVal;
        if (string.IsNullOrEmpty(thisString)) {
            return 0;
        }
        if (int.TryParse(thisString, NumberStyles.Integer, CultureInfo.InvariantCulture, out retVal)) {
            return retVal;
        }

        // "3.0" 처럼 소수점이 붙은 셀은 소수점 아래를 버립니다.
        double doubleValue;
        if (double.TryParse(thisString, NumberStyles.Float, CultureInfo.InvariantCulture, out doubleValue)
            && doubleValue >= int.MinValue && doubleValue <= int.MaxValue) {
            return (int)doubleValue;
        }

        return 0;
    }

    public static float ToFloat(this string thisString) {
        return (float)thisString.ToDouble();
    }

    public static double ToDouble(this string thisString) {
        double retVal;
        if (string.IsNullOrEmpty(thisString)) {
            return 0;
        }
        if (double.TryParse(thisString, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out retVal)) {
            return retVal;
        }

        return 0;
    }
    #endregion

    #region Edit
    public static string Append(this string thisString, string value) {
        return string.Concat(thisString, value);
    }

    // chars 중 어느 하나와 같은 문자의 개수
    public static int Count(this string thisString, char[] chars) {
        if (thisString == null) {
            return 0;
        }

        int count = 0;
        int length = thisString.Length;
        for (int index = 0; index < length; ++index) {
            if (System.Array.IndexOf(chars, thisString[index]) >= 0) {
                ++count;
            }
        }

        return count;
    }

    // chars 에 든 문자를 모두 지운 문자열
    public static string Remove(this string thisString, char[] chars) {
        StringBuilder builder = new StringBuilder(thisString.Length);
        int length = thisString.Length;
        for (int index = 0; index < length; ++index) {
            if (System.Array.IndexOf(chars, thisString[index]) < 0) {
                builder.Append(thisString[index]);
            }
        }

        return builder.ToString();
    }

    // 끝에 붙은 줄바꿈("\n", "\r\n", "\r")을 지웁니다.
    public static string RemoveLastLineFeed(this string thisString) {
        return thisString.TrimEnd('\r', '\n');
    }
    #endregion
}
