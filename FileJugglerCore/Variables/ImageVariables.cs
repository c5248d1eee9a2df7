using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using FileJugglerCore.Attributes;
using MetadataExtractor;
using MetadataExtractor.Formats.Exif;

namespace FileJugglerCore.Variables.ImageVariables
{
    /// <summary>
    /// A value of the image's EXIF data; none for a file without it or one the library can't read.
    /// </summary>
    public abstract class ImageVariable : Variable
    {
        public override string GetValue(RuleFileInformation file)
        {
            IReadOnlyList<Directory> directories;
            try
            {
                directories = ImageMetadataReader.ReadMetadata(file.FullName);
            }
            catch (Exception)
            {
                // The library throws many kinds of exception for files it can't read.
                return null;
            }
            return GetMetadataValue(directories);
        }

        protected abstract string GetMetadataValue(IReadOnlyList<Directory> directories);
    }

    /// <summary>
    /// When the photo was taken, written so that it can be part of a file name:
    /// "2024-03-15 14.30.05".
    /// </summary>
    [ClassName("Image: Date taken")]
    [ClassGroupName("Image")]
    [ClassOrder(1)]
    public class ImageDateTakenVariable : ImageVariable
    {
        public ImageDateTakenVariable()
        {
            Id = new Guid("fdaee47f-618b-4c7e-a071-fd3348437d8a");
        }

        protected override string GetMetadataValue(IReadOnlyList<Directory> directories)
        {
            DateTime taken;
            foreach (var directory in directories.OfType<ExifSubIfdDirectory>())
            {
                if (directory.TryGetDateTime(ExifDirectoryBase.TagDateTimeOriginal, out taken))
                {
                    return taken.ToString("yyyy-MM-dd HH.mm.ss", CultureInfo.InvariantCulture);
                }
            }
            return null;
        }
    }

    /// <summary>
    /// Where the photo was taken, as latitude and longitude in degrees: "59.91234, 10.75123"
    /// (characters a file name can hold).
    /// </summary>
    [ClassName("Image: GPS location")]
    [ClassGroupName("Image")]
    [ClassOrder(2)]
    public class ImageGpsLocationVariable : ImageVariable
    {
        public ImageGpsLocationVariable()
        {
            Id = new Guid("416aba1a-5b05-4535-9c8b-9dee58db09ad");
        }

        protected override string GetMetadataValue(IReadOnlyList<Directory> directories)
        {
            var location = directories.OfType<GpsDirectory>().Select(d => d.GetGeoLocation()).FirstOrDefault(l => l != null);
            if (location == null)
            {
                return null;
            }
            return location.Latitude.ToString("0.00000", CultureInfo.InvariantCulture) + ", " +
                   location.Longitude.ToString("0.00000", CultureInfo.InvariantCulture);
        }
    }
}
