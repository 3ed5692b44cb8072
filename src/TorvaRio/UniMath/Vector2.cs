namespace TorvaRio.UniMath
{
    /// <summary>
    /// A single-precision 2D point, as callers hand positions in.
    /// </summary>
    public struct Vector2
    {
        public float x;

        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }
}
