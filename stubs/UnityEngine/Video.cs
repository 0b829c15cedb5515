// Stands in for Unity's engine: a VideoPlayer that reads an MP4's frame count, rate and size, prepares on the next frame
// and plays on the engine's frames in real time, raising prepareCompleted, loopPointReached or errorReceived.
using System;
using System.IO;
using System.Text;

namespace UnityEngine.Video
{
	public enum VideoSource { VideoClip, Url }
	public enum VideoRenderMode { CameraFarPlane, CameraNearPlane, RenderTexture, MaterialOverride, APIOnly }

	public sealed class VideoPlayer : Behaviour
	{
		public delegate void EventHandler(VideoPlayer source);
		public delegate void ErrorEventHandler(VideoPlayer source, string message);
		public event EventHandler prepareCompleted, loopPointReached;
		public event ErrorEventHandler errorReceived;
		public bool playOnAwake = true;
		/// <summary>
		/// source and renderMode are stored but never read: this stub always loads url, while Unity
		/// takes a VideoClip source from its clip.
		/// </summary>
		public VideoSource source;
		public VideoRenderMode renderMode;
		public string url;
		readonly bool[] mute = new bool[8];
		bool preparing, hooked, isPrepared, isPlaying;
		int w, h;
		public Texture texture { get; private set; }
		public ulong frameCount { get; private set; }
		public float frameRate { get; private set; }
		public double time { get; private set; }

		public void Prepare() { preparing = true; Hook(true); }
		public void Play()
		{
			isPlaying = true;
			if (!isPrepared) Prepare(); else Hook(true);
		}
		public void Stop() { isPlaying = isPrepared = preparing = false; time = 0; texture = null; }
		public bool GetDirectAudioMute(ushort trackIndex) => mute[trackIndex];
		public void SetDirectAudioMute(ushort trackIndex, bool mute) => this.mute[trackIndex] = mute;

		void Hook(bool on)
		{
			if (on == hooked) return;
			hooked = on;
			if (on) Host.AfterUpdate += Tick; else Host.AfterUpdate -= Tick;
		}

		void Tick()
		{
			if (this == null) { Hook(false); return; }
			if (preparing)
			{
				preparing = false;
				string error = Read();
				if (error != null) { isPlaying = false; Hook(false); errorReceived?.Invoke(this, error); return; }
				isPrepared = true;
				// No frame is ever drawn into this blank texture, unlike Unity, which decodes the
				// video's frames into it.
				texture = new Texture2D(w, h);
				prepareCompleted?.Invoke(this);
				return;
			}
			if (!isPlaying) { Hook(false); return; }
			// Playback advances on unscaled time in this stub, while Unity's default time update
			// mode follows Time.timeScale.
			time += Time.unscaledDeltaTime;
			if (time * frameRate < frameCount) return;
			time = frameCount / frameRate; isPlaying = false;
			loopPointReached?.Invoke(this);
		}

		string Read()
		{
			string path = url != null && url.StartsWith("file://") ? new Uri(url).LocalPath : url;
			if (string.IsNullOrEmpty(path) || !File.Exists(path)) return "Cannot read file " + url;
			byte[] b = File.ReadAllBytes(path);
			bool video = false, done = false;
			double seconds = 0;
			ulong frames = 0;
			Walk(b, 0, b.Length, (type, p, end) =>
			{
				if (done) return;
				if (type == "tkhd") { video = BE(b, end - 8, 4) > 0; if (video) { w = (int)(BE(b, end - 8, 4) >> 16); h = (int)(BE(b, end - 4, 4) >> 16); } }
				else if (type == "mdhd" && video) seconds = b[p] == 1 ? (double)BE(b, p + 24, 8) / BE(b, p + 20, 4) : (double)BE(b, p + 16, 4) / BE(b, p + 12, 4);
				else if (type == "stts" && video)
				{
					for (int i = 0, n = (int)BE(b, p + 4, 4); i < n; i++) frames += BE(b, p + 8 + i * 8, 4);
					done = true;
				}
			});
			if (!done || frames == 0 || seconds <= 0) return "Cannot decode video " + url;
			frameCount = frames;
			frameRate = (float)(frames / seconds);
			return null;
		}

		static ulong BE(byte[] b, int p, int n) { ulong v = 0; for (int i = 0; i < n; i++) v = v << 8 | b[p + i]; return v; }

		static void Walk(byte[] b, int from, int to, Action<string, int, int> visit)
		{
			for (int i = from; i + 8 <= to; )
			{
				long size = (long)BE(b, i, 4); int head = 8;
				if (size == 1 && i + 16 <= to) { size = (long)BE(b, i + 8, 8); head = 16; } else if (size == 0) size = to - i;
				if (size < head || i + size > to) return;
				string type = Encoding.ASCII.GetString(b, i + 4, 4);
				int end = (int)(i + size);
				visit(type, i + head, end);
				if (type is "moov" or "trak" or "mdia" or "minf" or "stbl") Walk(b, i + head, end, visit);
				i = end;
			}
		}
	}
}
