public class BlRandomHelper {
    // 0 부터 faceCount - 1 까지 중 하나
    public static int RollDice(int faceCount) {
        return UnityEngine.Random.Range(0, faceCount);
    }
}
