using System;
using FileJugglerCore.Attributes;

namespace FileJugglerCore.Variables.AudioVariables
{
    /// <summary>
    /// A value of the file's audio tags; none for a file without the tag or one TagLib can't read.
    /// </summary>
    public abstract class AudioVariable : Variable
    {
        public override string GetValue(RuleFileInformation file)
        {
            TagLib.Tag tag;
            try
            {
                using (var audioFile = TagLib.File.Create(file.FullName))
                {
                    tag = audioFile.Tag;
                }
            }
            catch (Exception)
            {
                // TagLib throws many kinds of exception for files it can't read.
                return null;
            }
            string value = GetTagValue(tag);
            return string.IsNullOrWhiteSpace(value) ? null : value.Trim();
        }

        protected abstract string GetTagValue(TagLib.Tag tag);
    }

    /// <summary>
    /// The track number with two digits, e.g. "07", so that names sort in track order.
    /// </summary>
    [ClassName("Audio: Track")]
    [ClassGroupName("Audio")]
    [ClassOrder(1)]
    public class AudioTrackVariable : AudioVariable
    {
        public AudioTrackVariable()
        {
            Id = new Guid("21ee3a55-f874-4ca9-9494-0865235f8ab6");
        }

        protected override string GetTagValue(TagLib.Tag tag)
        {
            return tag.Track > 0 ? tag.Track.ToString("00") : null;
        }
    }

    [ClassName("Audio: Title")]
    [ClassGroupName("Audio")]
    [ClassOrder(2)]
    public class AudioTitleVariable : AudioVariable
    {
        public AudioTitleVariable()
        {
            Id = new Guid("2ed79ca9-7469-491b-8b2b-f0ad7e4abe98");
        }

        protected override string GetTagValue(TagLib.Tag tag)
        {
            return tag.Title;
        }
    }

    /// <summary>
    /// The first performer.
    /// </summary>
    [ClassName("Audio: Artist")]
    [ClassGroupName("Audio")]
    [ClassOrder(3)]
    public class AudioArtistVariable : AudioVariable
    {
        public AudioArtistVariable()
        {
            Id = new Guid("f71f0b50-aa7c-43dd-a04c-ca6653e9d210");
        }

        protected override string GetTagValue(TagLib.Tag tag)
        {
            return tag.FirstPerformer;
        }
    }

    [ClassName("Audio: Album")]
    [ClassGroupName("Audio")]
    [ClassOrder(4)]
    public class AudioAlbumVariable : AudioVariable
    {
        public AudioAlbumVariable()
        {
            Id = new Guid("4c4ce46c-6550-4468-8dad-dd6dddec0050");
        }

        protected override string GetTagValue(TagLib.Tag tag)
        {
            return tag.Album;
        }
    }
}
