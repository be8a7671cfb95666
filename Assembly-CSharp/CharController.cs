using UnityEngine;

/// <summary>
/// The jungle player (KG_2DCharController) under the name most scripts use, with the members
/// they call. Registered with Static as "player"; takes input only while "playerAcceptInput".
/// </summary>
public class CharController : KG_2DCharController {

	/// <summary>
	/// The body's velocity as of the last physics step; a caller's change to it goes to the
	/// Rigidbody at the next step.
	/// </summary>
	public Vector3 velocity;
	public Vector3 lastVelocity;
	public Vector3 overrideCameraPosition;
	protected Vector3 sent;

	public bool isDead {
		get { return !alive; }
	}

	public new void Awake() {
		base.Awake();
		Static.setInstance("player", gameObject);
	}

	public override void FixedUpdate() {
		// Only the components a caller changed since the last step are written.
		Vector3 v = lastVelocity = rigidbody.velocity;
		if (velocity.x != sent.x) v.x = velocity.x;
		if (velocity.y != sent.y) v.y = velocity.y;
		if (velocity.z != sent.z) v.z = velocity.z;
		rigidbody.velocity = velocity = sent = v;
		base.FixedUpdate();
	}

	protected override bool InputOn() {
		return base.InputOn() && Static.getBoolean("playerAcceptInput");
	}

	public void kill(bool flag) {
		if (alive) {
			health = 0;
			Death();
			Die();
		}
	}

	/// <summary>
	/// n hits by DamageTaken's rule; nothing while dead or invulnerable.
	/// </summary>
	public void damage(int n) {
		if (!alive || invulnerable)
			return;
		for (int i = 0; i < n && health > 0; i++)
			StartCoroutine(DamageTaken());
	}

	public void Heal(int n) {
		if (alive)
			health = Mathf.Min(3, health + n);
	}

	public void ChangePowerUp(int mode) {
		PowerUpMode(mode);
	}

	public void ChangeCharacter(int c) {
		playerCharacter = c;
		Awake();
		PowerUpMode(powerUpMode);
	}
}
