// Stand-in of the Unity engine: the legacy particle emitter, a holder of its settings; no particles are drawn.
namespace UnityEngine
{
	public class ParticleEmitter : Component
	{
		public bool emit { get; set; } = true;
		public bool enabled { get; set; } = true;
		public float minSize { get; set; } = 0.1f;
		public float maxSize { get; set; } = 0.1f;
		public float minEmission { get; set; } = 50f;
		public float maxEmission { get; set; } = 50f;
		public float minEnergy { get; set; } = 3f;
		public float maxEnergy { get; set; } = 3f;
		public Vector3 worldVelocity { get; set; }
		public Vector3 localVelocity { get; set; }
		public Vector3 rndVelocity { get; set; }
		public float angularVelocity { get; set; }
		public float rndAngularVelocity { get; set; }
		/// <summary>
		/// Always 0, and the Emit methods add nothing, unlike Unity, where emitting raises the
		/// count.
		/// </summary>
		public int particleCount { get { return 0; } }
		public void Emit() { }
		public void Emit(int count) { }
		public void ClearParticles() { }
	}

	public class EllipsoidParticleEmitter : ParticleEmitter { }
}

namespace UnityEngine
{
	public class ParticleSystemRenderer : Renderer
	{
		public Mesh mesh { get; set; }
	}
}
