// The start: plays the part of Unity's player. It builds the first scene's few objects that
// MainScript and the scene's other scripts need, points the game's servers at this machine, runs
// the Unity stand-in's frame loop and reads typed commands in place of the screen and touch:
//   tree | click PATH [SECONDS] | drag PATH DX DY | input PATH TEXT | tap NAME [SECONDS] | wait SECONDS | quit
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Threading;
using huqiang;
using huqiang.Core.HGUI;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static class Program
    {
        public const float FrameTime = 1f / 30f;

        public static void Main(string[] args)
        {
            Boot();
            var lines = new BlockingCollection<string>();
            var reader = new Thread(() =>
            {
                string line;
                while ((line = Console.In.ReadLine()) != null) lines.Add(line);
                lines.CompleteAdding();
            }) { IsBackground = true };
            reader.Start();
            Frames(0.5f);
            while (true)
            {
                int due = (int)Math.Max(0, (next - clock.Elapsed.TotalSeconds) * 1000);
                if (lines.TryTake(out string cmd, due))
                {
                    if (!Command(cmd)) break;
                }
                else if (lines.IsCompleted) break;
                else Frames(FrameTime);
            }
            Engine.Quit();
        }

        /// <summary>The boot scene: MainScript with its serialized fields, ResolvingCSV, GlobalDontDestroy.</summary>
        public static void Boot(string serverHost = "127.0.0.1")
        {
            TcpScoketControll.Instance.host = serverHost;
            // PROGRAM_PORT moves the game server's port off 8090, so that several copies can run side by side.
            if (int.TryParse(Environment.GetEnvironmentVariable("PROGRAM_PORT"), out int port))
            {
                typeof(TcpScoketControll).GetField("port", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(TcpScoketControll.Instance, port);
                Socket1.port = port;
            }
            Socket1.host = serverHost;
            Engine.SceneLoaded = SceneObjects;
            foreach (var type in new[] { typeof(BgMask), typeof(SceneBG) })
            {
                var backdrop = new GameObject(type.Name);
                backdrop.SetActive(false);
                backdrop.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Sprites/Default"));
                backdrop.AddComponent(type);
                backdrop.SetActive(true);
                UnityEngine.Object.DontDestroyOnLoad(backdrop);
            }
            var csv = new GameObject("ResolvingCSV");
            csv.AddComponent<ResolvingCSV>();
            var global = new GameObject("GlobalDontDestroy");
            global.SetActive(false);
            foreach (var child in new[] { "TenEven", "selectMonster", "selectHalo", "hit" })
                new GameObject(child).transform.SetParent(global.transform);
            global.AddComponent<GlobalDontDestroy>();
            global.SetActive(true);
            UnityEngine.Object.DontDestroyOnLoad(global); // kept across scenes, as its name says

            var main = new GameObject("Main");
            main.SetActive(false);
            var script = main.AddComponent<MainScript>();
            script.kcpHost = serverHost;
            var bg = new GameObject("BG");
            var progress = new GameObject("Progress");
            progress.transform.SetParent(bg.transform);
            var progText = new GameObject("Text");
            progText.AddComponent<Text>();
            progText.transform.SetParent(progress.transform);
            var progImage = new GameObject("Image");
            progImage.AddComponent<Image>();
            progImage.transform.SetParent(progress.transform);
            script.BG = bg;
            script.text = new GameObject("text").AddComponent<Text>();
            script.fonts = new[] { new Font("Arial") };
            script.hGUIRender = new GameObject("HGUI").AddComponent<HGUIRender>();
            main.SetActive(true);
        }

        /// <summary>
        /// Scenes are not written: this makes only the objects of a scene that the code looks up by name
        /// (the canteen's light, its tutorial customer and the starter-pet pick).
        /// </summary>
        static void SceneObjects(string scene)
        {
            if (scene != "Canteen") return;
            new GameObject("Global Light 2D").AddComponent<UnityEngine.Experimental.Rendering.Universal.Light2D>();
            var npc = UnityEngine.Object.Instantiate(huqiang.Data.ElementAsset.FindResource<GameObject>("prefabs.unity3d", "GuideNpc"));
            npc.name = "GuideNpc";
            UnityEngine.Object.Instantiate(huqiang.Data.ElementAsset.FindResource<GameObject>("prefabs.unity3d", "RoyalThree")).name = "RoyalThree";
        }

        static readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
        /// <summary>Real time (seconds on the clock) at which the next frame is due.</summary>
        static double next;

        /// <summary>
        /// Runs frames for the given game time, in real time, so that the network keeps up: each frame waits
        /// for its due time on the clock, so game time follows real time whether or not commands come.
        /// </summary>
        public static void Frames(float seconds)
        {
            for (float t = 0; t < seconds; t += FrameTime)
            {
                double wait = next - clock.Elapsed.TotalSeconds;
                if (wait > 0) Thread.Sleep(TimeSpan.FromSeconds(wait));
                else if (wait < -1) next = clock.Elapsed.TotalSeconds; // after a long stall (a start-up, a debugger) go on from now
                Engine.Frame(FrameTime);
                next += FrameTime;
            }
        }

        /// <summary>Carries out one typed command and prints what it did; false ends the program.</summary>
        public static bool Command(string line)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) return true;
            string[] parts = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            string arg = parts.Length > 1 ? parts[1].Trim() : "";
            Console.WriteLine("> " + line);
            switch (parts[0])
            {
                case "quit":
                    return false;
                case "tree":
                    Console.WriteLine(HGUIHost.Tree());
                    break;
                case "click":
                    string[] pc = arg.Split(' ');
                    float hold = pc.Length > 1 ? float.Parse(pc[1], CultureInfo.InvariantCulture) : 0;
                    Report(hold > 0 ? HGUIHost.Press(pc[0], hold) : HGUIHost.Click(arg), pc[0]);
                    Frames(hold + FrameTime * 3);
                    break;
                case "drag":
                    string[] pd = arg.Split(' ');
                    Report(HGUIHost.Drag(pd[0], float.Parse(pd[1], CultureInfo.InvariantCulture), float.Parse(pd[2], CultureInfo.InvariantCulture)), pd[0]);
                    Frames(FrameTime * 3);
                    break;
                case "input":
                    string[] pi = arg.Split(' ', 2);
                    Report(HGUIHost.Input(pi[0], pi.Length > 1 ? pi[1] : ""), pi[0]);
                    Frames(FrameTime * 3);
                    break;
                case "tap":
                    string[] pt = arg.Split(' ');
                    Report(Tap(pt[0], pt.Length > 1 ? float.Parse(pt[1], CultureInfo.InvariantCulture) : 0), pt[0]);
                    break;
                case "wait":
                    Frames(float.Parse(arg, CultureInfo.InvariantCulture));
                    break;
                default:
                    Console.WriteLine("unknown command: " + parts[0] + " (tree, click PATH [SECONDS], drag PATH DX DY, input PATH TEXT, tap NAME [SECONDS], wait SECONDS, quit)");
                    break;
            }
            return true;
        }

        static void Report(bool ok, string what)
        {
            if (!ok) Console.WriteLine("not found: " + what);
        }

        /// <summary>
        /// A touch on a scene object: the object's screen point, in HGUI coordinates, pressed on the page's
        /// full-screen gesture element, held for the given seconds (a long press), then released.
        /// </summary>
        public static bool Tap(string name, float seconds)
        {
            GameObject go = GameObject.Find(name);
            if (go == null) return false;
            // A uGUI button in the scene (a line's countdown) takes the touch through the event system.
            if (go.GetComponent<UnityEngine.EventSystems.IPointerClickHandler>() is UnityEngine.EventSystems.IPointerClickHandler handler)
            {
                HGUIHost.Fire(() => handler.OnPointerClick(new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current)));
                Frames(FrameTime * 3);
                return true;
            }
            Vector3 screen = Camera.main.WorldToScreenPoint(go.transform.position);
            Vector3 hgui = HguiCoordinateToUgui.ToHgui(screen);
            if (!HGUIHost.PointerDown("SceneInteractive", hgui)) return false;
            Frames(Math.Max(seconds, FrameTime * 2));
            HGUIHost.PointerUp("SceneInteractive", hgui, seconds < 0.5f);
            Frames(FrameTime * 3);
            return true;
        }
    }
}
