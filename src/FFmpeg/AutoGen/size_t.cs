namespace FFmpeg.AutoGen
{
    public partial struct size_t
    {
        /// <summary>
        /// A 32-bit unsigned value, used to match a native size_t.
        /// </summary>
        public uint value;
    }
}
