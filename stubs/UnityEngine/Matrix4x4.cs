// Stand-in of Unity's Matrix4x4 (no engine here): real math (TRS, product, inverse).
namespace UnityEngine
{
    public struct Matrix4x4
    {
        private readonly float[] m;

        private Matrix4x4(float[] values)
        {
            m = values;
        }

        public float this[int row, int column]
        {
            // A default Matrix4x4, whose array is null, reads as the identity here, whereas
            // Unity's default Matrix4x4 is all zeros.
            get { return (m ?? identity.m)[row * 4 + column]; }
        }

        public static Matrix4x4 identity
        {
            get { return new Matrix4x4(new float[] { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 }); }
        }

        public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
        {
            Vector3 x = q * new Vector3(s.x, 0f, 0f);
            Vector3 y = q * new Vector3(0f, s.y, 0f);
            Vector3 z = q * new Vector3(0f, 0f, s.z);
            return new Matrix4x4(new float[] { x.x, y.x, z.x, pos.x, x.y, y.y, z.y, pos.y, x.z, y.z, z.z, pos.z, 0, 0, 0, 1 });
        }

        public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b)
        {
            float[] r = new float[16];
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 4; j++)
                    for (int k = 0; k < 4; k++)
                        r[i * 4 + j] += a[i, k] * b[k, j];
            return new Matrix4x4(r);
        }

        public Vector3 MultiplyPoint(Vector3 p)
        {
            return new Vector3(
                this[0, 0] * p.x + this[0, 1] * p.y + this[0, 2] * p.z + this[0, 3],
                this[1, 0] * p.x + this[1, 1] * p.y + this[1, 2] * p.z + this[1, 3],
                this[2, 0] * p.x + this[2, 1] * p.y + this[2, 2] * p.z + this[2, 3]);
        }

        /// <summary>Gauss-Jordan elimination; a singular matrix gives zeros.</summary>
        public Matrix4x4 inverse
        {
            get
            {
                float[] a = (float[])(m ?? identity.m).Clone();
                float[] inv = (float[])identity.m.Clone();
                for (int c = 0; c < 4; c++)
                {
                    int pivot = c;
                    for (int r = c + 1; r < 4; r++)
                        if (Mathf.Abs(a[r * 4 + c]) > Mathf.Abs(a[pivot * 4 + c]))
                            pivot = r;
                    if (Mathf.Abs(a[pivot * 4 + c]) < 1e-12f)
                        return new Matrix4x4(new float[16]);
                    for (int k = 0; k < 4; k++)
                    {
                        float t = a[c * 4 + k]; a[c * 4 + k] = a[pivot * 4 + k]; a[pivot * 4 + k] = t;
                        t = inv[c * 4 + k]; inv[c * 4 + k] = inv[pivot * 4 + k]; inv[pivot * 4 + k] = t;
                    }
                    float d = a[c * 4 + c];
                    for (int k = 0; k < 4; k++)
                    {
                        a[c * 4 + k] /= d;
                        inv[c * 4 + k] /= d;
                    }
                    for (int r = 0; r < 4; r++)
                    {
                        if (r == c)
                            continue;
                        float f = a[r * 4 + c];
                        for (int k = 0; k < 4; k++)
                        {
                            a[r * 4 + k] -= f * a[c * 4 + k];
                            inv[r * 4 + k] -= f * inv[c * 4 + k];
                        }
                    }
                }
                return new Matrix4x4(inv);
            }
        }
    }
}
