// Does the loader's part, for the game can't be had here: loads the mod that everest.yaml names,
// creates the entities placed in a level file, runs each boss and prints what it did.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Celeste;
using Celeste.Mod;
using Celeste.Mod.Entities;
using Microsoft.Xna.Framework;
using Monocle;

string dll = File.ReadLines("everest.yaml").Select(l => l.Trim()).First(l => l.StartsWith("DLL:"))[4..].Trim();
Assembly mod = Assembly.LoadFrom(Path.GetFullPath(dll));
var module = (EverestModule)Activator.CreateInstance(mod.GetTypes().First(t => t.IsSubclassOf(typeof(EverestModule))));
module._Settings = (EverestModuleSettings)Activator.CreateInstance(module.SettingsType);
module._Session = (EverestModuleSession)Activator.CreateInstance(module.SessionType);
module._SaveData = (EverestModuleSaveData)Activator.CreateInstance(module.SaveDataType);
module.Load();
GFX.SpriteBank = new SpriteBank("Graphics/Sprites.xml");
float seconds = args.Length > 1 ? float.Parse(args[1], CultureInfo.InvariantCulture) : 5;

foreach (string[] words in File.ReadLines(args[0]).Select(l => l.Split(' ', StringSplitOptions.RemoveEmptyEntries)).Where(w => w.Length > 0)) {
    var data = new EntityData { Values = words.Skip(1).Select(a => a.Split('=')).ToDictionary(a => a[0], a => (object)a[1]) };
    data.Position = new Vector2(data.Float("x"), data.Float("y"));
    (data.Width, data.Height) = ((int)data.Float("width"), (int)data.Float("height"));
    // Each boss runs before the next entity is created, for the last placement sets every boss's timings.
    Entity entity = words[0] == "finalBoss" ? new FinalBoss(data, Vector2.Zero) : (Entity)Activator.CreateInstance(
        mod.GetTypes().Single(t => t.GetCustomAttribute<CustomEntityAttribute>()?.Id == words[0]), data, Vector2.Zero);
    string box = entity.Collider is Hitbox h ? $"{h.Width}x{h.Height} at {entity.Position + h.Position}" : "none";
    Console.WriteLine($"{words[0]}: {entity.GetType().Name} at {entity.Position}, hitbox {box}, sprite {entity.Components.OfType<Sprite>().FirstOrDefault()?.Id ?? "none"}");
    if (entity is FinalBoss boss) {
        boss.StartAttacking();
        for (int frame = 0; frame < seconds * 60; frame++)
            boss.Update();
        foreach ((string what, float time) in boss.Attacks)
            Console.WriteLine($"  {time:0.00} s: {what}");
    }
}
module.Unload();
