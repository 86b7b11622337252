/*
 * Replaces the attack loops of the game's final-boss entity with loops driven by timings set on
 * the map. Each constructor copies its timing values into static fields. When a boss of this type
 * starts attacking, the StartAttacking hook that the module installs picks a sequence by pattern
 * index and swaps it into the boss's attack coroutine; those sequences read the static fields.
 * Bosses of any other type fall through to the original method. Because the timings are static,
 * all instances share them, and the most recently constructed instance sets them for every boss.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Celeste.Mod.Entities;
using Microsoft.Xna.Framework;
using Monocle;
using System.Runtime.CompilerServices;

namespace Celeste.Mod.SelvaFen.Entities
{
    [CustomEntity("SelvaFen/BadelineCustomTimings")]
    public class BadelineCustomTimings : FinalBoss
    {
        // Uses the stock sprite, but allows changing four variables for attack patterns
        public static float attackDelay;
        /// <summary>
        /// Initial wait before the first cycle of every looping sequence.
        /// </summary>
        public static float attackOffset;
        /// <summary>
        /// Seconds between StartShootCharge and Shoot.
        /// </summary>
        public static float shotWindup;
        /// <summary>
        /// Pause between the two shots of pattern 4's pair.
        /// </summary>
        public static float interShots;
        public static bool staticPos;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public BadelineCustomTimings(Vector2 position, Vector2[] nodes, int patternIndex, float cameraYPastMax, bool dialog, bool startHit, bool staticPos_, bool cameraLockY, float attackDelay_, float attackOffset_, float shotWindup_, float interShots_)
            : base(position, nodes, patternIndex, cameraYPastMax, dialog, startHit, cameraLockY) {
            System.Console.WriteLine("init" + attackDelay_.ToString());
            attackDelay = attackDelay_;
            attackOffset = attackOffset_;
            shotWindup = shotWindup_;
            interShots = interShots_;
            staticPos = staticPos_;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public BadelineCustomTimings(EntityData data, Vector2 offset)
            : base(data, offset) {
            System.Console.WriteLine("init2");
            // Keys missing from the map data default to 0.
            attackDelay = data.Float("attackDelay", 0);
            attackOffset = data.Float("attackOffset", 0);
            shotWindup = data.Float("shotWindup", 0);
            interShots = data.Float("interShots", 0);
        }

        // Variant of FinalBoss's StartAttacking that uses this class's user-defined timings
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void customStartAttacking(On.Celeste.FinalBoss.orig_StartAttacking orig, FinalBoss self) {
            System.Console.WriteLine("attack" + attackDelay.ToString());
            // The hook receives every FinalBoss, so this check limits the custom sequences to this
            // class.
            if (self is BadelineCustomTimings)
            {
                // Indices 0 and 1 share the single-shot loop. An index outside 0–5 matches no
                // case, so the attack coroutine is left as it was and orig is not called.
                switch (self.patternIndex)
                {
                    case 0:
                        self.attackCoroutine.Replace(Attack01SequenceS(self));
                        break;
                    case 1:
                        self.attackCoroutine.Replace(Attack01SequenceS(self));
                        break;
                    case 2:
                        self.attackCoroutine.Replace(Attack02SequenceS(self));
                        break;
                    case 3:
                        self.attackCoroutine.Replace(Attack03SequenceS(self));
                        break;
                    case 4:
                        self.attackCoroutine.Replace(Attack04SequenceS(self));
                        break;
                    case 5:
                        self.attackCoroutine.Replace(Attack05SequenceS(self));
                        break;
                }
            }
            else
            {
                orig(self);
            }
        }

        // Variants of FinalBoss's AttackXXSequence that use the aformentioned custom values
        private static IEnumerator Attack01SequenceS(FinalBoss self) {
            // With attackDelay 2 and shotWindup 0.5, the wait after the shot is 1.5 and a cycle
            // lasts 2. If attackDelay is 0.3, it is kept whole and a cycle lasts 0.8.
            float shotAttackDelay = attackDelay;
            if (attackDelay > shotWindup)
            {
                shotAttackDelay = attackDelay - shotWindup;
            }
            // Yielding a float makes the Monocle coroutine wait that many seconds.
            yield return attackOffset;
            while (true) {
                self.StartShootCharge();
                yield return shotWindup;
                self.Shoot();
                yield return shotAttackDelay;
            }
        }

        private static IEnumerator Attack02SequenceS(FinalBoss self) {
            // Same rule with a fixed 1.5: attackDelay 4 gives a 2.5 wait after each beam, and
            // attackDelay 1 keeps the full 1.
            float beamAttackDelay = attackDelay;
            if (attackDelay > 1.5f)
            {
                beamAttackDelay = attackDelay - 1.5f;
            }
            float shotAttackDelay = attackDelay;
            if (attackDelay > shotWindup)
            {
                shotAttackDelay = attackDelay - shotWindup;
            }
            yield return attackOffset;
            while (true) {
                // Yielding the beam's enumerator runs it to completion before the next wait
                // starts.
                yield return self.Beam();
                yield return beamAttackDelay;
                self.StartShootCharge();
                yield return shotWindup;
                self.Shoot();
                yield return shotAttackDelay;
            }
        }

        private static IEnumerator Attack03SequenceS(FinalBoss self) {
            float beamAttackDelay = attackDelay;
            if (attackDelay > 1.5f)
            {
                beamAttackDelay = attackDelay - 1.5f;
            }
            yield return attackOffset;
            while (true) {
                yield return self.Beam();
                yield return beamAttackDelay;
            }
        }

        private static IEnumerator Attack04SequenceS(FinalBoss self) {
            float shotAttackDelay = attackDelay;
            if (attackDelay > shotWindup)
            {
                shotAttackDelay = attackDelay - shotWindup;
            }
            yield return attackOffset;
            while (true) {
                self.StartShootCharge();
                yield return shotWindup;
                self.Shoot();
                yield return interShots;
                // The second shot fires interShots after the first, with no windup wait, because
                // Shoot is called right after its charge starts.
                self.StartShootCharge();
                self.Shoot();
                yield return shotAttackDelay;
            }
        }
        /// <summary>
        /// Ends at once, so a boss on pattern 5 never attacks.
        /// </summary>
        private static IEnumerator Attack05SequenceS(FinalBoss self) {
            // Do nothing
            yield break;
        }
    }
}
