using UnityEngine;

/// <summary>
/// A boss's stomp zone: the player's touch calls the boss's deathZoneHit. WormBoss is told which of
/// its parts holds the zone.
/// </summary>
public class EnemyDeathZone : MonoBehaviour {
	void OnCollisionEnter(Collision collision) {
		// The CharController sits on the touching object or its parent.
		Transform other = collision.gameObject.transform;
		if (!enabled || other.GetComponent<CharController>() == null && (other.parent == null || other.parent.GetComponent<CharController>() == null))
			return;
		for (Transform t = transform; t != null; t = t.parent) {
			WormBoss worm = t.GetComponent<WormBoss>();
			if (worm != null) {
				foreach (Sprite part in new Sprite[] { worm.part1, worm.part2, worm.part3, worm.part4, worm.part5 })
					if (part != null && part.GetComponentInChildren<EnemyDeathZone>() == this)
						worm.deathZoneHit(part.gameObject);
				return;
			}
			if (t.GetComponent<JumperBoss>() != null) {
				t.GetComponent<JumperBoss>().deathZoneHit();
				return;
			}
			if (t.GetComponent<AirshipBoss>() != null) {
				t.GetComponent<AirshipBoss>().deathZoneHit();
				return;
			}
			if (t.GetComponent<DunkwartBoss>() != null) {
				t.GetComponent<DunkwartBoss>().deathZoneHit();
				return;
			}
			if (t.GetComponent<VanIceBoss>() != null) {
				t.GetComponent<VanIceBoss>().deathZoneHit();
				return;
			}
		}
	}
}
