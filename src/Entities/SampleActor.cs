/*
 * Places a bare actor at the map position plus the room offset, with no behaviour of its own.
 */
using Celeste.Mod.Entities;
using Microsoft.Xna.Framework;

namespace Celeste.Mod.SelvaFen.Entities
{
    [CustomEntity("SelvaFen/SampleActor")]
    public class SampleActor : Actor {
        public SampleActor(EntityData data, Vector2 offset)
        : base(data.Position + offset) {
        }
    }
}
