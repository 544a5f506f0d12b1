/*
 * Exercises the general helpers on their own: property storage kept in an XML file inside a
 * folder, a logger that writes date-stamped lines and rolls its file over at a size limit, a queue
 * that can push an item just behind its head, and string helpers. Each test that touches disk
 * takes a fresh temporary folder from DialogScript.NewFolder, so tests share no files and a
 * missing file is where each one starts.
 */
using System;
using System.IO;
using System.Linq;
using IxneMex.General;
using Xunit;

namespace IxneMex.Tests
{
    public class PropertiesBaseTests
    {
        [Fact]
        public void MissingFileIsCreatedWithTheRootTag()
        {
            string folder = DialogScript.NewFolder();
            // Reading a property the file does not hold gives an empty string rather than null,
            // and constructing on an empty folder is what writes PropertiesBase.xml for the next
            // lines to read.
            Assert.Equal("", new PropertiesBase(folder).getProperty("unknownProperty"));

            string xml = File.ReadAllText(Path.Combine(folder, "PropertiesBase.xml"));
            Assert.Contains("<propertiesBase", xml);
        }

        [Fact]
        public void ValuesSetAreReadBackByANewInstance()
        {
            string folder = DialogScript.NewFolder();
            PropertiesBase properties = new PropertiesBase(folder);
            properties.setProperty("serverAddress", "127.0.0.1:8080");
            // The three-argument form stores a value under a second key, so one property name can
            // hold several values; a different second key under the same name reads back empty.
            properties.setProperty("LicenseAcknowledgements", "LICENSETXT", "stamp");

            PropertiesBase reopened = new PropertiesBase(folder);
            Assert.Equal("127.0.0.1:8080", reopened.getProperty("serverAddress"));
            Assert.Equal("stamp", reopened.getProperty("LicenseAcknowledgements", "LICENSETXT"));
            Assert.Equal("", reopened.getProperty("LicenseAcknowledgements", "OTHERTXT"));
        }
    }

    public class LoggerTests
    {
        [Fact]
        public void EachMessageFollowsADateStamp()
        {
            string file = Path.Combine(DialogScript.NewFolder(), "log.txt");
            Logger logger = new Logger(file);
            logger.recordMsg("first");
            logger.recordMsg("second");

            string[] lines = File.ReadAllLines(file);
            // Each recordMsg writes two lines, a bracketed stamp and then the message, so two
            // messages give four lines with the messages at indexes 1 and 3.
            Assert.Equal(4, lines.Length);
            Assert.Matches(@"^\[\d{4}-\d\d-\d\d \d\d:\d\d:\d\d\]$", lines[0]);
            Assert.Equal("first", lines[1]);
            Assert.Equal("second", lines[3]);
        }

        [Fact]
        public void AFilePastItsLimitIsBackedUpAndStartedAgain()
        {
            string folder = DialogScript.NewFolder();
            string file = Path.Combine(folder, "log.txt");
            // With a limit of 10 the first message already leaves the file past it, so the second
            // call moves the file to a backup whose name ends in log.txt and starts a new file
            // with next after its stamp.
            Logger logger = new Logger(file, 10);
            logger.recordMsg("a message longer than ten bytes");
            logger.recordMsg("next");

            Assert.Equal(2, Directory.GetFiles(folder).Length);
            Assert.Equal("next", File.ReadAllLines(file)[1]);
            string backup = Directory.GetFiles(folder).Single(f => f != file);
            Assert.EndsWith("log.txt", backup);
            Assert.Contains("a message longer than ten bytes", File.ReadAllText(backup));
        }
    }

    public class PELRIMEXQueueTests
    {
        [Fact]
        public void FirstInFirstOutAndEnqueueAtTopGoesSecond()
        {
            PELRIMEXQueue<string> queue = new PELRIMEXQueue<string>();
            queue.EnqueueAtTop("a");
            queue.Enqueue("b");
            queue.Enqueue("c");
            // The first EnqueueAtTop, on an empty queue, makes a the head; this one places urgent
            // right behind the head, giving a, urgent, b, c.
            queue.EnqueueAtTop("urgent");

            Assert.Equal(new[] { "a", "urgent", "b", "c" }, queue.ToArray());
            Assert.Equal("a", queue.Dequeue());
            Assert.Equal("urgent", queue.Peek());
        }

        [Fact]
        public void EmptyQueueDequeueThrowsAndPeekGivesDefault()
        {
            PELRIMEXQueue<string> queue = new PELRIMEXQueue<string>();
            Assert.Null(queue.Peek());
            // Assert.Throws wants the exact type, so Dequeue on an empty queue must throw a plain
            // Exception, not a subclass.
            Assert.Throws<Exception>(() => queue.Dequeue());
        }
    }

    public class StringUtilTests
    {
        [Fact]
        public void RotateIsUndoneByTheOppositeRotation()
        {
            string rotated = StringUtil.rotate("Proxy pass", 7);
            Assert.NotEqual("Proxy pass", rotated);
            Assert.Equal("Proxy pass", StringUtil.rotate(rotated, -7));
        }

        [Fact]
        public void ReplicateRepeatsThePattern()
        {
            Assert.Equal("ababab", StringUtil.replicate("ab", 3));
            Assert.Equal("", StringUtil.replicate("ab", 0));
        }

        [Fact]
        public void RandomStringsAreCapitalLettersOfTheLengthAsked()
        {
            Assert.Matches("^[A-Z]{40}$", StringUtil.genRandomString(40));
            // A length of zero gives null, not an empty string.
            Assert.Null(StringUtil.genRandomString(0));
        }
    }
}
