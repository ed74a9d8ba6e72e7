using System.Runtime.InteropServices;

namespace Ionic.Zlib
{
    /// <summary>
    /// Internal progress states of the deflater for a block; NeedMore means more input is required
    /// before the block can be emitted, FinishDone means the final block has been written.
    /// </summary>
    internal enum BlockState { NeedMore = 0, BlockDone = 1, FinishStarted = 2, FinishDone = 3 }

    /// <summary>
    /// Selects the compression routine per level: Store copies data uncompressed, Fast and Slow
    /// trade speed for ratio.
    /// </summary>
    internal enum DeflateFlavor { Store = 0, Fast = 1, Slow = 2 }

    /// <summary>
    /// Wrapping around the raw deflate data; the values are distinct markers, not header bytes, so
    /// only compare them by name.
    /// </summary>
    internal enum ZlibStreamFlavor { ZLIB = 1950, DEFLATE = 1951, GZIP = 1952 }

    /// <summary>
    ///   Describes how to flush the current deflate operation.
    /// </summary>
    /// <remarks>
    ///   The different FlushType values are useful when using a Deflate in a streaming application.
    /// </remarks>
    [ComVisible(true)]
    public enum FlushType
    {
        /// <summary>No flush at all.</summary>
        None = 0,

        /// <summary>Closes the current block, but doesn't flush it to
        /// the output.
        /// </summary>
        Partial,

        /// <summary>
        /// Use this during compression to specify that all pending output should be
        /// flushed to the output buffer and the output is aligned on a byte boundary, so that the
        /// decompressor can get all input data available so far.
        /// </summary>
        Sync,

        /// <summary>
        /// Use this during compression to specify that all output should be flushed, as with
        /// Z_SYNC_FLUSH, but also, the compression state should be reset so that decompression can
        /// restart from this point if previous compressed data is corrupted.
        /// </summary>
        Full,

        /// <summary>
        /// Use this to tell the deflate codec to assume that the compressed data
        /// is complete, and to flush the bits to the output stream.
        /// </summary>
        Finish,
    }

    /// <summary>
    /// Describes whether to compress as you read, or whether to decompress as you Read.
    /// </summary>
    [ComVisible(true)]
    public enum CompressionMode
    {
        /// <summary>
        /// Used to specify that the stream should compress the data.
        /// </summary>
        Compress,

        /// <summary>
        /// Used to specify that the stream should decompress the data.
        /// </summary>
        Decompress
    }

    /// <summary>
    /// Specifies a strategy for compression, which can affect the compression
    /// ratio obtained.
    /// </summary>
    [ComVisible(true)]
    public enum CompressionStrategy
    {
        /// <summary>
        /// Use the default strategy.
        /// </summary>
        Default = 0,

        /// <summary>
        /// Use the filtered strategy.
        /// </summary>
        Filtered = 1,

        /// <summary>
        /// Use the "huffman-only" strategy.
        /// </summary>
        HuffmanOnly = 2,
    }
}
