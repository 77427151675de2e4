using System;
using System.IO;
using System.Reflection;
using Xunit;

// Console output and the library's memory manager are process-wide, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Runs the program's entry point in-process and captures what it writes to the console.
    /// </summary>
    public class ProgramTests
    {
        private static int RunMain(string[] args, out string output)
        {
            // The entry point is found by reflection, so this runs whichever Main the named
            // assembly declares.
            MethodInfo main = Assembly.Load("CytExpertConfigurationUpgrade").EntryPoint;
            TextWriter original = Console.Out;
            StringWriter writer = new StringWriter();
            Console.SetOut(writer);
            try
            {
                // Main takes a single string[] argument, so the array is wrapped in an object[];
                // the cast assumes Main returns int.
                return (int)main.Invoke(null, new object[] { args });
            }
            finally
            {
                // Restored in finally so a throwing Main cannot leave later tests writing into
                // this writer.
                Console.SetOut(original);
                output = writer.ToString();
            }
        }

        [Fact]
        public void UpgradeRunsWithTheTrimmedArgumentsAfterTheLastSwitch()
        {
            // Only the last switch counts, matched without regard to case or surrounding spaces;
            // the seven values after it are trimmed.
            string[] args = { "x", "-ConfigurationPath", "old", " -CONFIGURATIONPATH ", " a ", "b", "c", "d", "e", "f", "g " };

            Assert.Equal(0, RunMain(args, out string output));
            // Line endings are normalised so the check passes on any platform.
            Assert.Equal("a\nb\nc\nd\ne\nf\ng\n", output.Replace("\r\n", "\n"));
        }

        /// <summary>
        /// Covers a switch followed by only six values, and seven values with no switch at all.
        /// </summary>
        [Theory]
        [InlineData(new object[] { new[] { "-ConfigurationPath", "a", "b", "c", "d", "e", "f" } })]
        [InlineData(new object[] { new[] { "a", "b", "c", "d", "e", "f", "g" } })]
        public void TooFewArgumentsOrNoSwitchReturnsOneAndRunsNothing(string[] args)
        {
            Assert.Equal(1, RunMain(args, out string output));
            Assert.Equal(string.Empty, output);
        }
    }
}
