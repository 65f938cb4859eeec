/*
 * Checks FileUtils against the save folder. A missing file reads as an empty string. WriteFile
 * returns true, creates the file and replaces its content on a second write. DeleteFile removes
 * the file, so the next read is empty again. Writing into a folder that does not exist returns
 * false instead of throwing.
 */
using System.IO;
using UnityEngine;
using Xunit;

namespace Welrolio.Tests
{
    public class SaveFileTests : GameTest
    {
        [Fact]
        public void SaveFileIsWrittenReadBackAndDeleted()
        {
            Assert.Equal(string.Empty, FileUtils.ReadFile("JY_Setting"));

            Assert.True(FileUtils.WriteFile("JY_Setting", "{\"keys\":[\"Gold\"],\"values\":[\"12\"]}"));
            Assert.True(File.Exists(Path.Combine(SaveFolder, "JY_Setting")));
            Assert.Equal("{\"keys\":[\"Gold\"],\"values\":[\"12\"]}", FileUtils.ReadFile("JY_Setting"));

            Assert.True(FileUtils.WriteFile("JY_Setting", "{}"));
            Assert.Equal("{}", FileUtils.ReadFile("JY_Setting"));

            FileUtils.DeleteFile("JY_Setting");
            Assert.False(File.Exists(Path.Combine(SaveFolder, "JY_Setting")));
            Assert.Equal(string.Empty, FileUtils.ReadFile("JY_Setting"));
        }

        [Fact]
        public void WriteToAMissingFolderFails()
        {
            // The three-argument form takes a folder path that ends in '/', then the file name and
            // the content.
            Assert.False(FileUtils.WriteFile(Path.Combine(SaveFolder, "no", "such") + "/", "file", "x"));
        }
    }
}
