// Stand-in of UFPS's vp_Spring: a damped spring that drives a transform's position or rotation, stepped at fixed update.
using UnityEngine;

public class vp_Spring
{
	/// <summary>Position and Rotation set the transform to the state; the additive kinds add the state on top of what the
	/// transform was set to since (a second spring on a transform that a first one sets each step).</summary>
	public enum TransformType
	{
		Position,
		PositionAdditive,
		Rotation,
		RotationAdditive
	}

	readonly Transform transform;
	readonly TransformType type;
	Vector3 velocity;

	public Vector3 State = Vector3.zero;
	public Vector3 RestState = Vector3.zero;
	/// <summary>Share of the distance to the rest state added to the velocity each step.</summary>
	public Vector3 Stiffness = new Vector3(0.5f, 0.5f, 0.5f);
	/// <summary>Share of the velocity kept each step.</summary>
	public Vector3 Damping = new Vector3(0.75f, 0.75f, 0.75f);
	public float MinVelocity = 0.0000001f;
	public float MaxVelocity = 10000f;
	public Vector3 MinState = new Vector3(-10000f, -10000f, -10000f);
	public Vector3 MaxState = new Vector3(10000f, 10000f, 10000f);

	float fadeInCap = 1f, fadeInEnd, fadeInLength;

	public vp_Spring(Transform transform, TransformType type)
	{
		this.transform = transform;
		this.type = type;
	}

	/// <summary>One step: the spring pulls the state towards rest, then the transform takes the state.</summary>
	public void FixedUpdate()
	{
		if (fadeInEnd > Time.time)
			fadeInCap = Mathf.Clamp01(1f - (fadeInEnd - Time.time) / fadeInLength);
		else
			fadeInCap = 1f;

		if (velocity != Vector3.zero || State != RestState)
		{
			velocity += Vector3.Scale(RestState - State, Stiffness);
			velocity = Vector3.Scale(velocity, Damping);
			velocity = Clamp(velocity);
			if (velocity.sqrMagnitude > MinVelocity * MinVelocity)
				Move();
			else
				Reset();
		}
		else if (type == TransformType.Position)
			transform.localPosition = State;
		else if (type == TransformType.Rotation)
			transform.localEulerAngles = State;
	}

	void Move()
	{
		State += velocity * fadeInCap;
		State = new Vector3(Mathf.Clamp(State.x, MinState.x, MaxState.x), Mathf.Clamp(State.y, MinState.y, MaxState.y), Mathf.Clamp(State.z, MinState.z, MaxState.z));
		switch (type)
		{
		case TransformType.Position:
			transform.localPosition = State;
			break;
		case TransformType.PositionAdditive:
			transform.localPosition += State;
			break;
		case TransformType.Rotation:
			transform.localEulerAngles = State;
			break;
		case TransformType.RotationAdditive:
			transform.localEulerAngles += State;
			break;
		}
	}

	/// <summary>Comes to rest: no velocity, and the state at rest.</summary>
	void Reset()
	{
		velocity = Vector3.zero;
		State = RestState;
	}

	public void AddForce(Vector3 force)
	{
		velocity = Clamp(velocity + force * fadeInCap);
	}

	Vector3 Clamp(Vector3 v)
	{
		return v.sqrMagnitude > MaxVelocity * MaxVelocity ? v.normalized * MaxVelocity : v;
	}

	public void AddForce(float x, float y, float z)
	{
		AddForce(new Vector3(x, y, z));
	}

	/// <summary>Stops the motion where it is.</summary>
	public void Stop()
	{
		velocity = Vector3.zero;
	}

	/// <summary>Lets the velocity grow back from nothing to full over the given seconds.</summary>
	public void ForceVelocityFadeIn(float seconds)
	{
		fadeInLength = seconds;
		fadeInEnd = Time.time + seconds;
		fadeInCap = 0f;
	}
}
