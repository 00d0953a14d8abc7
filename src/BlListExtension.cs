/*
 * List helpers that add items without duplicates and read either end of a list safely.
 */
using System.Collections.Generic;

public static class BlListExtension {
    public static void AddIfDoesNotContain<T>(this List<T> thisList, T item) {
        if (thisList.Contains(item) == false) {
            thisList.Add(item);
        }
    }

    public static void AddIfDoesNotContain<T>(this List<T> thisList, List<T> items) {
        int count = items.Count;
        for (int index = 0; index < count; ++index) {
            // Each item is checked against the list as it grows, so duplicates inside items are
            // added only once. The cost grows with both sizes.
            thisList.AddIfDoesNotContain(items[index]);
        }
    }

    // 비어 있으면 default(T)
    public static T FirstItem<T>(this List<T> thisList) {
        if (thisList.Count == 0) {
            return default(T);
        }

        return thisList[0];
    }

    public static T LastItem<T>(this List<T> thisList) {
        // Follows the same empty-list rule as FirstItem.
        if (thisList.Count == 0) {
            return default(T);
        }

        return thisList[thisList.Count - 1];
    }
}
