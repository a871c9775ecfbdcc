using UnityEngine;

/// <summary>The earth form's boulder: bursts up from where it is fired, falls back and hits every enemy it meets.</summary>
public class EarthProjectile : MonoBehaviour
{
	public float hitPoints = 2f;
	public Vector2 knockback = new Vector2(6f, 12f);
	public float launchSpeed = 15f;
	public float lifetime = 0.6f;

	/// <summary>Fires it again from position; it sleeps (inactive) between shots.</summary>
	public void Reset(Vector3 position)
	{
		gameObject.SetActive(true);
		transform.position = position;
		rigidbody.velocity = Vector3.up * launchSpeed;

		CancelInvoke("Sleep");
		Invoke("Sleep", lifetime);
	}

	private void Sleep()
	{
		gameObject.SetActive(false);
	}

	private void OnTriggerEnter(Collider other)
	{
		Character character = other.GetComponentInChildren<Character>();
		if (character != null && character.isAI && !character.died)
			character.hit(hitPoints, new Vector3(Mathf.Sign(character.transform.position.x - transform.position.x) * knockback.x, knockback.y));
	}
}
