/*
 * Tests the static helpers that read and write key=value settings files divided by [headers], each
 * test writing its own temp file first. Ini holds the cases the helpers must handle: a leading
 * comment line, an x entry in two sections, a brace list split over two lines, and a value with a
 * trailing comment. Searches return the value, or the key itself when asked with false, and null
 * when nothing matches. Writers are expected to return true and change only the targeted entry.
 */
using System.Collections.Generic;
using System.IO;
using Xunit;
using F = ObleZa.WM16MEV.RALSADEXFileUtils;

namespace WM16MEV.Tests
{
    public class RALSADEXFileUtilsTests
    {
        const string Ini = "; settings\r\n[A]\r\nid=1\r\nl={1,\r\n2}\r\nx=1 ; old\r\n[B]\r\nx=5\r\n";

        static string FileWith(string text)
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, text);
            return path;
        }

        static List<List<string>> Entry(string key, string value)
        {
            return new List<List<string>> { new List<string> { key, value } };
        }

        [Fact]
        public void FindEntryInFile_FirstKeyMatchWithoutComment()
        {
            string p = FileWith(Ini);
            // The first x is the one in [A], returned without its trailing comment; "settings"
            // only occurs in the skipped comment line, so the search gives null.
            Assert.Equal("1", F.FindEntryInFile(p, "x", true, ";"));
            Assert.Equal("x", F.FindEntryInFile(p, "x", false, ";"));
            Assert.Null(F.FindEntryInFile(p, "settings", true, ";"));
        }

        [Fact]
        public void FindEntryInFileStartingAtPosition_ReadsFromFoundPosition()
        {
            string p = FileWith(Ini);
            // The position found for x after [B] lets the next read start there and get 5.
            // Starting at 0 but stopping at [A] finds no x before that header, so null.
            long pos = F.FindEntryPositionInFileStartingAtHeader(p, "[B]", "x", ";");
            Assert.Equal("5", F.FindEntryInFileStartingAtPosition(p, pos, "x", true, ";"));
            Assert.Null(F.FindEntryInFileStartingAtPositionEndingAtHeader(p, 0, "x", true, "[A]", ";"));
        }

        [Fact]
        public void FindEntryBetweenHeaders_StaysInSection()
        {
            string p = FileWith(Ini);
            // An empty end header runs from [A] to the end of the file and still meets [A]'s x
            // first, while no id follows [B]. The patch reader joins the brace list across its two
            // lines into 1,2.
            Assert.Equal("1", F.FindEntryInFileStartingAtHeaderEndingAtHeader(p, "[A]", "", "x", true, ";"));
            Assert.Null(F.FindEntryInFileStartingAtHeaderEndingAtHeader(p, "[B]", "", "id", true, ";"));
            Assert.Equal("1,2", F.FindPatchEntryInFileStartingAtHeaderEndingAtHeader(p, "[A]", "[B]", "l", true, ";"));
        }

        [Fact]
        public void FindEntryAfterEntryOrHeader()
        {
            string p = FileWith(Ini);
            // Searching after the entry id=1 meets [A]'s x=1 first; searching after [B] gives 5.
            Assert.Equal("1", F.FindEntryInFileStartingAtEntry(p, "id", "1", "x", true, ";"));
            Assert.Equal("5", F.FindEntryInFileStartingAtHeader(p, "[B]", "x", true, ";"));
        }

        [Fact]
        public void GetHeaderContents_ReadsSectionUpToEndHeaderOrEndOfFile()
        {
            string p = FileWith(Ini);
            // Contents exclude the header lines and trailing comments but keep the split list
            // lines as they stand.
            Assert.Equal(new[] { "id=1", "l={1,", "2}", "x=1" }, F.GetHeaderContents(p, "[A]", "[B]", ";"));
            Assert.Equal(new[] { "x=5" }, F.GetHeaderContents(p, "[B]", "", ";"));
            // FindHeaderRecursive leaves the reader just past [B], and the reader overload of
            // GetHeaderContents continues from there.
            using (StreamReader sr = new StreamReader(p))
                Assert.Equal(new[] { "x=5" }, F.FindHeaderRecursive(sr, "[B]", ";") ? F.GetHeaderContents(sr, "", ";") : null);
        }

        [Fact]
        public void WriteNewEntries_AppendsFindableEntries()
        {
            string p = FileWith("a=1\r\n");
            // A one-item list is written as a header line, [C], with c=3 under it, which is why c
            // is then found after [C].
            Assert.True(F.WriteNewEntriesInFile(p, new List<List<string>> { new List<string> { "[C]" }, new List<string> { "c", "3" } }, true));
            Assert.True(F.WriteNewEntryInFile(p, new List<string> { "d", "4" }, false));
            Assert.Equal("3", F.FindEntryInFileStartingAtHeader(p, "[C]", "c", true, ";"));
            Assert.Equal("4", F.FindEntryInFile(p, "d", true, ";"));
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void WriteEntriesInSection_UpdatesOnlyThatSection(bool atheader)
        {
            string p = FileWith(Ini);
            // Both ways start the search at [A]. x=9 replaces [A]'s x=1 and drops its trailing
            // comment, while [B]'s x=5 and every other line stay the same.
            Assert.True(atheader ? F.WriteEntriesInFileStartingAtHeader(p, "[A]", Entry("x", "9"), ";")
                                 : F.WriteEntriesInFileStartingAtEntry(p, "id", "1", Entry("x", "9"), ";"));
            Assert.Equal(new[] { "; settings", "[A]", "id=1", "l={1,", "2}", "x=9", "[B]", "x=5" }, File.ReadAllLines(p));
        }

        [Fact]
        public void ReadALine_SkipsCommentsAndBlanksAndCutsTrailingComment()
        {
            // With the flags true, the comment and blank lines are skipped, and the leading spaces
            // and the ; t comment are cut.
            using (StreamReader sr = new StreamReader(FileWith("; c\r\n\r\n  k=v ; t\r\n")))
                Assert.Equal("k=v", F.ReadALine(sr, true, true, true, ";"));
            // With the flags false, ReadALine returns the comment line as it is. ReadASingleLine
            // reads exactly one line even with the flags true, so the blank line comes back empty
            // and then k=v.
            using (StreamReader sr = new StreamReader(FileWith("; c\r\n\r\nk=v\r\n")))
                Assert.Equal(new[] { "; c", "", "k=v" }, new[] { F.ReadALine(sr, false, false, false, ";"), F.ReadASingleLine(sr, true, true, true, ";"), F.ReadASingleLine(sr, true, true, true, ";") });
        }

        [Fact]
        public void FindEntryInFile_MissingKeyLeavesFileWritable()
        {
            // The failed search must release the file, or the write that follows could not open
            // it.
            string p = FileWith("x=1\r\n\r\n");
            Assert.Null(F.FindEntryInFile(p, "zz", true, ";"));
            Assert.True(F.WriteEntriesInFile(p, Entry("x", "2"), ";"));
            Assert.Equal("2", F.FindEntryInFile(p, "x", true, ";"));
        }

        [Fact]
        public void FindPatchEntry_UnclosedListBeforeBlankReturnsWhatWasRead()
        {
            // The list is never closed with a brace; reading stops at the blank line and returns
            // the 1,2 gathered so far.
            string p = FileWith("[A]\r\nl={1,\r\n2\r\n\r\n");
            Assert.Equal("1,2", F.FindPatchEntryInFileStartingAtHeader(p, "[A]", "l", true, ";"));
        }
    }
}
