// Stand-in for Unity's audio, cameras and rendering (AudioClip, AudioSource, Camera, Renderer, Material, textures, GUI, LineRenderer):
// plain value holders, no sound or pixels. A source plays for its clip's length; every camera converts points as an orthographic one.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		// Seconds; a placeholder clip lasts one second.
		public float length = 1f;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float pitch = 1f;
		public float volume = 1f;
		public bool playOnAwake = true;

		bool playing;
		float startTime;

		// A clip that does not loop stops by itself after its length (stretched by the pitch).
		public bool isPlaying
		{
			get
			{
				if (!playing || clip == null)
					return false;
				if (!loop && (Time.time - startTime) * Mathf.Abs(pitch) >= clip.length)
					playing = false;
				return playing;
			}
		}

		public void Play()
		{
			playing = clip != null;
			startTime = Time.time;
		}

		public void Stop()
		{
			playing = false;
		}

		// Plays on a new object at the point, which goes away when the clip ends.
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
		{
			if (clip == null)
				return;
			GameObject go = new GameObject("One shot audio");
			go.transform.position = position;
			AudioSource s = go.AddComponent<AudioSource>();
			s.clip = clip;
			s.volume = volume;
			s.Play();
			Object.Destroy(go, clip.length);
		}
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		// The viewport rect, in parts of the screen.
		public Rect rect = new Rect(0, 0, 1, 1);
		public RenderTexture targetTexture;

		bool aspectSet;
		float _aspect;

		// The first enabled camera tagged MainCamera.
		public static Camera main
		{
			get
			{
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
				{
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled)
						return c;
				}
				return null;
			}
		}

		// The enabled cameras of active objects, in the order they were made.
		public static Camera[] allCameras
		{
			get
			{
				List<Camera> list = new List<Camera>();
				foreach (Camera c in Object.FindObjectsOfType<Camera>())
					if (c.enabled)
						list.Add(c);
				return list.ToArray();
			}
		}

		// Width over height of the view, from its pixel rect until set.
		public float aspect
		{
			get { Rect p = pixelRect; return aspectSet ? _aspect : (p.height > 0 ? p.width / p.height : 1f); }
			set { _aspect = value; aspectSet = true; }
		}

		public void ResetAspect() { aspectSet = false; }

		public Rect pixelRect
		{
			get
			{
				float w = targetTexture != null ? targetTexture.width : Screen.width;
				float h = targetTexture != null ? targetTexture.height : Screen.height;
				return new Rect(rect.x * w, rect.y * h, rect.width * w, rect.height * h);
			}
		}

		public void Render() { }

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			return new Vector3(l.x / (2f * orthographicSize * aspect) + 0.5f, l.y / (2f * orthographicSize) + 0.5f, l.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			Vector3 l = new Vector3((v.x - 0.5f) * 2f * orthographicSize * aspect, (v.y - 0.5f) * 2f * orthographicSize, v.z);
			return transform.position + transform.rotation * l;
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 v = WorldToViewportPoint(p);
			Rect r = pixelRect;
			return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 s)
		{
			Rect r = pixelRect;
			return ViewportToWorldPoint(new Vector3((s.x - r.x) / r.width, (s.y - r.y) / r.height, s.z));
		}
	}

	public class Renderer : Component
	{
		public Material sharedMaterial = new Material();

		// A unit quad under the object's transform.
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}

	public class LineRenderer : Renderer
	{
		Vector3[] positions = new Vector3[0];

		public void SetVertexCount(int count) { Array.Resize(ref positions, count); }
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public void SetColor(string property, Color color) { values[property] = color; }
		public void SetFloat(string property, float value) { values[property] = value; }
		public void SetVector(string property, Vector4 vector) { values[property] = vector; }
	}

	public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active;
		public bool isPowerOfTwo;

		public RenderTexture(int width, int height, int depth)
		{
			this.width = width;
			this.height = height;
		}
	}

	// Nothing is drawn, so pixels read from a render target are black.
	public class Texture2D : Texture
	{
		byte[] rgb;

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
			rgb = new byte[width * height * 3];
		}

		public void ReadPixels(Rect source, int destX, int destY)
		{
			for (int y = 0; y < (int)source.height && destY + y < height; y++)
				Array.Clear(rgb, ((destY + y) * width + destX) * 3, Math.Min((int)source.width, width - destX) * 3);
		}

		public void Apply() { }

		public byte[] EncodeToPNG()
		{
			MemoryStream raw = new MemoryStream();
			using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Optimal, true))
			{
				// PNG rows run top to bottom, Unity's from the bottom.
				for (int y = height - 1; y >= 0; y--)
				{
					z.WriteByte(0);
					z.Write(rgb, y * width * 3, width * 3);
				}
			}
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] header = new byte[13];
			BigEndian(header, 0, (uint)width);
			BigEndian(header, 4, (uint)height);
			header[8] = 8;
			header[9] = 2;
			Chunk(png, "IHDR", header);
			Chunk(png, "IDAT", raw.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] b = new byte[12 + data.Length];
			BigEndian(b, 0, (uint)data.Length);
			for (int i = 0; i < 4; i++)
				b[4 + i] = (byte)type[i];
			Array.Copy(data, 0, b, 8, data.Length);
			uint crc = 0xffffffff;
			for (int i = 4; i < 8 + data.Length; i++)
			{
				crc ^= b[i];
				for (int k = 0; k < 8; k++)
					crc = (crc & 1) != 0 ? 0xedb88320 ^ (crc >> 1) : crc >> 1;
			}
			BigEndian(b, 8 + data.Length, crc ^ 0xffffffff);
			s.Write(b, 0, b.Length);
		}

		static void BigEndian(byte[] b, int at, uint v)
		{
			b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
		}
	}

	public class GUITexture : Behaviour
	{
		public Color color = Color.gray;
	}

	// Immediate-mode GUI: nothing is drawn and no button is ever pressed.
	public static class GUI
	{
		public static Color color = Color.white;

		public static bool Button(Rect position, string text) { return false; }
	}
}
