/*
 * Checks UpdateChecker's private note parsing and version comparison through reflection, with
 * VERSION set to 1.9. The note's line starting with V gives the version whatever the line endings.
 * 1.10 and 1.9.1 count as newer than 1.9, so parts compare as numbers.
 */
using System.Reflection;
using Star_Wars_Destiny.Classes;
using Xunit;

namespace DeckBuilder.Tests
{
    public class UpdateCheckerTests
    {
        private static object CallPrivate(string name, string argument)
        {
            MethodInfo method = typeof(UpdateChecker).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Static);
            return method.Invoke(null, new object[] { argument });
        }

        [Fact]
        public void VersionNoteIsComparedPartByPart()
        {
            string saved = UpdateChecker.VERSION;
            try
            {
                UpdateChecker.VERSION = "1.9";
                Assert.Equal("1.10", CallPrivate("GetVersionsFromFile", "Note de mise à jour\nV1.10 du 2 mars\n- corrections"));
                Assert.Equal("1.10", CallPrivate("GetVersionsFromFile", "Note de mise à jour\nV1.10"));
                Assert.Equal("1.10", CallPrivate("GetVersionsFromFile", "Note de mise à jour\r\nV1.10\r\n- corrections"));
                Assert.Equal(true, CallPrivate("CheckUpdateVersion", "1.10"));
                Assert.Equal(false, CallPrivate("CheckUpdateVersion", "1.9"));
                Assert.Equal(false, CallPrivate("CheckUpdateVersion", "1.8"));
                Assert.Equal(true, CallPrivate("CheckUpdateVersion", "1.9.1"));
            }
            finally
            {
                // VERSION is static, so it is restored in finally even when an assertion fails.
                UpdateChecker.VERSION = saved;
            }
        }
    }
}
