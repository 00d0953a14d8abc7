/*
 * Helpers that turn an array into a list or overwrite a run of the array.
 */
using System.Collections.Generic;

public static class BlArrayExtension {
    public static List<T> ToList<T>(this T[] thisArray) {
        return new List<T>(thisArray);
    }

    // startIndex 부터 values 를 차례로 넣습니다.
    public static void SetData<T>(this T[] thisArray, int startIndex, params T[] values) {
        System.Array.Copy(values, 0, thisArray, startIndex, values.Length);
    }
}
