/*
 * Couples an archive entry's stream with the archive it was opened from, so disposing the stream
 * closes both. Reads, writes, seeks and length pass straight to the inner stream; the wrapper adds
 * only disposal, which runs at most once and closes the entry stream before the archive.
 */
namespace Assets.BelnoFen.GameEngine.Common.VirtualFileSystem
{
    using System;
    using System.IO;
    using SharpCompress.Archives;
    using SharpCompress.Archives.Zip;

    public class ZipArchiveDisposeStreamWrapper : Stream
    {
        private readonly Stream stream;

        /// <summary>
        /// Never read from; held only so it is disposed together with the stream.
        /// </summary>
        private readonly ZipArchive zipArchive;

        public ZipArchiveDisposeStreamWrapper(Stream stream, ZipArchive zipArchive)
        {
            this.stream = stream;
            this.zipArchive = zipArchive;
        }

        /// <summary>
        /// A stream the caller never disposes leaves the entry stream and the archive to their own
        /// finalizers.
        /// </summary>
        ~ZipArchiveDisposeStreamWrapper()
        {
            this.Dispose(false);
        }

        public override bool CanRead => this.stream.CanRead;

        public override bool CanSeek => this.stream.CanSeek;

        public override bool CanWrite => this.stream.CanWrite;

        public bool IsDisposed { get; private set; }

        public override long Length => this.stream.Length;

        public override long Position
        {
            get => this.stream.Position;
            set => this.stream.Position = value;
        }

        public override void Flush()
        {
            this.stream.Flush();
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            return this.stream.Read(buffer, offset, count);
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            return this.stream.Seek(offset, origin);
        }

        public override void SetLength(long value)
        {
            this.stream.SetLength(value);
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            this.stream.Write(buffer, offset, count);
        }

        /// <summary>
        /// Closes the entry stream before its archive, unless called from the finalizer. The flag
        /// makes repeated Dispose calls do nothing.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (this.IsDisposed)
            {
                // already disposed
                return;
            }

            this.IsDisposed = true;
            // Only the explicit path touches the two objects, as from the finalizer they may
            // already have been finalized.
            if (disposing)
            {
                this.stream.Dispose();
                this.zipArchive.Dispose();
            }

            base.Dispose(disposing);
            // After disposal the finalizer has nothing left to do, so it is removed from the
            // finalization queue.
            GC.SuppressFinalize(this);
        }
    }
}
