using UnityEngine;

/// <summary>
/// Builds the player from the equipped skin, weapon and pet: in the lobby as the shop's preview, in
/// game as the controlled character (set up in Awake, before anything reads it), and saves or
/// restores what no other manager keeps of a run.
/// </summary>
public class PlayerMgr : SingletonMonoBehaviour<PlayerMgr>
{
    public Vector3 petOffset = new Vector3(1.5f, 0f, -1.0f);

    public PlayerCharacter playerCharacter { get; private set; }
    public AlternativeCharacter alternativeCharacter { get; set; }
    public PetAI pet { get; private set; }

    /// <summary>
    /// The character the player controls: the skill's alternative character while it exists.
    /// </summary>
    public PlayerCharacter controlledCharacter
    {
        get { return alternativeCharacter != null ? alternativeCharacter : playerCharacter; }
    }

    bool isLobby;

    void Awake()
    {
        if (GameDataMgr.currentLoadLevel != GameDataMgr.Scene.Ingame)
            return;

        SingletonMonoBehaviour<TableMgr>.Instance.LoadTable();
        GameDataMgr.LoadData();

        GameDataMgr.PlayerData data = GameDataMgr.playerData;
        GameDataMgr.IngamePlayerInfo info = GameDataMgr.ingameData.playerInfo;
        // The player stands where this object is; JoystickController takes the camera offset from
        // here, so a continued run moves this object to the saved spot.
        if (GameDataMgr.isContinueState)
            transform.position = info.characterPosition.GetVecter3;

        CreateCharcter(data.equipCharacterSkin, false);
        SetWeapon(data.equipWeaponID);
        CreatePet(data.equipPet, false);
        playerCharacter.SetAbility(TableMgr.GetCharacterInfo(data.equipCharacterID),
            data.selectSkills.Count > 0 ? TableMgr.GetSkillInfo(data.selectSkills[0]) : null);

        if (GameDataMgr.isContinueState)
        {
            playerCharacter.transform.eulerAngles = info.characterRotation.GetVecter3;
            playerCharacter.Overheat = info.overheat;
            playerCharacter.SetInvincible(info.revaivalTime);
            if (pet != null)
            {
                pet.transform.position = info.petPosition.GetVecter3;
                pet.transform.eulerAngles = info.petRotation.GetVecter3;
            }
            Camera.main.transform.position = info.cameraPosition.GetVecter3;
            Camera.main.transform.eulerAngles = info.cameraRotation.GetVecter3;
        }

        JoystickController.Instance.SetPlayer(playerCharacter);
        EnemyMgr.SetEnemyTarget(playerCharacter);
    }

    /// <summary>
    /// Replaces the character with the one of this skin; the weapon has to be set again after.
    /// In the lobby it is only shown, never controlled.
    /// </summary>
    public void CreateCharcter(string skinId, bool isLobby)
    {
        this.isLobby = isLobby;
        if (playerCharacter != null)
            Destroy(playerCharacter.gameObject);

        playerCharacter = CustomMathf.Instantiate<PlayerCharacter>(ResourceMgr.GetCharacter(skinId), transform);
        playerCharacter.SetSkin();
        if (isLobby)
            playerCharacter.GetComponent<PlayerController>().enabled = false;
    }

    public void SetWeapon(string weaponId)
    {
        WeaponInfo info = TableMgr.GetWeaponInfo(weaponId);
        Weapon weapon = CustomMathf.Instantiate<Weapon>(ResourceMgr.GetWeapon(info.modelName), playerCharacter.transform);
        playerCharacter.GetComponent<PlayerParts>().EquipWeaponRight(weapon);
        weapon.SetProperty(info, playerCharacter);
        if (isLobby)
            weapon.enabled = false;
    }

    /// <summary>
    /// An empty id removes the pet.
    /// </summary>
    public void CreatePet(string petId, bool isLobby)
    {
        if (pet != null)
            Destroy(pet.gameObject);
        pet = null;
        if (string.IsNullOrEmpty(petId))
            return;

        pet = CustomMathf.Instantiate<PetAI>(ResourceMgr.GetPet(petId), transform);
        pet.transform.position = transform.position + transform.rotation * petOffset;
        pet.targetTypeId = petId;
        if (isLobby)
            pet.enabled = false;
    }

    /// <summary>
    /// Positions, heat and revival state of the run, saved into ingameData (Ingame scene only).
    /// </summary>
    public void SaveData(bool pause)
    {
        if (GameDataMgr.currentLoadLevel != GameDataMgr.Scene.Ingame)
            return;

        GameDataMgr.IngamePlayerInfo info = GameDataMgr.ingameData.playerInfo;
        info.characterPosition = new GameDataMgr.Vecter(playerCharacter.transform.position);
        info.characterRotation = new GameDataMgr.Vecter(playerCharacter.transform.eulerAngles);
        if (pet != null)
        {
            info.petPosition = new GameDataMgr.Vecter(pet.transform.position);
            info.petRotation = new GameDataMgr.Vecter(pet.transform.eulerAngles);
        }
        info.cameraPosition = new GameDataMgr.Vecter(Camera.main.transform.position);
        info.cameraRotation = new GameDataMgr.Vecter(Camera.main.transform.eulerAngles);
        info.overheat = playerCharacter.Overheat;
        info.revaivalTime = playerCharacter.InvincibleTime;
    }
}
