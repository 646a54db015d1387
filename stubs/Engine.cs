// Stand-in for Unity's player loop and 2D physics: the frame that the host (example/) steps.
// Plain boxes and gravity only, no real physics engine.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>A frame: Start once, Update, physics, LateUpdate, then destroyed objects leave.</summary>
    public static class Engine
    {
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        public static void Step(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            foreach (var behaviour in Running().Where(b => !b.started))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            Tell(Running(), "Update");
            Physics();
            Tell(Running(), "LateUpdate");
            GameObject.live.Where(Doomed).ToList().ForEach(Remove);
        }

        /// <summary>Calls a script's message by name, private or public, as Unity finds it.</summary>
        internal static void Send(Component component, string message, params object[] args)
        {
            var flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            (component as MonoBehaviour)?.GetType().GetMethod(message, flags)?.Invoke(component, args);
        }

        internal static void Remove(GameObject gameObject)
        {
            gameObject.destroyed = true;
            GameObject.live.Remove(gameObject);
        }

        static MonoBehaviour[] Running() => Object.FindObjectsByType<MonoBehaviour>(FindObjectsSortMode.None).Where(b => b.enabled).ToArray();

        static void Tell(IEnumerable<Component> components, string message, object arg = null)
        {
            foreach (var component in components.ToList())
            {
                Send(component, message, arg == null ? new object[0] : new[] { arg });
            }
        }

        static bool Doomed(GameObject g) => g.doomed || g.transform.parent != null && Doomed(g.transform.parent.gameObject);

        /// <summary>
        /// A Dynamic body falls unless its box touches a solid one; boxes that begin to overlap both
        /// get OnTriggerEnter2D (either is a trigger) or else OnCollisionEnter2D, once.
        /// </summary>
        static void Physics()
        {
            var boxes = Object.FindObjectsByType<Collider2D>(FindObjectsSortMode.None);
            foreach (var body in Object.FindObjectsByType<Rigidbody2D>(FindObjectsSortMode.None).Where(b => b.bodyType == RigidbodyType2D.Dynamic))
            {
                var box = body.GetComponent<Collider2D>();
                var resting = box != null && boxes.Any(other => other != box && !other.isTrigger && Overlap(box, other));
                body.fallSpeed = resting ? 0f : body.fallSpeed + 9.81f * Time.deltaTime;
                body.transform.position += Vector3.up * (-body.fallSpeed * Time.deltaTime);
            }

            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < boxes.Length; i++)
            {
                for (int j = i + 1; j < boxes.Length; j++)
                {
                    if (Overlap(boxes[i], boxes[j]))
                    {
                        now.Add((boxes[i], boxes[j]));
                    }
                }
            }
            foreach (var (a, b) in now.Except(touching))
            {
                Contact(a, b);
                Contact(b, a);
            }
            touching = now;
        }

        static void Contact(Collider2D self, Collider2D other)
        {
            var trigger = self.isTrigger || other.isTrigger;
            var arg = trigger ? (object)other : new Collision2D { gameObject = other.gameObject };
            Tell(self.gameObject.components, trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", arg);
        }

        static bool Overlap(Collider2D a, Collider2D b) =>
            Math.Abs(a.transform.position.x - b.transform.position.x) * 2f <= a.size.x + b.size.x
            && Math.Abs(a.transform.position.y - b.transform.position.y) * 2f <= a.size.y + b.size.y;
    }
}
