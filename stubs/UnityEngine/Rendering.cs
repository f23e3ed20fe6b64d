// Stand-in for the Unity engine's renderers and effects: nothing is drawn; each keeps the
// state the game sets (sprite, colour, order, line points, emission, animation state).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingOrder;
		public string sortingLayerName = "Default";
		public Material material = new Material();

		/// <summary>
		/// The box is centred on the transform with the world scale as its size, not fitted to the
		/// drawn sprite or line as in Unity.
		/// </summary>
		public virtual Bounds bounds => new Bounds(transform.position, transform.lossyScale);

		internal override void OnCloned() { material = new Material(material); }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Material : Object
	{
		readonly Dictionary<string, Vector4> vectors;
		public Material() { vectors = new Dictionary<string, Vector4>(); }
		public Material(Material source) { vectors = new Dictionary<string, Vector4>(source.vectors); }
		public void SetVector(string property, Vector4 value) => vectors[property] = value;
	}

	public class LineRenderer : Renderer
	{
		List<Vector3> points = new List<Vector3>();
		public float startWidth = 1f, endWidth = 1f;
		public bool useWorldSpace = true;
		public int numCornerVertices, numCapVertices;

		internal override void OnCloned()
		{
			base.OnCloned();
			points = new List<Vector3>(points);
		}

		public int positionCount
		{
			get => points.Count;
			set
			{
				while (points.Count < value) points.Add(Vector3.zero);
				if (points.Count > value) points.RemoveRange(value, points.Count - value);
			}
		}

		public void SetPosition(int index, Vector3 position) => points[index] = position;
		public Vector3 GetPosition(int index) => points[index];
	}

	public class ParticleSystem : Component
	{
		EmissionModule emissionModule = new EmissionModule(0);
		public EmissionModule emission => emissionModule;
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }

		/// <summary>
		/// The copy starts with an emission rate of 0, where Unity's Instantiate keeps the
		/// original's rate.
		/// </summary>
		internal override void OnCloned() { emissionModule = new EmissionModule(0); }

		// A handle on the system's emission settings, as in Unity: a copy still sets the system.
		public struct EmissionModule
		{
			readonly float[] rate;
			public EmissionModule(int unused = 0) { rate = new float[1]; }
			public float rateOverTime { get => rate[0]; set => rate[0] = value; }
		}
	}

	public class Animator : Behaviour
	{
		public float speed = 1f;
		public string state;
		public float normalizedTime;

		public void Play(string stateName, int layer = -1, float normalizedTime = 0f)
		{
			state = stateName;
			this.normalizedTime = normalizedTime;
		}
	}
}
