// Stand-in for the Unity engine's Quaternion: rotations (Euler degrees applied Z, then X, then Y; left-handed, y up).
namespace UnityEngine {
public struct Quaternion {
    public float x, y, z, w;
    public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

    public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

    public static Quaternion AngleAxis(float angle, Vector3 axis) {
        Vector3 n = axis.normalized;
        float h = angle * Mathf.Deg2Rad * 0.5f, s = Mathf.Sin(h);
        return new Quaternion(n.x * s, n.y * s, n.z * s, Mathf.Cos(h));
    }

    public static Quaternion Euler(float x, float y, float z) {
        return AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
    }
    public static Quaternion Euler(Vector3 e) { return Euler(e.x, e.y, e.z); }

    // Euler angles in degrees, each in [0,360), such that Euler(eulerAngles) is this rotation.
    public Vector3 eulerAngles {
        get {
            Quaternion q = Normalized(this);
            float m01 = 2f * (q.x * q.y - q.w * q.z), m02 = 2f * (q.x * q.z + q.w * q.y);
            float m10 = 2f * (q.x * q.y + q.w * q.z), m11 = 1f - 2f * (q.x * q.x + q.z * q.z);
            float m12 = 2f * (q.y * q.z - q.w * q.x), m22 = 1f - 2f * (q.x * q.x + q.y * q.y);
            float m00 = 1f - 2f * (q.y * q.y + q.z * q.z), m20 = 2f * (q.x * q.z - q.w * q.y);
            float cx = Mathf.Sqrt(m10 * m10 + m11 * m11);
            float ex = Mathf.Atan2(-m12, cx), ey, ez;
            if (cx > 1e-4f) { ey = Mathf.Atan2(m02, m22); ez = Mathf.Atan2(m10, m11); }
            else { ey = Mathf.Atan2(-m20, m00); ez = 0f; }
            return new Vector3(Wrap(ex * Mathf.Rad2Deg), Wrap(ey * Mathf.Rad2Deg), Wrap(ez * Mathf.Rad2Deg));
        }
    }

    static float Wrap(float a) {
        a %= 360f;
        if (a < 0f) a += 360f;
        return a >= 360f ? 0f : a + 0f; // + 0f turns -0 into 0
    }

    static Quaternion Normalized(Quaternion q) {
        float m = Mathf.Sqrt(Dot(q, q));
        return m < 1e-8f ? identity : new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
    }

    public static float Dot(Quaternion a, Quaternion b) { return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w; }

    public static Quaternion Inverse(Quaternion q) {
        float n = Dot(q, q);
        return n < 1e-12f ? identity : new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
    }

    // The rotation whose forward (z) axis is `forward` and whose up (y) axis leans toward `up`.
    public static Quaternion LookRotation(Vector3 forward, Vector3 up) {
        Vector3 f = forward.normalized;
        // A zero direction gives identity silently; Unity also logs that the viewing vector is
        // zero.
        if (f == Vector3.zero) return identity;
        Vector3 r = Vector3.Cross(up, f).normalized;
        if (r == Vector3.zero) return FromToRotation(Vector3.forward, f);
        Vector3 u = Vector3.Cross(f, r);
        return FromBasis(r, u, f);
    }
    public static Quaternion LookRotation(Vector3 forward) { return LookRotation(forward, Vector3.up); }

    // Quaternion of the rotation matrix whose columns are r, u, f.
    static Quaternion FromBasis(Vector3 r, Vector3 u, Vector3 f) {
        float m00 = r.x, m10 = r.y, m20 = r.z, m01 = u.x, m11 = u.y, m21 = u.z, m02 = f.x, m12 = f.y, m22 = f.z;
        float tr = m00 + m11 + m22;
        Quaternion q;
        if (tr > 0f) {
            float s = Mathf.Sqrt(tr + 1f) * 2f;
            q = new Quaternion((m21 - m12) / s, (m02 - m20) / s, (m10 - m01) / s, 0.25f * s);
        } else if (m00 > m11 && m00 > m22) {
            float s = Mathf.Sqrt(1f + m00 - m11 - m22) * 2f;
            q = new Quaternion(0.25f * s, (m01 + m10) / s, (m02 + m20) / s, (m21 - m12) / s);
        } else if (m11 > m22) {
            float s = Mathf.Sqrt(1f + m11 - m00 - m22) * 2f;
            q = new Quaternion((m01 + m10) / s, 0.25f * s, (m12 + m21) / s, (m02 - m20) / s);
        } else {
            float s = Mathf.Sqrt(1f + m22 - m00 - m11) * 2f;
            q = new Quaternion((m02 + m20) / s, (m12 + m21) / s, 0.25f * s, (m10 - m01) / s);
        }
        return Normalized(q);
    }

    // The shortest rotation turning direction `from` onto direction `to`.
    public static Quaternion FromToRotation(Vector3 from, Vector3 to) {
        Vector3 a = from.normalized, b = to.normalized;
        if (a == Vector3.zero || b == Vector3.zero) return identity;
        float d = Vector3.Dot(a, b);
        if (d < -0.999999f) {
            Vector3 axis = Vector3.Cross(Vector3.right, a);
            if (axis.sqrMagnitude < 1e-6f) axis = Vector3.Cross(Vector3.up, a);
            return AngleAxis(180f, axis);
        }
        Vector3 c = Vector3.Cross(a, b);
        return Normalized(new Quaternion(c.x, c.y, c.z, 1f + d));
    }

    // Interpolates along the shorter way, t clamped to [0,1], result normalized.
    public static Quaternion Lerp(Quaternion a, Quaternion b, float t) {
        t = Mathf.Clamp01(t);
        if (Dot(a, b) < 0f) b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
        return Normalized(new Quaternion(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t, a.w + (b.w - a.w) * t));
    }

    public static Quaternion operator *(Quaternion a, Quaternion b) {
        return new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
            a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
    }

    // Rotates the vector.
    public static Vector3 operator *(Quaternion q, Vector3 v) {
        Vector3 u = new Vector3(q.x, q.y, q.z);
        Vector3 t = Vector3.Cross(u, v) * 2f;
        return v + t * q.w + Vector3.Cross(u, t);
    }
}
}
