/*
 * Builds a UI mesh for a radar chart with one axis per entry of values. Each value places a corner
 * along its axis, and each adjacent pair of corners forms a quad either down to the center or,
 * when isFill is off, down to an inner ring at fillPercent. Optional spokes run from the center
 * along every axis, and an optional outline joins the scaled corners in order and closes back to
 * the first. All geometry is rebuilt in OnPopulateMesh from the public fields, with GetPoint
 * giving the axis directions and GetLine turning segments into quads of width lineWidth.
 */
namespace UtilityTools
{
    using UnityEngine;
    using UnityEngine.UI;
    /// <summary>
    /// 创建TFT样式雷达图
    /// </summary>
    public class TFTRadarChart : MaskableGraphic
    {
        // 雷达图的数值，数字越大线越靠外
        [Range(0, 1)] 
        public float[] values;
        /// <summary>
        /// Rotates every axis counter-clockwise by this many degrees.
        /// </summary>
        [Range(0, 360)]
        public float angleOffset;
        // 是否填充
        public bool isFill = true;
        /// <summary>
        /// Only used when isFill is off; 0.8 leaves a band over the outer 20% of each value.
        /// </summary>
        [Range(0, 0.99f)]
        public float fillPercent = 0.8f;
        // 是否描绘数值边缘
        public bool useStateLine = true;
        // 是否描绘边缘轮廓
        public bool useOutline = true;
        // 边缘轮廓的颜色
        public Color lineColor = Color.white;
        // 边缘轮廓的宽度
        public float lineWidth = 0.5f;
        // 轮廓相对于组件大小的长度(不绝对，最大为1)
        [Range(0,1)]
        public float lineLength = 0.8f;
        /// <summary>
        /// An empty values array adds no geometry. The half-size is applied per axis, so a
        /// non-square rect stretches the chart into an ellipse.
        /// </summary>
        protected override void OnPopulateMesh(VertexHelper vh)
        {
            // 相对于重心的大小(XY轴的最大长度)
            Vector2 size = GetComponent<RectTransform>().rect.size / 2;

            vh.Clear();

            // 多边形边数
            int side = values.Length;
            // 存储第一个点计算坐标的点，用于描绘轮廓
            Vector2 start = Vector2.zero;
            // end holds the latest outline corner and start the first one, so the outline can
            // close once the loop reaches the final value.
            Vector2 end = Vector2.zero;
            Vector2 previousCorner = Vector2.zero;

            // 遍历数值，绘制不同的形状
            for(int i = 0; i < side; i++)
            {
                // 当前数值所产生的顶点坐标
                Vector2 now = GetPoint(size, i) * values[i];
                // 重心坐标
                Vector2 nowInner = isFill ? Vector2.zero : now * fillPercent;
                // 当前数值对应的下一个数值所产生的坐标(如果是最后一位，产生第一位的顶点坐标)
                Vector2 next = i + 1 < side ? GetPoint(size, i + 1) * values[i + 1] : GetPoint(size, 0) * values[0];
                // 下一个数值对应的重心坐标
                Vector2 nextInner = isFill ? Vector2.zero : next * fillPercent;
                // 绘制QUAD
                vh.AddUIVertexQuad(GetQuad(now, nowInner, nextInner , next));
                
                #region 描绘出每个数值顶点的轮廓

                // 如果要描绘出轮廓
                if (useStateLine)
                {
                    // Spoke 0 is drawn on the last iteration instead. Spokes are scaled by
                    // lineLength only, so their length does not depend on the values.
                    if (i != 0)
                    {
                        // 计算出缩放lineLength倍的坐标
                        Vector2 spokeEnd = GetPoint(size, i) * lineLength;
                        Vector2 center = Vector2.zero;
                        // 绘制
                        vh.AddUIVertexQuad(GetLine(center, spokeEnd));
                    }
                    // 如果是最后一位数值，要描绘出最后一位和第一位的数值
                    if (i + 1 == side)
                    {
                        // 计算出缩放lineLength倍的坐标
                        Vector2 spokeEnd = GetPoint(size, 0) * lineLength;
                        Vector2 center = Vector2.zero;
                        // 绘制
                        vh.AddUIVertexQuad(GetLine(center, spokeEnd));
                    }
                }
                #endregion
                
                #region 描绘出边缘轮廓

                // 如果要描绘出边缘轮廓
                if (useOutline)
                {
                    // 如果是第一个数值
                    if (i == 0)
                    {
                        // 计算出缩放values[0]的坐标，并赋值到两个变量中
                        end = start = values[0] * lineLength * GetPoint(size, 0);
                    }
                    else if (i + 1 <= side)
                    {
                        // Joins the previous corner to the current one; every corner is scaled
                        // by lineLength.
                        previousCorner = end;
                        // Outline corners are the value corners scaled again by lineLength, so
                        // with lineLength 0.8 the outline sits inside the filled shape.
                        end = values[i] * lineLength * GetPoint(size, i);
                        vh.AddUIVertexQuad(GetLine(previousCorner, end));
                    }

                    if (i + 1 == side)
                    {
                        Vector2 lastCorner = values[i] * lineLength * GetPoint(size, i);
                        Vector2 firstCorner = start;
                        // With a single value this joins a corner to itself, giving a zero-length
                        // segment that GetLine handles through its dir.y == 0 branch.
                        vh.AddUIVertexQuad(GetLine(lastCorner, firstCorner));
                    }
                }

                #endregion
            }
        }

        /// <summary>
        /// 创建绘制直线的顶点数组
        /// </summary>
        /// <param name="start">直线的起始坐标</param>
        /// <param name="end">直线的终点坐标</param>
        /// <returns></returns>
        UIVertex[] GetLine(Vector2 start, Vector2 end)
        {
            // 控制最终返回的数组大小
            UIVertex[] vert = new UIVertex[4];

            Vector2[] uv = {

               new Vector2(0, 0),

               new Vector2(0, 1),

               new Vector2(1, 0),

               new Vector2(1, 1),
            };
            // 存储最终顶点坐标的变量
            var vertPos = new Vector2[4];

            // 由直线的走向计算出其法向量
            Vector2 dir = end - start;
            // (1, -dx/dy) dotted with (dx, dy) is zero, so this is perpendicular to dir. For dir
            // (3,4) it gives (1,-0.75), normalized to (0.8,-0.6) and then scaled to half of
            // lineWidth; horizontal lines use (0,1) instead.
            Vector2 normal = dir.y == 0 ? new Vector2(0, 1) : new Vector2(1, -dir.x / dir.y);
            normal.Normalize();
            normal *= lineWidth / 2;

            // 每两个点为一组，每一组都计算出一个宽度为lineWidth的矩形
            vertPos[0] = start + normal;  
            // Corners go around the rectangle, first on the start side and then on the end side,
            // so the quad does not cross itself.
            vertPos[1] = end + normal;
            vertPos[2] = end - normal;
            vertPos[3] = start - normal;

            // 根据算出的顶点，构建为UIVertex数组
            for (int i = 0; i < 4; i++)
            {
                UIVertex uiv = UIVertex.simpleVert;
                // Lines use lineColor, while GetQuad uses the Graphic's own color.
                uiv.color = lineColor;
                uiv.position = vertPos[i];
                uiv.uv0 = uv[i];
                vert[i] = uiv;
            }
            return vert;
        }
        
        /// <summary>
        /// 以顶点的方式获取坐标
        /// </summary>
        /// <param name="size">构成形状的最大长宽所占大小（不超过最大长度）</param>
        /// <param name="i">形状顶点的位置下标</param>
        /// <returns></returns>
        Vector2 GetPoint(Vector2 size, int i)
        {
            // 多边形边数
            int side = values.Length;
            // X轴正方向顶逆时针转为360°，得到每一个点所在的角度
            float angle = 360.0f / side * i + angleOffset;
            // 通过角度得到每一个角度所对应的余弦值和正弦值
            float y = Mathf.Sin(Mathf.Deg2Rad * angle);
            // With 5 values, i 2 and angleOffset 90, the angle is 234°, a point below and to the
            // left of the center.
            float x = Mathf.Cos(Mathf.Deg2Rad * angle);
            // 返回每一个顶点所在的坐标
            return new Vector2(size.x * x, size.y * y);
        }
        
        ///<summary>
        ///传入4个顶点，创建一个四边形的顶点数组
        /// </summary>
        UIVertex[] GetQuad(params Vector2[] vertPos)
        {
            // 控制最终返回的数组大小
            UIVertex[] vert = new UIVertex[4];

            Vector2[] uv = {

                new Vector2(0, 0),

                new Vector2(0, 1),

                new Vector2(1, 0),

                new Vector2(1, 1),
            };

            // Reads exactly four positions in the order given; callers pass outer, inner, inner,
            // outer corners so the quad spans the wedge between two axes.
            for (int i = 0; i < 4; i++)
            {
                UIVertex uiv = UIVertex.simpleVert;
                uiv.color = color;
                uiv.position = vertPos[i];
                uiv.uv0 = uv[i];
                vert[i] = uiv;
            }
            return vert;
        }
    }
}
