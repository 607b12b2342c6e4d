namespace FFmpeg.AutoGen
{
    public partial struct size_t
    {
        /// <summary>
        /// A pointer-sized unsigned value, used to match a native size_t.
        /// </summary>
        public System.UIntPtr value;
    }
}
