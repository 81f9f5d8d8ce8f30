// Stand-in for the Unity engine (not rebuilt here): the vector, rotation, colour and random types
// that the game's scripts call, with real math.
using System;
using System.Globalization;

namespace UnityEngine {
    public struct Vector2 {
        public float x, y;

        public Vector2(float x, float y) {
            this.x = x;
            this.y = y;
        }

        public static Vector2 up => new Vector2(0, 1);

        public static Vector2 operator *(Vector2 v, float k) => new Vector2(v.x*k, v.y*k);
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 v) => new Vector2(-v.x, -v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public override string ToString() => ((Vector3) this).ToString();
    }

    public struct Vector3 {
        public float x, y, z;

        public Vector3(float x, float y, float z = 0) {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 back => new Vector3(0, 0, -1);

        public float magnitude => (float) Math.Sqrt(x*x + y*y + z*z);
        public Vector3 normalized => Normalize(this);

        public static Vector3 Normalize(Vector3 v) {
            float m = v.magnitude;
            return m > 1e-5f ? v/m : new Vector3();
        }

        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        internal static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x*b.x, a.y*b.y, a.z*b.z);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 v, float k) => new Vector3(v.x*k, v.y*k, v.z*k);
        public static Vector3 operator /(Vector3 v, float k) => new Vector3(v.x/k, v.y/k, v.z/k);

        public override string ToString() =>
            string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", x, y, z);
    }

    public struct Quaternion {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w) {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        public static Quaternion AngleAxis(float angle, Vector3 axis) {
            Vector3 n = axis.normalized;
            float half = angle*Mathf.Deg2Rad/2, s = Mathf.Sin(half);
            return new Quaternion(n.x*s, n.y*s, n.z*s, Mathf.Cos(half));
        }

        // Unity's order: z first, then x, then y.
        public static Quaternion Euler(Vector3 e) =>
            AngleAxis(e.y, new Vector3(0, 1, 0))*AngleAxis(e.x, new Vector3(1, 0, 0))*AngleAxis(e.z, Vector3.forward);

        public Vector3 eulerAngles {
            get {
                float ex = (float) Math.Asin(Math.Clamp(2*(w*x - y*z), -1f, 1f));
                float ey = Mathf.Atan2(2*(w*y + x*z), 1 - 2*(x*x + y*y));
                float ez = Mathf.Atan2(2*(w*z + x*y), 1 - 2*(x*x + z*z));
                return new Vector3(Degrees(ex), Degrees(ey), Degrees(ez));
            }
        }

        static float Degrees(float radians) => ((radians*Mathf.Rad2Deg)%360 + 360)%360;

        internal static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

        public static Quaternion Slerp(Quaternion a, Quaternion b, float t) {
            t = Mathf.Clamp01(t);
            float dot = a.x*b.x + a.y*b.y + a.z*b.z + a.w*b.w;
            if (dot < 0) {
                b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
                dot = -dot;
            }
            float wa = 1 - t, wb = t;
            if (dot < 0.9995f) {
                float angle = Mathf.Acos(dot), s = Mathf.Sin(angle);
                wa = Mathf.Sin((1 - t)*angle)/s;
                wb = Mathf.Sin(t*angle)/s;
            }
            var q = new Quaternion(a.x*wa + b.x*wb, a.y*wa + b.y*wb, a.z*wa + b.z*wb, a.w*wa + b.w*wb);
            float m = (float) Math.Sqrt(q.x*q.x + q.y*q.y + q.z*q.z + q.w*q.w);
            return new Quaternion(q.x/m, q.y/m, q.z/m, q.w/m);
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w*b.x + a.x*b.w + a.y*b.z - a.z*b.y,
            a.w*b.y + a.y*b.w + a.z*b.x - a.x*b.z,
            a.w*b.z + a.z*b.w + a.x*b.y - a.y*b.x,
            a.w*b.w - a.x*b.x - a.y*b.y - a.z*b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v) {
            Quaternion p = q*new Quaternion(v.x, v.y, v.z, 0)*Inverse(q);
            return new Vector3(p.x, p.y, p.z);
        }
    }

    public struct Color {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1) {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color black => new Color(0, 0, 0);
        public static Color green => new Color(0, 1, 0);
        internal static Color white => new Color(1, 1, 1);

        public override string ToString() =>
            string.Format(CultureInfo.InvariantCulture, "RGBA({0:0.##}, {1:0.##}, {2:0.##}, {3:0.##})", r, g, b, a);
    }

    public static class Mathf {
        public const float PI = (float) Math.PI;
        public const float Rad2Deg = 180/PI;
        public const float Deg2Rad = PI/180;

        public static float Sin(float f) => (float) Math.Sin(f);
        public static float Cos(float f) => (float) Math.Cos(f);
        public static float Acos(float f) => (float) Math.Acos(f);
        public static float Atan2(float y, float x) => (float) Math.Atan2(y, x);
        public static float Abs(float f) => Math.Abs(f);
        internal static float Clamp01(float f) => Math.Clamp(f, 0f, 1f);
        public static float Lerp(float a, float b, float t) => a + (b - a)*Clamp01(t);
    }

    public static class Random {
        static readonly System.Random random = new System.Random();

        // Both ends can come out.
        public static float Range(float min, float max) => min + (max - min)*random.Next(0x1000001)/0x1000000;

        // max is left out.
        public static int Range(int min, int max) => max > min ? random.Next(min, max) : min;
    }
}
