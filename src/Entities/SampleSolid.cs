/*
 * Places a solid sized from the width and height of the placed entity, at the map position plus
 * the room offset.
 */
using Celeste.Mod.Entities;
using Microsoft.Xna.Framework;

namespace Celeste.Mod.SelvaFen.Entities
{
    [CustomEntity("SelvaFen/SampleSolid")]
    public class SampleSolid : Solid {
        public SampleSolid(EntityData data, Vector2 offset)
        : base(data.Position + offset, data.Width, data.Height, safe: true) {
        }
    }
}
