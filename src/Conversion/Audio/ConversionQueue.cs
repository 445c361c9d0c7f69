using System.Collections.Generic;

namespace Zalnetra.Conversion.Audio
{
	/// <summary>
	/// The files waiting for conversion, in the order of the queue list on the form.
	/// </summary>
	public class ConversionQueue
	{
		List<AudioProgress> items = new List<AudioProgress>();

		public bool IsEmpty()					{ return items.Count == 0; }
		public AudioProgress GetItem(int index)	{ return items[index]; }
		public void RemoveAt(int index)			{ items.RemoveAt(index); }

		/// <summary>Moves the item at index one place up.</summary>
		public void MoveUp(int index)
		{
			AudioProgress item = items[index];
			items.RemoveAt(index);
			items.Insert(index - 1, item);
		}

		/// <summary>Moves the item at index one place down.</summary>
		public void MoveDown(int index)
		{
			AudioProgress item = items[index];
			items.RemoveAt(index);
			items.Insert(index + 1, item);
		}

		public void Insert(int index, string file, string device, string profile)
		{
			items.Insert(index, new AudioProgress(file, device, profile));
		}

		public AudioProgress Add(string file, string device, string profile)
		{
			return Add(file, device, profile, "", "");
		}

		public AudioProgress Add(string file, string device, string profile, string outputName, string outputFolder)
		{
			AudioProgress item = new AudioProgress(file, device, profile, outputName, outputFolder);
			items.Add(item);
			return item;
		}
	}
}
