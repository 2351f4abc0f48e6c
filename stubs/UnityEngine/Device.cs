// Stand-in for the Unity engine's device side: Debug, Application, Screen, SystemInfo,
// QualitySettings, GUI labels, screenshots, textures, Input and the touch keyboard. The host sets
// the device's state through the static fields.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Console.Out.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine(message); }
	}

	public static class Application
	{
		public static int targetFrameRate = -1;

		/// <summary>Stands in for the system's handler of an address: it prints it.</summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }

		public static void Quit() { EngineLoop.quitRequested = true; }
	}

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
		public static Resolution currentResolution = new Resolution { width = 1280, height = 720, refreshRate = 60 };
		public static Resolution[] resolutions = { currentResolution };

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			// The new size applies at once and the fullscreen argument is ignored; in Unity, a
			// resolution change takes effect only after the current frame ends.
			Screen.width = width;
			Screen.height = height;
			currentResolution = new Resolution { width = width, height = height, refreshRate = currentResolution.refreshRate };
		}
	}

	public enum DeviceType { Unknown, Handheld, Console, Desktop }

	/// <summary>This machine's own figures where .NET reads them; none for graphics.</summary>
	public static class SystemInfo
	{
		public static int processorCount = Environment.ProcessorCount;
		public static int processorFrequency = (int)double.Parse(CpuInfo("cpu MHz") ?? "0", System.Globalization.CultureInfo.InvariantCulture);
		public static string processorType = CpuInfo("model name") ?? RuntimeInformation.ProcessArchitecture.ToString();
		public static int systemMemorySize = (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024));
		public static string operatingSystem = RuntimeInformation.OSDescription;
		public static string deviceName = Environment.MachineName;
		public static string deviceModel = RuntimeInformation.OSArchitecture + " " + RuntimeInformation.FrameworkDescription;
		public static DeviceType deviceType = DeviceType.Desktop;
		public static int graphicsMemorySize;
		public static int graphicsDeviceID;
		public static string graphicsDeviceName = "";

		static string CpuInfo(string key)
		{
			if (!File.Exists("/proc/cpuinfo")) return null;
			foreach (string line in File.ReadAllLines("/proc/cpuinfo"))
				if (line.StartsWith(key)) return line.Substring(line.IndexOf(':') + 1).Trim();
			return null;
		}
	}

	public static class QualitySettings
	{
		public static string[] names = { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };
		static int level;

		public static void SetQualityLevel(int index, bool applyExpensiveChanges)
		{
			level = Math.Max(0, Math.Min(index, names.Length - 1));
			Debug.Log("Quality level " + level + (level < names.Length ? " (" + names[level] + ")" : ""));
		}
	}

	public static class Shader
	{
		public static void WarmupAllShaders() { }
	}

	public static class Resources
	{
		/// <summary>
		/// This returns nothing and frees nothing; Unity's version returns an AsyncOperation that
		/// completes once unused assets have been unloaded.
		/// </summary>
		public static void UnloadUnusedAssets() { }
	}

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public class GUIStyleState
	{
		public Color textColor = Color.black;
	}

	public class GUIStyle
	{
		public TextAnchor alignment;
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();

		public GUIStyle() { }

		public GUIStyle(GUIStyle other)
		{
			alignment = other.alignment;
			fontSize = other.fontSize;
			normal = new GUIStyleState { textColor = other.normal.textColor };
		}
	}

	public class GUISkin
	{
		public GUIStyle label = new GUIStyle { normal = new GUIStyleState { textColor = Color.white } };
	}

	public static class GUI
	{
		public static GUISkin skin = new GUISkin();

		/// <summary>The labels drawn in the last frame's OnGUI, for the host to print.</summary>
		public static readonly List<string> labels = new List<string>();

		public static void Label(Rect position, string text, GUIStyle style)
		{
			labels.Add("\"" + text + "\" at " + position + " size " + style.fontSize + " " + style.alignment + " " + style.normal.textColor);
		}
	}

	public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

	public class Texture : Object
	{
		public int width;
		public int height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height, TextureFormat format, bool mipChain)
		{
			this.width = width;
			this.height = height;
		}
	}

	public static class ScreenCapture
	{
		/// <summary>No renderer here: writes a blank (black) PNG of the screen's size.</summary>
		public static void CaptureScreenshot(string filename)
		{
			// The file is written immediately here, while Unity captures the screen at the end of
			// the frame and writes the file afterwards.
			int w = Screen.width, h = Screen.height;
			MemoryStream raw = new MemoryStream();
			using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Fastest, true))
			{
				byte[] row = new byte[1 + w * 3];
				for (int y = 0; y < h; y++) z.Write(row, 0, row.Length);
			}
			using (FileStream f = File.Create(filename))
			{
				f.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
				byte[] ihdr = new byte[13];
				BigEndian(ihdr, 0, w);
				BigEndian(ihdr, 4, h);
				ihdr[8] = 8;
				ihdr[9] = 2;
				Chunk(f, "IHDR", ihdr);
				Chunk(f, "IDAT", raw.ToArray());
				Chunk(f, "IEND", new byte[0]);
			}
		}

		static void BigEndian(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }

		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] head = new byte[8];
			BigEndian(head, 0, data.Length);
			for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < 8 + data.Length; i++)
			{
				crc ^= i < 8 ? head[i] : data[i - 8];
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			byte[] tail = new byte[4];
			BigEndian(tail, 0, (int)~crc);
			s.Write(head, 0, 8);
			s.Write(data, 0, data.Length);
			s.Write(tail, 0, 4);
		}
	}

	/// <summary>The host sets the mouse position and whether button 0 is held, frame by frame.</summary>
	public static class Input
	{
		public static Vector3 mousePosition;
		public static bool mouseButtonHeld;
		static bool heldLastFrame;

		/// <summary>
		/// Any button other than 0 always reads as not held here, whereas Unity also reports the
		/// right and middle buttons.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && mouseButtonHeld; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && heldLastFrame && !mouseButtonHeld; }

		internal static void EndFrame() { heldLastFrame = mouseButtonHeld; }
		internal static void Reset() { mousePosition = Vector3.zero; mouseButtonHeld = false; heldLastFrame = false; }
	}

	public static class TouchScreenKeyboard
	{
		/// <summary>Whether the touch keyboard shows; the host sets it.</summary>
		public static bool visible;
		public static bool hideInput;
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class AddComponentMenuAttribute : Attribute
	{
		public AddComponentMenuAttribute(string menuName) { }
	}
}
