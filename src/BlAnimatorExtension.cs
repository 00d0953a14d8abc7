/*
 * Extension helpers on Animator that read the state playing on base layer 0 and look up clips in
 * the runtime controller by position or by name.
 */
using UnityEngine;

public static class BlAnimatorExtension {
    public static float CurrentPlaybackTime(this Animator thisAnimator) {
        // normalizedTime counts whole passes through the state, so 1.5 means half-way through the
        // second loop.
        return thisAnimator.GetCurrentAnimatorStateInfo (0).normalizedTime;
    }

    public static float CurrentAnimationLength(this Animator thisAnimator) {
        return thisAnimator.GetCurrentAnimatorStateInfo (0).length;
    }

    public static AnimationClip GetClip(this Animator thisAnimator, int indexClip) {
        return thisAnimator.runtimeAnimatorController.animationClips[indexClip];
    }

    public static AnimationClip GetClip(this Animator thisAnimator, string clipName) {
        AnimationClip[] clips = thisAnimator.runtimeAnimatorController.animationClips;
        int length = thisAnimator.runtimeAnimatorController.animationClips.Length;
        for (int index = 0; index < length; ++index) {
            // The match is ordinal and case-sensitive, and the first clip with that name wins;
            // null comes back when no clip matches.
            if (clips [index].name.Equals(clipName)) {
                return clips [index];
            }
        }

        return null;
    }
}
