using System;
using System.IO;
using System.Collections.Generic;

namespace AdvGame.Utils
{
	/// <summary>
	/// Resembles inputs that are too long
	/// </summary>
	public class InputTooLargeException : Exception
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="InputTooLargeException"/> class.
		/// </summary>
		public InputTooLargeException() : base("The compression ratio is not high enough to fit the input in a single compressed file.") {}
	}
	
	/// <summary>
	/// Thrown when not enough data is available, although the file format claims it should
	/// </summary>
	public class NotEnoughDataException : System.IO.IOException
	{
		/// <summary>
		/// A negative totalOutSize means the total is unknown, and the message shows it as "???".
		/// </summary>
		long currentOutSize,totalOutSize;
		/// <summary>
		/// Gets the amount of data that was written before the exception occured.
		/// </summary>
		/// <value>The written length.</value>
		public long WrittenLength{get{return currentOutSize;}}
		/// <summary>
		/// Gets the total amount of data expected to be written
		/// </summary>
		/// <value>The desired length.</value>
		public long DesiredLength{get{return totalOutSize;}}
		/// <summary>
		/// Initializes a new instance of the <see cref="NotEnoughDataException"/> class.
		/// </summary>
		/// <param name="currentOutSize">The amount of data written before the exception occured.</param>
		/// <param name="totalOutSize">The total amount of data expected to be written.</param>
		public NotEnoughDataException(long currentOutSize, long totalOutSize) : base("Not enough data availble; 0x"+currentOutSize.ToString("X")+" of "
			+ (totalOutSize<0? "???":"0x"+totalOutSize.ToString("X"))+" bytes written.")
		{
			this.currentOutSize=currentOutSize;
			this.totalOutSize=totalOutSize;
		}
	}
	
	/// <summary>
	/// The input stream is not sufficient for the format to decompress without more data available
	/// </summary>
	public class StreamTooShortException : System.IO.EndOfStreamException
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="StreamTooShortException"/> class.
		/// </summary>
		public StreamTooShortException() : base("The end of the stream was reached before the given amout of data was read."){}
	}
	
	/// <summary>
	/// More input has been given, than necessary for the compression format used
	/// </summary>
	public class TooMuchInputException : Exception
	{
		/// <summary>
		/// Gets the amount of bytes used in the input.
		/// </summary>
		/// <value>The total number of bytes used in the input.</value>
		public long ReadBytes{get;private set;}
		/// <summary>
		/// Initializes a new instance of the <see cref="TooMuchInputException"/> class.
		/// </summary>
		/// <param name="readBytes">The amount of bytes used in the input.</param>
		/// <param name="totLength">The amount of bytes available in the input.</param>
		public TooMuchInputException(long readBytes, long totLength) : base("The input contains more data than necessary. Only used 0x"+readBytes.ToString("X")+" of 0x"+totLength.ToString("X")+" bytes")
		{
			// totLength appears only in the message; only ReadBytes is kept.
			this.ReadBytes=readBytes;
		}
	}
	
	/// <summary>
	/// A simple reversed priority queue with any value and priority type
	/// </summary>
	/// <remarks>Internal use only!</remarks>
	public class SimpleReversedPrioQueue<TPrio, TValue>
	{
		/// <summary>
		/// Keys stay sorted by the dictionary's comparer. Each key maps to a FIFO list, so equal
		/// priorities come out in insertion order, and Dequeue always takes the smallest key.
		/// </summary>
		SortedDictionary<TPrio, LinkedList<TValue>> items;
		/// <summary>
		/// Counts values across all lists, not the number of distinct priorities.
		/// </summary>
		int itemCount;
		/// <summary>
		/// Gets the count of items in the queue
		/// </summary>
		/// <value>The count.</value>
		public int Count { get { return itemCount; } }
		/// <summary>
		/// Initializes a new instance of the <see cref="SimpleReversedPrioQueue{TPrio, TValue}"/> class.
		/// </summary>
		public SimpleReversedPrioQueue()
		{
			items=new SortedDictionary<TPrio, LinkedList<TValue>>();
			itemCount=0;
		}
		/// <summary>
		/// Enqueues the specified value with the given priority
		/// </summary>
		/// <param name="priority">The priority of the new item.</param>
		/// <param name="value">The value of the new item.</param>
		public void Enqueue(TPrio priority, TValue value)
		{
			// Lists are created on first use of a priority. Dequeue removes emptied lists, so no
			// key ever holds an empty one.
			if(!items.ContainsKey(priority))
				items.Add(priority, new LinkedList<TValue>());
			items[priority].AddLast(value);
			itemCount++;
		}
		/// <summary>
		/// Dequeues an item with the highest priority (the Item was put in the queue first)
		/// </summary>
		/// <returns>The dequeued value.</returns>
		/// <param name="priority">The priority of the item dequeued.</param>
		public TValue Dequeue(out TPrio priority)
		{
			// An empty queue throws IndexOutOfRangeException.
			if(itemCount==0) throw new IndexOutOfRangeException();
			LinkedList<TValue> curList=null;
			priority=default(TPrio);
			// Only the first entry is read: SortedDictionary enumerates in key order, so this is
			// the smallest key.
			foreach(KeyValuePair<TPrio, LinkedList<TValue>> curPair in items)
			{
				curList=curPair.Value;
				priority=curPair.Key;
				break;
			}
			TValue curVal=curList.First.Value;
			curList.RemoveFirst();
			// Dropping emptied lists keeps the first key non-empty, which the First.Value access
			// above relies on.
			if(curList.Count==0) items.Remove(priority);
			itemCount--;
			return curVal;
		}
	}

    /// <summary>
    /// Abstract class for all compression methods
    /// </summary>
    public abstract class CompressionFormat
    {
        /// <summary>
        /// Tests, if the input data could be decompressed by the current method. Very unreliable!
        /// </summary>
        /// <param name="stream">The input stream to test.</param>
        /// <param name="inLength">Amount of bytes in the stream, from the current position. MUST BE ACCURATE!</param>
        /// <remarks>
        /// The tests can never test the whole stream to verify the given file is valid.
        /// Instead it only tests the header, since the magic format supposed to be provided in the header only.
        /// It's however not guaranteed, because blocks with invalid or wrong data can be written there.
        /// Additionally you should keep in mind, that formats CAN support files without headers, while others
        /// sometimes don't write headers.
        /// </remarks>
        public abstract bool Supports(Stream stream, long inLength);

        /// <summary>
        /// Decompress the specified inStream to outStream.
        /// </summary>
        /// <param name="instream">The input stream containing compressed data.</param>
        /// <param name="inLength">Number of bytes available.</param>
        /// <param name="outstream">The output stream, that gets filled with decompressed data.</param>
        /// <remarks>
        /// <para>
        /// The instream is required to contain at least the amount of data given in length.
        /// The instream length can exceed this amount, then the data will be be verified to contain the amount given after decompression.
        /// </para>
        /// <para>
        /// The reached length after the decompression doesn't have to be the total length of the stream. Many formats allow simple wrapping of input and output data
        /// around the data to decompress.
        /// </para>
        /// </remarks>
        public abstract long Decompress(Stream instream, long inLength, Stream outstream);

        /// <summary>
        /// Tests, if the given file is supported by the format
        /// </summary>
        /// <returns><c>true</c>, if support seems existant, <c>false</c> otherwise.</returns>
        /// <param name="file">The file to test.</param>
        public virtual bool Supports(string file)
        {
            // The file is opened for reading only. The length passed is the whole file,
            // read from position 0.
            using (FileStream fs = new FileStream(file, FileMode.Open, FileAccess.Read))
                return Supports(fs, fs.Length);
        }

        /// <summary>
        /// Decompress the specified infile to outfile.
        /// </summary>
        /// <param name="infile">The file, from which the compresed data is read.</param>
        /// <param name="outfile">The file that gets the decompressed data.</param>
        /// <remarks>Uses the other Decompress (stream-based version).</remarks>
        public virtual void Decompress(string infile, string outfile)
        {
            // The output directory is created first, because FileMode.Create does not create
            // missing directories.
            string dir = Path.GetDirectoryName(outfile);
            if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir)) Directory.CreateDirectory(dir);
            // An existing outfile is truncated. If decompression throws, the partly written output
            // stays on disk.
            using (FileStream fs = new FileStream(infile, FileMode.Open, FileAccess.Read))
            using (FileStream oss = new FileStream(outfile, FileMode.Create))
                Decompress(fs, fs.Length, oss);
        }
	}
}
