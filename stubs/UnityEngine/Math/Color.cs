// Stand-in for the engine's maths (engine not available here): UnityEngine.Color (RGBA floats 0..1).
namespace UnityEngine
{
	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public static Color yellow { get { return new Color { r = 1f, g = 0.921568632f, b = 0.0156862754f, a = 1f }; } }
	}
}
