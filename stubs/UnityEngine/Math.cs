// Stand-in for the Unity engine: its plain value types. Rotations are Euler angles in degrees,
// turned in Unity's order (z, then x, then y).
using System;

namespace UnityEngine {
	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator / (Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
	}

	public struct Quaternion {
		public Vector3 eulerAngles;
		public static Quaternion identity { get { return new Quaternion(); } }

		public static Vector3 operator * (Quaternion q, Vector3 v) {
			v = Turn(v, 0, 1, q.eulerAngles.z);
			v = Turn(v, 1, 2, q.eulerAngles.x);
			return Turn(v, 2, 0, q.eulerAngles.y);
		}

		// The reverse turn: y, then x, then z, each the other way.
		public Vector3 Unturn (Vector3 v) {
			v = Turn(v, 2, 0, -eulerAngles.y);
			v = Turn(v, 1, 2, -eulerAngles.x);
			return Turn(v, 0, 1, -eulerAngles.z);
		}

		// Turns the plane of axes a and b by the angle, so that axis a goes toward axis b.
		static Vector3 Turn (Vector3 v, int a, int b, float degrees) {
			double r = degrees * Math.PI / 180, c = Math.Cos(r), s = Math.Sin(r);
			float[] p = { v.x, v.y, v.z };
			float pa = p[a], pb = p[b];
			p[a] = (float)(pa * c - pb * s);
			p[b] = (float)(pa * s + pb * c);
			return new Vector3(p[0], p[1], p[2]);
		}
	}

	public struct Rect {
		public float x { get; set; }
		public float y { get; set; }
		public float width { get; set; }
		public float height { get; set; }
		public Rect (float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public bool Contains (Vector3 p) { return p.x >= x && p.x < x + width && p.y >= y && p.y < y + height; }
	}

	public struct Color {
		public float r, g, b, a;
		public Color (float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white { get { return new Color(1, 1, 1, 1); } }
	}

	// Holds a move and a scale; the GUI matrix turns nothing.
	public struct Matrix4x4 {
		public Vector3 position, scale;
		public static Matrix4x4 TRS (Vector3 pos, Quaternion q, Vector3 s) { return new Matrix4x4 { position = pos, scale = s }; }
	}

	public struct Ray {
		public Vector3 origin, direction;
		public Ray (Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction / direction.magnitude; }
	}

	public struct RaycastHit {
		public Collider collider;
		public float distance;
	}

	public static class Mathf {
		public static float Ceil (float f) { return (float)Math.Ceiling(f); }
		public static float Clamp01 (float f) { return f < 0 ? 0 : f > 1 ? 1 : f; }
	}

	public static class Random {
		static System.Random source = new System.Random();
		public static float Range (float min, float max) { return min + (float)source.NextDouble() * (max - min); }
		// The upper bound is left out.
		public static int Range (int min, int max) { return source.Next(min, max); }
	}

	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, OSXWebPlayer, OSXDashboardPlayer, WindowsWebPlayer, WiiPlayer, WindowsEditor, IPhonePlayer, XBOX360, PS3, Android, NaCl, FlashPlayer }
	public enum KeyCode { Escape }
	public enum TouchPhase { Began, Moved, Ended }
	public enum ForceMode { Impulse }
}
