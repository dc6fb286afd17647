/*
 * Holds a file's path and name plus either a JSON string or a delegate that produces a stream, and
 * tracks disposal. Once disposed, every property accessor and GetStream throw
 * ObjectDisposedException. Disposal runs an optional callback at most once, from Dispose or from
 * the finalizer.
 */
using System;
using System.IO;

namespace designIT_Mobile.Services
{
    public sealed class FileData : IDisposable
    {
        private string _fileName;
        private string _filePath;
        private string _jsonstring;
        private bool _isDisposed;
        private readonly Action<bool> _dispose;
        private readonly Func<Stream> _streamGetter;

        public FileData()
        {
        }

        public FileData(
            string filePath,
            string fileName,string jsonstring)
        {
            _filePath = filePath;
            _fileName = fileName;
            _jsonstring = jsonstring;
        }

        /// <summary>
        /// Only this constructor sets the stream getter, so GetStream and DataArray depend on it;
        /// the dispose callback may be left null.
        /// </summary>
        public FileData(
            string filePath,
            string fileName,
            Func<Stream> streamGetter,
            Action<bool> dispose = null)
        {
            _filePath = filePath;
            _fileName = fileName;
            _dispose = dispose;
            _streamGetter = streamGetter;
        }

        /// <summary>
        /// Copies from the stream's current position to its end into a new byte array; the input
        /// stream is not closed here.
        /// </summary>
        internal static byte[] ReadFully(Stream input)
        {
            using (var ms = new MemoryStream())
            {
                input.CopyTo(ms);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Each read asks the getter for a stream, buffers all of it, then disposes that stream.
        /// </summary>
        public byte[] DataArray
        {
            get
            {
                using (var stream = GetStream())
                {
                    return ReadFully(stream);
                }
            }
        }

        public string FileName
        {
            get
            {
                if (_isDisposed)
                    throw new ObjectDisposedException(null);
                return _fileName;
            }
            set
            {
                if (_isDisposed)
                    throw new ObjectDisposedException(null);
                _fileName = value;
            }
        }
        public string JsonString
        {
            get
            {
                if (_isDisposed)
                    throw new ObjectDisposedException(null);
                return _jsonstring;
            }
            set
            {
                if (_isDisposed)
                    throw new ObjectDisposedException(null);
                _jsonstring = value;
            }
        }
        public string FilePath
        {
            get
            {
                if (_isDisposed)
                    throw new ObjectDisposedException(null);
                return _filePath;
            }
            set
            {
                if (_isDisposed)
                    throw new ObjectDisposedException(null);
                _filePath = value;
            }
        }
        public Stream GetStream() =>
            _isDisposed ? throw new ObjectDisposedException(null) : _streamGetter();



        /// <summary>
        /// SuppressFinalize keeps the finalizer from running once Dispose has been called
        /// explicitly.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The flag is set before the callback runs, so a repeat call returns early; the callback
        /// receives true from Dispose and false from the finalizer.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (_isDisposed)
                return;

            _isDisposed = true;
            _dispose?.Invoke(disposing);
        }

        ~FileData()
        {
            Dispose(false);
        }
    }
}
