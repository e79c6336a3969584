/*
 * Squirt weapon whose hits apply a Freezing debuff carrying the weapon's damage, crit and accuracy
 * values instead of direct damage.
 */
using UnityEngine;

public class IceThrower : Squirt
{
    public override void OnHit(HitCollider hitCollider, Character target, int penetrationCount)
    {
        target.SetDebuff(Debuff.Freezing, damage, 0, criProbability, criDamage, accuracy);
    }
}
