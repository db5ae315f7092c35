// Stand-in for the Unity engine: Random (headless; a fixed seed, so runs repeat).
namespace UnityEngine {
	public static class Random {
		static readonly System.Random rnd = new System.Random(1);

		public static float value { get { return (float)rnd.NextDouble(); } }
		// Integers: min inclusive, max exclusive. Floats: both inclusive.
		public static int Range(int min, int max) { return min < max ? rnd.Next(min, max) : min; }
		public static float Range(float min, float max) { return min + (max - min) * value; }

		// A uniformly random rotation.
		public static Quaternion rotation {
			get {
				double u1 = rnd.NextDouble(), u2 = rnd.NextDouble() * 2 * System.Math.PI, u3 = rnd.NextDouble() * 2 * System.Math.PI;
				double a = System.Math.Sqrt(1 - u1), b = System.Math.Sqrt(u1);
				return new Quaternion((float)(a * System.Math.Sin(u2)), (float)(a * System.Math.Cos(u2)),
					(float)(b * System.Math.Sin(u3)), (float)(b * System.Math.Cos(u3)));
			}
		}
	}
}
