/*
 * Turns the static SaveGameDataContainer into an XML file under one root element, and reads it
 * back. The file holds the node id, the finished flag, and completed level ids joined by ";".
 * Weapons and mounts are stored as lists of Name/Count pairs, followed by the gem count. Loading
 * looks each value up by element name and assigns container fields one by one. If a later field
 * fails, the fields before it are already overwritten. Every exception propagates to
 * SaveGameUtility.Load, which treats the save as corrupted.
 */
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Assets.BelnoFen.GameEngine.Common.Extensions;
using Assets.BelnoFen.GameEngine.Common.Helpers;
using Assets.BelnoFen.Scripts.DataObjects;

namespace Assets.BelnoFen.Scripts.UI {
    public static class SaveLoadGameObserver {
        public static void LoadSavedGameData(string path) {
            XDocument xDoc;
            // With a null resolver, the reader does not fetch external DTDs or entities that the
            // file refers to.
            var readerSettings = new XmlReaderSettings { XmlResolver = null };
            using (var reader = XmlReader.Create(path, readerSettings)) {
                xDoc = XDocument.Load(reader);
            }

            var root = xDoc.Root;

            // A missing element gives a NullReferenceException and a non-numeric value gives a
            // FormatException.
            SaveGameDataContainer.CurrentNodeId = int.Parse(root.Element("current_node_id").Value);
            // The explicit bool cast reads the "true"/"false" text that XElement writes for a
            // bool, so the flag round-trips.
            SaveGameDataContainer.LevelIsFinished = (bool)root.Element("level_finished");
            // For example, "3;5;7" becomes [3, 5, 7]; an empty element becomes an empty list
            // because of RemoveEmptyEntries.
            SaveGameDataContainer.CompletedLevelsArray =
                root.Element("completed_levels").Value.Split(new[] { ";" },
                    System.StringSplitOptions.RemoveEmptyEntries)
                    .Select(v => int.Parse(v))
                    .ToList();
            // Child element names are ignored here, only Name and Count matter. A repeated Name
            // makes ToDictionary throw, so the file is treated as corrupted.
            SaveGameDataContainer.Weapons = root.Element("weapons").Elements()
                .ToDictionary(el => el.Element("Name").Value,
                    el => int.Parse(el.Element("Count").Value));

            SaveGameDataContainer.Mounts = root.Element("mounts").Elements()
                .ToDictionary(el => el.Element("Name").Value,
                    el => int.Parse(el.Element("Count").Value));

            SaveGameDataContainer.Gems = int.Parse(root.Element("gems").Value);
        }

        public static void SaveGameData(string path) {
            var root = new XElement("root",
                new XElement("current_node_id", SaveGameDataContainer.CurrentNodeId),
                new XElement("level_finished", SaveGameDataContainer.LevelIsFinished),
                new XElement("completed_levels", SaveGameDataContainer.CompletedLevelsArray.GetJoinedString(";")),
                new XElement("weapons",
                    SaveGameDataContainer.Weapons.Select(w =>
                        new XElement("weapon", new XElement("Name", w.Key), new XElement("Count", w.Value)))),
                new XElement("mounts",
                    SaveGameDataContainer.Mounts.Select(m =>
                        new XElement("mount", new XElement("Name", m.Key), new XElement("Count", m.Value)))),
                new XElement("gems", SaveGameDataContainer.Gems)
                );
            var xDoc = new XDocument(
                new XDeclaration("1.0", "utf-8", "yes"),
                root
                );
            // The folder is created on the first save.
            string dirPath = Path.GetDirectoryName(path);

            FileHelper.CreateDirectoryIfNotExists(dirPath);

            // The whole document is written to a temp file first; only then is the old save deleted
            // and the temp file moved into place, so a failed or partial write never costs the slot
            // its save.
            string filePathTemp = path + ".temp";
            xDoc.Save(filePathTemp);

            FileHelper.DeleteFileIfExists(path);

            FileHelper.MoveFile(filePathTemp, path, true);
        }
    }
}
