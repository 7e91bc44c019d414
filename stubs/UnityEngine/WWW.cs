// Stand-in for Unity's WWW download (http(s) through HttpClient, file:// from disk) and the blank screenshot file.
using System;
using System.IO;
using System.IO.Compression;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW
	{
		static readonly HttpClient client = new HttpClient();
		readonly Task<byte[]> task;
		long received, length;

		public WWW(string url)
		{
			if (!url.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) { task = Task.Factory.StartNew(() => Download(url), TaskCreationOptions.LongRunning); return; }
			// A file on the device is read at once.
			try { task = Task.FromResult(File.ReadAllBytes(new Uri(url).LocalPath)); }
			catch (Exception e) { task = Task.FromException<byte[]>(e); }
		}

		/// <summary>Each look waits up to a frame's real time (1/60 s), as a device's frame would let the transfer go on.</summary>
		public bool isDone { get { return ((IAsyncResult)task).AsyncWaitHandle.WaitOne(16) || task.IsCompleted; } }
		/// <summary>The bytes received against the length the server sent (0 while that is unknown).</summary>
		public float progress
		{
			get
			{
				if (task.IsCompleted) return 1f;
				long total = Interlocked.Read(ref length);
				return total > 0 ? (float)Interlocked.Read(ref received) / total : 0f;
			}
		}
		public string error
		{
			get
			{
				if (!isDone) return null;
				if (task.IsFaulted) return task.Exception.GetBaseException().Message;
				return task.IsCanceled ? "canceled" : null;
			}
		}
		public byte[] bytes { get { return isDone && error == null ? task.Result : null; } }
		/// <summary>The engine's WWW frees its native buffers here; this one keeps its data in managed memory, so there is nothing to free.</summary>
		public void Dispose() { }

		/// <summary>
		/// On its own thread, as a device's download runs: reads the response as a stream, counting what has
		/// come. A text that is no URL ends as the task's error.
		/// </summary>
		byte[] Download(string url)
		{
			using (var response = client.Send(new HttpRequestMessage(HttpMethod.Get, url), HttpCompletionOption.ResponseHeadersRead))
			{
				response.EnsureSuccessStatusCode();
				Interlocked.Exchange(ref length, response.Content.Headers.ContentLength ?? 0);
				using (var stream = response.Content.ReadAsStream())
				{
					var data = new MemoryStream();
					var buffer = new byte[16384];
					int n;
					while ((n = stream.Read(buffer, 0, buffer.Length)) > 0)
					{
						data.Write(buffer, 0, n);
						Interlocked.Add(ref received, n);
					}
					return data.ToArray();
				}
			}
		}
	}

	static class Png
	{
		/// <summary>A PNG of the given size, every pixel black: the placeholder for what would have been rendered.</summary>
		internal static void WriteBlank(string path, int w, int h)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
			var raw = new MemoryStream();
			using (var z = new ZLibStream(raw, CompressionLevel.Fastest, true))
			{
				var row = new byte[1 + w * 3];
				for (int y = 0; y < h; y++) z.Write(row, 0, row.Length);
			}
			using (var f = File.Create(path))
			{
				f.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
				var hdr = new byte[13];
				BE(hdr, 0, w); BE(hdr, 4, h); hdr[8] = 8; hdr[9] = 2;
				Chunk(f, "IHDR", hdr);
				Chunk(f, "IDAT", raw.ToArray());
				Chunk(f, "IEND", new byte[0]);
			}
		}

		static void BE(byte[] b, int o, int v) { b[o] = (byte)(v >> 24); b[o + 1] = (byte)(v >> 16); b[o + 2] = (byte)(v >> 8); b[o + 3] = (byte)v; }

		static void Chunk(Stream s, string type, byte[] data)
		{
			var head = new byte[8];
			BE(head, 0, data.Length);
			for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
			s.Write(head);
			s.Write(data);
			uint crc = 0xFFFFFFFF;
			foreach (var b in new ArraySegment<byte>(head, 4, 4)) crc = Crc(crc, b);
			foreach (var b in data) crc = Crc(crc, b);
			var tail = new byte[4];
			BE(tail, 0, (int)~crc);
			s.Write(tail);
		}

		static uint Crc(uint c, byte b)
		{
			c ^= b;
			for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
			return c;
		}
	}
}
