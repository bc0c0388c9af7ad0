using System;
using System.Globalization;
using System.Linq;
using System.Text;
using App.Controllers.Logic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The engine's part: runs frames at a fixed step and delivers what the player and the physics
    /// engine do, one command a line: tap, click NAME, wait SECONDS, hoop, ground, back, background,
    /// screen.
    /// </summary>
    public static class Host
    {
        public const float kFrameTime = 1f / 60f;

        private static bool mBallOnGround;

        /// <summary>Registers the scenes, opens the first one ("Start") and runs its first frames.</summary>
        public static void Start()
        {
            Scenes.Register();
            mBallOnGround = false;
            SceneManager.LoadScene("Start");
            Wait(0.1f);
        }

        /// <summary>Runs one command; returns what it printed on the screen command, else null.</summary>
        public static string Run(string line)
        {
            var parts = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0)
                return null;
            var argument = parts.Length > 1 ? parts[1].Trim() : "";
            switch (parts[0])
            {
                case "tap": Tap(); break;
                case "click": Click(argument); break;
                case "wait": Wait(float.Parse(argument, CultureInfo.InvariantCulture)); break;
                case "hoop": Hoop(); break;
                case "ground": Ground(); break;
                case "back": Back(); break;
                case "background": Background(); break;
                case "screen": return Screen();
                default: Console.WriteLine("Unknown command: " + line); break;
            }
            return null;
        }

        public static void Frame()
        {
            EngineHost.Step(kFrameTime);
        }

        /// <summary>Runs frames for that much game time (scaled by Time.timeScale).</summary>
        public static void Wait(float seconds)
        {
            var end = Time.time + seconds;
            while (Time.time < end - 0.0001f)
                Frame();
        }

        /// <summary>One touch on the screen, away from any button: began, then ended.</summary>
        public static void Tap()
        {
            var center = new Vector2(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f);
            Input.SimulateTouch(TouchPhase.Began, center);
            Frame();
            // A shot lifts a ball that lay on the ground.
            LeaveGround();
            Input.SimulateTouch(TouchPhase.Ended, center);
            Frame();
        }

        /// <summary>
        /// Presses the active button named so, as the event system would; NAME#N presses the N-th
        /// of several buttons of that name (the cells of a list).
        /// </summary>
        public static void Click(string name)
        {
            var index = 1;
            var mark = name.LastIndexOf('#');
            if (mark > 0 && int.TryParse(name.Substring(mark + 1), out index))
                name = name.Substring(0, mark);
            var button = UnityEngine.Object.FindObjectsOfType<Button>()
                .Where(b => (b.name == name || b.name == name + "(Clone)") && b.gameObject.activeInHierarchy).Skip(index - 1).FirstOrDefault();
            if (button == null)
            {
                Console.WriteLine("No active button named " + name);
                return;
            }
            EventSystem.PointerOverUI = true;
            try
            {
                var position = new Vector2(button.transform.position.x, button.transform.position.y);
                Input.SimulateTouch(TouchPhase.Began, position);
                Frame();
                var data = new PointerEventData(EventSystem.current);
                foreach (var handler in button.GetComponents<IPointerClickHandler>())
                    handler.OnPointerClick(data);
                Input.SimulateTouch(TouchPhase.Ended, position);
                Frame();
            }
            finally
            {
                EventSystem.PointerOverUI = false;
            }
        }

        /// <summary>The ball passes through the targeted basket's hoop in the shot's direction.</summary>
        public static void Hoop()
        {
            var ball = BallInPlay(out var game);
            if (ball == null)
            {
                Console.WriteLine("No ball in play");
                return;
            }
            LeaveGround();
            // Only the targeted basket has its detector's trigger enabled.
            var detector = new[] { game.leftBallDetector, game.rightBallDetector }
                .FirstOrDefault(d => d.GetComponent<Collider2D>().enabled);
            if (detector == null)
            {
                Console.WriteLine("No basket to score in");
                return;
            }
            // Falling down through the hoop, or up under reversed gravity.
            var fall = Physics2D.gravity.y > 0f ? -1f : 1f;
            var center = detector.transform.position;
            var collider = ball.GetComponent<Collider2D>();
            ball.transform.position = center + new Vector3(0f, 0.5f * fall, 0f);
            detector.gameObject.SendMessage("OnTriggerEnter2D", collider);
            ball.transform.position = center - new Vector3(0f, 0.5f * fall, 0f);
            detector.gameObject.SendMessage("OnTriggerExit2D", collider);
            Frame();
        }

        /// <summary>The ball lands: on the ground, or on the ceiling under reversed gravity.</summary>
        public static void Ground()
        {
            var ball = BallInPlay(out var game);
            if (ball == null)
            {
                Console.WriteLine("No ball in play");
                return;
            }
            var surface = Surface(game);
            var ballCollider = ball.GetComponent<Collider2D>();
            var surfaceCollider = surface.GetComponent<Collider2D>();
            ball.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(surfaceCollider, ballCollider));
            surface.SendMessage("OnCollisionEnter2D", new Collision2D(ballCollider, surfaceCollider));
            mBallOnGround = true;
            Frame();
        }

        /// <summary>The device's back key.</summary>
        public static void Back()
        {
            Input.SimulateKeyDown(KeyCode.Escape);
            Frame();
        }

        /// <summary>The app goes to the background and comes back.</summary>
        public static void Background()
        {
            EngineHost.SendApplicationPause(true);
            Frame();
            EngineHost.SendApplicationPause(false);
            Frame();
        }

        /// <summary>The active scene's name, then each active label and button, in hierarchy order.</summary>
        public static string Screen()
        {
            var text = new StringBuilder();
            text.AppendLine("scene " + SceneManager.GetActiveScene().name);
            var roots = UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null).ToList();
            foreach (var root in roots)
                Print(root, text);
            Console.Write(text.ToString());
            return text.ToString();
        }

        private static void Print(Transform transform, StringBuilder text)
        {
            // What is switched off, or faded out, is not on the screen.
            var group = transform.GetComponent<CanvasGroup>();
            if (!transform.gameObject.activeInHierarchy || (group != null && group.alpha <= 0f))
                return;
            foreach (var label in transform.GetComponents<TMP_Text>())
            {
                if (label.enabled)
                    text.AppendLine("  label " + transform.name + ": " + label.text.Replace("\n", " "));
            }
            foreach (var label in transform.GetComponents<Text>())
            {
                if (label.enabled)
                    text.AppendLine("  label " + transform.name + ": " + label.text.Replace("\n", " "));
            }
            if (transform.GetComponent<Button>() != null)
                text.AppendLine("  button " + transform.name);
            for (var i = 0; i < transform.childCount; i++)
                Print(transform.GetChild(i), text);
        }

        /// <summary>The ball of the game in play, or null when none is.</summary>
        private static Ball BallInPlay(out GameController game)
        {
            game = UnityEngine.Object.FindObjectOfType<GameController>();
            var ball = UnityEngine.Object.FindObjectOfType<Ball>();
            return game != null ? ball : null;
        }

        /// <summary>What the ball lands on: the ground, or the ceiling under reversed gravity.</summary>
        private static GameObject Surface(GameController game)
        {
            return Physics2D.gravity.y > 0f ? game.ceil.gameObject : game.ground.gameObject;
        }

        private static void LeaveGround()
        {
            if (!mBallOnGround)
                return;
            mBallOnGround = false;
            var ball = BallInPlay(out var game);
            if (ball == null)
                return;
            var surface = Surface(game);
            surface.SendMessage("OnCollisionExit2D", new Collision2D(ball.GetComponent<Collider2D>(), surface.GetComponent<Collider2D>()), SendMessageOptions.DontRequireReceiver);
        }
    }
}
