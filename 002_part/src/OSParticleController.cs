/*
 * Drives a single simple particle: InitParticleSettings must run before Start, because Start uses
 * the size, life and colors it picks. Each frame the particle moves along its direction both by
 * its transform and through its character controller, and it is destroyed when the controller
 * reports a hit below or when its random life ends. An optional coroutine blends through the color
 * list across that life.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class OSParticleController : MonoBehaviour {
	
	Transform _transform;
	Camera mainCamera;
	Transform emitter;
	Vector3 particleSize;
	Vector3 particleDir;
	float particleLife;
	bool animateColor;
	Color[] animationColor;
	bool billboard = true;	
	float angularVelocity;
	Material _material;
	AABBCharacterController controller;
	float myAngular;
	
	void Start () {
		_transform.localScale = particleSize;
		controller = GetComponent<AABBCharacterController>();
		if (animateColor) StartCoroutine(InitiateAnimation());
		Destroy (_transform.gameObject, particleLife);
	}
	
	void Update () {
		// Translate reads the direction relative to the emitter's axes.
		_transform.Translate(particleDir * Time.deltaTime, emitter);
		myAngular += angularVelocity * Time.deltaTime;
		CollisionFlags hFlags = controller.Move(particleDir * Time.deltaTime);
		if ((hFlags & CollisionFlags.Below) != 0) {
			Destroy(gameObject);
		}
	}
	
	IEnumerator InitiateAnimation() {
		// Each color gets an equal share of life: life 2 with 5 colors gives 0.4 s per step, and
		// the last step only waits.
		float timeStep = particleLife / animationColor.Length;
		for (int i = 0; i < animationColor.Length; i++) {
			if (i < animationColor.Length - 1) {
				float thisStep = 0.0f;
				while (thisStep < timeStep) {
					// The lerp weight is the fraction of this step already spent, which Color.Lerp
					// clamps to [0, 1].
					_material.SetColor("_TintColor", Color.Lerp(animationColor[i], animationColor[i+1], thisStep / timeStep));
					_material.color = Color.Lerp(animationColor[i], animationColor[i+1], thisStep / timeStep);
					thisStep += Time.deltaTime;
					yield return null;
				}
			} else	{
				yield return new WaitForSeconds(timeStep);
			}
		}
	}
	
	public void InitParticleSettings(OSParticleSettings particleSettings, Transform _emitter) {
		emitter = _emitter;
		_material = renderer.material;
		_transform = transform;
		mainCamera = Camera.main;	
		particleSize = _transform.localScale;
		// The random factor multiplies the object's own starting scale.
		float mSize = Random.Range(particleSettings.particleMinSize, particleSettings.particleMaxSize);
		particleSize *= mSize;
		Vector3 rndVelocity = particleSettings.rndVelocity;
		Vector3 localVelocity = particleSettings.localVelocity;
		// Each axis is drawn from localVelocity ± rndVelocity: local y 2, random y 1 gives [1, 3].
		particleDir.x = Random.Range(-rndVelocity.x+localVelocity.x, rndVelocity.x+localVelocity.x);
		particleDir.y = Random.Range(-rndVelocity.y+localVelocity.y, rndVelocity.y+localVelocity.y);
		particleDir.z = Random.Range(-rndVelocity.z+localVelocity.z, rndVelocity.z+localVelocity.z);
		particleLife = Random.Range(particleSettings.lifeMin, particleSettings.lifeMax);
		animateColor = particleSettings.animateColor;
		animationColor = particleSettings.animationColor;
		billboard = particleSettings.billboard;
		angularVelocity = particleSettings.angularVelocity;
		gameObject.hideFlags = HideFlags.HideInHierarchy;
	}
	
}

[System.Serializable]
public class OSParticleSettings {
    public Vector3 localVelocity = new Vector3();
    public Vector3 rndVelocity = new Vector3();
    public float lifeMin = 2.0f;
    public float lifeMax = 2.0f;
    public bool animateColor = new bool();
    public Color[] animationColor = new Color[5];
    public bool billboard = true;
	public float angularVelocity;
	public float particleMinSize = 1.0f;
	public float particleMaxSize = 1.0f;
}
