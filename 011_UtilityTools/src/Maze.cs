/*
 * Finds every simple path between two cells of a column-by-row grid using recursive depth-first
 * search. Cells with value 0 are open and cells with any other value block movement. The search
 * marks the cells on the current path, records a path each time it reaches the end, and unmarks
 * cells as it backtracks. One stack and one grid array are shared by all recursive calls.
 */
using System.Collections.Generic;
using System.Linq;

namespace UtilityTools
{
    public static class Maze
    {
        /// <summary>
        /// Each offset is one step on y down, y up, x down or x up, and this order sets the order
        /// in which paths are found.
        /// </summary>
        private static readonly Point[] Direction;

        static Maze()
        {
            Direction = new Point[]
            {
                new Point(0, -1),
                new Point(0, 1),
                new Point(-1, 0),
                new Point(1, 0)
            };
        }

        public static List<List<Point>> FindAllPaths(int column, int row, Point start, Point end)
        {
            // A new int array is all zeros, so this overload searches a grid with no walls.
            int[,] maze = new int[column, row];
            return FindAllPaths(column, row, start, end, maze);
        }

        public static List<List<Point>> FindAllPaths(int column, int row, Point start, Point end, int[,] maze)
        {
            var paths = new List<List<Point>>();
            DFS(column, row, start, end, maze, new Stack<Point>(), ref paths);
            return paths;
        }

        public static void DFS(int column, int row, Point point, Point endPoint, int[,] maze, Stack<Point>
            stack, ref List<List<Point>> paths)
        {
            //将遍历过的路标记为-1，深度优先遍历
            maze[point.x, point.y] = -1;
            stack.Push(point);
            int cx = point.x;
            int cy = point.y;

            if (endPoint.x == point.x && endPoint.y == point.y)
            {
                paths.Add(new List<Point>());
                // A stack enumerates from its top, so reversing it lists the path from the start
                // cell to the end cell.
                paths[paths.Count - 1].AddRange(stack.Reverse());
                maze[point.x, point.y] = 0;
            }
            else
            {
                for (var j = 0; j < Direction.Length; j++)
                {
                    Point next = new Point(cx + Direction[j].x, cy + Direction[j].y);
                    // Example on a 2x2 grid from (0,0) to (1,1): the path through (0,1) is found
                    // first and the path through (1,0) second, giving two paths.
                    if (next.y >= 0 && next.y < row && next.x >= 0 && next.x < column && maze[next.x, next.y] == 0)
                    {
                        DFS(column, row, next, endPoint, maze, stack, ref paths);
                    }
                }
            }

            stack.Pop();
            // Clearing the mark on return lets later branches pass through this cell again.
            maze[point.x, point.y] = 0;
        }
    }
}
