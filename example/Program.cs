/*
 * Drives the game from text: after the scene is built and loaded, each line of standard input goes
 * to Commands.Run, which echoes it, turns its first word into simulated input passed to Host and
 * advances fixed 1/60 s frames. Commands keeps one piece of state between calls: the last touch or
 * drag point, which lets a later drag work out how far the finger moved and scroll the car shop
 * content by that much. The show command prints a text snapshot of the visible UI, the fps labels
 * and the live world objects. Scene.Build has to run before Host.Load, and both before any
 * command.
 */
using System;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Plays the engine's part: builds the scene, wakes it, then runs frames on the commands read
    /// from standard input, one a line, until they end or the game quits.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            // UTF-8 output lets any non-ASCII label text that Show prints reach the console
            // intact.
            Console.OutputEncoding = Encoding.UTF8;
            Scene.Build();
            Host.Load();
            string line;
            // QuitRequested is tested before each read, so once a command makes the game quit no
            // further line is consumed; a null from ReadLine at the end of input also ends the
            // loop.
            while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
            {
                Commands.Run(line);
            }
        }
    }

    public static class Commands
    {
        const float FrameTime = 1f / 60;
        static readonly string[] worldTags = { "PlayerCar", "Enemy", "Helicopter", "Coin", "Obstacle" };
        static Vector2 touchPosition;

        public static void Run(string line)
        {
            // Splitting into at most two parts keeps every space after the command word in the
            // argument, so object names such as "SkinBtn (0)" survive. Trimming first means a line
            // of spaces gives an empty first word and returns below without an echo or a frame.
            string[] words = line.Trim().Split(' ', 2);
            if (words[0].Length == 0)
            {
                return;
            }
            Console.WriteLine("> " + line.Trim());
            string rest = words.Length > 1 ? words[1] : string.Empty;
            switch (words[0])
            {
                case "wait":
                    // Seconds become a whole number of frames: "wait 0.5" gives 0.5 / (1/60) = 30
                    // frames, and "wait 0.01" gives 0.6, which rounds to 1. A zero or negative
                    // time runs no frames.
                    for (int i = (int)Math.Round(Number(rest) / FrameTime); i > 0; i--)
                    {
                        Host.Frame(FrameTime);
                    }
                    break;
                case "key":
                    // The key name is matched case-insensitively, so "key escape" finds
                    // KeyCode.Escape. The key is held for one frame and then released for a second
                    // frame, so both the press and the release are seen.
                    KeyCode key = Enum.Parse<KeyCode>(rest, true);
                    Host.Key(key, true);
                    Host.Frame(FrameTime);
                    Host.Key(key, false);
                    Host.Frame(FrameTime);
                    break;
                case "click":
                    // Find returns null when no object has that name, and Host.Click returns false
                    // when the object cannot take the tap. In either case a note is printed, and
                    // the frame still runs.
                    GameObject target = Find(rest);
                    if (target == null || !Host.Click(target))
                    {
                        Console.WriteLine("(" + rest + " cannot be tapped now)");
                    }
                    Host.Frame(FrameTime);
                    break;
                case "slide":
                    // The last space separates the value from the name, so names that contain
                    // spaces still work: "slide JoyStickSlider 0.5" sets JoyStickSlider to 0.5.
                    // The value is written straight to the slider and no frame runs.
                    int space = rest.LastIndexOf(' ');
                    Find(rest.Substring(0, space)).GetComponent<Slider>().value = Number(rest.Substring(space + 1));
                    break;
                case "touch":
                    // The point is kept so that the next drag can measure its horizontal movement
                    // from here.
                    touchPosition = Position(rest);
                    Host.Touch(touchPosition);
                    Host.Frame(FrameTime);
                    break;
                case "drag":
                    // The shop scrolls by the x change since the last touch or drag: after "touch
                    // 100 0", "drag 40 0" gives dx = -60 and moves the content 60 left. Storing
                    // the new point afterwards makes each later drag add only its own step.
                    Vector2 to = Position(rest);
                    ScrollShop(to.x - touchPosition.x);
                    touchPosition = to;
                    Host.Drag(to);
                    Host.Frame(FrameTime);
                    break;
                case "release":
                    Host.Release();
                    Host.Frame(FrameTime);
                    break;
                case "reward":
                    Advertisement.Instance.UpdateReward(rest);
                    Host.Frame(FrameTime);
                    break;
                case "show":
                    Show();
                    break;
                default:
                    Console.WriteLine("commands: wait S, key NAME, click NAME, slide NAME VALUE, touch X Y, drag X Y, release, reward TEXT, show");
                    break;
            }
        }

        /// <summary>
        /// Invariant culture makes "0.5" parse the same way whatever the machine's locale is.
        /// </summary>
        static float Number(string text)
        {
            return float.Parse(text, CultureInfo.InvariantCulture);
        }

        static Vector2 Position(string text)
        {
            // Expects "X Y" with a single space between them. Parts after the second are ignored.
            string[] xy = text.Split(' ');
            return new Vector2(Number(xy[0]), Number(xy[1]));
        }

        /// <summary>
        /// The active object of that name, else any.
        /// </summary>
        public static GameObject Find(string name)
        {
            // A later match replaces the kept one only when it is active in the hierarchy and the
            // kept one is not. So with an inactive "Label" followed by an active one, the active
            // one wins; with two active matches, the first one Host.Objects yields stays. No match
            // returns null.
            GameObject found = null;
            foreach (GameObject go in Host.Objects)
            {
                if (go.name == name && (found == null || go.activeInHierarchy && !found.activeInHierarchy))
                {
                    found = go;
                }
            }
            return found;
        }

        /// <summary>
        /// While the shop shows, a drag moves its scroll content with the finger, as the engine's
        /// scroll view does.
        /// </summary>
        static void ScrollShop(float dx)
        {
            // The walk goes from the content up to the root and stops the scroll as soon as any
            // ancestor is not shown. Because the shop panel is hidden by alpha 0 rather than
            // deactivated, its CanvasGroup is what blocks a drag while the shop is closed.
            GameObject content = GameObject.FindWithTag("Content");
            for (Transform t = content == null ? null : content.transform; t != null; t = t.parent)
            {
                if (!Shown(t.gameObject))
                {
                    return;
                }
            }
            // The loop is skipped when no content was found, so this check protects the move
            // itself.
            if (content != null)
            {
                content.transform.localPosition += new Vector3(dx, 0, 0);
            }
        }

        static bool Shown(GameObject go)
        {
            CanvasGroup group = go.GetComponent<CanvasGroup>();
            // Only activeSelf is checked, because Show and ShowUi descend only from parents that
            // already passed this test. A CanvasGroup at alpha 0, which is how Scene hides its
            // panels, counts as hidden.
            return go.activeSelf && (group == null || group.alpha > 0);
        }

        /// <summary>
        /// What the player sees: each visible panel with its visible parts, the fps label, then the
        /// world.
        /// </summary>
        static void Show()
        {
            Console.WriteLine("-- " + Time.time.ToString("F2", CultureInfo.InvariantCulture) + " s");
            // Only the canvas's direct children are treated as panels, listed in sibling order. A
            // hidden panel skips its whole subtree.
            foreach (Transform panel in Find("Canvas").transform)
            {
                if (Shown(panel.gameObject))
                {
                    Console.WriteLine(Describe(panel.gameObject));
                    ShowUi(panel, "  ");
                }
            }
            foreach (string label in Host.Labels)
            {
                Console.WriteLine("fps: " + label);
            }
            // One line for the world state: skybox name or "none", main camera position, and
            // whether the music is playing or muted.
            AudioSource music = AudioController.Instance.musicSource;
            Console.WriteLine("world: skybox " + (RenderSettings.skybox == null ? "none" : RenderSettings.skybox.name)
                + ", camera " + Camera.main.transform.position + ", music " + (music.isPlaying ? "playing" : "stopped") + (music.mute ? " (muted)" : string.Empty));
            int skidMarksOnWheels = 0, skidMarksLeft = 0;
            foreach (GameObject go in Host.Objects)
            {
                // Objects that are not active in the hierarchy are skipped, and this includes
                // every prefab under Scene's inactive Prefabs holder.
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                if (Array.IndexOf(worldTags, go.tag) >= 0)
                {
                    string line = "  " + go.name + " at " + go.transform.position + " heading " + go.transform.eulerAngles.y.ToString("F0", CultureInfo.InvariantCulture);
                    PlayerCar car = go.GetComponent<PlayerCar>();
                    EnemyCar cop = go.GetComponent<EnemyCar>();
                    // A PlayerCar's health is used first, then an EnemyCar's; an object with
                    // neither gets no health text.
                    line += car != null ? " health " + car.currentHealth : cop != null ? " health " + cop.currentHealth : string.Empty;
                    if (car != null)
                    {
                        // The glow is compared with clear through the printed strings, so a colour
                        // that differs from clear only beyond the printed digits counts as no
                        // glow.
                        Material paint = go.GetComponent<MeshRenderer>().sharedMaterials[0];
                        Color glow = paint.GetColor("_EmissionColor");
                        line += ", mesh " + go.GetComponent<MeshFilter>().sharedMesh.name + ", texture " + (paint.mainTexture == null ? "none" : paint.mainTexture.name)
                            + (glow.ToString() != Color.clear.ToString() ? ", glow " + glow : string.Empty);
                    }
                    line += go.tag == "Obstacle" ? " scale " + go.transform.localScale : string.Empty;
                    Console.WriteLine(line);
                }
                else if (go.GetComponent<ChaseModeGround>() != null || go.name == "DriveModeGround")
                {
                    Console.WriteLine("  ground " + go.name);
                }
                else if (go.GetComponent<DelayDestroyMyself>() != null)
                {
                    Console.WriteLine("  explosion " + go.name + " at " + go.transform.position);
                }
                else if (go.GetComponent<ShopScrollItem>() != null)
                {
                    // A slot whose x scale is above 1.1 is marked as centred; its x position is
                    // printed in local space, with two decimals.
                    Console.WriteLine("  shop " + go.name + ": car " + go.GetComponent<ShopScrollItem>().skinIndexTxt.text + " at x "
                        + go.transform.localPosition.x.ToString("F2", CultureInfo.InvariantCulture) + (go.transform.localScale.x > 1.1f ? " (centred)" : string.Empty));
                }
                else if (go.name == "SkidMark(Clone)")
                {
                    // "(Clone)" is the suffix Unity's Instantiate adds. A mark that still has a
                    // parent is counted as on a wheel, and a parentless one as left on the ground.
                    skidMarksOnWheels += go.transform.parent != null ? 1 : 0;
                    skidMarksLeft += go.transform.parent == null ? 1 : 0;
                }
            }
            Console.WriteLine("  skid marks: " + skidMarksOnWheels + " on the wheels, " + skidMarksLeft + " left on the ground");
        }

        static void ShowUi(Transform parent, string indent)
        {
            // Each level adds two spaces of indent. Children named "Label" are skipped here
            // because Describe already folds their text into the parent's line.
            foreach (Transform child in parent)
            {
                if (Shown(child.gameObject) && child.name != "Label")
                {
                    Console.WriteLine(indent + Describe(child.gameObject));
                    ShowUi(child, indent + "  ");
                }
            }
        }

        static string Describe(GameObject go)
        {
            // Toggle and Slider are tested before Selectable because both are Selectables too;
            // this way a toggle prints "(on)" or "(off)" instead of "(button)". A Scene button
            // built as StartBtn prints: StartBtn (button) "START".
            string text = go.name;
            Selectable selectable = go.GetComponent<Selectable>();
            Toggle toggle = go.GetComponent<Toggle>();
            Slider slider = go.GetComponent<Slider>();
            if (toggle != null)
            {
                text += toggle.isOn ? " (on)" : " (off)";
            }
            else if (slider != null)
            {
                text += " (" + slider.value.ToString(CultureInfo.InvariantCulture) + ")";
            }
            else if (selectable != null)
            {
                text += " (button)";
            }
            foreach (Transform child in go.transform)
            {
                if (child.name == "Label" && child.gameObject.activeSelf)
                {
                    text += " \"" + child.GetComponent<Text>().text + "\"";
                }
            }
            Text label = go.GetComponent<Text>();
            if (label != null)
            {
                text += " \"" + label.text + "\"";
            }
            Image image = go.GetComponent<Image>();
            // The shared "button" sprite that Scene.Btn gives to every button is left out, so only
            // distinctive art appears in brackets.
            if (image != null && image.sprite != null && image.sprite.name != "button")
            {
                text += " [" + image.sprite.name + "]";
            }
            if (image != null && image.fillAmount < 1)
            {
                text += " fill " + image.fillAmount.ToString("F2", CultureInfo.InvariantCulture);
            }
            Graphic graphic = go.GetComponent<Graphic>();
            // Colours are compared as strings, so white within the printed precision adds nothing.
            if (graphic != null && graphic.color.ToString() != Color.white.ToString())
            {
                text += " " + graphic.color;
            }
            if (go.transform.localScale.x != 1)
            {
                text += " scale " + go.transform.localScale.x.ToString("F2", CultureInfo.InvariantCulture);
            }
            return text;
        }
    }
}
