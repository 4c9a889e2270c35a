// Stand-in for the Windows Runtime's Windows.Storage and Windows.Storage.Streams, which exist only
// on Windows: just the members that the library calls, reading the real file through System.IO.
using System;
using System.IO;
using System.Threading.Tasks;
using Windows.Storage.Streams;

namespace Windows.Storage
{
    public enum FileAccessMode
    {
        Read,
    }

    public sealed class StorageFile
    {
        private readonly string _path;

        private StorageFile(string path)
        {
            _path = path;
        }

        public static Task<StorageFile> GetFileFromPathAsync(string path)
        {
            return Task.FromResult(new StorageFile(Path.GetFullPath(path)));
        }

        public Task<IRandomAccessStream> OpenAsync(FileAccessMode accessMode)
        {
            FileStream stream = new FileStream(_path, FileMode.Open, FileAccess.Read, FileShare.Read);
            return Task.FromResult<IRandomAccessStream>(new FileRandomAccessStream(stream));
        }
    }
}

namespace Windows.Storage.Streams
{
    public interface IInputStream
    {
        Stream AsStreamForRead();
    }

    public interface IRandomAccessStream : IDisposable
    {
        ulong Size { get; }
        IInputStream GetInputStreamAt(ulong position);
    }

    internal sealed class FileRandomAccessStream : IRandomAccessStream, IInputStream
    {
        private readonly Stream _stream;

        internal FileRandomAccessStream(Stream stream)
        {
            _stream = stream;
        }

        public ulong Size
        {
            get { return (ulong)_stream.Length; }
        }

        public IInputStream GetInputStreamAt(ulong position)
        {
            _stream.Position = (long)position;
            return this;
        }

        public Stream AsStreamForRead()
        {
            return _stream;
        }

        public void Dispose()
        {
            _stream.Dispose();
        }
    }

    /// <summary>
    /// LoadAsync reads bytes from the stream into the reader's buffer; ReadBytes then takes them
    /// out in order.
    /// </summary>
    public sealed class DataReader : IDisposable
    {
        private readonly Stream _stream;
        private readonly MemoryStream _loaded = new MemoryStream();

        public DataReader(IInputStream inputStream)
        {
            _stream = inputStream.AsStreamForRead();
        }

        /// <summary>
        /// Returns how many bytes were loaded, fewer than count only at the end of the stream.
        /// </summary>
        public async Task<uint> LoadAsync(uint count)
        {
            long position = _loaded.Position;
            _loaded.Seek(0, SeekOrigin.End);
            byte[] buffer = new byte[count];
            int total = 0;
            int read;
            while (total < buffer.Length && (read = await _stream.ReadAsync(buffer, total, buffer.Length - total)) > 0)
            {
                total += read;
            }
            _loaded.Write(buffer, 0, total);
            _loaded.Position = position;
            return (uint)total;
        }

        /// <summary>
        /// Fills the whole array, and throws when fewer bytes are loaded.
        /// </summary>
        public void ReadBytes(byte[] value)
        {
            if (_loaded.Length - _loaded.Position < value.Length)
            {
                throw new InvalidOperationException("Not enough bytes are loaded.");
            }
            _loaded.Read(value, 0, value.Length);
        }

        /// <summary>
        /// Closes the stream that the reader reads from.
        /// </summary>
        public void Dispose()
        {
            _stream.Dispose();
        }
    }
}
