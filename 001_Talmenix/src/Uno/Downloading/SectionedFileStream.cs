/*
 * Stores a file of known length as a set of part files, each named after the base path plus '+'
 * and the byte offset of its first byte, and presents them as one seekable Stream. The constructor
 * reloads any part files already on disk and keeps them sorted by start offset.
 * GenerateRequestRange picks the next byte range to fetch and creates the part file that will
 * receive it, so it has to run before Write reaches that range. Read and Write walk the sorted
 * list and split a request where the next part begins. MergeToDisk copies every part to its offset
 * in the base file, and locks on the list and on each part stream serialize access.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Talmenix.Uno.Downloading {
    /// <summary>
    /// 分段文件的数据流实现
    /// </summary>
    public class SectionedFileStream : Stream {
        /// <summary>
        /// Separator between the base name and a part's start offset; for example "a.bin+4096"
        /// holds bytes from offset 4096.
        /// </summary>
        private const char POS_SEP_CHAR = '+';

        /// <summary>
        /// A part's end is StartPosition + Stream.Length, so a part grows as bytes are appended to
        /// its stream.
        /// </summary>
        private class FileSection {
            public FileSection(long startPos, FileStream fs) {
                StartPosition = startPos;
                Stream = fs;
            }

            public long StartPosition { get; private set; }
            public FileStream Stream { get; private set; }
        }

        /// <summary>
        /// 相邻section相隔偏移量小于寄个数时会合并为一个section
        /// </summary>
        public long SmallestSectionGap { get; set; }

        /// <summary>
        /// 是否可读取
        /// </summary>
        public override bool CanRead { get { return true; } }

        /// <summary>
        /// 是否可寻址
        /// </summary>
        public override bool CanSeek { get { return true; } }

        /// <summary>
        /// 是否可写入
        /// </summary>
        public override bool CanWrite { get { return true; } }

        /// <summary>
        /// Removes the part files found by the base name plus '+' pattern, skipping any path equal
        /// to the base name itself; open instances are not touched.
        /// </summary>
        public static void Delete(string fileName) {
            string[] files = Directory.GetFiles(Path.GetDirectoryName(fileName), Path.GetFileName(fileName) + POS_SEP_CHAR + "*");

            foreach (var file in files) {
                if (file != fileName) {
                    BBFileUtil.DeleteFile(file);
                }
            }
        }

        /// <summary>
        /// 分段信息列表,储存的分段信息不存在完全重叠
        /// </summary>
        private readonly List<FileSection> _sections = new List<FileSection>();
        private readonly string _localFileName;
        /// <summary>
        /// Fixed at construction; SetLength is not supported, so Length never changes.
        /// </summary>
        private readonly long _length;

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="fileName">文件名称（包含完整路径）</param>
        /// <param name="fileLength">文件长度</param>
        public SectionedFileStream(string fileName, long fileLength) {
            _localFileName = fileName;
            _length = fileLength;

            // Default threshold of 1,000,000 bytes that GenerateRequestRange uses to decide
            // between extending an existing part and starting a new one.
            SmallestSectionGap = 1000000;

            // Runs in the constructor so that parts left on disk earlier are picked up and
            // downloading can resume.
            LoadSections();
        }

        /// <summary>
        /// 数据长度
        /// </summary>
        public override long Length {
            get { return _length; }
        }

        /// <summary>
        /// 是否已释放
        /// </summary>
        public bool Disposed { get; private set; }

        private ISectionedFileStreamDebugger _debugger;

        public ISectionedFileStreamDebugger Debugger {
            get { return _debugger; }
            // The old debugger is detached with SetTarget(null) before the new one is bound, so a
            // debugger points at only the stream that currently holds it.
            set {
                if (_debugger != null) {
                    _debugger.SetTarget(null);
                }

                _debugger = value;

                if (_debugger != null) {
                    _debugger.SetTarget(this);
                }
            }
        }

        private void LoadSections() {
            lock (_sections) {
                string directoryName = Path.GetDirectoryName(_localFileName);
                string fileName = Path.GetFileName(_localFileName);

                // The text after the last '+' is parsed as the start offset, so "a.bin+4096" gives
                // 4096; names with a non-numeric suffix are logged and deleted.
                foreach (var file in Directory.GetFiles(directoryName, fileName + POS_SEP_CHAR + "*")) {
                    string saveName = Path.GetFileName(file);
                    long startP;

                    int ind = saveName.LastIndexOf(POS_SEP_CHAR);

                    if (ind >= 0) {
                        saveName = saveName.Substring(ind + 1);
                    }

                    if (!long.TryParse(saveName, out startP)) {
                        ULog.Error(new object[] { "SFS:无法读取当前section的起点，删除当前文件：" + file });
                        BBFileUtil.DeleteFile(file);
                        continue;
                    }

                    // OpenFile leaves the stream positioned at its end.
                    FileStream fs = OpenFile(file);

                    _sections.Add(new FileSection(startP, fs));
                }

                // Ascending start order is what Read, Write and GenerateRequestRange rely on when
                // they look at the "next" part.
                _sections.Sort(Compare);
            }
        }

        /// <summary>
        /// 将缓冲区中的数据直接写入文件
        /// </summary>
        public override void Flush() {
            lock (_sections) {
                foreach (var s in _sections) {
                    s.Stream.Flush();
                }
            }
        }

        /// <summary>
        /// 读取缓冲区数据
        /// </summary>
        public override int Read(byte[] buffer, int offset, int count) {
            // Position equal to Length is allowed and reads 0 bytes, because no part covers that
            // offset.
            if (Position > Length) {
                throw new IndexOutOfRangeException("Position");
            }

            // Delegates to the positional Read and advances Position by the bytes actually read,
            // which can be fewer than count where a part ends.
            int i = Read(Position, buffer, offset, count);

            Position += i;

            return i;
        }

        public override long Seek(long offset, SeekOrigin origin) {
            long o;

            switch (origin) {
                case SeekOrigin.Begin:
                    o = 0;
                    break;
                case SeekOrigin.Current:
                    o = Position;
                    break;
                case SeekOrigin.End:
                    o = Length;
                    break;
                default:
                    throw new System.ArgumentOutOfRangeException("origin", origin, null);
            }

            // The offset is relative to the chosen origin; for example End with -10 on a 100-byte
            // stream gives 90.
            Position = o + offset;

            if (Position < 0 || Position > Length) {
                throw new IndexOutOfRangeException("Position");
            }

            return Position;
        }

        public override void SetLength(long value) {
            throw new NotSupportedException();
        }

        public override void Write(byte[] buffer, int offset, int count) {
            if (Position > Length) {
                throw new IndexOutOfRangeException("Position");
            }

            // Position advances only after the positional Write returns; that Write throws if any
            // byte has no part to receive it.
            Write(Position, buffer, offset, count);

            Position += count;
        }

        public override long Position { get; set; }

        /// <summary>
        /// 是否有数据存储在相应的地址
        /// </summary>
        /// <param name="position">该地址</param>
        /// <returns></returns>
        public bool HasData(long position) {
            lock (_sections) {
                foreach (var s in _sections) {
                    long sStart = s.StartPosition;
                    long sEnd = sStart + s.Stream.Length;

                    // A part covers [start, start + length), so its end offset itself is not
                    // counted as data.
                    if (sStart <= position && sEnd > position) {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// 生成用于下载的请求范围
        /// </summary>
        /// <param name="position">有数据可用的地址</param>
        /// <returns>区间的起始和终点</returns>
        public Tuple<long, long> GenerateRequestRange(long position) {
            // Returns an inclusive (start, end) pair. With no parts and Length 1000, position 300
            // creates part "+300" and returns (300, 999).
            if (position < 0 || position >= _length) {
                throw new ArgumentOutOfRangeException("position");
            }

            lock (_sections) {
                //没有分段信息则新建一个分段
                if (_sections.Count == 0) {
                    CreateSectionFile(position);
                    return new Tuple<long, long>(position, Length - 1);
                }

                if (_sections.Count == 1) {
                    return GenerateRequestRange(position,
                        _sections[0], null, 0);
                }

                // Each adjacent pair is tried in order; the pair overload returns null while
                // position has already reached the next part's start, so the loop stops at the
                // part that contains or precedes position, and the last part is handled with no
                // successor.
                for (int i = 0; i < _sections.Count - 1; ++i) {
                    var tu = GenerateRequestRange(position, _sections[i], _sections[i + 1], i);

                    if (tu != null) {
                        return tu;
                    }
                }

                return GenerateRequestRange(position,
                    _sections[_sections.Count - 1], null, _sections.Count - 1);
            }
        }

        /// <summary>
        /// 根据两个分段信息生成新的分段请求
        /// </summary>
        /// <param name="position"></param>
        /// <param name="sa"></param>
        /// <param name="sb"></param>
        /// <param name="sectionIndex"></param>
        /// <returns></returns>
        private Tuple<long, long> GenerateRequestRange(long position,
            FileSection sa, FileSection sb, int sectionIndex) {
            //对于开始分段之前的请求需要判断是否合适执行，
            if (sa.StartPosition > position) {
                // Earlier pairs are skipped only once position has reached the next part's start,
                // so a position before sa can only occur at index 0; elsewhere it throws.
                if (sectionIndex > 0) {
                    throw new IndexOutOfRangeException("position");
                }

                //设置了跳点，或者是单条数据、或者是起点居多，这些情况下需要创建新段
                CreateSectionFile(position);
                // Fills up to the byte before the first part; if the first part starts at 500 and
                // position is 100, the range is (100, 499).
                return new Tuple<long, long>(position, sa.StartPosition - 1);
            }

            // Null tells the caller to try the next pair.
            if (sb != null && sb.StartPosition <= position) {
                return null;
            }

            lock (sa.Stream) {
                long start = position;
                //在一个段的结尾偏移没达到标准值
                if (position - sa.StartPosition < SmallestSectionGap) {
                    start = sa.StartPosition + sa.Stream.Length;
                }
                    //当前起点与已有段之间允许合并
                else if ((position - sa.StartPosition) - sa.Stream.Length < SmallestSectionGap) {
                    // A part file at sa's end is created only when sa is the last part.
                    if (sb == null) {
                        CreateSectionFile(sa.StartPosition + sa.Stream.Length);
                    }

                    start = sa.StartPosition + sa.Stream.Length;
                }
                    //否则，单纯新建一段用于下载
                else {
                    CreateSectionFile(position);
                }

                // The end is the byte before the next part, or the file's last byte when there is
                // none.
                return new Tuple<long, long>(start, sb == null ? Length - 1 : sb.StartPosition - 1);
            }
        }

        /// <summary>
        /// 从地址position读取一个数据段
        /// </summary>
        public int Read(long position, byte[] buffer, int offset, int count) {
            // Kept so the debugger is told where the request began after position has been
            // advanced.
            long queryPos = position;

            lock (_sections) {
                // A negative offset becomes 0 and a negative count means the whole buffer.
                if (offset < 0) {
                    offset = 0;
                }

                if (count < 0) {
                    count = buffer.Length;
                }

                int si = -1;
                int readLen = 0;

                while (++si < _sections.Count && readLen < count) {
                    FileSection section = _sections[si];

                    // Only the part holding position is read; the read moves on to another part
                    // only when useNextSection advances position into it.
                    if (section.StartPosition <= position &&
                        section.StartPosition + section.Stream.Length > position) {
                        int target = count - readLen;
                        long sectionPosition = position - section.StartPosition;
                        int len;
                        bool useNextSection = false;
                        //有后续section可以用
                        if (si < _sections.Count - 1) {
                            var nextSection = _sections[si + 1];

                            // If the next part starts inside the requested span, this read is cut
                            // to the bytes before it and the rest is taken from the next part.
                            // With A at 0 holding 100 bytes and B at 100 holding 50, reading 30
                            // from 90 takes 10 from A, then 20 from B.
                            useNextSection = nextSection.StartPosition <= position + target;

                            if (useNextSection) {
                                // Cannot overflow int, since the next start is at most position +
                                // target and target is an int.
                                target = (int)(nextSection.StartPosition - position);
                            }
                        }

                        lock (section.Stream) {
                            section.Stream.Position = sectionPosition;
                            len = section.Stream.Read(buffer, offset, target);
                        }

                        readLen += len;

                        // A short read means the part ends before the data requested, so reading
                        // stops there and returns what was read.
                        if (len < target) {
                            break;
                        }

                        if (useNextSection) {
                            position += len;
                            offset += len;
                        }
                    }
                }

                if (Debugger != null) {
                    Debugger.OnAction(new DebugActionInfo {
                        startPos = queryPos,
                        length = readLen,
                        action = SectionDebugFlag.Read,
                        time = DateTime.Now
                    });
                }

                return readLen;
            }
        }

        /// <summary>
        /// 将缓冲区向指定地址写入数据
        /// </summary>
        /// <exception cref="IOException">WriteException</exception>
        public void Write(long position, byte[] buffer, int offset, int count) {
            // Kept so the debugger is told where the request began after position has been
            // advanced.
            long queryPos = position;

            lock (_sections) {
                // Writes need an existing part; GenerateRequestRange is what creates them.
                if (_sections.Count <= 0) {
                    throw new IOException("没有section可写");
                }

                if (offset < 0) {
                    offset = 0;
                }

                if (count < 0) {
                    count = buffer.Length;
                }

                int si = -1;
                int writeLen = 0;

                while (++si < _sections.Count && writeLen < count) {
                    FileSection section = _sections[si];

                    // A piece takes the bytes from its start up to and including its end, so a
                    // new empty piece, or a piece whose end is the request's start, is appended to.
                    if (section.StartPosition <= position &&
                        section.StartPosition + section.Stream.Length >= position) {
                        // Writing past a part's current end extends its file.
                        long sectionPosition = position - section.StartPosition;
                        int target = count - writeLen;
                        bool useNextSection = false;

                        //有后续section可用
                        if (si < _sections.Count - 1) {
                            var nextSection = _sections[si + 1];

                            // As in Read, a span that reaches the next part is cut at that part's
                            // start and the remainder goes to the next part.
                            useNextSection = nextSection.StartPosition <= position + target;

                            if (useNextSection) {
                                target = (int)(nextSection.StartPosition - position);
                            }
                        }

                        lock (section.Stream) {
                            section.Stream.Position = sectionPosition;
                            section.Stream.Write(buffer, offset, target);
                            writeLen += target;
                        }

                        if (useNextSection) {
                            position += target;
                            offset += target;
                        }
                    }
                }

                // Bytes already written to parts stay written when this throws.
                if (writeLen < count) {
                    throw new Exception("部分数据因为section不存在而没有写入成功！请确保在写入数据前在对应位置已创建了对应的section！");
                }

                if (Debugger != null) {
                    Debugger.OnAction(new DebugActionInfo {
                        startPos = queryPos,
                        length = writeLen,
                        action = SectionDebugFlag.Write,
                        time = DateTime.Now
                    });
                }
            }
        }

        /// <summary>
        /// Snapshot for drawing; overflowed marks a part that extends past the next part's start.
        /// </summary>
        public IEnumerable<DebugSectionInfo> GetDebugInfo() {
            List<DebugSectionInfo> re = new List<DebugSectionInfo>();

            lock (_sections) {
                for (int i = 0; i < _sections.Count; ++i) {
                    var s = _sections[i];
                    DebugSectionInfo d;

                    lock (s.Stream) {
                        d = new DebugSectionInfo {
                            startPos = s.StartPosition,
                            curPos = s.Stream.Position,
                            length = s.Stream.Length,
                        };
                    }

                    if (i < _sections.Count - 1) {
                        var nextS = _sections[i + 1];

                        d.overflowed = nextS.StartPosition < (d.startPos + d.length);
                    }

                    re.Add(d);
                }
            }

            return re;
        }

        /// <summary>
        /// 清除数据重新开始
        /// </summary>
        public void StartOver() {
            // Each part is truncated to zero length but keeps its file and start offset, so later
            // writes append from its start.
            foreach (FileSection s in _sections) {
                s.Stream.Position = 0;
                s.Stream.SetLength(0);
            }
        }

        /// <summary>
        /// 将各分段数据整合到文件
        /// </summary>
        /// <param name="deleteSectionFiles">是否删除段数据文件</param>
        /// <param name="overwrite">是否覆盖已存在文件</param>
        /// <param name="bufferSize">缓冲区大小</param>
        public void MergeToDisk(bool deleteSectionFiles, bool overwrite = true, int bufferSize = 1024 * 100) {
            // A negative size falls back to 102,400 bytes.
            if (bufferSize < 0) {
                bufferSize = 1024 * 100;
            }

            if (File.Exists(_localFileName) && !overwrite) {
                throw new IOException("file exists");
            }

            lock (_sections) {
                byte[] buffer = new byte[bufferSize];

                // File.Create truncates any existing base file. Parts are copied in start order,
                // so where parts overlap, the part that starts later wins for the shared bytes.
                using (FileStream fs = File.Create(_localFileName)) {
                    foreach (FileSection section in _sections) {
                        lock (section.Stream) {
                            fs.Position = section.StartPosition;
                            section.Stream.Position = 0;

                            int len;

                            do {
                                len = section.Stream.Read(buffer, 0, buffer.Length);

                                if (len > 0) {
                                    fs.Write(buffer, 0, len);
                                }
                            } while (len > 0);

                            // The part file name is rebuilt from the start offset, matching the
                            // name CreateSectionFile and LoadSections use.
                            if (deleteSectionFiles) {
                                section.Stream.Close();
                                BBFileUtil.DeleteFile(_localFileName + POS_SEP_CHAR + section.StartPosition);
                            }
                        }
                    }
                }

                // Cleared after the loop rather than inside it, because changing a List during
                // foreach throws.
                if (deleteSectionFiles) {
                    _sections.Clear();
                }
            }
        }

        public override void Close() {
            // Stream.Close itself calls Dispose(true), so Dispose runs twice; the Disposed flag
            // makes the second call return early.
            Dispose(true);
            base.Close();
        }

        protected override void Dispose(bool disposing) {
            if (Disposed) {
                return;
            }

            lock (_sections) {
                foreach (var s in _sections) {
                    s.Stream.Close();
                }
            }

            Disposed = true;
        }

        /// <summary>
        /// 在指定的位置新建section文件
        /// </summary>
        /// <param name="start">在该指定位置开始的section文件</param>
        private void CreateSectionFile(long start) {
            // Callers hold the _sections lock. An existing file with this name is reopened and
            // appended to rather than replaced.
            string fn = _localFileName + POS_SEP_CHAR + start;

            var fs = OpenFile(fn, FileMode.OpenOrCreate);

            _sections.Add(new FileSection(start, fs));

            // Re-sorting keeps the ascending start order that the other methods rely on.
            _sections.Sort(Compare);

            ULog.Info(new object[] { "SFS:Section File Created Started at:" + start });
        }

        private FileStream OpenFile(string path, FileMode mode = FileMode.Open) {
            // The stream is left at its end so existing content is kept.
            var fs = File.Open(path, FileMode.OpenOrCreate);

            fs.Seek(0, SeekOrigin.End);

            return fs;
        }

        private int Compare(FileSection a, FileSection b) {
            return a.StartPosition.CompareTo(b.StartPosition);
        }
    }
}
