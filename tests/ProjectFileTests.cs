/*
 * Saves project files with RcProjectFile and loads them back, checking the task key, the file name
 * and the data round-trip. It also checks that an empty key, a missing file, unparsable content or
 * a locked file give an invalid result instead of an exception.
 */
using System;
using System.IO;

using PelvaNia.Framework;

using Xunit;

namespace PelvaNia.Framework.Tests
{
    public class ProjectFileTests
    {
        private static string TempFile()
        {
            // A fresh GUID name without creating the file, unlike GetTempFileName, so a missing
            // file can be tested.
            return Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString() + ".xml");
        }

        [Fact]
        public void SavedProjectOpensWithItsTaskKeyAndData()
        {
            string fileName = TempFile();
            SerializableList saved = new SerializableList();
            saved.AddItem("first");
            saved.AddItem(2);

            try
            {
                Assert.True(RcProjectFile.ProjectSaveFile<SerializableList>(fileName, "TaskA", saved).Valid);

                ProjectFileInfo loaded = RcProjectFile.ProjectLoadFile(fileName);

                Assert.True(loaded.Valid);
                Assert.Equal("TaskA", loaded.TaskKey);
                Assert.Equal(fileName, loaded.FileName);
                // Element types survive the round trip: a string and an int come back as a string
                // and an int.
                Assert.Equal(new object[] { "first", 2 }, loaded.GetDataObject<SerializableList>().Items);
            }
            finally
            {
                File.Delete(fileName);
            }
        }

        [Fact]
        public void NullDataIsSavedAsNewObject()
        {
            string fileName = TempFile();

            try
            {
                // Saving null data still writes a file, and loading it gives an empty list.
                RcProjectFile.ProjectSaveFile<SerializableList>(fileName, "TaskA", null);

                Assert.Empty(RcProjectFile.ProjectLoadFile(fileName).GetDataObject<SerializableList>().Items);
            }
            finally
            {
                File.Delete(fileName);
            }
        }

        [Fact]
        public void EmptyTaskKeyWritesNoFile()
        {
            string fileName = TempFile();

            // An empty task key makes the save invalid and leaves no file behind.
            Assert.False(RcProjectFile.ProjectSaveFile<SerializableList>(fileName, String.Empty, new SerializableList()).Valid);
            Assert.False(File.Exists(fileName));
        }

        [Fact]
        public void MissingOrBrokenFileGivesInvalidInfo()
        {
            string fileName = TempFile();

            Assert.False(RcProjectFile.ProjectLoadFile(fileName).Valid);

            try
            {
                // Content that is not a project fails to load, yet the result still reports the
                // file name.
                File.WriteAllText(fileName, "not a project");
                ProjectFileInfo loaded = RcProjectFile.ProjectLoadFile(fileName);

                Assert.False(loaded.Valid);
                Assert.Equal(fileName, loaded.FileName);

                // FileShare.None locks the file, so the load cannot open it and must report
                // invalid.
                using (File.Open(fileName, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                {
                    Assert.False(RcProjectFile.ProjectLoadFile(fileName).Valid);
                }
            }
            finally
            {
                File.Delete(fileName);
            }
        }
    }
}
