/*
 * Keeps the most recent scroll moves, up to a fixed count, and reports their average.
 */
using System.Collections.Generic;

namespace Talmenix.Uno.Lib
{
    /// <summary>
    /// 缓冲
    /// </summary>
    public class ScrollValBuffer
    {
        private readonly Queue<float> _buffer;
        private readonly int _bufferSize;

        public ScrollValBuffer(int bufferSize)
        {
            _buffer = new Queue<float>(bufferSize);
            _bufferSize = bufferSize;
        }

        public void Clear()
        {
            _buffer.Clear();
        }

        public void SetVal(float val)
        {
            _buffer.Enqueue(val);
            // 始终保持数据为 _bufferSize
            if (_buffer.Count > _bufferSize)
            {
                // For example, with a size of 3, adding 1, 2, 3 and 4 leaves 2, 3 and 4.
                _buffer.Dequeue();
            }
        }

        public float GetVal()
        {
            float sum = 0;
            foreach (var v in _buffer)
            {
                sum += v;
            }

            // The mouse controller adds a value just before reading, so the count is at least one
            // there.
            return sum / _buffer.Count;
        }
    }
}
