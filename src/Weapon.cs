/*
 * Base for all weapons. SetProperty builds an Ability from a WeaponInfo, copies the current-level
 * values into damage, crit, penetration and accuracy, then binds the owner character and its audio
 * source. Subclasses implement Attack and OnHit and may override Stop, Reload, OnCollision and
 * AttackWait. SetLevelUp changes a level through Ability and recomputes the copied values, and
 * GetDamage turns base damage into a rolled hit value.
 */
using UnityEngine;


public abstract class Weapon : Item
{
    public class Ability : ObjectAbility
    {
        public Ability(WeaponInfo info):base(info)
        {
        }

        public enum GunValue
        {
            Overheat,
            Damage,
            CriProbability,
            CriDamage,
            Penetration,
            AttackSpeed,
            Cooling,
            Accuracy
        }

        public float GetValue(GunValue value)
        {
            // Indexes the stat table by the enum's ordinal and then by that stat's current level,
            // so the enum order must match the table rows.
            return publicAbilitys[(int)value][publicAbilityLevel[(int)value]];
        }
    }

    public Character    targetCharacter { get; private set; }

    public Ability      ability { get; private set; }
    
    public int          damage { get; set; }
    public int          penetration { get; set; }
    public float        criProbability { get; set; }
    public float        criDamage { get; set; }
    public float        accuracy { get; set; }

    protected AudioSource   audioSource;


    void SetValue()
    {
        damage = (int)ability.GetValue(Ability.GunValue.Damage);
        // Stored as percentages: 25 becomes 0.25.
        criProbability = ability.GetValue(Ability.GunValue.CriProbability) * 0.01f;
        criDamage = ability.GetValue(Ability.GunValue.CriDamage) * 0.01f;
        // One more than the stored value, so a stored 0 yields 1.
        penetration = (int)ability.GetValue(Ability.GunValue.Penetration) + 1;
        // The value is truncated to an integer before scaling, so 87.6 becomes 87 and then 0.87.
        accuracy = (int)ability.GetValue(Ability.GunValue.Accuracy) * 0.01f;
    }

    /// <summary>
    /// Sets the property.
    /// </summary>
    /// <param name="info">Weapon info.</param>
    /// <param name="_character">Owner character.</param>
    public void SetProperty(WeaponInfo info, Character _character)
    {
        // Ability must exist before SetValue reads it. SetCharacter must run before Attack,
        // because subclasses use targetCharacter and audioSource.
        ability = new Ability(info);
        SetValue();
        SetCharacter(_character);
    }

    public void SetCharacter(Character _character)
    {
        targetCharacter = _character;
        // Weapons play their sounds on the owner's audio source; Squirt replaces it with its own
        // in Start.
        audioSource = _character.audioSource;
    }

    public abstract void OnHit(HitCollider hitCollider, Character target, int penetrationCount);

    public virtual void OnCollision(RaycastHit hit)
    {
    }

    public abstract void Attack();

    public virtual void AttackWait()
    {
    }

    public virtual void Stop()
    {
    }

    public virtual void Reload()
    {
    }

    public int GetLevel(int abilityType, int index)
    {
        return ability.GetAbilityLevel(abilityType, index);
    }

    public void SetLevelUp(int abilityType, int index, int level)
    {
        ability.SetLevelUp(abilityType, index, level);
        // Recomputes the copied stats so the level change takes effect on the next shot.
        SetValue();
    }

    /// <summary>
    /// Gets the damage.
    /// </summary>
    /// <returns><c>true</c>, 크리티컬! <c>false</c> 일반.</returns>
    /// <param name="_damage">Damage.</param>
    public bool GetDamage(ref int _damage)
    {
        // Integer Random.Range excludes its upper bound. For example, damage 100 with accuracy 0.8
        // rolls 80 to 100 inclusive. CustomMathf.CriticalDamage may then raise the value, and its
        // result tells whether the hit was critical.
        _damage = Random.Range(Mathf.RoundToInt((float)_damage * accuracy), _damage + 1);

        return CustomMathf.CriticalDamage(ref _damage, criProbability, criDamage);
    }
}
