/*
 * Presents a set of zip pack files as one read-only file tree, keyed by lower-case paths with '/'
 * separators. Init opens one core pack and then any mod packs, and indexes each archive's entries
 * under that pack's file path. It also builds a merged path map in which a path found in several
 * packs resolves to the entry written last. Lookups query the merged map, or one pack's list by
 * its file path, and byte loading reads through the cached archive under one lock shared by all
 * archives. GetFileStream instead opens a fresh archive per call and hands that archive to the
 * returned stream, while Dispose closes the cached ones.
 */
namespace Assets.BelnoFen.GameEngine.Common.VirtualFileSystem
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Text.RegularExpressions;
    using Assets.BelnoFen.GameEngine.Common.Extensions;
    using Assets.BelnoFen.GameEngine.Common.Logging;
    using static Assets.BelnoFen.Scripts.Global;
    using SharpCompress.Archives;
    using SharpCompress.Archives.Zip;

    public class VirtualFileSystemProvider : IDisposable
    {
        /// <summary>
        /// Separator used in every key after NormalizePath; archive entry keys are converted to it
        /// as well.
        /// </summary>
        public const char PathCharSeparator = '/';

        /// <summary>
        /// One lock for all archives, so only one entry is extracted at a time across the whole
        /// provider.
        /// </summary>
        private readonly object extractingLock = new object();

        /// <summary>
        /// Merged map from normalized path to file; for a path present in several packs, the value
        /// is the one assigned last during Init.
        /// </summary>
        private readonly IDictionary<string, VirtualFile> files = new Dictionary<string, VirtualFile>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Per-pack file lists keyed by the pack's file path as passed to Init, which is also the
        /// ModName stored in each VirtualFile.
        /// </summary>
        private readonly IDictionary<string, VirtualFile[]> modsFiles = new Dictionary<string, VirtualFile[]>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Maps each pack path to the path GetFileStream reopens; AddZipFile stores the path as its
        /// own value.
        /// </summary>
        private readonly IDictionary<string, string> zipFileSystemPath = new Dictionary<string, string>(StringComparer.Ordinal);

        /// <summary>
        /// Archives opened by AddZipFile, held open until Dispose.
        /// </summary>
        private readonly IDictionary<string, ZipArchive> zipFiles = new Dictionary<string, ZipArchive>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Per-pack index from normalized entry path to entry; compared case-sensitively, as the
        /// keys are already lower-case.
        /// </summary>
        private readonly IDictionary<string, IDictionary<string, ZipArchiveEntry>> zipFilesEntries = new Dictionary<string, IDictionary<string, ZipArchiveEntry>>(StringComparer.Ordinal);

        /// <summary>
        /// Opens every pack at once; the archives stay open for the life of the instance.
        /// </summary>
        public VirtualFileSystemProvider(string coreModPackFilepath, string[] modsPacksFilePaths)
        {
            try
            {
                this.Init(coreModPackFilepath, modsPacksFilePaths);
            }
            catch
            {
                // No instance reaches the caller, so the archives opened so far are closed here.
                this.Dispose();
                throw;
            }
        }

        /// <summary>
        /// Set only at the end of a successful Init.
        /// </summary>
        public string CurrentCoreModFilepath { get; private set; }

        /// <summary>
        /// The caller's array itself, not a copy.
        /// </summary>
        public string[] CurrentModsPacksFilepaths { get; private set; }

        /// <summary>
        /// File names only, core pack first and then mods in the order passed, e.g. "core.cpk" with
        /// ["a.mpk","b.mpk"] gives ["core.cpk","a.mpk","b.mpk"].
        /// </summary>
        public string[] ModsOrder { get; private set; }

        public IEnumerable<ZipArchive> ZipFiles => this.zipFiles.Values;

        /// <summary>
        /// "Data\Maps\A.TXT" becomes "data/maps/a.txt"; every key and query passes through here, so
        /// callers may use either slash and any case.
        /// </summary>
        public static string NormalizePath(string path)
        {
            return path.Replace('\\', PathCharSeparator).ToLowerInvariant();
        }

        public void Dispose()
        {
            // Only the cached archives; streams returned by GetFileStream hold their own archive
            // and stay usable.
            foreach (var zipFile in this.zipFiles)
            {
                zipFile.Value.Dispose();
            }

            this.zipFiles.Clear();
        }

        public VirtualFile FindFileRegex(string basePath, string localPath)
        {
            // Matches basePath, then nothing or any run of folders, then localPath: with "data/"
            // and "a.txt", both "data/a.txt" and "data/x/y/a.txt" match. Path text enters the
            // pattern as given and the pattern has no anchors, so regex characters keep their
            // meaning and a match may lie inside a longer key.
            var regexText = NormalizePath(basePath)
                            + @"(|.+/)"
                            + NormalizePath(localPath);
            var regex = new Regex(regexText, RegexOptions.IgnoreCase);

            // First match in the map's enumeration order, or null when none matches, since the
            // default pair has a null Value.
            return this.files.FirstOrDefault(file => regex.IsMatch(file.Key))
                       .Value;
        }

        public VirtualFile[] FindFiles(string startsWith)
        {
            startsWith = NormalizePath(startsWith);

            // Plain prefix test, so "data/a" also returns files under "data/ab/".
            return this.files.Where(p => p.Key.StartsWith(startsWith, StringComparison.OrdinalIgnoreCase))
                             .Select(p => p.Value)
                             .ToArray();
        }

        public VirtualFile GetFile(string path)
        {
            path = NormalizePath(path);

            return this.files.Find(path);
        }

        public Stream GetFileStream(string path)
        {
            path = NormalizePath(path);
            // Throws KeyNotFoundException for an unknown path.
            var virtualFile = this.files[path];
            // Takes the raw entry key so the entry can be found again in a new archive instance;
            // entries of the cached archive belong to that instance only.
            var zipEntryKey = this.zipFilesEntries[virtualFile.ModName][virtualFile.Path].Key;
            // A separate archive is opened from disk on each call, so this stream does not read
            // through the cached archive and the extraction lock does not cover it.
            var zipArchive = ZipArchive.Open(this.zipFileSystemPath[virtualFile.ModName]);
            var stream = zipArchive.Entries.First(e => e.Key == zipEntryKey).OpenEntryStream();

            // return the wrapper containing both the zip archive and the stream
            return new ZipArchiveDisposeStreamWrapper(stream, zipArchive);
        }

        public VirtualFile[] GetFolder(string directoryPath, string extension)
        {
            directoryPath = NormalizePath(directoryPath);
            // "png" and ".png" both become ".png".
            if (!extension.StartsWith(".")) { extension = "." + extension; }

            // Prefix match, so files in subfolders of directoryPath are included too.
            return this.files.Where(f => f.Key.StartsWith(directoryPath, StringComparison.OrdinalIgnoreCase)
                                         && f.Key.EndsWith(extension, StringComparison.OrdinalIgnoreCase))
                             .Select(f => f.Value)
                             .ToArray();
        }

        public VirtualFile[] GetFolderByMod(string modName, string directoryPath, string extension)
        {
            directoryPath = NormalizePath(directoryPath);
            if (!extension.StartsWith(".")) { extension = "." + extension; }

            // modName is the pack's file path as given to Init, not the short name held in
            // ModsOrder.
            if (!this.modsFiles.ContainsKey(modName))
            {
                throw new Exception("Mod not found: " + modName);
            }

            return this.modsFiles[modName]
                       .Where(f => f.Path.StartsWith(directoryPath, StringComparison.OrdinalIgnoreCase)
                                   && f.Path.EndsWith(extension, StringComparison.OrdinalIgnoreCase))
                       .ToArray();
        }

        public string[] GetFolders(string directoryPath)
        {
            directoryPath = NormalizePath(directoryPath);
            // Example: "data/" with keys "data/a/x.txt", "data/b/c/z.txt" and "data/top.txt"
            // leaves "a/x.txt", "b/c/z.txt" and "top.txt"; the slash test drops "top.txt", giving
            // "data/a/" and "data/b/". Without a trailing '/', a key directly under the folder
            // leaves a remainder starting with '/', which the test also drops.
            var directoryPathLength = directoryPath.Length;

            return this.files.Where(f => f.Key.StartsWith(directoryPath, StringComparison.OrdinalIgnoreCase))
                             .Select(f => f.Key.Remove(0, directoryPathLength))
                             .Where(f => f.IndexOf(PathCharSeparator) > 0)
                             .Select(f => f.Substring(0, f.IndexOf(PathCharSeparator)))
                             .Distinct()
                             .Select(f => directoryPath + f + PathCharSeparator)
                             .ToArray();
        }

        public bool IsFileExists(string path)
        {
            path = NormalizePath(path);
            // Exact lookup after normalization; partial or folder paths are not matched.
            return this.files.ContainsKey(path);
        }

        public bool IsFileExistsRegex(string basePath, string localPath)
        {
            return this.FindFileRegex(basePath, localPath) != null;
        }

        public byte[] LoadFileBinary(string path)
        {
            path = NormalizePath(path);
            // Throws KeyNotFoundException when the path is unknown.
            var virtualFile = this.files[path];
            return this.LoadFileBinary(virtualFile);
        }

        public byte[] LoadFileBinary(VirtualFile file)
        {
            // Keyed by pack path and normalized file path, the same keys AddZipFile and Init
            // store.
            var zipEntry = this.zipFilesEntries[file.ModName][file.Path];
            return this.InternalLoadFileBinary(zipEntry);
        }

        public string LoadFileContent(string path)
        {
            return this.LoadFileBinary(path)
                       .ToText()
                       .TrimStart('\uFEFF');
        }

        public string LoadFileContent(VirtualFile file)
        {
            return this.LoadFileBinary(file)
                       .ToText()
                       .TrimStart('\uFEFF');
        }

        public string LoadFileContentRegex(string basePath, string localPath)
        {
            // With no match, a null file reaches LoadFileBinary and reading its ModName throws.
            var virtualFile = this.FindFileRegex(basePath, localPath);
            return this.LoadFileBinary(virtualFile)
                       .ToText()
                       .TrimStart('\uFEFF');
        }

        /// <summary>
        /// Every binary load in this class passes through here, so the lock serializes all
        /// extraction from the cached archives.
        /// </summary>
        protected virtual byte[] InternalLoadFileBinary(ZipArchiveEntry zipEntry)
        {
            // must lock because SharpCompress library is doing unsafe operation
            // (ZipStreamReadingMode.StreamRead)
            lock (this.extractingLock)
            {
                using (var stream = zipEntry.OpenEntryStream())
                {
                    return stream.ReadAllBytes();
                }
            }
        }

        private void AddZipFile(string filepath)
        {
            // The ignore-case comparer treats the same path in different case as already added.
            if (this.zipFiles.ContainsKey(filepath))
            {
                throw new Exception("Already added file: " + filepath);
            }

            var zipFile = ZipArchive.Open(filepath);

            // Added before the entries are checked, so a duplicate-entry failure still leaves the
            // archive where Dispose, called by the constructor on failure, closes it.
            this.zipFiles.Add(filepath, zipFile);


            var zipFileEntries = new Dictionary<string, ZipArchiveEntry>(zipFile.Entries.Count);
            foreach (var fileEntry in zipFile.Entries)
            {
                var path = NormalizePath(fileEntry.Key);
                // Entry names that differ only in case or slash direction normalize to the same
                // key and fail here.
                if (zipFileEntries.ContainsKey(path))
                {
                    throw new Exception(string.Format("Zip archive \"{0}\" already contains entry for {1}", filepath, path));
                }

                zipFileEntries.Add(path, fileEntry);
            }

            this.zipFilesEntries.Add(filepath, zipFileEntries);
            this.zipFileSystemPath.Add(filepath, filepath);
        }
        
        /// <summary>
        /// Scans one folder for exactly one core pack (.cpk) and every mod pack (.mpk), then loads
        /// them through the other Init.
        /// </summary>
        private void Init(string modsFolderAbsolutePath)
        {
            modsFolderAbsolutePath = modsFolderAbsolutePath.Replace(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar);
            if (!Directory.Exists(modsFolderAbsolutePath))
            {
                throw new Exception("Mods folder not found: '" + modsFolderAbsolutePath + "'");
            }

            Logger.Write("Mods folder: '" + modsFolderAbsolutePath + "'");

            var files = Directory.GetFiles(modsFolderAbsolutePath)
                                 .ToArray();
            var coreMods = files.Where(f => f.EndsWith(".cpk"))
                                .ToArray();
            var mods = files.Where(f => f.EndsWith(".mpk"))
                            .ToArray();

            if (coreMods.Length == 0)
            {
                throw new Exception("No Core Mod (.cpk) found in Mods folder: '" + modsFolderAbsolutePath + "'");
            }

            if (coreMods.Length > 1)
            {
                throw new Exception("More than one Core Mod (.cpk) found in Mods folder: '" + modsFolderAbsolutePath + "'");
            }

            var coreModPackFilepath = coreMods[0];

            this.Init(coreModPackFilepath, mods);
        }

        private void Init(string coreModPackFilepath, string[] modsPacksFilePaths)
        {
            // --------
            // 1. Init list of all files
            // --------
            Logger.Write(
                string.Format("Virtual file system init with core mod file path:{0}{1}{0}Mods file paths:{0}{2}",
                              Environment.NewLine,
                              coreModPackFilepath,
                              modsPacksFilePaths.Length > 0
                                  ? string.Join(Environment.NewLine, modsPacksFilePaths)
                                  : "(none)"));

            // Resets the maps so a repeated Init starts from empty ones.
            this.files.Clear();
            this.zipFiles.Clear();
            this.modsFiles.Clear();

            var modOrderIndex = 0;
            // One slot for the core pack plus one per mod pack.
            this.ModsOrder = new string[modsPacksFilePaths.Length + 1];
            this.ModsOrder[modOrderIndex++] = Path.GetFileName(coreModPackFilepath);
            foreach (var modsPacksFilePath in modsPacksFilePaths)
            {
                this.ModsOrder[modOrderIndex++] = Path.GetFileName(modsPacksFilePath);
            }

            // --------
            // 1. Add core mod
            // --------
            if (!File.Exists(coreModPackFilepath))
            {
                throw new Exception("file not found: " + coreModPackFilepath);
            }

            // A missing pack throws before any archive is opened for it; a failure at one pack
            // leaves the earlier ones in zipFiles for Dispose.
            this.AddZipFile(coreModPackFilepath);

            // --------
            // 1. Add mods
            // --------
            foreach (var fileName in modsPacksFilePaths)
            {
                if (!File.Exists(fileName))
                {
                    throw new Exception("file not found: " + fileName);
                }

                this.AddZipFile(fileName);
            }

            // --------
            // 2. Save mods
            // --------
            foreach (var zipFile in this.zipFiles)
            {
                var entries = zipFile.Value.Entries;
                var modName = zipFile.Key;
                // Sized to the entry count; every entry the archive lists gets one VirtualFile.
                var modFiles = new VirtualFile[entries.Count];
                var i = 0;

                foreach (var entry in entries)
                {
                    var key = NormalizePath(entry.Key);
                    // The name is the last path segment: "maps/town/a.txt" gives "a.txt".
                    var virtualFile = new VirtualFile(Path.GetFileName(key.Replace(PathCharSeparator, Path.DirectorySeparatorChar)),
                                                      modName,
                                                      key,
                                                      entry.Size,
                                                      entry.Crc);

                    // Indexer assignment, not Add, so a path already set by a pack enumerated
                    // earlier is replaced rather than rejected.
                    this.files[key] = virtualFile;
                    modFiles[i++] = virtualFile;
                }

                this.modsFiles[modName] = modFiles;
            }

            // --------
            // 3. Init complete
            // --------
            {
                var sb = new StringBuilder();
                foreach (var file in this.files)
                {
                    sb.AppendLine(file.Value.ToString());
                }

                // Set only now, after every pack has been opened and indexed.
                this.CurrentCoreModFilepath = coreModPackFilepath;
                this.CurrentModsPacksFilepaths = modsPacksFilePaths;

                Logger.Write(
                    string.Format(
                        "Virtual file system initialized successfully:{0}Core mod: {1}{0}Mods list:{0}{2}{0}Total files count: {3}",
                        Environment.NewLine,
                        Path.GetFileNameWithoutExtension(this.CurrentCoreModFilepath),
                        this.CurrentModsPacksFilepaths.Any()
                             ? this.CurrentModsPacksFilepaths.Select(fp => "   * " + Path.GetFileNameWithoutExtension(fp))
                                   .GetJoinedString(Environment.NewLine)
                             : "   --no mods--",
                        this.files.Count));

                // The full file list is logged at Debug severity only.
                Logger.Write("Virtual files list:" + Environment.NewLine + sb, LogSeverity.Debug);
            }
        }
    }
}
