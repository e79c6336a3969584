using UnityEngine;

/// <summary>
/// An item dropped by a dead enemy, shown on the radar while it lies there. The controlled character
/// picks it up within pickupDistance; unpicked it is gone after lifeTime. By id: drop001-003 restore
/// health, drop004-006 cool the weapon, drop007-009 add gold to the run, each by value[0].
/// </summary>
public class DropItem : MonoBehaviour {
	public float pickupDistance = 1.5f;
	public float lifeTime = 15f;

	public ShopItemInfo itemInfo { get; private set; }

	float time;

	public void SetData(ShopItemInfo info) {
		itemInfo = info;
		IngameUIMgr.Instance.radarController.InsertItemDot(this);
	}

	void Update() {
		if (itemInfo == null) {
			return;
		}
		time += Time.deltaTime;
		PlayerMgr mgr = SingletonMonoBehaviour<PlayerMgr>.Instance;
		PlayerCharacter player = mgr.playerCharacter;
		Character holder = mgr.controlledCharacter;
		if (player != null && !player.isDead) {
			Vector3 offset = holder.transform.position - transform.position;
			offset.y = 0;
			if (offset.sqrMagnitude <= pickupDistance * pickupDistance) {
				Take(player);
				Release();
				return;
			}
		}
		if (time >= lifeTime) {
			Release();
		}
	}

	void Take(PlayerCharacter player) {
		float value = itemInfo.value[0];
		switch (itemInfo.Id) {
		case "drop001":
		case "drop002":
		case "drop003":
			player.Health = Mathf.Min(player.MaxHealth, player.Health + (int)value);
			break;
		case "drop004":
		case "drop005":
		case "drop006":
			player.Overheat = Mathf.Max(0f, player.Overheat - value);
			break;
		case "drop007":
		case "drop008":
		case "drop009":
			GameDataMgr.ingameData.playerInfo.gold += (int)value;
			NGUITools.PlaySound(ResourceMgr.GetSound("Ingame_gold_get"));
			break;
		}
	}

	void Release() {
		IngameUIMgr.Instance.radarController.ReleaseItemDot(this);
		itemInfo = null;
		Destroy(gameObject);
	}
}
