/*
 * Starts a boss fight: it locks the camera, clears the player's powerups, then spawns the boss
 * above the player, keeps it invincible for two seconds and sends OnBossSpawn to start its
 * behaviour.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Extends <see cref="LevelDescriptor"/>, allows bosses to be summoned upon reaching the level end.
/// </summary>
public class BossController : MonoBehaviour {
    public GameObject bossTemplate;
	
	private GameObject boss;
	private GameControl GLC;

	public float moveY;
	public float moveX;

	public void StartBossfight() {
        GLC = GameControl.Instance;

        GLC.camera.GetComponent<GameCamera>().snapToHeight(GLC.currentLevelDescriptor.levelHeight);
        GLC.purgePlayerPowerups();
		StartCoroutine(spawnBoss());
	}

	IEnumerator spawnBoss() {
		float playerH = GLC.playerInstance.transform.localPosition.y;
        // The player's height is read before this jump, so the boss is placed from the pre-jump
        // height.
        GameControl.Instance.getPlayerInstance().GetComponent<MyPlayer>().jump(0.6f, true);
		
        //swap level descriptor
        if (GetComponent<LevelDescriptor>()) {
            // The boss's level-width lookups read this descriptor, so the swap comes before the
            // spawn.
            GameControl.Instance.currentLevelDescriptor = GetComponent<LevelDescriptor>();
        }
 
		yield return new WaitForSeconds(2f);

		boss = Instantiate(bossTemplate, Vector3.zero, Quaternion.identity);
		boss.transform.SetParent(transform.Find("/GameWorld/Enemies"), true);
		// Seven units above the player, shifted by moveX and moveY.
		boss.transform.localPosition = new Vector3(moveX, playerH + 7 + moveY, 0);
        boss.GetComponent<Enemy_Base>().isInvincible = true;

		boss.SetActive(true);

		yield return new WaitForSeconds(2f);

        boss.GetComponent<Enemy_Base>().isInvincible = false;
        boss.SendMessage("OnBossSpawn");
    }
}
