/*
 * Prompts on the console for a directory, a search string and a replacement string, then replaces
 * every occurrence in each file directly inside that directory. Settings chains the prompts by
 * calling itself with steps 1 to 3 and stores each answer in a static field, which App and
 * ReplaceFileText later read.
 */
using System;
using System.IO;

namespace CReplacer
{
    class Program
    {
        public static string ttr;
        public static string ttf;
        public static string dirin;
        static void Main(string[] args)
        {
            Settings(1);
        }

        /// <summary>
        /// Bad input is retried by recursing into the same step rather than looping.
        /// </summary>
        public static void Settings(int step)
        {
            if (step == 1)
            {
                Console.WriteLine("Enter Directory that you have files in");
                dirin = Console.ReadLine();
                if (Directory.Exists(dirin))
                    Settings(2);
                else
                {
                    Console.WriteLine("INVALID DIRECTORY!");
                    Console.ReadLine();
                    Settings(1);
                }
            }
            else if (step == 2)
            {
                Console.WriteLine("Enter text to find");
                ttf = Console.ReadLine();
                // An empty search string is refused because string.Replace throws on an empty old
                // value. The replacement text may be empty, which deletes each match.
                if(ttf == null || ttf == "")
                {
                    Console.WriteLine("MUST NOT BE EMPTY");
                    Console.ReadLine();
                    Settings(2);
                }
                else
                    Settings(3);
            }
            else if (step == 3)
            {
                Console.WriteLine("Enter text to replace the found text");
                ttr = Console.ReadLine();
                App();
            }
        }
        public static void App()
        {
            // GetFiles lists only top-level files, so subdirectories are not searched.
            foreach(var file in Directory.GetFiles(dirin))
            {
                Console.WriteLine(string.Format("[{0}:{1}:{2}.{3}] {4}", DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second, DateTime.Now.Millisecond, file));
                ReplaceFileText(file, ttf, ttr);
            }
            Console.WriteLine("DONE (Press enter to exit)");
            Console.ReadLine();
        }
        public static void ReplaceFileText(string file, string oldText, string newText)
        {
            string fileText = File.ReadAllText(file);
            // A file with no match is never rewritten, so it keeps its contents and write time.
            if (!fileText.Contains(oldText))
                return;
            fileText = fileText.Replace(oldText, newText);
            File.WriteAllText(file, fileText);
        }
    }
}
