namespace HTTP.Zlib
{
    
    /// <summary>
    /// Selects the framing around the compressed data: a zlib header and checksum, raw deflate with
    /// no wrapper, or a gzip header and trailer.
    /// </summary>
    internal enum ZlibStreamFlavor { ZLIB = 1950, DEFLATE = 1951, GZIP = 1952 }

    /// <summary>
    /// An enum that specifies the possible modes of compression for the <c>CompressionLevel</c> property.
    /// </summary>
    public enum CompressionStrategy
     {
        /// <summary>
        ///  The default strategy.
        /// </summary>
        DEFAULT,

        /// <summary>
        ///  This strategy is only effective for PKZIP 2.0 and up.
        ///  See <see href="http://www.pkware.com/documents/casestudies/APPNOTE.TXT">http://www.pkware.com/documents/casestudies/APPNOTE.TXT</see>.
        /// </summary>
	    FILTERED,
	
        /// <summary>
        /// Use Huffman encoding only (no Lempel-Ziv compression). Not effective for PKZIP 2.0 and up.
        /// </summary>
        HUFFMAN_ONLY,
    }
}
