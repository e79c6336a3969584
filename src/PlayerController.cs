using UnityEngine;

/// <summary>
/// Carries out the joystick's commands on a player character: move, aim, and fire the held weapon
/// at its attack speed while the heat gauge allows.
/// The weapon's AttackSpeed is a percentage of attackSpeed (shots per second), each shot adds
/// heatPerShot, Overheat is the gauge's capacity and Cooling the heat lost per second while not
/// firing. An overheated weapon fires again only once cooled down completely.
/// </summary>
public class PlayerController : MonoBehaviour
{
    public float moveSpeed = 5f;
    public float attackSpeed = 5f;
    public float heatPerShot = 5f;

    PlayerCharacter character;
    Vector3 moveDirection;
    float nextAttackTime;
    bool isAttack;
    bool isOverheat;

    void Awake()
    {
        character = GetComponent<PlayerCharacter>();
    }

    void Update()
    {
        Weapon weapon = character.weapon;
        if (isAttack || weapon == null || weapon.ability == null)
            return;

        character.Overheat = Mathf.Max(0f, character.Overheat - weapon.ability.GetValue(Weapon.Ability.GunValue.Cooling) * Time.deltaTime);
        if (isOverheat && character.Overheat == 0)
        {
            isOverheat = false;
            weapon.Reload();
        }
    }

    public void Move(Vector3 direction, float speed)
    {
        moveDirection = direction;
        transform.position += direction * (speed * moveSpeed * character.MoveSpeed * character.moveSlow * Time.deltaTime);
    }

    /// <summary>
    /// Faces the aim; without aim, the way it moves.
    /// </summary>
    public void Direction(Vector3 direction)
    {
        if (direction == Vector3.zero)
            direction = moveDirection;
        if (direction != Vector3.zero)
            transform.rotation = Quaternion.LookRotation(direction);
    }

    /// <summary>
    /// Returns whether the weapon is firing now: never while dead, unarmed or overheated.
    /// </summary>
    public bool Attack(bool isAttack)
    {
        Weapon weapon = character.weapon;
        if (weapon == null || character.isDead || isOverheat)
            isAttack = false;

        if (isAttack && Time.time >= nextAttackTime)
        {
            float speed = attackSpeed;
            if (weapon.ability != null)
                speed *= weapon.ability.GetValue(Weapon.Ability.GunValue.AttackSpeed) * 0.01f;
            nextAttackTime = Time.time + 1f / speed;
            weapon.Attack();

            if (weapon.ability != null)
            {
                character.Overheat += heatPerShot;
                if (character.Overheat >= weapon.ability.GetValue(Weapon.Ability.GunValue.Overheat))
                {
                    isOverheat = true;
                    isAttack = false;
                }
            }
        }

        if (!isAttack && this.isAttack && weapon != null)
            weapon.Stop();
        this.isAttack = isAttack;
        return isAttack;
    }
}
