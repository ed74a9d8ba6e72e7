/*
 * Wraps a readable stream so that each Read reports how far the inner stream has been consumed, as
 * a fraction between 0 and 1, to an optional IProgress.
 */
using System;
using System.IO;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.Import
{
    /// <summary>
    /// Read-only wrapper that reports after every read how much of the inner stream has been read,
    /// as a fraction from 0 to 1.
    /// </summary>
    internal class ProgressObservableStream : Stream
    {
        private readonly Stream inner;
        private readonly IProgress<double> progress;

        public ProgressObservableStream(Stream inner, IProgress<double> progress)
        {
            this.inner = inner;
            this.progress = progress;
        }

        public override bool CanRead => true;
        public override bool CanSeek => false;
        public override bool CanWrite => false;
        public override long Length => inner.Length;

        /// <summary>
        /// Reading the position works for progress display, but the wrapper refuses to be
        /// repositioned.
        /// </summary>
        public override long Position
        {
            get => inner.Position;
            set => throw new NotSupportedException();
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            var read = inner.Read(buffer, offset, count);
            // Progress needs a seekable inner stream with a known, non-zero length. For example,
            // 4096 bytes read of 16384 reports 0.25. Otherwise reads pass through silently.
            if (inner.CanSeek && inner.Length > 0)
                progress?.Report((double)inner.Position / inner.Length);
            return read;
        }

        public override void Flush() => inner.Flush();
        public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
        public override void SetLength(long value) => throw new NotSupportedException();
        public override void Write(byte[] buffer, int offset, int count) => throw new NotSupportedException();

        protected override void Dispose(bool disposing)
        {
            // The wrapper owns the inner stream, so disposing it also closes the file or
            // connection underneath.
            if (disposing)
                inner.Dispose();
            base.Dispose(disposing);
        }
    }
}
