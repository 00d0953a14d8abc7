/*
 * Length counts the decimal digits of an int, ignoring its sign; both Log overloads do nothing.
 */
using UnityEngine;

public static class BlIntExtension {
    public static int Length(this int thisInt) {
        int retVal = thisInt;
        int length = 0;
        if (retVal < 0) {
            retVal *= -1;
        }
        // The do-while counts 0 as one digit; for example, -405 gives 3.
        do {
            ++length;
            retVal /= 10;
        }while( retVal > 0);

        return length;
    }

    public static void Log(this int thisInt) {
    }

    public static void Log(this int thisInt, string tag) {
    }
}
