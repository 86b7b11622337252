// Stand-in for the game (Celeste), its loader (Celeste.Mod) and the loader's generated hooks
// (On.Celeste): only what the mod calls, written from those calls. The stock boss patterns are
// not rebuilt: the boss records what it is told to do, with the time since its first update.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Microsoft.Xna.Framework;
using Monocle;

namespace Celeste
{
    public static class GFX {
        public static SpriteBank SpriteBank;
    }

    public class EntityData {
        public Vector2 Position;
        public int Width, Height;
        public Dictionary<string, object> Values = new();

        public float Float(string key, float defaultValue = 0f) {
            return Values.TryGetValue(key, out object value) ? Convert.ToSingle(value, CultureInfo.InvariantCulture) : defaultValue;
        }
    }

    public class Actor(Vector2 position) : Entity(position) {
    }

    public class Solid : Entity {
        public bool Safe;

        public Solid(Vector2 position, float width, float height, bool safe) : base(position) {
            Collider = new Hitbox(width, height);
            Safe = safe;
        }
    }

    public class Trigger : Entity {
        public Trigger(EntityData data, Vector2 offset) : base(data.Position + offset) {
            Collider = new Hitbox(data.Width, data.Height);
        }
    }

    public class FinalBoss : Entity {
        public int patternIndex;
        public Coroutine attackCoroutine = new();
        public float Time;
        public readonly List<(string What, float Time)> Attacks = new();

        /// <summary>
        /// Only patternIndex is read from the placement here. The game's constructor also passes on
        /// the placement's nodes and its dialog, startHit and camera values, which this stub
        /// replaces with null and fixed values.
        /// </summary>
        public FinalBoss(EntityData data, Vector2 offset)
            : this(data.Position + offset, null, (int)data.Float("patternIndex"), 0, false, false, false) {
        }

        public FinalBoss(Vector2 position, Vector2[] nodes, int patternIndex, float cameraYPastMax, bool dialog, bool startHit, bool cameraLockY)
            : base(position) {
            this.patternIndex = patternIndex;
            Add(attackCoroutine);
        }

        /// <summary>
        /// Update here only runs the components and advances Time. The game's FinalBoss.Update also
        /// moves, animates and checks the boss against the player.
        /// </summary>
        public override void Update() {
            base.Update();
            Time += Engine.DeltaTime;
        }

        public void StartShootCharge() => Attacks.Add(("charge", Time));

        public void Shoot() => Attacks.Add(("shot", Time));

        public IEnumerator Beam() {
            Attacks.Add(("beam", Time));
            yield return 1.5f;
        }

        /// <summary>
        /// Runs the hooks on On.Celeste.FinalBoss.StartAttacking, the last added outermost; the
        /// innermost is the stock start.
        /// </summary>
        public void StartAttacking() {
            On.Celeste.FinalBoss.orig_StartAttacking start = self => self.Attacks.Add(("stock pattern " + self.patternIndex, self.Time));
            foreach (On.Celeste.FinalBoss.hook_StartAttacking hook in On.Celeste.FinalBoss.Hooks) {
                On.Celeste.FinalBoss.orig_StartAttacking orig = start;
                start = self => hook(orig, self);
            }
            start(this);
        }
    }
}

namespace On.Celeste
{
    public static class FinalBoss {
        public delegate void orig_StartAttacking(global::Celeste.FinalBoss self);
        public delegate void hook_StartAttacking(orig_StartAttacking orig, global::Celeste.FinalBoss self);

        internal static readonly List<hook_StartAttacking> Hooks = new();

        public static event hook_StartAttacking StartAttacking {
            add => Hooks.Add(value);
            remove => Hooks.Remove(value);
        }
    }
}

namespace Celeste.Mod
{
    public abstract class EverestModule {
        public EverestModuleSettings _Settings;
        public EverestModuleSession _Session;
        public EverestModuleSaveData _SaveData;

        public virtual Type SettingsType => null;
        public virtual Type SessionType => null;
        public virtual Type SaveDataType => null;

        public abstract void Load();
        public abstract void Unload();
    }

    public class EverestModuleSettings {
    }

    public class EverestModuleSession {
    }

    public class EverestModuleSaveData {
    }

    public enum LogLevel {
        Verbose
    }

    public static class Logger {
        public static readonly Dictionary<string, LogLevel> Levels = new();

        public static void SetLogLevel(string tag, LogLevel level) => Levels[tag] = level;
    }
}

namespace Celeste.Mod.Helpers
{
    // SelvaFenModule.cs names this namespace and uses nothing from it.
    internal static class Placeholder {
    }
}

namespace Celeste.Mod.Entities
{
    /// <summary>
    /// This stub takes a single id. Everest's attribute takes any number of ids, so one class can
    /// serve several placements.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class CustomEntityAttribute(string id) : Attribute {
        public string Id = id;
    }
}
