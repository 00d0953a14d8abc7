/*
 * Four tests check the framework by driving the engine one frame at a time through EngineLoop and
 * reading state back from the BlSingleton managers, with each test starting from a fresh
 * TestWorld. PooledEffect and CountingObject count the callbacks the framework makes on them, and
 * TapProbe records, on each Update, the positions BlInputManager reports as Pressed. The tests
 * that run frames end by asserting that EngineLoop.ExceptionCount is still zero.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The framework the game runs on: the GameObject memory pool, BlSingleton across scene loads, the game's own
// pause (BlMonoBehaviourObjectManager.UpdateValid) and taps reaching BlInputManager.
public class FrameworkTests
{
    public class PooledEffect : MonoBehaviour, BlGameObjectMemoryPoolInterface
    {
        /// <summary>
        /// Counts calls from the pool; the test expects 1 after one clone is handed out, returned
        /// and handed out again.
        /// </summary>
        public int reuseCount;
        public void AwakeFromGameObjectMemoryPool() { reuseCount++; }
    }

    public class CountingObject : BlMonoBehaviourObject
    {
        /// <summary>
        /// One counter for each framework callback, so a test can see how many times the manager
        /// called each one.
        /// </summary>
        public int updates, pauses, resumes, touches;
        protected override void OnUpdate() { updates++; }
        protected override void OnUpdatePause() { pauses++; }
        protected override void OnUpdateResume() { resumes++; }
        protected override void OnTouch() { touches++; }
    }

    /// <summary>
    /// Builds an inactive template carrying PooledEffect; the test expects clones of it to come
    /// back active from Request.
    /// </summary>
    static GameObject Original(string name)
    {
        var original = new GameObject(name);
        original.AddComponent<PooledEffect>();
        original.SetActive(false);
        return original;
    }

    [Fact]
    public void PoolHandsOutClonesAndTakesThemBack()
    {
        TestWorld.Begin();
        BlGameObjectMemoryPoolManager pool = BlSingleton<BlGameObjectMemoryPoolManager>.Instance;
        GameObject original = Original("Effect");
        pool.Add(original, "Effect", false);
        Assert.True(pool.Exists("Effect"));
        Assert.Same(original, pool.GetOriginalObject("Effect"));
        // An unregistered key gives null rather than an exception.
        Assert.Null(pool.Request("NotAdded"));

        GameObject first = pool.Request("Effect");
        Assert.NotSame(original, first);
        Assert.True(first.activeSelf);
        // GetCloneCount counts clones made, not clones in use: it stays 1 after the clone is
        // returned and requested again.
        Assert.Equal(1, pool.GetCloneCount("Effect"));

        pool.Return(first);
        Assert.False(first.activeSelf);
        GameObject again = pool.Request("Effect");
        Assert.Same(first, again);
        Assert.True(again.activeSelf);
        Assert.Equal(1, again.GetComponent<PooledEffect>().reuseCount);
        Assert.Equal(1, pool.GetCloneCount("Effect"));

        // In use: the next request makes a second clone; forcing one makes a third even with one idle.
        GameObject second = pool.Request("Effect");
        Assert.NotSame(first, second);
        pool.Return(second);
        // Passing true makes a new clone even though second is idle, so the count reaches 3: first
        // in use, second idle, forced in use.
        GameObject forced = pool.Request("Effect", true);
        Assert.NotSame(second, forced);
        Assert.Equal(3, pool.GetCloneCount("Effect"));

        forced.tag = "Tagged";
        // Only clones carrying the tag go back, so first stays active until the argument-free
        // Return hands back every clone still out; none are destroyed, since the count stays 3.
        pool.ReturnWithTag("Tagged");
        Assert.False(forced.activeSelf);
        Assert.True(first.activeSelf);
        pool.Return();
        Assert.False(first.activeSelf);
        Assert.Equal(3, pool.GetCloneCount("Effect"));
    }

    [Fact]
    public void KeptPoolsAndSingletonsSurviveASceneLoad()
    {
        TestWorld.Begin();
        // Each builder runs when its scene loads, so the object it makes shows whether the scene's
        // contents are gone after a load.
        SceneManager.RegisterBuilder("FrameworkSceneA", () => new GameObject("InSceneA"));
        SceneManager.RegisterBuilder("FrameworkSceneB", () => new GameObject("InSceneB"));
        SceneManager.LoadNow("FrameworkSceneA");

        BlGameObjectMemoryPoolManager pool = BlSingleton<BlGameObjectMemoryPoolManager>.Instance;
        // True marks the entry to be kept across scene loads; the entry added with false is
        // expected to be gone once the load, a frame and Clear have run.
        pool.Add(Original("Kept"), "Kept", true);
        pool.Add(Original("SceneOnly"), "SceneOnly", false);
        GameObject keptClone = pool.Request("Kept");
        pool.Return(keptClone);
        pool.Request("SceneOnly");

        SceneManager.LoadNow("FrameworkSceneB");
        EngineLoop.RunFrame();
        pool.Clear();

        Assert.Null(GameObject.Find("InSceneA"));
        // Unity overloads != for objects, so a destroyed manager would compare equal to null here.
        Assert.True(pool != null);
        Assert.Same(pool, BlSingleton<BlGameObjectMemoryPoolManager>.Instance);
        Assert.True(pool.Exists("Kept"));
        Assert.False(pool.Exists("SceneOnly"));
        Assert.Same(keptClone, pool.Request("Kept"));
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    [Fact]
    public void UpdateValidPausesAndResumesObjects()
    {
        TestWorld.Begin();
        BlMonoBehaviourObjectManager manager = BlSingleton<BlMonoBehaviourObjectManager>.Instance;
        CountingObject counter = new GameObject("Counter").AddComponent<CountingObject>();
        EngineLoop.RunFrames(3);
        Assert.Equal(3, counter.updates);
        // At timeScale 1, deltaTime is expected to equal the frame time to five decimals.
        Assert.Equal(EngineLoop.FrameTime, BlMonoBehaviourObjectManager.deltaTime, 5);

        // Pausing calls OnUpdatePause once on each live object; an object made while paused gets
        // no OnUpdate either, and deltaTime reads 0.
        manager.UpdateValid(false);
        Assert.Equal(1, counter.pauses);
        Assert.False(counter.UpdateValid());
        CountingObject bornPaused = new GameObject("BornPaused").AddComponent<CountingObject>();
        EngineLoop.RunFrames(3);
        Assert.Equal(3, counter.updates);
        Assert.Equal(0, bornPaused.updates);
        Assert.Equal(0f, BlMonoBehaviourObjectManager.deltaTime);

        // After the resume both objects update, so an object made during the pause follows the
        // manager's state, not the state at its creation.
        manager.UpdateValid(true);
        Assert.Equal(1, counter.resumes);
        EngineLoop.RunFrames(2);
        Assert.Equal(5, counter.updates);
        Assert.Equal(2, bornPaused.updates);

        // timeScale is static, so the finally resets it to keep other tests from running at double
        // speed.
        BlMonoBehaviourObjectManager.timeScale = 2f;
        try { Assert.Equal(2f * EngineLoop.FrameTime, BlMonoBehaviourObjectManager.deltaTime, 5); }
        finally { BlMonoBehaviourObjectManager.timeScale = 1f; }
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    [Fact]
    public void SimulatedTapIsPressedForOneFrameAndReachesPausedObjects()
    {
        TestWorld.Begin();
        CountingObject counter = new GameObject("Counter").AddComponent<CountingObject>();
        EngineLoop.RunFrame();
        // The manager is paused before the tap, so the OnTouch count shows that taps still reach
        // paused objects.
        BlSingleton<BlMonoBehaviourObjectManager>.Instance.UpdateValid(false);
        var pressed = new List<Vector2>();
        var probe = new GameObject("Probe").AddComponent<TapProbe>();
        probe.pressed = pressed;

        Input.SimulateTouch(new Vector2(100f, 200f));
        EngineLoop.RunFrame();
        // Two frames pass but only one position is recorded, so the tap stays Pressed for a single
        // frame.
        EngineLoop.RunFrame();

        Assert.Equal(new[] { new Vector2(100f, 200f) }, pressed);
        Assert.Equal(1, counter.touches);
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    public class TapProbe : MonoBehaviour
    {
        public List<Vector2> pressed;
        void Update()
        {
            BlInputManager input = BlSingleton<BlInputManager>.Instance;
            // Skips reading units on frames when the input manager reports itself invalid.
            if (!input.Valid()) return;
            foreach (BlInputUnit unit in input.ValidUnitList(BlInputUnit.State.Pressed))
                pressed.Add(unit.RecordCurrent().positionPixel);
        }
    }
}
