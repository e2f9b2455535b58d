using UnityEngine;

/// <summary>
/// Weapon data on GameTemplates/Weapons/<weaponCodename>. Its bullets come from the
/// ObjectPoolContainer on the same object and fly up from the player.
/// </summary>
public class WeaponDescriptor : MonoBehaviour {
	public string weaponCodename;
	public string weaponName;
	public Sprite spriteRight;
	public int coinsToUnlock;
	public int gemsToUnlock;
	public int infoDMG;
	public int infoRoF;
	public int infoDispersion;
	public int weaponDamage = 1;
	public Material weaponMat;
	public float projectileSpeed = 15f;

	public bool isAvailable() {
		return CoinShop.isWeaponUnlocked(this);
	}

	public void external_fireWeapon(MyPlayer ply) {
		if (!ply.isCanShoot) return;

		GameObject proj = GetComponent<ObjectPoolContainer>().pool.requestObject();
		proj.transform.SetParent(GameControl.Instance.GameWorld_Projectiles.transform, false);
		proj.transform.position = ply.transform.position;
		proj.SetActive(true);
		proj.SendMessage("OnProjectileShot");

		SimpleProjectileController controller = proj.GetComponent<SimpleProjectileController>();
		controller.movementDirection = Vector2.up;
		controller.movementSpeed = projectileSpeed;
	}
}
