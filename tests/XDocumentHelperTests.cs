using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using _obreto.Helpers;
using Xunit;

namespace Security.Tests
{
    public class XDocumentHelperTests : IDisposable
    {
        private readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Writes a one-message export named after its subject, such as one.xml.
        /// </summary>
        private string Export(string subject)
        {
            var path = Path.Combine(folder, subject + ".xml");
            new XDocument(new XElement("Export", new XElement("Message", new XElement("Subject", subject)))).Save(path);
            return path;
        }

        private static string[] Subjects(string path)
        {
            var joined = XDocument.Load(path);
            // The joined document uses a "Messages" root, not the source "Export" root.
            Assert.Equal("Messages", joined.Root.Name.LocalName);
            return joined.Root.Elements("Message").Select(m => (string)m.Element("Subject")).ToArray();
        }

        [Fact]
        public void JoinDocuments_JoinsMessages_SkippingMissingFiles()
        {
            var one = Export("one");
            var two = Export("two");
            var destination = Path.Combine(folder, "joined.xml");
            var reported = new List<string>();

            // The missing file is skipped, not treated as a failure, and a last argument of 0 puts
            // no limit on the count.
            var joined = XDocumentHelper.JoinDocuments(new List<string> { one, Path.Combine(folder, "missing.xml"), two }, destination, reported.Add, CancellationToken.None, 0);

            Assert.True(joined);
            Assert.Equal(new[] { "one", "two" }, Subjects(destination));
            // Only files that were actually joined are reported, in their original order.
            Assert.Equal(new[] { one, two }, reported);
        }

        [Fact]
        public void JoinDocuments_StopsAtFilesToExport()
        {
            var destination = Path.Combine(folder, "joined.xml");

            // A limit of 1 stops after the first file, and a null progress callback is accepted.
            Assert.True(XDocumentHelper.JoinDocuments(new List<string> { Export("one"), Export("two") }, destination, null, CancellationToken.None, 1));

            Assert.Equal(new[] { "one" }, Subjects(destination));
        }

        [Fact]
        public void JoinDocuments_CancelledOrNoFile_GivesFalse_AndWritesNothing()
        {
            var destination = Path.Combine(folder, "joined.xml");
            using (var cancel = new CancellationTokenSource())
            {
                // The token is already cancelled before the call, so the join gives false.
                cancel.Cancel();
                Assert.False(XDocumentHelper.JoinDocuments(new List<string> { Export("one") }, destination, null, cancel.Token, 0));
            }

            Assert.False(XDocumentHelper.JoinDocuments(new List<string> { Path.Combine(folder, "missing.xml") }, destination, null, CancellationToken.None, 0));
            // Neither a cancelled join nor a join with no readable file creates the destination.
            Assert.False(File.Exists(destination));
        }
    }
}
