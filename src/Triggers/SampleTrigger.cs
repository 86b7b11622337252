/*
 * Places a trigger from map data that passes everything to the base Trigger and adds no enter or
 * leave behaviour.
 */
using Celeste.Mod.Entities;
using Microsoft.Xna.Framework;
using Monocle;
using Microsoft.Xna.Framework.Input;

namespace Celeste.Mod.SelvaFen.Triggers
{
    [CustomEntity("SelvaFen/SampleTrigger")]
    public class SampleTrigger : Trigger {
        public SampleTrigger(EntityData data, Vector2 offset)
        : base(data, offset) {
        }
    }
}
