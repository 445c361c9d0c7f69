using System.Collections.Generic;

namespace Zalnetra.Library.Audio
{
	/// <summary>
	/// The audio files of one folder, in the order they were listed; a track's index is its
	/// row in the form's list.
	/// </summary>
	public class AudioLibrary
	{
		List<AudioTrack> tracks = new List<AudioTrack>();

		public AudioTrack Add(string file, string artist, string title)
		{
			AudioTrack track = new AudioTrack(tracks.Count, file, artist, title);
			tracks.Add(track);
			return track;
		}

		public AudioTrack GetTrack(int index)
		{
			return tracks[index];
		}
	}

	public class AudioTrack
	{
		int index;
		string file;
		string artist;
		string title;

		public AudioTrack(int index, string file, string artist, string title)
		{
			this.index	= index;
			this.file	= file;
			this.artist	= artist;
			this.title	= title;
		}

		public string GetFile()		{ return file; }
		public int GetIndex()		{ return index; }
		public string GetArtist()	{ return artist; }
		public string GetTitle()	{ return title; }
	}
}
