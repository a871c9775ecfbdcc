using UnityEngine;

/// <summary>A pooled lightning bolt: woken by LightningProjectileManager, it flies until it strikes or its time is up.</summary>
public class LightningProjectile : MonoBehaviour
{
	public float hitPoints = 1f;
	public Vector2 knockback = new Vector2(6f, 8f);
	public float speed = 20f;
	public float lifetime = 0.6f;

	private LightningPlayerCollision collision;

	private void Awake()
	{
		collision = new GameObject("Collision").AddComponent<LightningPlayerCollision>();
		collision.transform.parent = transform;
		collision.transform.localPosition = Vector3.zero;
		collision.lp = this;
	}

	/// <summary>Fires it from position, angle degrees above the launcher's facing, scale times its size.</summary>
	public void WakeUp(Character.ProjectileLaunchInfo info, Vector3 position, float angle, float scale)
	{
		gameObject.SetActive(true);
		transform.position = position;
		transform.localScale = Vector3.one * scale;
		transform.eulerAngles = Vector3.forward * angle * info.direction;
		rigidbody.velocity = new Vector3(Mathf.Cos(angle * Mathf.Deg2Rad) * info.direction, Mathf.Sin(angle * Mathf.Deg2Rad)) * speed;
		collision.source = info.source;
		collision.enabled = true;

		CancelInvoke("Destroy");
		Invoke("Destroy", lifetime);
	}

	/// <summary>Back to sleep in the pool.</summary>
	public void Destroy()
	{
		gameObject.SetActive(false);
	}
}
