/*
 * Runs the built CReplacer program as a child process, feeds it scripted console answers on
 * standard input, then checks both the files it rewrote on disk and the text it printed. MakeDir
 * builds a fresh temporary tree for each test, so the tests share no state. Run must receive all
 * of its input up front.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace CReplacer.Tests
{
    public class ProgramTests
    {
        static string Run(string input)
        {
            var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "CReplacer.dll"))
                { RedirectStandardInput = true, RedirectStandardOutput = true };
            using var process = Process.Start(start);
            process.StandardInput.Write(input);
            // Closing standard input marks the end of the scripted answers, so the child cannot
            // wait for more input than the test supplies.
            process.StandardInput.Close();
            var output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            return output;
        }

        static string MakeDir()
        {
            var dir = Directory.CreateTempSubdirectory().FullName;
            File.WriteAllText(Path.Combine(dir, "a.txt"), "foo bar foo");
            File.WriteAllText(Path.Combine(dir, "b.txt"), "xfoo");
            // A one-byte binary file whose bytes the first test expects to stay unchanged.
            File.WriteAllBytes(Path.Combine(dir, "c.bin"), new byte[] { 0xE9 });
            Directory.CreateDirectory(Path.Combine(dir, "sub"));
            // This file contains foo, yet the first test expects it untouched, so only top-level
            // files should be rewritten.
            File.WriteAllText(Path.Combine(dir, "sub", "c.txt"), "foo");
            return dir;
        }

        [Fact]
        public void ReplacesTextInEveryFileOfTheDirectory()
        {
            var dir = MakeDir();
            // The answers are, in order: the directory, the text to find, the replacement, and an
            // empty line for the final exit prompt.
            var output = Run($"{dir}\nfoo\nbaz\n\n");
            Assert.Equal("baz bar baz", File.ReadAllText(Path.Combine(dir, "a.txt")));
            Assert.Equal("xbaz", File.ReadAllText(Path.Combine(dir, "b.txt")));
            Assert.Equal("foo", File.ReadAllText(Path.Combine(dir, "sub", "c.txt")));
            Assert.Equal(new byte[] { 0xE9 }, File.ReadAllBytes(Path.Combine(dir, "c.bin")));
            Assert.EndsWith("DONE (Press enter to exit)", output.TrimEnd());
        }

        [Fact]
        public void MissingDirectoryAndEmptyFindTextAskAgain()
        {
            var dir = MakeDir();
            // Puts a nonexistent path and blank lines among the valid answers, so both re-prompt
            // messages appear before foo and baz are accepted.
            var output = Run($"{dir}-missing\n\n{dir}\n\n\nfoo\nbaz\n\n");
            // Joining the error and the prompt with a newline checks that the prompt is shown
            // again right after the error.
            Assert.Contains("INVALID DIRECTORY!\nEnter Directory", output);
            Assert.Contains("MUST NOT BE EMPTY\nEnter text to find", output);
            Assert.Equal("xbaz", File.ReadAllText(Path.Combine(dir, "b.txt")));
        }
    }
}
