namespace Assets.BelnoFen.GameEngine.Common.VirtualFileSystem
{
    /// <summary>
    /// One file of a package, as the provider lists it.
    /// </summary>
    public class VirtualFile
    {
        public VirtualFile(string name, string modName, string path, long size, long crc)
        {
            this.Name = name;
            this.ModName = modName;
            this.Path = path;
            this.Size = size;
            this.Crc = crc;
        }

        /// <summary>
        /// The file name without folders.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// The file path of the package that holds the file.
        /// </summary>
        public string ModName { get; }

        /// <summary>
        /// The normalized, lower-case path inside the package.
        /// </summary>
        public string Path { get; }

        public long Size { get; }

        public long Crc { get; }

        public override string ToString()
        {
            return string.Format("{0} ({1} bytes, crc {2:X8}) in {3}", this.Path, this.Size, this.Crc, System.IO.Path.GetFileName(this.ModName));
        }
    }
}
