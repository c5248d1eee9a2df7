/*
 * Tests the variables that turn a file into a text value: the file-contents regex variable, the
 * audio tag variables and the image date and GPS variables. The regex tests feed the shared Orders
 * text either directly or through a file wrapped by ConditionTests.Info. The audio and image tests
 * build small MP3 and JPEG files byte by byte and read them back through GetValue. A file that a
 * variable cannot parse is expected to give null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using FileJugglerCore.Variables;
using FileJugglerCore.Variables.AudioVariables;
using FileJugglerCore.Variables.FileContents;
using FileJugglerCore.Variables.ImageVariables;
using Xunit;

namespace FileJuggler.Tests
{
    public class VariableTests
    {
        /// <summary>
        /// The two lines hold codes in different case, a-17 and B-22, so case handling and the
        /// choice between first and last match both show in the results.
        /// </summary>
        private const string Orders = "Order a-17 shipped\nOrder B-22 pending\n";

        [Fact]
        public void RegexVariableTakesTheFirstCaptureGroupOfTheFirstMatch()
        {
            var variable = new FileContentsRegexVariable { RegularExpression = @"Order (\w-\d+)", CaptureGroupUsage = RegexCaptureGroupUsage.FirstCaptureGroup };

            variable.ExtractFromText(Orders);

            Assert.Equal("a-17", variable.Content);
            // Positions traced on the first line: the match Order a-17 starts at 0 and is 10
            // characters long, and its capture a-17 starts at 6 and is 4 long.
            Assert.Equal(new int?[] { 0, 10, 6, 4 }, new int?[]
            {
                variable.PreviewPosition.MatchIndex, variable.PreviewPosition.MatchLength,
                variable.PreviewPosition.CaptureIndex, variable.PreviewPosition.CaptureLength
            });
        }

        [Fact]
        public void RegexVariableTakesTheLastWholeMatchFromTheFile()
        {
            using (var folder = new TestFolder())
            {
                var file = ConditionTests.Info(folder.File("orders.txt", Orders));
                // IgnoreCase lets the lower-case pattern match Order. The expected Order B-22
                // needs ^ to match at the start of the second line, with Last choosing that match
                // over the first line's.
                var variable = new FileContentsRegexVariable { RegularExpression = @"^order \w-\d+", IgnoreCase = true, Occurrence = ContentOccurrence.Last };

                Assert.Equal("Order B-22", variable.GetValue(file));
            }
        }

        [Fact]
        public void RegexVariableWithABadPatternExtractsNothing()
        {
            // An unclosed group: the variable is expected to record a syntax error and leave both
            // the content and the preview position null.
            var variable = new FileContentsRegexVariable { RegularExpression = "Order (" };

            variable.ExtractFromText(Orders);

            Assert.NotNull(variable.SyntaxError);
            Assert.Null(variable.Content);
            Assert.Null(variable.PreviewPosition);
        }

        [Fact]
        public void AudioVariablesReadTheTags()
        {
            using (var folder = new TestFolder())
            {
                string path = WriteMp3(folder.Combine("song.mp3"));
                using (var audio = TagLib.File.Create(path))
                {
                    audio.Tag.Track = 7;
                    audio.Tag.Title = "Blue";
                    audio.Tag.Performers = new[] { "Ann Band", "Guest" };
                    audio.Tag.Album = "Colours";
                    audio.Save();
                }
                var file = ConditionTests.Info(path);

                // Track 7 is expected back as 07. Of the two performers, only the first, Ann Band,
                // is expected from the artist variable.
                Assert.Equal(new[] { "07", "Blue", "Ann Band", "Colours" }, new[]
                {
                    new AudioTrackVariable().GetValue(file), new AudioTitleVariable().GetValue(file),
                    new AudioArtistVariable().GetValue(file), new AudioAlbumVariable().GetValue(file)
                });
            }
        }

        [Fact]
        public void ImageVariablesReadDateTakenAndGpsLocation()
        {
            using (var folder = new TestFolder())
            {
                string path = folder.Combine("photo.jpg");
                File.WriteAllBytes(path, JpegWithExif("2024:03:15 14:30:05", new[] { 59u, 54u, 44424u }, new[] { 10u, 45u, 4428u }));
                var file = ConditionTests.Info(path);

                // The GPS value is degrees + minutes/60 + seconds/3600: 59 + 54/60 + 44.424/3600 =
                // 59.91234 and 10 + 45/60 + 4.428/3600 = 10.75123. The date's colons come back as
                // dashes in the date part and dots in the time part.
                Assert.Equal("2024-03-15 14.30.05", new ImageDateTakenVariable().GetValue(file));
                Assert.Equal("59.91234, 10.75123", new ImageGpsLocationVariable().GetValue(file));
            }
        }

        [Theory]
        [InlineData(typeof(AudioTitleVariable))]
        [InlineData(typeof(ImageDateTakenVariable))]
        [InlineData(typeof(ImageGpsLocationVariable))]
        public void AudioAndImageVariablesHaveNoValueForAFileTheyCannotRead(Type type)
        {
            using (var folder = new TestFolder())
            {
                // The file holds only text but is named .mp3, so every variable in the theory gets
                // a file it cannot parse.
                var file = ConditionTests.Info(folder.File("broken.mp3", "not a song"));
                Assert.Null(((Variable)Activator.CreateInstance(type)).GetValue(file));
            }
        }

        /// <summary>
        /// Silent MPEG-1 layer III frames (128 kbit/s, 44.1 kHz), 417 bytes each.
        /// </summary>
        private static string WriteMp3(string path)
        {
            // Every byte after the three header bytes is zero. Twenty frames of 417 bytes make
            // 8340 bytes of audio for TagLib to open and tag.
            var frame = new byte[417];
            frame[0] = 0xFF;
            frame[1] = 0xFB;
            frame[2] = 0x90;
            using (var stream = File.Create(path))
            {
                for (int i = 0; i < 20; i++)
                {
                    stream.Write(frame, 0, frame.Length);
                }
            }
            return path;
        }

        /// <summary>
        /// A JPEG that holds only an EXIF segment (little-endian TIFF): IFD0 points to the Exif
        /// IFD (DateTimeOriginal) and the GPS IFD (north latitude, east longitude, each as degrees,
        /// minutes and thousandths of seconds).
        /// </summary>
        private static byte[] JpegWithExif(string dateTaken, uint[] latitude, uint[] longitude)
        {
            // TIFF header: II marks little-endian byte order, 42 is the TIFF marker, and 8 is the
            // offset of IFD0, placed right after the header.
            var tiff = new List<byte> { (byte)'I', (byte)'I', 42, 0, 8, 0, 0, 0 };
            // IFD0 at 8 (30 bytes), Exif IFD at 38 (18), its date at 56 (20), GPS IFD at 76 (54),
            // latitude at 130 and longitude at 154 (24 each).
            AddIfd(tiff, new[] { Entry(0x8769, 4, 1, 38), Entry(0x8825, 4, 1, 76) });
            // Each IFD takes 2 + 12 bytes per entry + 4, so two entries take 30 bytes and one
            // takes 18. The date string has 19 characters plus its terminating zero, which gives
            // the count 20.
            AddIfd(tiff, new[] { Entry(0x9003, 2, 20, 56) });
            tiff.AddRange(Encoding.ASCII.GetBytes(dateTaken + "\0"));
            // Type 2 is ASCII and type 5 is RATIONAL. The reference letters N and E with their
            // terminating zero fit in the four-byte value field, so they are stored inline instead
            // of at an offset.
            AddIfd(tiff, new[] { Entry(1, 2, 2, 'N'), Entry(2, 5, 3, 130), Entry(3, 2, 2, 'E'), Entry(4, 5, 3, 154) });
            foreach (uint[] degrees in new[] { latitude, longitude })
            {
                for (int i = 0; i < 3; i++)
                {
                    tiff.AddRange(BitConverter.GetBytes(degrees[i]));
                    // Degrees and minutes get denominator 1 and seconds get 1000, so 44424 reads
                    // as 44.424 seconds.
                    tiff.AddRange(BitConverter.GetBytes(i < 2 ? 1u : 1000u));
                }
            }

            // FF D8 starts the JPEG and FF E1 opens the APP1 segment that carries EXIF. FF D9 ends
            // the file, with no image data in between.
            var jpeg = new List<byte> { 0xFF, 0xD8, 0xFF, 0xE1 };
            // The APP1 length counts its own two bytes, the six-byte Exif header and the TIFF
            // data. For the values used here that is 2 + 6 + 178 = 186, written high byte first.
            int length = 2 + 6 + tiff.Count;
            jpeg.Add((byte)(length >> 8));
            jpeg.Add((byte)length);
            jpeg.AddRange(Encoding.ASCII.GetBytes("Exif\0\0"));
            jpeg.AddRange(tiff);
            jpeg.AddRange(new byte[] { 0xFF, 0xD9 });
            return jpeg.ToArray();
        }

        /// <summary>
        /// Builds a 12-byte IFD entry: tag, type, count, and a value field that holds either the
        /// data itself or its offset from the start of the TIFF header.
        /// </summary>
        private static byte[] Entry(ushort tag, ushort type, uint count, uint value)
        {
            var entry = new List<byte>();
            entry.AddRange(BitConverter.GetBytes(tag));
            entry.AddRange(BitConverter.GetBytes(type));
            entry.AddRange(BitConverter.GetBytes(count));
            entry.AddRange(BitConverter.GetBytes(value));
            return entry.ToArray();
        }

        private static void AddIfd(List<byte> tiff, byte[][] entries)
        {
            // Writes the entry count, then the entries, then a zero next-IFD offset, so each IFD
            // ends the chain. The offsets in JpegWithExif depend on this 2 + 12n + 4 size.
            tiff.AddRange(BitConverter.GetBytes((ushort)entries.Length));
            foreach (var entry in entries)
            {
                tiff.AddRange(entry);
            }
            tiff.AddRange(new byte[4]);
        }
    }
}
