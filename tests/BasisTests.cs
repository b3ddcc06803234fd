/*
 * Tests for the Basis helpers: clearing a directory, splitting Windows paths, checking class,
 * Python and file names, finding lines in CRLF text, and reading today's date fields. Each test
 * builds its own input. Only the first test touches the disk, inside a fresh temp folder.
 */
using System;
using System.IO;
using QGisSetup;
using Xunit;

namespace QGisSetup.Tests
{
    public class BasisTests
    {
        [Fact]
        public void DeleteDirEmptiesFolderAndKeepsIt()
        {
            // The GUID in "N" format is 32 hex digits without hyphens, so each run gets its own
            // folder.
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(dir, "images"));
            File.WriteAllText(Path.Combine(dir, "metadata.txt"), "name=MyPlugin");
            File.WriteAllText(Path.Combine(dir, "images", "icon.png"), "png");
            try
            {
                // One nested folder plus files checks that deleteDir clears subfolders too but
                // keeps the folder itself.
                Assert.True(Basis.deleteDir(dir));
                Assert.True(Directory.Exists(dir));
                Assert.Empty(Directory.GetFileSystemEntries(dir));
            }
            finally
            {
                // The finally block removes the folder even when an assertion above fails.
                Directory.Delete(dir, true);
            }
            // Once the folder is gone, deleteDir returns false.
            Assert.False(Basis.deleteDir(dir));
        }

        [Fact]
        public void PathPartsSplitWindowsPaths()
        {
            string file = "C:\\Users\\anna\\plugins\\MyPlugin\\metadata.TXT";
            Assert.Equal("metadata.TXT", Basis.getFilename(file));
            // The extension comes back lowercased and without its dot.
            Assert.Equal("txt", Basis.getFilenameExt(file));
            Assert.Equal("C:\\Users\\anna\\plugins\\MyPlugin", Basis.getPath(file));
            // A trailing backslash is ignored, and a bare drive root is returned as it is.
            Assert.Equal("MyPlugin", Basis.getLastPath("C:\\Users\\anna\\plugins\\MyPlugin\\"));
            Assert.Equal("C:\\", Basis.getLastPath("C:\\"));
            Assert.Equal("C:\\Users\\anna\\plugins\\MyPlugin\\metadata.py", Basis.changeFilenameExt(file, "py"));

            string path, name, ext;
            // Splits at the last dot: the path keeps its trailing backslash and the extension
            // keeps its dot.
            Basis.splitFilename("D:\\q\\f.tar.gz", out path, out name, out ext);
            Assert.Equal(new[] { "D:\\q\\", "f.tar", ".gz" }, new[] { path, name, ext });
            // Without an extension out, the whole "f.tar.gz" stays in the name.
            Basis.splitFilename("D:\\q\\f.tar.gz", out path, out name);
            Assert.Equal(new[] { "D:\\q\\", "f.tar.gz" }, new[] { path, name });
        }

        [Fact]
        public void NameChecksRefuseBadCharacters()
        {
            Assert.True(Basis.CheckClassnamen("Quiz_Tool2"));
            Assert.False(Basis.CheckClassnamen("My Plugin"));
            Assert.False(Basis.CheckClassnamen("myPlugin"));
            Assert.False(Basis.CheckClassnamen(""));

            Assert.True(Basis.CheckPythonnamen("zoom_tool2"));
            Assert.False(Basis.CheckPythonnamen("map-tool"));
            Assert.False(Basis.CheckPythonnamen("2tool"));
            Assert.False(Basis.CheckPythonnamen(""));

            Assert.True(Basis.CheckDateinamen("metadata.txt"));
            Assert.False(Basis.CheckDateinamen("a?b.txt"));
            Assert.False(Basis.CheckDateinamen(""));
        }

        [Fact]
        public void TextLinesSplitOnCrLf()
        {
            string text = "eins\r\nzwei\r\ndrei";
            Assert.Equal("zwei", Basis.getLine(2, text));
            Assert.Equal("Fehler in Modul getLine", Basis.getLine(4, text));
            Assert.Equal(3, Basis.getLines(text).Length);
            Assert.Equal(1, Basis.getLinenr(0, text));
            Assert.Equal(2, Basis.getLinenr(6, text));
            Assert.Equal(3, Basis.getLinenr(13, text));
            Assert.Equal(0, Basis.getLinenr(-1, text));
        }

        [Fact]
        public void DateIsToday()
        {
            // All four assertions compare against this one moment.
            DateTime today = DateTime.Now;
            Assert.Equal(today.ToString("dd.MM.yyyy", System.Globalization.CultureInfo.InvariantCulture), Basis.NowDate());
            Assert.Equal(today.Day, Basis.NowDay());
            Assert.Equal(today.Month, Basis.NowMonth());
            Assert.Equal(today.Year, Basis.NowYear());
        }
    }
}
