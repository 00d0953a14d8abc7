// Stand-in for the Unity player: the console program that plays the host's part. It registers a builder for
// each scene the game loads, loads SplashScene and runs frames for the seconds given on the command line,
// printing the game's log and, every five seconds, what the battle shows. It also plays the person holding
// the device: in the battle they tap the zombies, follow the tutorial's finger and answer popups.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    const float DefaultSeconds = 60f;
    const float StatusInterval = 5f;
    const int TapFrames = 12;
    const float ReadSeconds = 1f;

    public static int Main(string[] args)
    {
        float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : DefaultSeconds;
        SceneBuilders.RegisterAll();
        TimeServer.OnlineClockServer clock = TimeServer.OnlineClockServer.Shared;
        Play(seconds);
        Console.WriteLine("Player stopped after " + Time.time.ToString("0.00", CultureInfo.InvariantCulture) + " s of game time.");
        return 0;
    }

    // Starts the game at the splash scene and plays it for the given seconds of game time, as the person
    // holding the device would, printing the battle's state every five seconds.
    public static void Play(float seconds)
    {
        SceneManager.sceneMissing += name => Application.Quit();
        SceneManager.LoadNow("SplashScene");
        var person = new Person();
        int frames = (int)Math.Ceiling(seconds / EngineLoop.FrameTime);
        int statusFrames = (int)(StatusInterval / EngineLoop.FrameTime);
        for (int frame = 1; frame <= frames && !EngineLoop.QuitRequested; frame++)
        {
            person.Act(frame);
            EngineLoop.RunFrame();
            if (frame % statusFrames == 0) PrintStatus();
        }
        // The person leaves the game, then the system ends it.
        EngineLoop.SendToAll("OnApplicationPause", true);
        EngineLoop.SendToAll("OnApplicationQuit");
    }

    // The person holding the device. When the tutorial's finger points at something on the screen they tap
    // it; when a popup with a button is open they read it for about a second and tap its first button;
    // otherwise in the battle they tap a zombie five times a second.
    public class Person
    {
        object m_reading;
        float m_readUntil;

        public void Act(int frame)
        {
            Vector2 target;
            object subject = FingerTarget(out target) ?? PopupButton(out target);
            if (subject == null)
            {
                m_reading = null;
                if (frame % TapFrames == 0) TapAZombie();
                return;
            }
            if (subject != m_reading)
            {
                m_reading = subject;
                m_readUntil = Time.time + ReadSeconds;
            }
            if (Time.time < m_readUntil) return;
            Input.SimulateTouch(target);
            m_readUntil = Time.time + ReadSeconds;
        }

        // The finger shown on the screen (the image with the tutorial's finger sprite) and the point it
        // points at: one finger length along its direction.
        static object FingerTarget(out Vector2 target)
        {
            target = Vector2.zero;
            if (UnityEngine.Object.FindObjectOfType<TutorialExtensionGuideFingerController>() == null) return null;
            GameObject canvas = GameObject.Find("Canvas");
            Sprite finger = BlSingleton<TutorialManager>.Instance.resources.spriteFinger;
            Image image = canvas == null ? null : canvas.GetComponentsInChildren<Image>().FirstOrDefault(i => i.sprite == finger && i.sprite != null);
            if (image == null) return null;
            Vector2 size = TutorialExtensionGuideFingerController.SpriteSize();
            Vector2 direction = BlMath.DirectionVector(image.transform.eulerAngles.z - 90f);
            Vector3 position = image.transform.position;
            target = new Vector2(position.x + direction.x * size.x, position.y + direction.y * size.y);
            return OnScreen(target) ? image : null;
        }

        // The first button of an open popup, at its centre.
        static object PopupButton(out Vector2 target)
        {
            target = Vector2.zero;
            GameObject canvas = GameObject.Find("Canvas");
            if (canvas == null) return null;
            foreach (UIPopup popup in canvas.GetComponentsInChildren<UIPopup>())
            {
                if (popup.IsClosing) continue;
                Button button = popup.GetComponentsInChildren<Button>().FirstOrDefault(b => b.interactable);
                if (button == null) continue;
                var corners = new Vector3[4];
                ((RectTransform)button.transform).GetWorldCorners(corners);
                target = new Vector2((corners[0].x + corners[2].x) / 2f, (corners[0].y + corners[2].y) / 2f);
                return button;
            }
            return null;
        }

        static bool OnScreen(Vector2 p) { return p.x >= 0f && p.x <= Screen.width && p.y >= 0f && p.y <= Screen.height; }
    }

    // In the battle the person taps a zombie, one that no button covers.
    static void TapAZombie()
    {
        ScenePlayManager play = UnityEngine.Object.FindObjectOfType<ScenePlayManager>();
        if (play == null || play.zombieManager == null || Camera.main == null) return;
        foreach (var zombie in play.zombieManager.ZombieList())
        {
            Vector2 screen = Camera.main.WorldToScreenPoint(zombie.transform.position);
            if (UnderAButton(screen)) continue;
            Input.SimulateTouch(screen);
            return;
        }
    }

    static bool UnderAButton(Vector2 screen)
    {
        if (EventSystem.current == null) return false;
        var hits = new List<RaycastResult>();
        EventSystem.current.RaycastAll(new PointerEventData(EventSystem.current) { position = screen }, hits);
        return hits.Count > 0 && ExecuteEvents.GetEventHandler<IPointerClickHandler>(hits[0].gameObject) != null;
    }

    // What a person would see on the screen: the battle's stage, the zombies on it and the counters.
    static void PrintStatus()
    {
        ScenePlayManager play = UnityEngine.Object.FindObjectOfType<ScenePlayManager>();
        if (play == null || play.zombieManager == null) return;
        GameSaveDataManager save = BlSingleton<GameSaveDataManager>.Instance;
        Console.WriteLine(string.Format(CultureInfo.InvariantCulture,
            "[{0:0}s] tier {1} wave {2}, {3} zombies on screen, enzyme {4:0}, gold {5:0}, crystals {6}",
            Time.time, save.stage.currentTier, save.stage.currentWave, play.zombieManager.ZombieList().Count,
            (double)save.resource.enzyme, (double)save.resource.gold, save.resource.crystal.Get()));
    }
}
