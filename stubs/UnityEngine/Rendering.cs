// Plain stand-in for Unity's engine: rendering, audio and animation assets and components that
// keep state only (Texture/Texture2D with a real PNG encoder for a blank image, Material,
// Renderer, ParticleSystem, AudioClip, AudioSource, AudioHighPassFilter, Animation, Animator).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width { get; set; }
		public int height { get; set; }
		public Texture() { }
	}

	public class Texture2D : Texture
	{
		internal byte[] data;
		public Texture2D(int width, int height) { this.width = width; this.height = height; }

		/// <summary>Keeps the bytes; reads the size from a PNG header.</summary>
		public bool LoadImage(byte[] bytes)
		{
			data = bytes;
			// Only a PNG header is read, from bytes 16 to 23 of the IHDR. Other bytes, such as a
			// JPEG that Unity's LoadImage would decode, are still kept in data but return false
			// and leave the size as it was.
			if (bytes != null && bytes.Length >= 24 && bytes[0] == 0x89 && bytes[1] == (byte)'P')
			{
				width = (bytes[16] << 24) | (bytes[17] << 16) | (bytes[18] << 8) | bytes[19];
				height = (bytes[20] << 24) | (bytes[21] << 16) | (bytes[22] << 8) | bytes[23];
				return true;
			}
			return false;
		}

		/// <summary>The loaded PNG bytes if any, else a valid PNG of a blank (transparent) image of this size.</summary>
		public byte[] EncodeToPNG()
		{
			if (data != null && data.Length > 8 && data[0] == 0x89 && data[1] == (byte)'P') return (byte[])data.Clone();
			int w = Math.Max(1, width), h = Math.Max(1, height);
			var png = new MemoryStream();
			png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A });
			var ihdr = new byte[13];
			Be(ihdr, 0, w); Be(ihdr, 4, h);
			ihdr[8] = 8; ihdr[9] = 6; // 8 bits, RGBA
			Chunk(png, "IHDR", ihdr);
			var raw = new MemoryStream();
			using (var z = new ZLibStream(raw, CompressionLevel.Optimal, true))
			{
				var row = new byte[1 + w * 4]; // filter 0, transparent pixels
				for (int y = 0; y < h; y++) z.Write(row);
			}
			Chunk(png, "IDAT", raw.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void Be(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }
		static void Chunk(Stream s, string type, byte[] body)
		{
			var len = new byte[4]; Be(len, 0, body.Length); s.Write(len);
			byte[] tb = Encoding.ASCII.GetBytes(type);
			s.Write(tb); s.Write(body);
			uint crc = Crc(Crc(0xFFFFFFFFu, tb), body) ^ 0xFFFFFFFFu;
			var cb = new byte[4]; Be(cb, 0, (int)crc); s.Write(cb);
		}
		static uint[] table;
		static uint Crc(uint crc, byte[] data)
		{
			if (table == null)
			{
				table = new uint[256];
				for (uint n = 0; n < 256; n++) { uint c = n; for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1; table[n] = c; }
			}
			foreach (byte b in data) crc = table[(crc ^ b) & 0xFF] ^ (crc >> 8);
			return crc;
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
		public Texture mainTexture;
		public Color color = Color.white;
		public Material() { }
		public Material(Material source) { name = source.name; mainTexture = source.mainTexture; color = source.color; vectors = new Dictionary<string, Vector4>(source.vectors); }
		public void SetVector(string propertyName, Vector4 vector) => vectors[propertyName] = vector;
	}

	public class Renderer : Component
	{
		Material mat;
		bool own;
		/// <summary>As in Unity, this renderer's own copy of the shared material, made on first use.</summary>
		public Material material
		{
			get
			{
				if (!own) { mat = mat == null ? new Material { name = name } : new Material(mat) { name = mat.name + " (Instance)" }; own = true; }
				return mat;
			}
			set { mat = value; own = true; }
		}
		internal override void OnCloned() => own = false;
	}

	public class MeshRenderer : Renderer { }

	public class ParticleSystem : Component
	{
		/// <summary>Host: particles emitted so far.</summary>
		public int emitted;
		public void Emit(int count) => emitted += count;
	}

	public class AudioClip : Object
	{
		/// <summary>Host-settable length in seconds (Unity reads it from the asset).</summary>
		public float length = 1f;
		public AudioClip() { }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		bool playing;
		float startTime;

		float Length => clip != null ? clip.length : 1f;
		public bool isPlaying => playing && (loop || Time.time - startTime < Length);
		public float time
		{
			get { if (!isPlaying) return 0f; float t = Time.time - startTime; return loop ? t % Math.Max(Length, 1e-3f) : t; }
			set => startTime = Time.time - value;
		}
		internal static void Started(AudioClip c, GameObject go) => Engine.SoundsStarted.Add(c != null ? c.name : go.name);
		/// <summary>
		/// Play only starts the clock that isPlaying and time read, and records the name in
		/// Engine.SoundsStarted. No sound is made, unlike Unity.
		/// </summary>
		public void Play() { playing = true; startTime = Time.time; Started(clip, gameObject); }
		public void Stop() => playing = false;
		public void PlayOneShot(AudioClip c) => Started(c, gameObject);
	}

	public class AudioHighPassFilter : Behaviour { }

	public class AnimationClip : Object
	{
		/// <summary>Host-settable length in seconds.</summary>
		public float length = 1f;
		public AnimationClip(string name, float length = 1f) { this.name = name; this.length = length; }
	}

	public class Animation : Behaviour
	{
		public AnimationClip clip;
		public bool playAutomatically = true;
		bool playing;
		float startTime;
		/// <summary>
		/// Playback always ends after one clip length, because this stub has no wrap mode; in Unity
		/// a looping clip keeps playing.
		/// </summary>
		public bool isPlaying => playing && clip != null && Time.time - startTime < clip.length;
		public bool Play()
		{
			if (clip == null) return false;
			playing = true; startTime = Time.time;
			return true;
		}
	}

	public struct AnimatorStateInfo
	{
		public int nameHash;
	}

	/// <summary>Keeps parameters only; no state machine.</summary>
	public class Animator : Behaviour
	{
		Dictionary<int, object> parameters = new Dictionary<int, object>();
		Dictionary<int, float> layerWeights = new Dictionary<int, float>();
		public float speed = 1f;
		/// <summary>Host: the state hash reported by GetNextAnimatorStateInfo (0 unless set).</summary>
		public int nextStateNameHash;

		internal override void OnCloned() { parameters = new Dictionary<int, object>(parameters); layerWeights = new Dictionary<int, float>(layerWeights); }

		/// <summary>A stable hash of the name (FNV-1a, 32 bits).</summary>
		public static int StringToHash(string name)
		{
			uint h = 2166136261;
			foreach (byte b in Encoding.UTF8.GetBytes(name)) { h ^= b; h *= 16777619; }
			return (int)h;
		}
		public void SetBool(string name, bool v) => parameters[StringToHash(name)] = v;
		public void SetBool(int id, bool v) => parameters[id] = v;
		public void SetFloat(string name, float v) => parameters[StringToHash(name)] = v;
		public void SetFloat(int id, float v) => parameters[id] = v;
		public void SetLayerWeight(int layer, float weight) => layerWeights[layer] = weight;
		/// <summary>
		/// The layer is ignored, so every layer reports the same host-set hash. Unity reports the
		/// next state of the given layer.
		/// </summary>
		public AnimatorStateInfo GetNextAnimatorStateInfo(int layer) => new AnimatorStateInfo { nameHash = nextStateNameHash };
	}
}
