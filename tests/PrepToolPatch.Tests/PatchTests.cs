/*
 * Runs the built PrepToolPatch.exe as a child process against a zip made by each test and checks
 * what it extracts. Each test copies the exe and the SharpZipLib assembly from the test's output
 * folder into a fresh temporary folder. It then writes an exe.config beside them whose appSettings
 * point srcZip at Patch.zip and destPath at a dest subfolder, and set the
 * CheckAndUpdateExcel_3264bit and InstallCertificate keys to 0. The process starts under mono when
 * the tests run on Mono and directly otherwise, and the assertions read the files it left under
 * dest.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

namespace PrepToolPatch.Tests
{
    public class PatchTests
    {
        [Fact]
        public void TheDefaultModeUnzipsThePatchInsideTheDestinationFolder()
        {
            // A GUID in "N" format (32 hex digits, no hyphens) gives each run its own folder, so
            // tests and repeated runs never share files.
            string folder = Path.Combine(Path.GetTempPath(), "PrepToolPatchTest_" + Guid.NewGuid().ToString("N"));
            string dest = Path.Combine(folder, "dest");
            Directory.CreateDirectory(folder);
            // The exe and the zip library are taken from the folder the test assembly runs from,
            // and File.Copy throws if either is missing there.
            string binFolder = AppDomain.CurrentDomain.BaseDirectory;
            foreach (string name in new[] { "PrepToolPatch.exe", "ICSharpCode.SharpZipLib.dll" })
                File.Copy(Path.Combine(binFolder, name), Path.Combine(folder, name));
            // Named after the exe and placed beside it, this file is read by .NET as the program's
            // configuration, so its appSettings drive the run; destPath is absolute, so extraction
            // lands under this test's own folder.
            File.WriteAllText(Path.Combine(folder, "PrepToolPatch.exe.config"),
                "<configuration><appSettings>" +
                "<add key=\"CheckAndUpdateExcel_3264bit\" value=\"0\"/><add key=\"InstallCertificate\" value=\"0\"/>" +
                "<add key=\"destPath\" value=\"" + dest + "\"/><add key=\"srcZip\" value=\"Patch.zip\"/>" +
                "<add key=\"destPathCreate\" value=\"1\"/><add key=\"checkRootPathExist\" value=\"0\"/>" +
                "</appSettings></configuration>");
            // The zip holds a directory entry, a file under it and readme.txt with only the first
            // byte of the text, so the expected contents are "<AppConf/>" and "<".
            using (ZipOutputStream zip = new ZipOutputStream(File.Create(Path.Combine(folder, "Patch.zip"))))
            {
                zip.PutNextEntry(new ZipEntry("Conf/"));
                zip.PutNextEntry(new ZipEntry("Conf/AppConf.xml"));
                byte[] text = System.Text.Encoding.UTF8.GetBytes("<AppConf/>");
                zip.Write(text, 0, text.Length);
                zip.PutNextEntry(new ZipEntry("readme.txt"));
                zip.Write(text, 0, 1);
            }

            // The program ends on a message box; without a display it fails there, after the patch is applied.
            ProcessStartInfo start = Type.GetType("Mono.Runtime") != null
                ? new ProcessStartInfo("mono", "\"" + Path.Combine(folder, "PrepToolPatch.exe") + "\"")
                : new ProcessStartInfo(Path.Combine(folder, "PrepToolPatch.exe"));
            start.UseShellExecute = false;
            // Standard error is redirected and then read to its end before WaitForExit, so a full
            // pipe buffer cannot block the child while the test waits on it.
            start.RedirectStandardError = true;
            start.EnvironmentVariables["DISPLAY"] = "";
            using (Process p = Process.Start(start))
            {
                p.StandardError.ReadToEnd();
                p.WaitForExit();
            }

            Assert.Equal("<AppConf/>", File.ReadAllText(Path.Combine(dest, "Conf", "AppConf.xml")));
            Assert.Equal("<", File.ReadAllText(Path.Combine(dest, "readme.txt")));
            // Only dest may exist under the test folder: a Conf folder beside the exe would mean
            // the entries were unpacked relative to the program rather than inside destPath.
            Assert.Equal(new[] { "dest" }, Array.ConvertAll(Directory.GetDirectories(folder), Path.GetFileName));
            // Deletion runs only after every assert passes, so a failed run leaves its folder in
            // the temp path.
            Directory.Delete(folder, true);
        }

        [Fact]
        public void ATruncatedPatchEndsAfterItsWholeEntries()
        {
            string folder = Path.Combine(Path.GetTempPath(), "PrepToolPatchTest_" + Guid.NewGuid().ToString("N"));
            string dest = Path.Combine(folder, "dest");
            Directory.CreateDirectory(folder);
            string binFolder = AppDomain.CurrentDomain.BaseDirectory;
            foreach (string name in new[] { "PrepToolPatch.exe", "ICSharpCode.SharpZipLib.dll" })
                File.Copy(Path.Combine(binFolder, name), Path.Combine(folder, name));
            File.WriteAllText(Path.Combine(folder, "PrepToolPatch.exe.config"),
                "<configuration><appSettings>" +
                "<add key=\"CheckAndUpdateExcel_3264bit\" value=\"0\"/><add key=\"InstallCertificate\" value=\"0\"/>" +
                "<add key=\"destPath\" value=\"" + dest + "\"/><add key=\"srcZip\" value=\"Patch.zip\"/>" +
                "<add key=\"destPathCreate\" value=\"1\"/><add key=\"checkRootPathExist\" value=\"0\"/>" +
                "</appSettings></configuration>");
            MemoryStream whole = new MemoryStream();
            long secondEntry;
            using (ZipOutputStream zip = new ZipOutputStream(whole))
            {
                // Level 0 stores entries uncompressed, so offsets in the stream follow the written
                // bytes one to one and the cut below falls at a known place.
                zip.SetLevel(0);
                byte[] text = System.Text.Encoding.UTF8.GetBytes("<AppConf/>");
                zip.PutNextEntry(new ZipEntry("AppConf.xml"));
                zip.Write(text, 0, text.Length);
                zip.CloseEntry();
                // After CloseEntry the position is where the second entry's local header begins.
                secondEntry = whole.Position;
                zip.PutNextEntry(new ZipEntry("Units.xml"));
                // 50 writes of the 10-byte text give the second entry 500 data bytes; keeping
                // secondEntry + 40 bytes ends the file inside it, since its local header alone
                // takes at least 30 bytes, leaving at most 10 data bytes and no central directory.
                for (int i = 0; i < 50; i++)
                    zip.Write(text, 0, text.Length);
            }
            // a copy cut short in the second entry
            File.WriteAllBytes(Path.Combine(folder, "Patch.zip"), whole.ToArray().Take((int)secondEntry + 40).ToArray());

            ProcessStartInfo start = Type.GetType("Mono.Runtime") != null
                ? new ProcessStartInfo("mono", "\"" + Path.Combine(folder, "PrepToolPatch.exe") + "\"")
                : new ProcessStartInfo(Path.Combine(folder, "PrepToolPatch.exe"));
            start.UseShellExecute = false;
            start.EnvironmentVariables["DISPLAY"] = "";
            using (Process p = Process.Start(start))
            {
                // The wait is capped at 60 000 ms, and a process still running then is killed
                // before the assert so it does not outlive the test.
                bool ended = p.WaitForExit(60 * 1000);
                if (!ended)
                    p.Kill();
                Assert.True(ended, "the program hangs on the cut entry");
            }

            // The first entry must still be extracted whole even though the second is cut short.
            Assert.Equal("<AppConf/>", File.ReadAllText(Path.Combine(dest, "AppConf.xml")));
            Directory.Delete(folder, true);
        }
    }
}
