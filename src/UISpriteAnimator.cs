/*
 * Animates an Image's alpha, scale or position by running coroutines that ease a value from a
 * start to an end along a sine curve and pass each frame's value to a setter delegate. The Play
 * methods build the setter and start the coroutine, and each coroutine reports AnimationStart and
 * AnimationEnd through the shared m_callback. Several animations can run at once. StopAnimation
 * halts every coroutine on the component without reporting AnimationEnd.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UISpriteAnimator : MonoBehaviour {
    public enum EventAnimation {
        AnimationStart,
        AnimationEnd,
    }
    public delegate void EventCallback(UISpriteAnimator layer, EventAnimation eventAnimation);
    protected EventCallback m_callback;

    protected Image m_image;
    protected RectTransform m_rectTransform;
    public RectTransform rectTransform { get { return m_rectTransform; } }

    public EventCallback Callback { set { m_callback = value; } get { return m_callback; } }

    public delegate void ProcessingAnimationData(float data);
    public delegate void ProcessingAnimationDataWithVector3(Vector3 data);

    /// <summary>
    /// Caches the Image and RectTransform the setters rely on. Because Awake is private, subclasses
    /// get their start-up hook through OnAwake.
    /// </summary>
    private void Awake() {
        m_image = GetComponent<Image>();
        m_rectTransform = GetComponent<RectTransform>();
        OnAwake();
    }

    protected virtual void OnAwake() { }

    public void PlayImageAlphaAnimation(float time, float startValue, float endValue) {
        StartCoroutine(ImageAnimation(time, startValue, endValue, delegate (float data) {
            Color imageColor = this.m_image.color;
            imageColor.a = data;
            this.m_image.color = imageColor;
        }));
    }

    public void PlayImageAlphaAnimation(float time, float startValue, float endValue, float startDegree, float endDegree) {
        StartCoroutine(ImageAnimation(time, startValue, endValue, startDegree, endDegree, delegate (float data) {
            Color imageColor = this.m_image.color;
            imageColor.a = data;
            this.m_image.color = imageColor;
        }));
    }

    /// <summary>
    /// Only x and y are scaled; z keeps its current value.
    /// </summary>
    public void PlayImageScaleAnimation(float time, float startValue, float endValue) {
        StartCoroutine(ImageAnimation(time, startValue, endValue, delegate (float data) {
            Vector3 localScale = this.m_rectTransform.localScale;
            localScale.x = data;
            localScale.y = data;
            this.m_rectTransform.localScale = localScale;
        }));
    }

    public void PlayImagePositionAnimation(float time, float startValue, float endValue) {
        StartCoroutine(ImageAnimation(time, startValue, endValue, delegate (float data) {
            Vector3 localPostion = this.m_rectTransform.localPosition;
            localPostion.y = data;
            this.m_rectTransform.localPosition = localPostion;
        }));
    }

    public void PlayImagePositionAnimation(float time, Vector3 startValue, Vector3 endValue) {
        StartCoroutine(ImageAnimation(time, startValue, endValue, delegate (Vector3 data) {
            Vector3 localPostion = this.m_rectTransform.localPosition;
            localPostion = data;
            this.m_rectTransform.localPosition = localPostion;
        }));
    }

    /// <summary>
    /// Eases over a quarter sine wave: value = start + (end - start) * sin(rate * π/2). With start
    /// 0, end 1 and time 1, the value at 0.5 s is sin(π/4) ≈ 0.71, so motion is fast at first and
    /// slows near the end. time must be positive because rate divides by it.
    /// </summary>
    public IEnumerator ImageAnimation(float time, float startValue, float endValue, ProcessingAnimationData func) {
        if (m_callback != null)
            m_callback(this, EventAnimation.AnimationStart);

        float startDegree = 0;
        float endDegree = Mathf.PI * 0.5f;

        float currentTime = 0.0f;
        // The loop runs until elapsed time passes time, so the last frame's rate can slightly
        // exceed 1; this overload applies no separate final value.
        while (currentTime <= time) {
            currentTime += Time.deltaTime;
            var rate = currentTime / time;

            float sinValue = Mathf.Sin(rate * endDegree + startDegree);
            func((endValue - startValue) * sinValue + startValue);

            yield return null;
        }
        if (m_callback != null)
            m_callback(this, EventAnimation.AnimationEnd);

        yield return null;
    }

    /// <summary>
    /// Degrees are converted to radians. endDegree is scaled by rate and startDegree is added as an
    /// offset, so endDegree is the span covered. With startDegree 0 and endDegree 180, the value
    /// goes from start to end at half time and back to start.
    /// </summary>
    public IEnumerator ImageAnimation(float time, float startValue, float endValue, float startDegree, float endDegree, ProcessingAnimationData func) {
        if (m_callback != null)
            m_callback(this, EventAnimation.AnimationStart);

        startDegree *= Mathf.Deg2Rad;
        endDegree *= Mathf.Deg2Rad;

        var currentTime = 0.0f;
        while (currentTime <= time) {
            currentTime += Time.deltaTime;
            var rate = currentTime / time;

            float sinValue = Mathf.Sin(rate * endDegree + startDegree);
            func((endValue - startValue) * sinValue + startValue);

            yield return null;
        }

        // Applies the value at rate exactly 1 after the loop, so the final state matches the
        // curve's end rather than the last frame.
        func((endValue - startValue) * Mathf.Sin(1.0f * endDegree + startDegree) + startValue);
        if (m_callback != null)
            m_callback(this, EventAnimation.AnimationEnd);

        yield return null;
    }

    public IEnumerator ImageAnimation(float time, Vector3 startValue, Vector3 endValue, ProcessingAnimationDataWithVector3 func) {
        if (m_callback != null)
            m_callback(this, EventAnimation.AnimationStart);

        float startDegree = 0;
        float endDegree = Mathf.PI * 0.5f;

        float currentTime = 0.0f;
        while (currentTime <= time) {
            currentTime += Time.deltaTime;
            var rate = currentTime / time;

            float sinValue = Mathf.Sin(rate * endDegree + startDegree);
            func((endValue - startValue) * sinValue + startValue);

            yield return null;
        }
        // At sin(π/2) this lands exactly on endValue.
        func((endValue - startValue) * Mathf.Sin(1.0f * endDegree + startDegree) + startValue);

        if (m_callback != null)
            m_callback(this, EventAnimation.AnimationEnd);

        yield return null;
    }

    public void StopAnimation() {
        StopAllCoroutines();
    }
}
