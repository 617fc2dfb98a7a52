// Stand-in for Unity's leaf components (UnityEngine.Renderer, MeshRenderer, SpriteRenderer, MeshFilter, TextMesh, GUIText,
// GUITexture, Animator, AudioSource): they hold the state the scripts set and read; nothing is drawn or heard.
using System;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;

		// The placeholder art's size in local units; bounds are this size times the transform's world scale, centred on its position.
		public Vector3 Size { get; set; } = Vector3.one;

		public Bounds bounds
		{
			get
			{
				Vector3 s = Vector3.Scale(Size, transform.lossyScale);
				return new Bounds(transform.position, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
			}
		}

		public Material sharedMaterial { get; set; }

		// The renderer's own copy of its material, made on first use as Unity does.
		public Material material
		{
			get
			{
				if (sharedMaterial == null || sharedMaterial.Owner != this)
				{
					sharedMaterial = sharedMaterial != null ? new Material(sharedMaterial) : new Material();
					sharedMaterial.Owner = this;
				}
				return sharedMaterial;
			}
			set
			{
				sharedMaterial = value;
				if (value != null) value.Owner = this;
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh { get; set; }

		// The filter's own copy of its mesh, made on first use as Unity does.
		public Mesh mesh
		{
			get
			{
				if (sharedMesh == null || sharedMesh.Owner != this)
				{
					Mesh copy = new Mesh();
					if (sharedMesh != null)
					{
						copy.name = sharedMesh.name;
						copy.vertices = sharedMesh.vertices;
						copy.uv = sharedMesh.uv;
						copy.triangles = sharedMesh.triangles;
					}
					copy.Owner = this;
					sharedMesh = copy;
				}
				return sharedMesh;
			}
			set
			{
				sharedMesh = value;
				if (value != null) value.Owner = this;
			}
		}
	}

	public class TextMesh : Component
	{
		public string text { get; set; } = "";
		public Font font { get; set; }
		public Color color { get; set; } = Color.white;
		public int fontSize { get; set; }
		public float characterSize { get; set; } = 1;
	}

	public class GUIText : Behaviour
	{
		private Material material_;

		public string text { get; set; } = "";
		public Font font { get; set; } = new Font();
		public int fontSize { get; set; }
		public Color color { get; set; } = Color.white;
		public Vector2 pixelOffset { get; set; }
		public Material material { get { return material_ ?? (font != null ? font.material : null); } set { material_ = value; } }
	}

	public class GUITexture : Behaviour
	{
		public Texture texture { get; set; }
		// Unity's neutral GUI colour is half grey.
		public Color color { get; set; } = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset { get; set; }

		// On screen: the transform's viewport position, spread by its scale over the screen, moved and grown by pixelInset.
		public Rect GetScreenRect()
		{
			Vector3 p = transform.position, s = transform.localScale;
			float w = Screen.width, h = Screen.height;
			Rect inset = pixelInset;
			return new Rect(p.x * w - s.x * w / 2 + inset.x, p.y * h - s.y * h / 2 + inset.y, s.x * w + inset.width, s.y * h + inset.height);
		}

		public bool HitTest(Vector3 screenPosition) { return enabled && GetScreenRect().Contains(screenPosition); }
	}

	public class Animator : Behaviour
	{
		// The last state asked for through Play, for the host and tests.
		public string LastPlayed { get; private set; }
		public int LastLayer { get; private set; }
		public float LastNormalizedTime { get; private set; }
		public float speed { get; set; } = 1;

		public void Play(string stateName) { Play(stateName, -1, float.NegativeInfinity); }

		public void Play(string stateName, int layer, float normalizedTime)
		{
			LastPlayed = stateName;
			LastLayer = layer;
			LastNormalizedTime = normalizedTime;
		}
	}

	// Silent: it only tracks what would be playing. A non-looping clip with a length ends after it (game time).
	public class AudioSource : Behaviour
	{
		private bool playing, paused;
		private float position, since;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1;
		public float pitch { get; set; } = 1;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;

		public float time
		{
			get { return playing ? position + (Time.time - since) * pitch : position; }
			set { position = value; since = Time.time; }
		}

		public bool isPlaying
		{
			get { return playing && (loop || clip == null || clip.length <= 0 || time < clip.length); }
		}

		// Resumes a paused source, otherwise starts from the beginning.
		public void Play()
		{
			if (!paused) position = 0;
			paused = false;
			playing = true;
			since = Time.time;
		}

		public void Pause()
		{
			if (!playing) return;
			position = time;
			playing = false;
			paused = true;
		}

		public void Stop()
		{
			playing = paused = false;
			position = 0;
		}

		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
	}
}
