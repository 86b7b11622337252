/*
 * Registers the mod with Everest. It exposes typed static accessors for its settings, session and
 * save data, and it installs the final-boss StartAttacking hook on load and removes it on unload.
 * Instance is set in the constructor, so the accessors work only after the module has been
 * constructed. They cast the objects held by the base class to the types named by the Type
 * overrides.
 */
using System;
using Celeste;
using Monocle;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Celeste.Mod.Entities;
using Celeste.Mod.Helpers;

namespace Celeste.Mod.SelvaFen
{
    public class SelvaFenModule : EverestModule
    {
        public static SelvaFenModule Instance { get; private set; }

        public override Type SettingsType => typeof(SelvaFenModuleSettings);
        public static SelvaFenModuleSettings Settings => (SelvaFenModuleSettings)Instance._Settings;

        public override Type SessionType => typeof(SelvaFenModuleSession);
        public static SelvaFenModuleSession Session => (SelvaFenModuleSession)Instance._Session;

        public override Type SaveDataType => typeof(SelvaFenModuleSaveData);
        public static SelvaFenModuleSaveData SaveData => (SelvaFenModuleSaveData)Instance._SaveData;

        public SelvaFenModule()
        {
            Instance = this;
            Logger.SetLogLevel(nameof(SelvaFenModule), LogLevel.Verbose);
        }

        public override void Load() {
            On.Celeste.FinalBoss.StartAttacking += Entities.BadelineCustomTimings.customStartAttacking;
        }

        public override void Unload() {
            // Removing the same handler that Load added leaves bosses on their stock attack
            // patterns once the mod is unloaded.
            On.Celeste.FinalBoss.StartAttacking -= Entities.BadelineCustomTimings.customStartAttacking;
        }
    }
}
