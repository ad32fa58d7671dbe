// Stand-in for the engine's components (camera, sound, particles, rendering, 2D physics, GUI text,
// animation): nothing is drawn or heard; each keeps the state that the scripts read.
using System;
using System.Linq;
using System.Numerics;
using MathNet.Numerics;
using MathNet.Numerics.IntegralTransforms;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;

		/// <summary>
		/// The first camera.
		/// </summary>
		public static Camera main { get { return FindObjectsOfType<Camera>().FirstOrDefault(); } }

		/// <summary>
		/// The camera is always treated as orthographic and unrotated.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			float h = orthographicSize, w = h * Screen.width / Screen.height;
			return new Vector3(c.x + (p.x / Screen.width * 2 - 1) * w, c.y + (p.y / Screen.height * 2 - 1) * h, c.z + p.z);
		}
	}

	public enum FFTWindow { Rectangular, Hanning }

	public class AudioClip : Object
	{
		internal float[]	samples;
		internal int		frequency;
		public AudioClip(float[] samples, int frequency) { this.samples = samples; this.frequency = frequency; }
		internal float length { get { return (float)samples.Length / frequency; } }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip	clip;
		public bool			loop;
		bool				playing;
		float				startTime;

		public void Play() { playing = true; startTime = Time.realtimeSinceStartup; }
		public void Stop() { playing = false; }
		public bool isPlaying { get { return playing && (loop || clip != null && Time.realtimeSinceStartup - startTime < clip.length); } }

		/// <summary>
		/// The magnitude spectrum of the clip at the play position, over twice as many samples as
		/// bins, windowed as asked; silence gives zeros.
		/// </summary>
		public void GetSpectrumData(float[] bins, int channel, FFTWindow window)
		{
			// The channel argument is ignored and the array length is not checked; Unity requires
			// a power of two from 64 to 8192.
			int n = bins.Length;
			Array.Clear(bins, 0, n);
			if (!isPlaying || clip == null) return;
			int start = (int)((Time.realtimeSinceStartup - startTime) * clip.frequency);
			double[] w = window == FFTWindow.Hanning ? Window.Hann(2 * n) : Generate.Repeat(2 * n, 1.0);
			Complex[] x = new Complex[2 * n];
			for (int i = 0; i < x.Length; i++) {
				int j = start + i;
				if (loop) j %= clip.samples.Length;
				x[i] = j < clip.samples.Length ? clip.samples[j] * w[i] : 0;
			}
			Fourier.Forward(x, FourierOptions.NoScaling);
			for (int k = 0; k < n; k++) bins[k] = (float)(x[k].Magnitude / n);
		}
	}

	public class AudioListener : Behaviour {}

	public class ParticleSystem : Component
	{
		public bool		loop = true;
		/// <summary>
		/// Every system lasts a fixed one second, whatever it would emit.
		/// </summary>
		float			duration = 1;
		bool			playing;
		float			startTime;

		public void Play(bool withChildren = true) { playing = true; startTime = Time.realtimeSinceStartup; }
		public void Stop(bool withChildren = true) { playing = false; }
		public bool isPlaying { get { return playing && (loop || Time.realtimeSinceStartup - startTime < duration); } }
	}

	public class Material : Object
	{
		public Color color;
		public Material() {}
		public Material(Material m) { color = m.color; name = m.name; }
	}

	public class MeshRenderer : Component
	{
		public Material	sharedMaterial;
		bool			own;

		/// <summary>
		/// This renderer's own copy, made on first use.
		/// </summary>
		public Material material
		{
			get { if (!own) { own = true; sharedMaterial = new Material(sharedMaterial); } return sharedMaterial; }
			set { own = true; sharedMaterial = value; }
		}

		internal override void Reset() { own = false; }
	}

	public class Mesh : Object
	{
		Vector3[]	_vertices = new Vector3[0];
		Color[]		_colors = new Color[0];
		public Vector3[]	vertices	{ get { return (Vector3[])_vertices.Clone(); } set { _vertices = (Vector3[])value.Clone(); } }
		public Color[]		colors		{ get { return (Color[])_colors.Clone(); } set { _colors = (Color[])value.Clone(); } }
	}

	public class MeshFilter : Component
	{
		public Mesh	sharedMesh;
		bool		own;

		/// <summary>
		/// This filter's own copy, made on first use.
		/// </summary>
		public Mesh mesh
		{
			get {
				if (!own) { own = true; sharedMesh = new Mesh { vertices = sharedMesh.vertices, colors = sharedMesh.colors }; }
				return sharedMesh;
			}
		}

		internal override void Reset() { own = false; }
	}

	public class Rigidbody2D : Component
	{
		/// <summary>
		/// The body moves at once; Unity applies MovePosition during the next physics step.
		/// </summary>
		public void MovePosition(Vector2 p) { transform.position = new Vector3(p.x, p.y, transform.position.z); }
	}

	public class Collider2D : Behaviour {}

	public class Collision2D {}

	public class GUIText : Behaviour
	{
		public string	text;
		public Vector2	pixelOffset;
	}

	public class Animation : Behaviour
	{
		// There is no art to animate.
		public void Play() {}
	}
}
