namespace UtilityTools
{
    /// <summary>
    /// A grid cell (x, y), as Maze uses it.
    /// </summary>
    public struct Point
    {
        public int x;
        public int y;

        public Point(int x, int y)
        {
            this.x = x;
            this.y = y;
        }
    }
}
