using UnityEngine;

/// <summary>A projectile fired by a character: flies its way and hits the first character of the other side it meets.</summary>
public class Projectile : MonoBehaviour
{
	public int direction;
	public float speed = 15f;
	public float hitPoints = 1f;
	public Vector2 knockback = new Vector2(6f, 8f);
	public float lifetime = 1f;

	private Collider _source;
	private int side;
	private float age;

	/// <summary>
	/// The collider of the character that fired it. Its layer (Player or Enemy) is the side this never hits, kept
	/// here because a hit can come before Start and after the source is gone.
	/// </summary>
	public Collider source
	{
		get { return _source; }
		set
		{
			_source = value;
			side = value.gameObject.layer;
		}
	}

	private void Update()
	{
		transform.position += Vector3.right * direction * speed * Time.deltaTime;

		if ((age += Time.deltaTime) > lifetime)
			Destroy(gameObject);
	}

	private void OnTriggerEnter(Collider other)
	{
		Character character = other.GetComponentInChildren<Character>();
		if (character == null || character.died || other.gameObject.layer == side)
			return;

		character.hit(hitPoints, new Vector3(direction * knockback.x, knockback.y));
		Destroy(gameObject);
	}
}
