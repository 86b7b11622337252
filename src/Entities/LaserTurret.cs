/*
 * Places an entity with the sample sprite and a 16×16 hitbox centred on its position, built from
 * the placed map data.
 */
using Celeste.Mod.Entities;
using Microsoft.Xna.Framework;
using Monocle;

namespace Celeste.Mod.SelvaFen.Entities
{
    [CustomEntity("SelvaFen/LaserTurret")]
    public class LaserTurret : Entity
    {
        public LaserTurret(EntityData data, Vector2 offset)
            : base(data.Position + offset) {
            Add(GFX.SpriteBank.Create("sampleEntity"));
            Collider = new Hitbox(16f, 16f, -8f, -8f);
        }
    }
}
