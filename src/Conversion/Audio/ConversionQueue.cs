using System.Collections.Generic;

namespace Zalnetra.Conversion.Audio
{
	/// <summary>
	/// The files waiting for conversion, in the order of the queue list on the form.
	/// </summary>
	public class ConversionQueue
	{
		List<AudioProgress> items = new List<AudioProgress>();

		public bool ea06899c21f39561()			{ return items.Count == 0; }
		public AudioProgress act(int index)		{ return items[index]; }
		public void e53700c1bb914920(int index)	{ items.RemoveAt(index); }

		/// <summary>Moves the item at index one place up.</summary>
		public void e04252678a84f602(int index)
		{
			AudioProgress item = items[index];
			items.RemoveAt(index);
			items.Insert(index - 1, item);
		}

		/// <summary>Moves the item at index one place down.</summary>
		public void acu(int index)
		{
			AudioProgress item = items[index];
			items.RemoveAt(index);
			items.Insert(index + 1, item);
		}

		public void f0b7e9a2b7456a67(int index, string file, string device, string profile)
		{
			items.Insert(index, new AudioProgress(file, device, profile));
		}

		public AudioProgress a139a419bb41d5cd(string file, string device, string profile)
		{
			return a139a419bb41d5cd(file, device, profile, "", "");
		}

		public AudioProgress a139a419bb41d5cd(string file, string device, string profile, string outputName, string outputFolder)
		{
			AudioProgress item = new AudioProgress(file, device, profile, outputName, outputFolder);
			items.Add(item);
			return item;
		}
	}
}
