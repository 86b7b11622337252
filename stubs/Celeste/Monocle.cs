// Stand-in for the game's engine (Monocle): only what the mod calls, written from those calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Microsoft.Xna.Framework;

namespace Monocle
{
    public static class Engine {
        public static float DeltaTime = 1 / 60f;
    }

    public class Component {
        public virtual void Update() {
        }
    }

    public class Entity {
        public Vector2 Position;
        public Collider Collider;
        public readonly List<Component> Components = new();

        public Entity(Vector2 position) {
            Position = position;
        }

        public void Add(Component component) {
            Components.Add(component);
        }

        public virtual void Update() {
            foreach (Component component in Components)
                component.Update();
        }
    }

    public abstract class Collider {
    }

    public class Hitbox(float width, float height, float x = 0, float y = 0) : Collider {
        public float Width = width, Height = height;
        public Vector2 Position = new(x, y);
    }

    /// <summary>
    /// Runs an enumerator over frames: a yielded float waits that many seconds (to the nearest
    /// frame, at least one), a yielded IEnumerator runs to its end before the outer one goes on.
    /// </summary>
    public class Coroutine : Component {
        private readonly Stack<IEnumerator> running = new();
        private float wait;

        public void Replace(IEnumerator functionCall) {
            running.Clear();
            running.Push(functionCall);
            wait = 0;
        }

        public override void Update() {
            if ((wait -= Engine.DeltaTime) > Engine.DeltaTime / 2)
                return;
            while (running.Count > 0) {
                IEnumerator top = running.Peek();
                if (!top.MoveNext())
                    running.Pop();
                else if (top.Current is IEnumerator inner)
                    running.Push(inner);
                else {
                    wait = top.Current is float seconds ? seconds : 0;
                    return;
                }
            }
        }
    }

    public class Sprite(string id) : Component {
        public string Id = id;
    }

    /// <summary>
    /// Sprites read from a Sprites.xml file; each sprite's first frame image must stand under
    /// Atlases/Gameplay/ beside that file.
    /// </summary>
    public class SpriteBank {
        private readonly XmlDocument xml = new();
        private readonly string gameplay;

        public SpriteBank(string xmlPath) {
            xml.Load(xmlPath);
            gameplay = Path.Combine(Path.GetDirectoryName(xmlPath), "Atlases", "Gameplay");
        }

        public Sprite Create(string id) {
            XmlElement sprite = xml.DocumentElement[id] ?? throw new Exception($"Missing sprite '{id}'");
            string frame = sprite.GetAttribute("path") + ((XmlElement)sprite.FirstChild).GetAttribute("path") + "00.png";
            if (!File.Exists(Path.Combine(gameplay, frame)))
                throw new Exception($"Missing image '{frame}' for sprite '{id}'");
            return new Sprite(id);
        }
    }
}
