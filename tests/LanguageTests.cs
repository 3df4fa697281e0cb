/*
 * Checks the language resources. The English file embedded in the assembly must parse and give
 * non-blank text for each key listed. XmlFileIO.Read must give null rather than throw for a null
 * stream or for XML whose String element is never closed.
 */
using System.IO;
using System.Linq;
using System.Text;
using SettingExport.Utility.FileIO;
using SettingExport.Utility.Language;
using Xunit;

namespace SettingExport.Tests
{
    public class LanguageTests
    {
        [Fact]
        public void EnglishFileHoldsEveryStringTheProgramReads()
        {
            var asm = typeof(LanguageManager).Assembly;
            LanguageModel model;
            using (var stream = asm.GetManifestResourceStream("SettingExport.Resources.Language.en.xml"))
            {
                model = new XmlFileIO<LanguageModel>().Read(stream);
            }

            Assert.NotNull(model);
            foreach (var key in new[] { "str_window_title", "str_dialog_export_complete", "str_dialog_export_failed",
                "str_dialog_export_failed_filenotfound", "str_dialog_export_failed_outputclear" })
            {
                // SingleOrDefault throws if a key appears twice, so a duplicate key also fails the
                // test.
                var item = model.Resources.SingleOrDefault(r => r.Key == key);
                // The null-conditional makes a missing key count as blank text, and the key is
                // passed along to name which one failed.
                Assert.False(string.IsNullOrWhiteSpace(item?.Value), key);
            }
        }

        [Fact]
        public void ReadGivesNullForAMissingOrMalformedFile()
        {
            var io = new XmlFileIO<LanguageModel>();
            Assert.Null(io.Read(null));
            using (var stream = new MemoryStream(Encoding.UTF8.GetBytes("<Resources><String Key=\"a\">x</Resources>")))
            {
                Assert.Null(io.Read(stream));
            }
        }
    }
}
