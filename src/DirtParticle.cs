using UnityEngine;

/// <summary>
/// A bit of dirt or wreckage: it flies off, falls onto the ground below where it started and fades,
/// then deactivates itself so the emitter can use it again.
/// </summary>
public class DirtParticle : MonoBehaviour
{
	public SpriteRenderer spriteRenderer;

	const float kGravity = -20f;
	const float kEmitLifeTime = 0.5f;
	const float kBurstLifeTime = 1.5f;

	Vector3 velocity;
	float groundY;
	float lifeTime;
	float age;

	void Awake()
	{
		if (spriteRenderer == null)
		{
			spriteRenderer = GetComponent<SpriteRenderer>();
		}
	}

	/// <summary>
	/// A piece of the exploding bike: thrown up and to either side. y is the bike's height; the
	/// ground lies just below it.
	/// </summary>
	public void Burst(float y)
	{
		velocity = new Vector3(Random.Range(-4f, 4f), Random.Range(3f, 8f), 0f);
		Begin(y - 0.25f, kBurstLifeTime);
	}

	/// <summary>
	/// Dirt kicked back by the rear wheel, from the ground at height y.
	/// </summary>
	public void Emit(float y)
	{
		velocity = new Vector3(Random.Range(-3f, -1f), Random.Range(1f, 3f), 0f);
		Begin(y, kEmitLifeTime);
	}

	void Begin(float ground, float duration)
	{
		groundY = ground;
		lifeTime = duration;
		age = 0f;
		SetAlpha(1f);
	}

	void Update()
	{
		if (lifeTime <= 0f)
		{
			return;
		}

		age += Time.deltaTime;
		if (age >= lifeTime)
		{
			lifeTime = 0f;
			gameObject.SetActive(false);
			return;
		}

		velocity.y += kGravity * Time.deltaTime;
		Vector3 position = transform.position + velocity * Time.deltaTime;
		if (position.y < groundY)
		{
			// Lands and slides to a stop.
			position.y = groundY;
			velocity = new Vector3(velocity.x * 0.5f, 0f, 0f);
		}
		transform.position = position;

		SetAlpha(1f - age / lifeTime);
	}

	void SetAlpha(float alpha)
	{
		if (spriteRenderer != null)
		{
			Color color = spriteRenderer.color;
			color.a = alpha;
			spriteRenderer.color = color;
		}
	}
}
